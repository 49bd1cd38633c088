/*
 * Types queued lines into a UI Text field one letter at a time with a sound per letter, holding
 * each finished line on screen for a minimum time. Say appends to the queue and Update starts a
 * Speak coroutine for its head. The stop coroutines cancel the current line by clearing
 * m_bSpeaking, blank the text and trim the queue, and SayImmediate then puts its text at the
 * front. The initial text is queued m_initialDelay seconds after the parent panel finishes
 * bringing in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TalkText : MonoBehaviour
{
    public Text m_textField;
    /// <summary>
    /// Index 0 is the line being typed; it leaves the queue only when fully shown or stopped.
    /// </summary>
    private List<string> m_speechQueue = new List<string>();
    private bool m_bSpeaking;
    /// <summary>
    /// Blocks Update from starting speech while a stop runs, and makes overlapping stops wait their
    /// turn.
    /// </summary>
    private bool m_speechStopped;
    public float m_minTextDisplayTime = 1;
    public MelriLio_Enums.SFX m_letterSound;
    public float m_letterdelay = 0.03f;
    public string m_initialText = string.Empty;
    public float m_initialDelay = 0.5f;
    public BasePanel m_parentPanel;
    public bool m_clearOnHide = true;

    void OnEnable()
    {
        m_parentPanel.BringInComplete += MadeActive;
    }

    void OnDisable()
    {
        m_parentPanel.BringInComplete -= MadeActive;
    }

    void MadeActive()
    {
        StartCoroutine(SayInitialText());
    }

    IEnumerator SayInitialText()
    {
        yield return new WaitForSeconds(m_initialDelay);
        Say(m_initialText);
    }
    
    //adds a word to the speach list
    public void Say(string text)
    {
        m_speechQueue.Add(text);
    }

    public void SayImmediate(string text)
    {
        StartCoroutine(StopSpeech(true, text));
    }

    public void StopCurrentSpeech()
    {
        StartCoroutine(StopSpeech(false));
    }

    //tries to speak a word every frame
    void Update()
    {
        if(!m_speechStopped && !m_bSpeaking && m_speechQueue.Count > 0)
        {
	        // Speak sets m_bSpeaking before its first yield, so only one coroutine starts even
	        // though Update runs every frame.
	        StartCoroutine(Speak(m_speechQueue[0], m_letterdelay));
        }
    }

    //stops speech and clears the text and queue
    IEnumerator StopSpeech(bool clearQueue, string newSpeech)
    {
        while(m_speechStopped)
        {
            yield return null;
        }
        m_speechStopped = true;
        
        // A running Speak sees this cleared flag at its next check and exits without removing its
        // line.
        m_bSpeaking = false;
        m_textField.text = string.Empty;
        if(clearQueue)
        {
            m_speechQueue.Clear();
        }

        // Waiting a frame and then its end lets the cancelled Speak exit before new text goes to
        // the front.
        yield return null;
        yield return new WaitForEndOfFrame();
        m_speechQueue.Insert(0, newSpeech);
        m_speechStopped = false;
    }
    
    //stops speech and clears the text and queue
    IEnumerator StopSpeech(bool clearQueue)
    {
        while(m_speechStopped)
        {
            yield return null;
        }
        m_speechStopped = true;

        m_bSpeaking = false;
        m_textField.text = string.Empty;

        if (clearQueue)
        {
            m_speechQueue.Clear();
        }
        else if(m_speechQueue.Count >= 1)
        {
            m_speechQueue.RemoveAt(0);
        }

        yield return null;
        yield return new WaitForEndOfFrame();
        m_speechStopped = false;
    }

    //adds letters to the text field one letter at a time
    IEnumerator Speak(string word, float letterDelay)
    {
        int currentLetter = 0;
        m_textField.text = string.Empty;
        m_bSpeaking = true;
        //maintain a timer to catch the first frame
        float timeSinceLast = 0;

        while (currentLetter < word.Length && m_bSpeaking)
        {
            m_textField.text += word[currentLetter];
            currentLetter++;
            SoundManager.Get().PlaySoundEffect(m_letterSound, false);
            // Each letter takes at least one frame; a 0.03 second delay at 60 frames per second
            // shows one letter every second frame.
            while(timeSinceLast < letterDelay)
            {
                yield return null;
                if(!m_bSpeaking)
                {
                    yield break;
                }
                timeSinceLast += Time.deltaTime;
            }
            timeSinceLast = 0;
        }

        //if our speech has a word complete wait before going onto the next item
        //allows the user time to view the text
        float delay = 0;
        while(m_bSpeaking && delay < m_minTextDisplayTime)
        {
            delay += Time.deltaTime;
            yield return null;
        }

        if(m_bSpeaking)
        {
        	m_speechQueue.RemoveAt(0);
        	m_bSpeaking = false;
        }
    }

    public bool IsSpeaking()
    {
        return m_bSpeaking;
    }
}
