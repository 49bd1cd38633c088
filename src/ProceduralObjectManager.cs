using UnityEngine;
using System.Collections.Generic;

//Handles the spawning and tracking of objects that spawn dyanmically
//used for obstacles and anything else that needs to spawn ahead and behind the player.
public class ProceduralObjectManager : MonoBehaviour
{
    public ProceduralObject[] m_objects;
    public Transform m_objectsParent;
    public Transform[] m_moveControllers;
    public int m_moveControllerIndex;
    public float m_moverResetDist = 200;
    private float m_lastMoverReset;
    /// <summary>
    /// Pool per object type, parallel to m_objects; each list is reused round-robin through
    /// m_objectPoolIndex.
    /// </summary>
    private List<List<ProceduralObject>> m_objectPool;
    private List<ProceduralObject> m_activeObjects;
    private List<int> m_objectPoolIndex;
    /// <summary>
    /// Running sums of spawn probabilities, one per object type, rebuilt on every pick.
    /// </summary>
    private float[] m_probabilityCache;

    private ProceduralObjectHistory objectHistory;
    public List<Vector2> m_objectBounds;
    private float m_totalMoveDist;
    private float m_timeModifier = 1.0f;

    public void SetTimeModifier(float value)
    {
        m_timeModifier = value;
    }

    public float GetTimeModifier()
    {
        return m_timeModifier;
    }

    //performs initialization of object pools when the game starts
    void Awake()
    {
        m_probabilityCache = new float[m_objects.Length];
        m_objectPool = new List<List<ProceduralObject>>();
        m_objectPoolIndex = new List<int>();
        m_objectBounds = new List<Vector2>();
        m_activeObjects = new List<ProceduralObject>();
        
        for (int i = 0; i < m_objects.Length; i++)
        {
            // Pools, indices and bounds are filled per type in m_objects order, so a type's index
            // is its position in m_objects.
            m_objectPoolIndex.Add(0);
            m_objectBounds.Add(Vector2.zero);
            m_objectPool.Add(new List<ProceduralObject>());
            // Creates one instance per type up front so its bounds get measured, then deactivates
            // it and takes it out of m_activeObjects; the pool reuses it.
            GetObjectFromPool(i).deactivate();
            m_activeObjects.RemoveAt(m_activeObjects.Count - 1);
        }
        
        if(m_hasPreStartLoop)
        {
            m_startLoopIndices = new List<int>();
            // Maps each pre-start prefab to its index in m_objects; a prefab not in m_objects is
            // skipped, so the loop can end up shorter than m_preStartLoop.
            foreach(ProceduralObject obj in m_preStartLoop)
            {
                for(int i = 0; i < m_objects.Length; ++i)
                {
                    if(obj == m_objects[i])
                    {
                        m_startLoopIndices.Add(i);
                        break;
                    }
                }
            }
        }

        //This object manager can control multiple moving objects but only one at a time.
        //the object holder always has a transform with the collider
        //The object spawning is set in relation to the controller for precision
        //when moving the object we simply move the controller
        //to make it easy to move multiple controllers we check each frame if
        //the object holder is not the child of the current controller and
        //make it the child again after the controller has moved far enough from its origin
        m_objectsParent.parent = m_moveControllers[m_moveControllerIndex];
    }
    
    // Use this for initialization
    void Start () {
        objectHistory = gameObject.GetComponent<ProceduralObjectHistory>();
    }

    //sets the y value of the bounds, assumes bounds are centered around the
    //origin and symetrical and contain a box collider with width and height
    private void SetBounds(int objIndex, ProceduralObject obj)
    {
        //find center of all the objects and check if its near the parents
        Vector3 totalCenter = Vector3.zero;
        float renderCount = 0;
        
        Renderer[] renderers = obj.gameObject.transform.GetComponentsInChildren<Renderer>();
        foreach(Renderer renderer in renderers)
        {
            totalCenter += renderer.bounds.center;
            renderCount++;
        }

        // With no renderers renderCount is 0, so this divides by zero and the center becomes NaN.
        totalCenter /= renderCount;
        totalCenter -= obj.gameObject.transform.position;
        
        if(Mathf.Abs(totalCenter.x) > 0.01f || Mathf.Abs(totalCenter.y) > 0.01f)
        {
            Debug.LogError(obj.gameObject.name +" is not centered around the parent object, Off by " + totalCenter.x + "," + totalCenter.y);
        }

        Bounds bounds = new Bounds(totalCenter + obj.gameObject.transform.position, Vector3.zero);
        //find the total bounds of all the objects in this transform
        foreach(Renderer renderer in renderers)
        {
            bounds.Encapsulate(renderer.bounds);
        }

        // Extents are half sizes: a 4 by 2 box stores (2, 1).
        m_objectBounds[objIndex] = new Vector3(bounds.extents.x, bounds.extents.y);
    }

