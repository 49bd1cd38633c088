/*
 * Shows one character in the store carousel and remembers its index. SetCharacter binds the index
 * and animator once, and UpdateEntryState re-reads IsLocked later. Locked achievement characters
 * are tinted black and other locked ones grey, with the lock sprite shown.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class CharacterStore_Entry : MonoBehaviour {

    int m_charID;
    bool m_locked;
    public SpriteRenderer m_lock;

    public int GetCharIndex()
    {
        return m_charID;
    }

    public void SetCharacter(int index)
    {
        m_charID = index;

        Character charDetails = CharacterManager.Instance.m_characters[index];

        GetComponent<Animator>().runtimeAnimatorController = charDetails.m_mapAnimator;

        m_locked = charDetails.IsLocked();
        if (m_locked)
        {
            m_lock.enabled = true;

            if (charDetails.m_unlockMethod == UnlockMethod.Achievement)
                GetComponent<SpriteRenderer>().color = Color.black;
            else
                GetComponent<SpriteRenderer>().color = Color.grey;
        }
        else
        {
            m_lock.enabled = false;
        }
    }

    public void UpdateEntryState()
    {
        Character charDetails = CharacterManager.Instance.m_characters[m_charID];
        m_locked = charDetails.IsLocked();
        if (m_locked)
        {
            m_lock.enabled = true;

            if (charDetails.m_unlockMethod == UnlockMethod.Achievement)
                GetComponent<SpriteRenderer>().color = Color.black;
            else
                GetComponent<SpriteRenderer>().color = Color.grey;
        }
        else
        {
            // Resetting to white undoes a black or grey tint left from an earlier locked state.
            GetComponent<SpriteRenderer>().color = Color.white;
            m_lock.enabled = false;
        }

    }

    void Start()
    {

    }

    void Update()
    {

    }
}
