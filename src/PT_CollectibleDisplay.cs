using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class PT_CollectibleDisplay : MonoBehaviour
{
    public int m_collectibleID;

    Text m_textField;

    public bool m_lockInitialValue;

    int m_totalCollectibles = 0;

    void OnEnable()
    {
        // A locked display never subscribes, so it keeps the "0/total" text set in Start.
        if(!m_lockInitialValue)
            CollectibleManager.CollectiblesUpdated += UpdateTextField;
    }

    void OnDisable()
    {
        if(!m_lockInitialValue)
            CollectibleManager.CollectiblesUpdated -= UpdateTextField;
    }

    // Use this for initialization
    void Start()
    {
        // Counts only the managed collectibles of this display's ID that exist in the scene when
        // Start runs; for example, 12 matching objects show "0/12".
        Collectible[] collectibles = UnityEngine.Object.FindObjectsOfType(typeof(Collectible)) as Collectible[];
        foreach (Collectible c in collectibles)
        {
            if (c.m_managed && c.m_managedID == m_collectibleID)
            {
                m_totalCollectibles++;
            }
        }

        m_textField = GetComponent<Text>();
        m_textField.text = "0/" + m_totalCollectibles.ToString();
    }

    void UpdateTextField(int id)
    {
        if (id == m_collectibleID)
        {
            // Ignores updates for other IDs, because every display listens to the same static
            // event.
            m_textField.text = CollectibleManager.Instance.GetCount(id).ToString() + "/" + m_totalCollectibles.ToString();
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