    //sets the y value of the bounds, assumes bounds are centered around the
    //origin and symetrical and contain a box collider with width and height
    void SetBounds()
    {
        //find center of all the objects and check if its near the parents
        Vector3 totalCenter = Vector3.zero;
        float renderCount = 0;
        
        foreach(ProceduralObject obj in m_objects)
        {
            renderCount = 0;

            foreach(Transform child in obj.gameObject.transform)
            {
                if(child.gameObject.renderer != null)
                {
                    totalCenter += child.gameObject.renderer.bounds.center;
                    renderCount++;
                }
            }

            totalCenter /= renderCount;
            totalCenter -= obj.gameObject.transform.position;
            if(Mathf.Abs(totalCenter.x) > 0.01f || Mathf.Abs(totalCenter.y) > 0.01f)
            {
                Debug.LogError(obj.gameObject.name +" is not centered around the parent object, Off by " + totalCenter.x + "," + totalCenter.y);
            }
            
            Bounds bounds = new Bounds(totalCenter, Vector3.zero);
            //find the total bounds of all the objects in this transform
            foreach(Transform child in obj.gameObject.transform)
            {
                bounds.Encapsulate(child.gameObject.renderer.bounds);
            }

            m_objectBounds.Add(new Vector3(bounds.extents.x, bounds.extents.y));
        }
    }

    /// <summary>
    /// Returns the next type to spawn, or -1 if none. Before start it cycles the pre-start loop in
    /// order, or returns -1 if there is none.
    /// </summary>
    public int GetNextObjectIndex()
    {
        if(!m_hasStarted)
        {
            if(m_hasPreStartLoop)
            {
                // Throws if the pre-start loop matched no prefab, because the list is empty.
                int nextIndex = m_startLoopIndices[m_startLoopIndex];
                m_startLoopIndex++;
                if(m_startLoopIndex >= m_startLoopIndices.Count)
                {
                    m_startLoopIndex = 0;
                }
                return nextIndex;
            }
            else
            {
                return -1;
            }
        }

        float totalProbability = 0;
        float prob = 0;
        
        //determine probability of each object based on its probabliity function
        //and also determine different things based on how long the game has been played
        float totalDist = objectHistory.GetTotalDistance();
        int totalObjects = objectHistory.GetTotalObjects();

        for(int i = 0; i < m_objects.Length; ++i)
        {
            prob = m_objects[i].GetSpawnProbability(this, totalObjects, totalDist);
            // Cumulative sum: weights 1, 3 and 0 give 1, 4, 4, so a draw in [0, 4] lands on type 0
            // up to 1 and on type 1 above that.
            m_probabilityCache[i] = prob+totalProbability;
            totalProbability += prob;
        }
        
        //if no objects can spawn return -1
        if(totalProbability <= 0)
        {
            // Negative weights are not clamped, so a negative term still shrinks the total and the
            // later cumulative values.
            return -1;
        }
        
        //sort objects based on total probability
        float randValue = Random.Range(0, totalProbability);
        int index = -1;
        for(int i = 0; i < m_probabilityCache.Length; ++i)
        {
            // The first cumulative value at or above the draw wins, so a zero-weight type that
            // follows a nonzero one is never chosen.
            if(randValue <= m_probabilityCache[i])
            {
                index = i;
                break;
            }
        }

        return index;
    }

    /// <summary>
    /// Returns a pooled instance of the type, activated and added to m_activeObjects, or null for a
    /// negative index. The pool grows when the slot at the cursor is still active.
    /// </summary>
    public ProceduralObject GetObjectFromPool(int objIndex)
    {
        if(objIndex < 0)
        {
            return null;
        }
        
        ProceduralObject newObject = null;
        List<ProceduralObject> pool = m_objectPool[objIndex];
        int index = m_objectPoolIndex[objIndex];
        
        // Only the cursor slot is checked; an inactive instance elsewhere is not reused while the
        // cursor slot is still in use.
        if(pool.Count > 0 && !pool[index].isActive())
        {
            newObject = pool[index];
            m_activeObjects.Add(newObject);
            newObject.activate();
            m_objectPoolIndex[objIndex] = (index + 1)%pool.Count;
            return newObject;
        }

        newObject = ((GameObject)Instantiate(m_objects[objIndex].gameObject)).GetComponent<ProceduralObject>();
        newObject.setParent(m_objectsParent);
        m_activeObjects.Add(newObject);
        
        //assumes non active objects are finished with and can be reused therefore
        //after getting an item we shift the get start by one so that the next call gets the next frame
        if(m_objectPool[objIndex].Count == 0)
        {
            // Bounds are measured once per type, from the first instance made.
            SetBounds(objIndex, newObject);
        }

        // Inserting at the cursor keeps the round-robin order, and the cursor then moves past the
        // new item. pool is the same list, so Count already includes the new item and the modulo
        // cannot divide by zero.
        m_objectPool[objIndex].Insert(index, newObject);
        m_objectPoolIndex[objIndex] = (index + 1)%pool.Count;
        
        return newObject;
    }
    
