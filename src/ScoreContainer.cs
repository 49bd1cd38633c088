/*
 * Holds one user's scores, one slot per SCORE_TYPE, and keeps ScoreManager's ranking in step with
 * them. The first SetScore with a non-empty value, or SetAsPlayer when not logged in, registers
 * the container with ScoreManager. Later SetScore calls report an update so the ranking can move
 * the entry. For the local player, SubmitScore writes the chosen types to PlayerPrefs under the
 * keys in m_scoreKeys.
 */
using System;
using System.Collections;
using UnityEngine;
public class ScoreContainer
{
    /// <summary>
    /// These parallel arrays are indexed by SCORE_TYPE and need one entry for each type below
    /// NUM_TYPES, or the loops in SetAsPlayer and SubmitScore go out of range.
    /// </summary>
    public static readonly string[] m_scoreKeys = { "level" };
    public static readonly object[] m_defaultValues = { 1 };

    public bool m_bIsPlayer = false;
    public static bool m_bFacebookStoring = true;
    public static SCORE_TYPE m_fbScoreType = SCORE_TYPE.LEVEL;
    public static bool m_bUpdateRequired = false;

    public enum SCORE_TYPE
    {
        LEVEL,

        NUM_TYPES
    }

    object[] m_scores;
    bool m_bInitialised;
    SocialUser m_parent;

    public ScoreContainer(SocialUser parent)
    {
        m_scores = new object[(int)SCORE_TYPE.NUM_TYPES];
        m_parent = parent;
    }

    public SocialUser GetParent()
    {
        return m_parent;
    }

    public void SetAsPlayer()
    {
        m_bIsPlayer = true;

        if(!SocialManager.Instance.IsLoggedIn())
        {
            for(int i = 0; i < (int)SCORE_TYPE.NUM_TYPES; i++)
            {
                // Offline scores come from PlayerPrefs as strings, so the default 1 is stored as
                // "1". The Convert calls in IsHighScore and ScoreManager parse it back to a
                // number.
                m_scores[i] = PlayerPrefs.GetString(m_scoreKeys[i], m_defaultValues[i].ToString());
            }
            
            // The flag makes sure the container joins the ranking only once, whichever method
            // registers it first.
            if(!m_bInitialised)
            {
                m_bInitialised = true;
                ScoreManager.Instance.AddScoreEntry(this);
            }
        }
    }

    public object GetScore(SCORE_TYPE type)
    {
        return m_scores[(int)type];
    }

    public bool IsHighScore(SCORE_TYPE type, int newScore)
    {
        // Stored values may be strings or numbers, and Convert handles both: a stored "4" against
        // newScore 5 returns true. An equal score is not a high score.
        if(newScore > Convert.ToInt32(m_scores[(int)type]))
        {
            return true;
        }

        return false;
    }

    public bool IsHighScore(SCORE_TYPE type, float newScore)
    {
        if(newScore > Convert.ToSingle(m_scores[(int)type]))
        {
            return true;
        }

        return false;
    }

    public void SetScore(SCORE_TYPE type, object score, bool newHighScore)
    {
        // An empty string resets the slot to its default without notifying ScoreManager.
        if(score.ToString() != string.Empty)
        {
            m_scores[(int)type] = score;

            if(!m_bInitialised)
            {
                m_bInitialised = true;
                ScoreManager.Instance.AddScoreEntry(this);
            }
            else
            {
                ScoreManager.Instance.EntryUpdated(this, type, newHighScore);
            }

            // Static, so any container's change raises the one shared flag.
            m_bUpdateRequired = true;
        }
        else
        {
            m_scores[(int)type] = m_defaultValues[(int)type];
        }
    }

    public void SubmitScore(SCORE_TYPE type)
    {
        SCORE_TYPE[] types = {type};
        SubmitScore(types);
    }

    public void SubmitScore(SCORE_TYPE[] types)
    {
        if(m_bIsPlayer)
        {
            // Push all score types to player store.
            for(int i = 0; i < types.Length; i++)
            {
                PlayerPrefs.SetString(m_scoreKeys[(int)types[i]], m_scores[(int)types[i]].ToString());
            }

            PlayerPrefs.Save();

            if(SocialManager.Instance.IsLoggedIn())
            {
                Hashtable dataStore = new Hashtable();

                for(int i = 0; i < types.Length; i++)
                {
                    dataStore.Add(m_scoreKeys[(int)types[i]], m_scores[(int)types[i]]);
                }
            }
        }
    }
}
