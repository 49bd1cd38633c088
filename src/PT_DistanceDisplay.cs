/*
 * Shows the generator's total distance, cut to a whole number, in the Text on the same object.
 * Unless m_lockInitialValue is set, it follows UpdateScoreDisplays; otherwise it only shows the
 * value present when it was enabled.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class PT_DistanceDisplay : MonoBehaviour
{
    Text m_textField;
    public ProceduralObjectHistory m_proceduralGenerator;
    public bool m_lockInitialValue;

    void OnEnable()
    {
        if (!m_lockInitialValue)
            m_proceduralGenerator.UpdateScoreDisplays += UpdateDisplay;

        // This uses m_textField, which Awake has already filled because Unity runs Awake before
        // OnEnable on the same object. Before the manager has started, the text reads 0.
        if (m_proceduralGenerator.GetManager().m_hasStarted)
            UpdateDisplay();
        else
            m_textField.text = "0";
    }

    void OnDisable()
    {
        if (!m_lockInitialValue)
            m_proceduralGenerator.UpdateScoreDisplays -= UpdateDisplay;
    }



    // Use this for initialization
    void Awake()
    {
        m_textField = gameObject.GetComponent<Text>();
    }

    void Start()
    {
    
    }

    void UpdateDisplay()
    {
        m_textField.text = ((int)m_proceduralGenerator.GetTotalDistance()).ToString();
    }
}
