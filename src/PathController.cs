using UnityEngine;

using Prime31;

[ExecuteInEditMode]
public class PathController : MonoBehaviour {
    //Path to follow
    public MovementPath m_path;
  
    //enum for behaviour at path end points
    public enum PathBehaviour
    {
        Clamp,      //clamp the value at each end
        Loop,       //wrap around to the other end
        PingPong    //Bounce off each end
    }
    //current behaviour
    public PathBehaviour m_behaviour;

    [System.Serializable]
    public class Loop_Settings
    {
        /// <summary>
        /// -1 is the default loop count.
        /// </summary>
        public int m_loopCount = -1;
        public bool m_disableAfter = true;
    }

    [System.Serializable]
    public class Clamp_Settings
    {

    }

    [System.Serializable]
    public class PingPong_Settings
    {

    }

    //initial position on the path
    [Range(0.0f, 1.0f)]
    public float m_startOffset;
    //current position on the path
    float m_position;
    //how fast to move
    public float m_speed;

    //is the mover moving itself or moving towards a point
    public bool m_automatic = true;
    //behaviour
    int m_prevPoint;        //passed when target is 'arrived'
    int m_nextPoint;        //passed when target is 'arrived'
    float m_targetDistance; //Distance of the current target
    //delegate to callback when at target
    System.Action<int> ReachedTarget;

	void OnDrawGizmosSelected () {
        if (m_path != null)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawSphere(m_path.GetPointByPercentage(m_startOffset), 0.2f);
        }
	}
	
	void Start () {
        // The start offset is a 0-1 fraction and is turned into a distance here.
        m_position = m_path.GetDistance(m_startOffset);
	}
	
	void Update () {
        if(m_automatic)
        {
            //apply movement for automatic movement behaviour
            m_position += Time.deltaTime * m_speed;

            //behaviour
            if (m_position > m_path.GetTotalDistance() || m_position < 0.0f)
            {
                switch (m_behaviour)
                {
                    case PathBehaviour.Clamp:   //clamp
                        {
                            if (m_position > m_path.GetTotalDistance())
                                m_position = m_path.GetTotalDistance();
                            else
                                m_position = 0.0f;
                        }
                        break;
                    case PathBehaviour.Loop:    //loop around
                        {
                            m_position %= m_path.GetTotalDistance();

                            if (m_position < 0.0f)
                                m_position = m_path.GetTotalDistance() + m_position;
                        }
                        break;
                    case PathBehaviour.PingPong:    //pong back
                        {
                            if (m_position < 0.0f)
                                m_position = 0.0f;
                            else
                                m_position = m_path.GetTotalDistance();

                            m_speed = -m_speed;
                        }
                        break;
                }
            }
        }
        else if(m_position != m_targetDistance)
        {
            //apply movement for directed movement behaviour
            m_position += Time.deltaTime * m_speed;

            if(m_speed > 0.0f)
            {
                //moving forwards along the path
                if(m_position > m_targetDistance)   //done moving
                {
                    // Overshoot snaps onto the target so the exact-equality check stops further
                    // movement.
                    m_position = m_targetDistance;

                    m_prevPoint = m_nextPoint;
                    ++m_nextPoint;
                    
                    // The callback is cleared before it runs, so each target reports arrival at
                    // most once and a callback may set the next target.
                    if(ReachedTarget != null)
                    {
                        System.Action<int> reached = ReachedTarget;
                        ReachedTarget = null;
                        reached(m_prevPoint);
                    }
                }

                // Stops directed movement from running past the path end even when the target lies
                // beyond it.
                if (m_position > m_path.GetTotalDistance())
                {
                    switch (m_behaviour)
                    {
                        case PathBehaviour.Clamp:   //clamp
                            {
                                m_position = m_path.GetTotalDistance();
                            }
                            break;
                        case PathBehaviour.Loop:    //loop around
                            {
                                m_position %= m_path.GetTotalDistance();
                            }
                            break;
                        case PathBehaviour.PingPong:    //pong back
                            {
                                m_position = m_path.GetTotalDistance();

                                m_speed = -m_speed;
                            }
                            break;
                    }
                }
            }
            else if(m_speed < 0.0f)
            {
                if (m_position < m_targetDistance)   //done moving
                {
                    m_position = m_targetDistance;

                    m_prevPoint = m_nextPoint;

                    --m_nextPoint;

                    if (ReachedTarget != null)
                    {
                        System.Action<int> reached = ReachedTarget;
                        ReachedTarget = null;
                        reached(m_prevPoint);
                    }
                }

                if (m_position < 0.0f)
                {
                    switch (m_behaviour)
                    {
                        case PathBehaviour.Clamp:   //clamp
                            {
                                m_position = 0.0f;
                            }
                            break;
                        case PathBehaviour.Loop:    //loop around
                            {
                                m_position %= m_path.GetTotalDistance();

                                if(m_position < 0.0f)
                                {
                                    m_position = m_path.GetTotalDistance() + m_position;
                                }
                            }
                            break;
                        case PathBehaviour.PingPong:    //pong back
                            {
                                m_position = 0.0f;

                                m_speed = -m_speed;
                            }
                            break;
                    }
                }
            }
        }

        gameObject.transform.position = m_path.GetPointByDistance(m_position);
	}

    //Immediately move to specified index
    public void ImmediateMoveToPoint(int index)
    {
        // Teleports with no callback; making the target equal to the position also stops any
        // directed movement.
        m_position = m_path.GetDistanceOfPathPoint(index);

        m_startOffset = m_position / m_path.GetTotalDistance();
        m_targetDistance = m_position;

        gameObject.transform.position = m_path.GetPointByDistance(m_position);
    }

    //move towards a path point, calling back on arrival
    public void SetTargetPoint(int index, System.Action<int> arrivedCallback)
    {
        m_automatic = false;

        m_targetDistance = m_path.GetDistanceOfPathPoint(index);

        if ((m_speed > 0.0f && m_targetDistance < m_position) || (m_speed < 0.0f && m_targetDistance > m_position))
            m_speed = -m_speed;
        
        

        m_nextPoint = index;

        // Replaces any pending callback, which will then never be called.
        ReachedTarget = arrivedCallback;
    }
}
