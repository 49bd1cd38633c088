using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A modal dialog on a canvas of its own: a title, a message and one button per label, each a copy
/// of m_buttonTemplate placed beside it. Pressing a button hides the dialog and hands its label to
/// the callback.
/// </summary>
public class AlertManager : MonoBehaviour
{
    public static AlertManager Instance;

    public GameObject m_dialog;
    public Text m_titleText;
    public Text m_messageText;
    public Button m_buttonTemplate;

    List<Button> m_buttons = new List<Button>();
    Action<string> m_callback;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;

            m_buttonTemplate.gameObject.SetActive(false);
            m_dialog.SetActive(false);
        }
    }

    public void ShowAlert(string title, string message, string[] buttons)
    {
        ShowAlert(title, message, buttons, null);
    }

    /// <summary>
    /// A new alert replaces one still showing; the replaced alert's callback is not called.
    /// </summary>
    public void ShowAlert(string title, string message, string[] buttons, Action<string> callback)
    {
        Debugger.Print("Alert: " + title + " - " + message);

        ClearButtons();

        m_titleText.text = title;
        m_messageText.text = message;
        m_callback = callback;

        m_dialog.SetActive(true);

        foreach (string label in buttons)
        {
            Button button = Instantiate(m_buttonTemplate) as Button;
            button.transform.SetParent(m_buttonTemplate.transform.parent);
            button.name = label;
            button.gameObject.SetActive(true);
            button.GetComponentsInChildren<Text>()[0].text = label;

            string pressed = label;
            button.onClick.AddListener(() => ButtonPressed(pressed));

            m_buttons.Add(button);
        }
    }

    void ButtonPressed(string label)
    {
        m_dialog.SetActive(false);
        ClearButtons();

        Action<string> callback = m_callback;
        m_callback = null;

        if (callback != null)
        {
            callback(label);
        }
    }

    void ClearButtons()
    {
        foreach (Button button in m_buttons)
        {
            Destroy(button.gameObject);
        }

        m_buttons.Clear();
    }
}
