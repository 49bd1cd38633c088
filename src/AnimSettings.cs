/*
 * Applies an inspector-set start time and playback speed to every clip state of the required
 * Animation component in Awake. Afterwards SetSpeed changes the stored base speed, while
 * SetSpeedModifier and pausing only change the live state speeds.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class AnimSettings : MonoBehaviour 
{
    public float startOffset = 0.0f;
    public float playbackSpeed = 1.0f;

    private System.Collections.Generic.List<float> pauseTime = new System.Collections.Generic.List<float>();

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Pausing sets every state's speed to zero. Unpausing restores playbackSpeed, so any speed
    /// modifier that was active is dropped.
    /// </summary>
    private void GamePaused( bool paused )
    {
        if( paused )
        {
            foreach( AnimationState anim in animation )
            {
                anim.speed = 0.0f;
            }
        }
        else
        {
            foreach( AnimationState anim in animation )
            {
                anim.speed = this.playbackSpeed;
            }
        }
    }


	void Awake()
	{
        pauseTime = new System.Collections.Generic.List<float>();
        foreach(AnimationState anim in animation)
        {
            anim.speed = playbackSpeed ;
            anim.time = startOffset;
            pauseTime.Add( 0.0f );
        }
	}

    /// <summary>
    /// The modifier is not stored. A later SetSpeed call or an unpause puts the speed back to
    /// playbackSpeed.
    /// </summary>
    public void SetSpeedModifier(float modifier)
    {
        foreach (AnimationState anim in animation)
        {
            anim.speed = playbackSpeed * modifier;
        }
    }

    public void SetSpeed(float speed)
    {
        playbackSpeed = speed;
        foreach (AnimationState anim in animation)
        {
            anim.speed = playbackSpeed;
        }
    }

	void Update()
	{

	}
}
