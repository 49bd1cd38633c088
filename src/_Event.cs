/*
 * Performs one configured action when activated: completing the level, playing animations,
 * destroying objects, toggling components or playing sounds. ActivateEvent wraps the chosen action
 * in a closure and either runs it at once or hands it to a coroutine that waits m_delay seconds
 * first. Each list is checked for null or empty before use, so an unconfigured event does nothing.
 */
using UnityEngine;
using System.Collections;

public class _Event : MonoBehaviour{

    /// <summary>
    /// None matches no switch case, so an event left at None does nothing when activated.
    /// </summary>
    public enum _EventType
    {
        None = 0,
        LevelComplete,
        PlayAnimation,
        DestroyObject,
        ToggleComponent,
        PlaySound
    }

    /// <summary>
    /// The two flags are separate so a toggle can work one way only, turning a component off, on,
    /// or both.
    /// </summary>
    [System.Serializable]
    public class ToggleableComponent
    {
        public MonoBehaviour m_component;
        public bool m_enable;
        public bool m_disable;
    }

    public _EventType m_triggerEvent;
    public float m_delay = 0;
    public Animation[] m_animationsToPlay;
    public GameObject[] m_objectsToDestroy;
    public MelriLio_Enums.SFX[] m_soundsToPlay;
    public ToggleableComponent[] m_componentsToToggle;
       
    public void ActivateEvent()
    {
        Debugger.Print("triggered");
        // The switch reads the fields when run executes, not when the event is activated, so
        // changes made during the delay take effect.
        System.Action run = () =>
            {
                switch (m_triggerEvent)
                {
                    case _EventType.LevelComplete:
                        LevelCompleteSequence.Instance.Activate();
                        break;
                    case _EventType.PlayAnimation:
                        if (m_animationsToPlay != null && m_animationsToPlay.Length > 0)
                        {
                            foreach (Animation anim in m_animationsToPlay)
                            {
                                anim.Play();
                            }
                        }
                        break;
                    case _EventType.DestroyObject:
                        if (m_objectsToDestroy != null && m_objectsToDestroy.Length > 0)
                        {
                            foreach (GameObject goDestroy in m_objectsToDestroy)
                            {
                                // Null entries, including objects already destroyed, are skipped.
                                if (goDestroy != null)
                                {
                                    Destroy(goDestroy);
                                }
                            }
                        }
                        break;
                    case _EventType.ToggleComponent:
                        if (m_componentsToToggle != null && m_componentsToToggle.Length > 0)
                        {
                            foreach (var pair in m_componentsToToggle)
                            {
                                if (pair.m_component != null)
                                {
                                    // For example, an enabled component with m_disable false stays
                                    // on, while a disabled one with m_enable true is switched on.
                                    if (pair.m_component.enabled)
                                    {
                                        if (pair.m_disable)
                                        {
                                            pair.m_component.enabled = false;
                                        }
                                    }
                                    else if(pair.m_enable)
                                    {
                                        pair.m_component.enabled = true;
                                    }
                                }
                            }
                        }
                        break;
                    case _EventType.PlaySound:
                        if (m_soundsToPlay != null && m_soundsToPlay.Length > 0)
                        {
                            foreach (var sound in m_soundsToPlay)
                            {
                                SoundManager.Get().PlaySoundEffect(sound, true);
                            }
                        }
                        break;
                }
            };
        // A zero or negative delay runs the action within this call; otherwise the coroutine runs
        // it later, and deactivating or destroying this GameObject before then cancels it.
        if (m_delay > 0)
        {
            StartCoroutine(RunAfter(run, m_delay));
        }
        else
        {
            run();
        }
        
    }

    IEnumerator RunAfter(System.Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        if (action != null)
            action();
    }

    public void EventCompleted()
    {
    }
}
