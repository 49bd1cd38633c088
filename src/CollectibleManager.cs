/*
 * Counts picked-up collectibles per type and compares each count with the number of managed
 * collectibles found in the scene at Start. Progress is reported through two static callbacks.
 * Collected raises CollectiblesUpdated on every call, and raises CollectedAll plus the type's
 * events when a count reaches its total. Reset zeroes the counts but leaves the totals, and a
 * single static Instance is set in Awake.
 */
using UnityEngine;

public class CollectibleManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other objects can use it from their own Start onward.
    /// </summary>
    public static CollectibleManager Instance;
    [System.Serializable]
    public class CollectibleType
    {
        public string m_name;
        public bool m_isCurrency;
        public MelriLio_Enums.SFX m_collectedSound;

        [HideInInspector]
        public int m_count = 0;
        public _Event[] m_eventsToTrigger;
    }

    public CollectibleType[] m_collectibleTypes;

    /// <summary>
    /// Scene totals indexed like m_collectibleTypes; it stays null until Start has run.
    /// </summary>
    int[] m_totalCollectibles;


    /// <summary>
    /// Both static callbacks receive the collectible type id.
    /// </summary>
    public static System.Action<int> CollectiblesUpdated;
    public static System.Action<int> CollectedAll;

	// Use this for initialization
	void Awake ()
    {
        Instance = this;
	}

    void Start()
    {
        // One slot per collectible type; each managed scene Collectible adds one to the slot at its
        // m_managedID, so that ID must be below m_collectibleTypes.Length.
        m_totalCollectibles = new int[m_collectibleTypes.Length];

        Collectible[] collectibles = UnityEngine.Object.FindObjectsOfType(typeof(Collectible)) as Collectible[];
        foreach (Collectible c in collectibles)
        {
            if (c.m_managed)
                m_totalCollectibles[c.m_managedID]++;
        }
    }

    /// <summary>
    /// id indexes m_collectibleTypes and m_totalCollectibles. The completion check uses ==, so it
    /// fires when the count lands exactly on the total: 9 plus 1 against a total of 10 fires, but 9
    /// plus 2 does not.
    /// </summary>
    public void Collected(int id, int quantity)
    {
        // Type 0 is also reported to GameStatistics as stars.
        if (id == 0)
            GameStatistics.GotStars(quantity);

        m_collectibleTypes[id].m_count += quantity;

        if (m_collectibleTypes[id].m_count == m_totalCollectibles[id])
        {
            if (CollectedAll != null)
            {
                CollectedAll(id);
            }
            if (m_collectibleTypes[id].m_eventsToTrigger != null && m_collectibleTypes[id].m_eventsToTrigger.Length > 0) {
                foreach (var ev in m_collectibleTypes[id].m_eventsToTrigger) {
                    ev.ActivateEvent ();
                }
            }
        }

        // Sound, currency and the update callback happen for every pickup, whether or not the
        // total was reached.
        SoundManager.Get().PlaySoundEffect(m_collectibleTypes[id].m_collectedSound, true);

        if (m_collectibleTypes[id].m_isCurrency)
        {
            CurrencyManager.Instance.AddCoins(quantity, false);
        }

        if (CollectiblesUpdated != null)
        {
            CollectiblesUpdated(id);
        }
    }

    public void Reset()
    {
        foreach (var coll in m_collectibleTypes)
        {
            coll.m_count = 0;
        }
    }

    public int GetCount(int id)
    {
        return m_collectibleTypes[id].m_count;
    }
}
