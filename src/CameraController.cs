/*
 * Moves the camera vertically toward the target's height and leaves x and z where they were in
 * Awake.
 */
using UnityEngine;

public class CameraController : MonoBehaviour 
{
	public Transform m_target;
	public Vector3 targetLoc;
    public float m_moveSpeed = 1.0f;
    public float m_maxHeightDifference;
    public float m_dampTime = 0.15f;
    public float m_upperLimit = 100;
    public float m_lowerLimit = 0;
	// Use this for initialization
	void Awake()
	{
		targetLoc = this.transform.position;
	}
	// Update is called once per frame
	void Update ()
	{
        targetLoc.y = m_target.position.y;
        // A gap of one unit or less is ignored. This stops the camera from jittering around the
        // target.
        if(Mathf.Abs(transform.position.y - targetLoc.y) > 1)
        {
            // The velocity is seeded with ±m_moveSpeed on every frame and is not carried between
            // frames.
            Vector3 velocity = Vector3.zero;
            // The camera does not climb once it is above m_upperLimit, or descend once it is below
            // m_lowerLimit. It can still move back toward the allowed range.
            if(targetLoc.y > transform.position.y)
            {
                if(transform.position.y > m_upperLimit)
                    return;

                velocity = new Vector3(0,m_moveSpeed,0);
            }
            else
            {
                if(transform.position.y < m_lowerLimit)
                    return;

                velocity = new Vector3(0,-m_moveSpeed,0);
            }
            transform.position = Vector3.SmoothDamp(transform.position, targetLoc, ref velocity, m_dampTime);
        }
	}
}
