/*
 * Records what the procedural generator has spawned and how far it has travelled, for the spawn
 * rules and the distance display. ObjectSpawned stamps the current total distance for its type and
 * writes the type index into a ring buffer of the last 50 spawns. For each type it also counts the
 * objects spawned since that type last appeared, where -1 means not since the last reset.
 * AddDistance raises UpdateScoreDisplays only once the manager has started, and Reset always
 * raises it.
 */
using UnityEngine;

public class ProceduralObjectHistory : MonoBehaviour {


    const int MAX_OBJECT_HISTORY = 50;

    // History information
    int[] m_objectHistory = new int[MAX_OBJECT_HISTORY];
    /// <summary>
    /// Points at the newest ring entry. The first spawn moves it to 0, and after index 49 it wraps
    /// to 0, overwriting the oldest entry.
    /// </summary>
    int m_objectHistoryIndex = -1;
    float m_lastSpawnDistance;
    float[] m_lastObjectSpawnDistances;
    int[] m_objectsSinceObjectType;

    int m_oldestActiveObjectIndex = -1;

    float m_totalDistance = 0;
    int m_totalObjects = 0;
    ProceduralObjectManager m_manager;

    public System.Action UpdateScoreDisplays;
	// Use this for initialization
	void Awake () {
        m_manager = GetComponent<ProceduralObjectManager>();
	}

    void Start()
    {


        // The per-type arrays are sized here from the manager's type count, so ObjectSpawned and
        // the per-type queries only work after Start.
        m_lastObjectSpawnDistances = new float[m_manager.GetObjectTypeCount()];
        m_objectsSinceObjectType = new int[m_manager.GetObjectTypeCount()];

        for(int i = 0; i < m_objectsSinceObjectType.Length; i++)
        {
			m_lastObjectSpawnDistances[i] = -1;
            m_objectsSinceObjectType[i] = -1;
        }
    }

    public void AddDistance(float distance)
    {
        m_totalDistance += distance;
		if(m_manager.m_hasStarted && UpdateScoreDisplays != null)
			UpdateScoreDisplays();
    }

    public void Reset(bool adjustLastSpawn = false)
    {
        // Rebases the last spawn on the cleared total: a total of 500 with the last spawn at 480
        // becomes -20, so DistanceSinceLastSpawn still reads 20.
        if (adjustLastSpawn)
            m_lastSpawnDistance -= m_totalDistance;

        for (int i = 0; i < m_objectsSinceObjectType.Length; i++)
        {
            m_lastObjectSpawnDistances[i] = -1;
            m_objectsSinceObjectType[i] = -1;
        }

        for (int i = 0; i < m_objectHistory.Length; i++)
        {
            m_objectHistory[i] = -1;
        }
        m_objectHistoryIndex = -1;
        m_totalDistance = 0;
        m_totalObjects = 0;
        m_oldestActiveObjectIndex = -1;

        if (UpdateScoreDisplays != null)
            UpdateScoreDisplays();
    }

    public void ObjectSpawned(int objIndex)
    {

        m_totalObjects++;
        m_lastSpawnDistance = m_totalDistance;
        m_lastObjectSpawnDistances[objIndex] = m_totalDistance;
        m_objectHistoryIndex = (m_objectHistoryIndex+1)% MAX_OBJECT_HISTORY;
        m_objectHistory[m_objectHistoryIndex] = objIndex;
        
        for(int i = 0, size = m_manager.GetObjectTypeCount(); i < size; i++)
        {
            // Types not seen stay at -1: counts [0, 2, -1] become [0, 3, -1] after another spawn
            // of type 0.
            if (i != objIndex && m_objectsSinceObjectType[i] >= 0)
                m_objectsSinceObjectType[i]++;
        }
        m_objectsSinceObjectType[objIndex] = 0;

    }

    public int GetLastObjectIndex()
    {
        return m_objectHistory[ m_objectHistoryIndex ];
    }

    public float GetLastSpawnDistance()
    {
        return m_lastSpawnDistance;
    }

    public float DistanceSinceLastSpawn()
    {
        return m_totalDistance - m_lastSpawnDistance;
    }

    public float GetTotalDistance()
    {
        return m_totalDistance;
    }

    public int GetTotalObjects()
    {
        return m_totalObjects;
    }

    public int ObjectsSinceLastOfType(int objIndex)
    {
        return m_objectsSinceObjectType[objIndex];
    }

    public float DistanceSinceLastOfType(int objIndex)
    {
        // A type with no stamped spawn distance reports -1, which SpawnPreventRules treats as no
        // restriction.
        if (m_lastObjectSpawnDistances[objIndex] < 0)
            return -1;
        return m_totalDistance - m_lastObjectSpawnDistances[objIndex];
    }

    public ProceduralObjectManager GetManager()
    {
        return m_manager;
    }
}
