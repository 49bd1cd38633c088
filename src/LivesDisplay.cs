using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LivesDisplay : MonoBehaviour
{
    Text m_textField;

    void OnEnable()
    {
        // Subscribing here needs LivesManager.Instance to be set before this component is enabled.
        LivesManager.Instance.LivesUpdated += UpdateText;
    }

    void OnDisable()
    {
        LivesManager.Instance.LivesUpdated -= UpdateText;
    }

    // Use this for initialization
    void Awake()
    {
        m_textField = gameObject.GetComponent<Text>();
    }

    void UpdateText(int lives)
    {
        m_textField.text = lives.ToString();
    }

    // Use this for initialization
    void Start()
    {
        // Shows the current value at once, since LivesUpdated only reports later changes.
        UpdateText(LivesManager.Instance.GetLives());
    }

    // Update is called once per frame
    void Update()
    {

    }
}