    public void SetResetDistance(float dist)
    {
        m_totalMoveDist = dist;
    }
    
    /// <summary>
    /// A negative time modifier reverses direction and also scales the move by a negative factor;
    /// zero freezes everything, including distance.
    /// </summary>
    public void MoveObjects(Vector3 moveAmount, bool isForwards)
    {
        if (m_timeModifier < 0)
        {
            isForwards = !isForwards;
        }
        else if (m_timeModifier == 0)
        {
            return;
        }

        moveAmount *= m_timeModifier;

        if(!m_hasStarted && !m_hasPreStartLoop)
        {
            return;
        }

        if(isForwards)
        {
            // Distance is tracked before scaling is undone, so with a time modifier of 0.5 a 10
            // unit move counts as 5.
            objectHistory.AddDistance(moveAmount.magnitude);
        }
        else
        {
            objectHistory.AddDistance(-moveAmount.magnitude);
        }

        m_lastMoverReset += moveAmount.magnitude;
        // Every m_moverResetDist units the parent moves to the next controller, and that
        // controller is set back to the origin. This keeps world coordinates small. Objects keep
        // their world position while being reparented.
        if(m_lastMoverReset > m_moverResetDist)
        {
            m_moveControllerIndex = (m_moveControllerIndex + 1) % m_moveControllers.Length;
            m_moveControllers[m_moveControllerIndex].position = Vector3.zero;
            m_objectsParent.parent = m_moveControllers[m_moveControllerIndex];
            m_lastMoverReset = 0;
        }
        
        //move the controller
        m_moveControllers[m_moveControllerIndex].position += moveAmount;

        if(m_activeObjects.Count > 0)
        {
            // Only the oldest active object is checked, and at most one is retired per call. This
            // relies on objects being spawned in travel order.
            if(Mathf.Abs((m_activeObjects[0].transform.position-m_activeObjects[0].GetStartPosition()).magnitude) > m_totalMoveDist)
            {
                m_activeObjects[0].deactivate();
                m_activeObjects.RemoveAt(0);
            }
        }
    }
    
    //gets the min distance one object has to wait before spawning
    public float GetMinSpawnDistance(int objIndex, Vector3 direction, float addGap)
    {
        Vector2 absDir = new Vector2(Mathf.Abs(direction.x),Mathf.Abs(direction.y));
        return Vector2.Dot(absDir, m_objectBounds[objIndex])+addGap+m_objects[objIndex].minDistanceModifier;
    }
    
    //gets the index based on prefab given
    public int GetObjectIndex(ProceduralObject procObj)
    {
        for(int i = 0; i < m_objects.Length; ++i)
        {
            if(m_objects[i].gameObject == procObj.gameObject)
            {
                return i;
            }
        }

        return -1;
    }

    //returns the number of different objects that can spawn
    public int GetObjectTypeCount()
    {
        return m_objects.Length;
    }

    public ProceduralObjectHistory GetHistory()
    {
        return objectHistory;
    }

    public void DeactivateObjects()
    {
        foreach(ProceduralObject obj in m_activeObjects)
        {
            obj.deactivate();
        }
    }

    public void ActivateObjects()
    {
        foreach(ProceduralObject obj in m_activeObjects)
        {
            obj.activate();
        }
    }
    
    /// <summary>
    /// Keeps the pooled instances, so they are reused after a restart; only the tracking and
    /// history are cleared.
    /// </summary>
    public void Reset()
    {
        DeactivateObjects();
        m_activeObjects.Clear();
        objectHistory.Reset(true);
        m_hasStarted = false;
        m_timeModifier = 1.0f;
    }

    public bool m_hasPreStartLoop;
    public ProceduralObject[] m_preStartLoop;
    private List<int> m_startLoopIndices;
    private int m_startLoopIndex;
    public bool m_hasStarted;
    public bool m_preWarm;
}
