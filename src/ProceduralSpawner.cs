using UnityEngine;

//Handles the spawning and tracking of objects that spawn dyanmically
//used for obstacles and anything else that needs to spawn ahead and behind the player.
public class ProceduralSpawner : MonoBehaviour
{
    private Vector3 m_moveDirection;
    public Vector3 m_startPos;
    public Vector3 m_endPos;
    public float minSpawnGap;
    private float nextSpawnCheckDist;
    public bool m_forceExactSpacing;
    private bool m_bHasStarted;
    public bool m_isIndependent;
    private ProceduralObjectManager m_manager;
    private bool m_bPaused;
    
    //variables to override for different modes
    public float m_startSpeed = 10;
    public float m_endSpeed = 1000;
    public float m_endSpeedDistance = 1000;

    private int nextObjIndex = -1;
    public bool m_preWarm;
    private bool m_preWarmDone;

    /// <summary>
    /// The direction is fixed here; changing m_startPos or m_endPos later does not update it.
    /// </summary>
    void Awake()
    {
        m_manager = GetComponent<ProceduralObjectManager>();
        m_moveDirection = (m_endPos-m_startPos).normalized;
    }
    
    // Use this for initialization
    void Start () {
        // Objects are retired after travelling the full path length from their start position.
        m_manager.SetResetDistance((m_endPos-m_startPos).magnitude);
    }
    
    // Update is called once per frame
    void Update()
    {
        if (m_isIndependent)
        {
            if (m_preWarm && !m_preWarmDone && !m_bPaused)
            {
                // Prewarming runs everything in a single frame until two mover-reset lengths are
                // covered, so the path is already full on the first visible frame. It loops
                // forever if the speed or Time.deltaTime is zero.
                while (m_manager.GetHistory().GetTotalDistance() < (m_manager.m_moverResetDist*2))
                {
                    MoveObjects();
                }

                m_preWarmDone = true;
            }
            else
            {
                MoveObjects();
            }
        }
    }

    /// <summary>
    /// Moves at a fixed speed supplied by the caller. A negative speed counts as moving backwards.
    /// </summary>
    public void MoveObjects(float speed)
    {
        Vector3 moveAmount = m_moveDirection*speed*Time.deltaTime;
        m_manager.MoveObjects(moveAmount, (speed >= 0));
        
        // Spawning is two steps: one check picks a type and widens the threshold, a later check
        // places it. That way the picked object's own size sets the spacing in front of it.
        if(m_manager.GetHistory().DistanceSinceLastSpawn() > nextSpawnCheckDist)
        {
            if(nextObjIndex >= 0)
            {
                if(m_forceExactSpacing && m_bHasStarted)
                {
                    //we move the difference between the check dist and current dist to make sure we move at least far enough
                    //to satisfy the min spawn along with the buffer we put on ourselves
                    Vector3 gapCorrection = m_moveDirection*(m_manager.GetHistory().DistanceSinceLastSpawn() - nextSpawnCheckDist);
                    ProceduralObject newObject = m_manager.GetObjectFromPool(nextObjIndex);
                    newObject.SetStartPosition(m_startPos + gapCorrection);
                    m_manager.GetHistory().ObjectSpawned(nextObjIndex);
                    nextSpawnCheckDist = m_manager.GetMinSpawnDistance(nextObjIndex, m_moveDirection, minSpawnGap) - gapCorrection.magnitude;
                    nextObjIndex = -1;
                }
                else
                {
                    //if gap is a problem just make sure the next object is > to the min gap
                    ProceduralObject newObject = m_manager.GetObjectFromPool(nextObjIndex);
                    newObject.SetStartPosition(m_startPos);
                    m_manager.GetHistory().ObjectSpawned(nextObjIndex);
                    nextSpawnCheckDist = m_manager.GetMinSpawnDistance(nextObjIndex, m_moveDirection, minSpawnGap);
                    nextObjIndex = -1;
                    // Exact spacing starts only after the first spawn, so there is no earlier
                    // object to line up with.
                    m_bHasStarted = true;
                }
            }
            else
            {
                nextObjIndex = m_manager.GetNextObjectIndex();
                if (nextObjIndex >= 0)
                {
                    //need the correction also
                    if (m_forceExactSpacing && m_bHasStarted)
                    {
                        nextSpawnCheckDist += m_manager.GetMinSpawnDistance(nextObjIndex, m_moveDirection, 0) - 
                          (m_manager.GetHistory().DistanceSinceLastSpawn()-nextSpawnCheckDist);
                    }
                    else
                    {
                        nextSpawnCheckDist += m_manager.GetMinSpawnDistance(nextObjIndex, m_moveDirection, 0);
                    }
                }
            }
        }
    }

    public void Pause(bool HideObjects)
    {
        if (HideObjects)
        {
            m_manager.DeactivateObjects();
        }

        m_bPaused = true;
    }

    public void Unpause(bool ShowObjects)
    {
        if (ShowObjects)
        {
            m_manager.ActivateObjects();
        }

        m_bPaused = false;
    }

    public void MoveObjects()
    {
        if (m_bPaused)
        {
            return;
        }

        float speed = m_endSpeed;
        float dist = m_manager.GetHistory().GetTotalDistance();
        
        if(!m_manager.m_hasStarted)
        {
            speed = m_startSpeed;
        }
        else if(dist < m_endSpeedDistance)
        {
            // Speed ramps linearly: with 10 to 1000 over 1000 units, at 500 units the speed is
            // 505. After that it holds at m_endSpeed.
            speed = (dist/m_endSpeedDistance)*(m_endSpeed-m_startSpeed) + m_startSpeed;
        }

        Vector3 moveAmount = m_moveDirection*speed*Time.deltaTime;    
        m_manager.MoveObjects(moveAmount, (speed >= 0));
        
        if(m_manager.GetHistory().DistanceSinceLastSpawn() > nextSpawnCheckDist)
        {
            if(nextObjIndex >= 0)
            {
                if(m_forceExactSpacing && m_bHasStarted)
                {
                    //we move the difference between the check dist and current dist to make sure we move at least far enough
                    //to satisfy the min spawn along with the buffer we put on ourselves
                    Vector3 gapCorrection = m_moveDirection*(m_manager.GetHistory().DistanceSinceLastSpawn() - nextSpawnCheckDist);
                    ProceduralObject newObject = m_manager.GetObjectFromPool(nextObjIndex);
                    newObject.SetStartPosition(m_startPos + gapCorrection);
                    m_manager.GetHistory().ObjectSpawned(nextObjIndex);
                    nextSpawnCheckDist = m_manager.GetMinSpawnDistance(nextObjIndex, m_moveDirection, minSpawnGap) - gapCorrection.magnitude;
                    nextObjIndex = -1;
                }
                else
                {
                    //if gap is a problem just make sure the next object is > to the min gap
                    ProceduralObject newObject = m_manager.GetObjectFromPool(nextObjIndex);
                    newObject.SetStartPosition(m_startPos);
                    m_manager.GetHistory().ObjectSpawned(nextObjIndex);
                    nextSpawnCheckDist = m_manager.GetMinSpawnDistance(nextObjIndex, m_moveDirection, minSpawnGap);
                    nextObjIndex = -1;
                    m_bHasStarted = true;
                }
            }
            else
            {
                nextObjIndex = m_manager.GetNextObjectIndex();
                if (nextObjIndex >= 0)
                {
                    // This variant adds no overshoot correction when picking, unlike
                    // MoveObjects(float).
                    nextSpawnCheckDist += m_manager.GetMinSpawnDistance(nextObjIndex, m_moveDirection, 0);
                }
            }
        }
    }

    public void Reset()
    {
        nextObjIndex = -1;
        nextSpawnCheckDist = 0;
        m_manager.Reset();
        m_bHasStarted = false;
        m_preWarmDone = false;
    }
}
