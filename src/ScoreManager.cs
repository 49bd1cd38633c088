/*
 * Keeps, for each score type, a highest-first ranking of ScoreContainer entries capped at
 * MAX_SCORES, and raises ScoresUpdated after adds and updates. A new entry is inserted before the
 * first entry whose score it beats, so ties go after existing entries. When the list overflows,
 * the player's entry is kept at the end by dropping the last ranked entry instead. EntryUpdated
 * only moves an entry toward the top, and ClearScores removes everyone except the player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    public const int MAX_SCORES = 20;
    public static event Action ScoresUpdated;
	public static ScoreManager Instance;
    /// <summary>
    /// Holds one list per score type. Awake creates the lists, and every index below NUM_TYPES must
    /// exist before entries are added.
    /// </summary>
    List<ScoreContainer>[] m_scoreEntries = new List<ScoreContainer>[(int)ScoreContainer.SCORE_TYPE.NUM_TYPES];

    public int GetEntryCount(ScoreContainer.SCORE_TYPE type)
    {
        // NUM_TYPES is a count, not a list, so it reports zero instead of indexing past the array.
        if(type == ScoreContainer.SCORE_TYPE.NUM_TYPES)
            return 0;
        return m_scoreEntries[(int)type].Count;
    }

    void Awake()
    {
        if (Instance == null)
        {
			Instance = this;
        }
        for(int i = 0; i < (int)ScoreContainer.SCORE_TYPE.NUM_TYPES; i ++)
        {
            m_scoreEntries[i] = new List<ScoreContainer>();
        }
    }

    /// <summary>
    /// Same insertion and trimming as the public overload, but for a single score type.
    /// </summary>
    void AddScoreEntry(ScoreContainer entry, ScoreContainer.SCORE_TYPE type)
    {
        int slot = (int)type;
        int element = 0;
        int score = Convert.ToInt32(entry.GetScore(type));

        // With scores [9, 7, 7, 3] and a new 7, the tests at 0 to 2 fail and 7 > 3 holds at 3,
        // giving [9, 7, 7, 7, 3]. If the list is full and no entry is beaten, the loop ends
        // without adding the entry.
        for(; element < MAX_SCORES; element ++)
        {
            if(element >= m_scoreEntries[slot].Count)
            {
                // Add new entry
                m_scoreEntries[slot].Add(entry);
                break;
            }
            else if (score > Convert.ToInt32(m_scoreEntries[slot][element].GetScore(type))) {
                // Insert new entry
                m_scoreEntries[slot].Insert(element, entry);
                break;
            }
        }

        // An overflow leaves MAX_SCORES + 1 entries, and the last one sits at index MAX_SCORES. If
        // that entry is the player, the one before it goes so the player stays listed last;
        // otherwise the last entry goes.
        if(m_scoreEntries[slot].Count > MAX_SCORES) {
            if(m_scoreEntries[slot][MAX_SCORES].m_bIsPlayer) {
                m_scoreEntries[slot].RemoveAt(MAX_SCORES - 1);
            } else {
                m_scoreEntries[slot].RemoveAt(MAX_SCORES);
            }
        }

        UpdatedScores();
    }

    public void AddScoreEntry(ScoreContainer entry)
    {
        for(int i = 0; i < (int)ScoreContainer.SCORE_TYPE.NUM_TYPES; i ++)
        {
            // An empty list takes the entry whatever its score.
            if(m_scoreEntries[i].Count <= 0)
            {
                m_scoreEntries[i].Add(entry);
                continue;
            }

            int element = 0;
            int score = Convert.ToInt32(entry.GetScore((ScoreContainer.SCORE_TYPE)i));
    
            for(; element < MAX_SCORES; element ++)
            {
                if(element >= m_scoreEntries[i].Count) {
                    m_scoreEntries[i].Add(entry);
                    break;
                }
                
                if (score > Convert.ToInt32(m_scoreEntries[i][element].GetScore((ScoreContainer.SCORE_TYPE)i))) {
                    m_scoreEntries[i].Insert(element, entry);
                    break;
                }
            }
    
            if(m_scoreEntries[i].Count > MAX_SCORES) {
                if(m_scoreEntries[i][MAX_SCORES].m_bIsPlayer) {
                    m_scoreEntries[i].RemoveAt(MAX_SCORES - 1); // If the player has fallen off the list, they should still be listed at the end, so get rid of the last rank (20th) instead of the player.
                } else {
                    m_scoreEntries[i].RemoveAt(MAX_SCORES);
                }
            }
        }

        UpdatedScores();
    }

    public void EntryUpdated(ScoreContainer entry, ScoreContainer.SCORE_TYPE typeUpdated, bool newHighScore)
    {
        // IndexOf gives -1 for an unranked entry and 0 for one already on top. Both skip the move
        // and only raise ScoresUpdated.
        int index = m_scoreEntries[(int)typeUpdated].IndexOf(entry);
        int entryIndex = index;

        if(index > 0)
        {
            int score = Convert.ToInt32(entry.GetScore(typeUpdated));
            
            int element = index - 1;

            // Only an entry that now beats its neighbour above moves; a lowered score never moves
            // down.
            if(score > Convert.ToInt32(m_scoreEntries[(int)typeUpdated][element].GetScore(typeUpdated)))
            {
                // Remove entry from list as it will be re-added.
                m_scoreEntries[(int)typeUpdated].Remove(entry);

                // Do search to place it in list in right position.
                if(element == 0)
                {
                    // We're in position 1, so we've moved to no.1.
                    m_scoreEntries[(int)typeUpdated].Insert(0, entry);
                    entryIndex = 0;
                }
                else
                {
                    // We need to go back along the list until we've found a gap.
                    element --;

                    // With [10, 8, 6, 5] and the last entry rising to 9, the entry is removed and
                    // the search starts at 1. 9 > 8 steps to 0, and 9 > 10 fails, so it goes in at
                    // 1, giving [10, 9, 8, 6].
                    while(element >= 0) {
                        if(score > Convert.ToInt32(m_scoreEntries[(int)typeUpdated][element].GetScore(typeUpdated))) {
                            element --;
                            // When every remaining entry is beaten, it is inserted at the top and
                            // the loop ends because element is negative.
                            if(element < 0) {
                                m_scoreEntries[(int)typeUpdated].Insert(0, entry);
                                entryIndex = 0;
                            }
                        } else {
                            m_scoreEntries[(int)typeUpdated].Insert(element + 1, entry);
                            entryIndex = element + 1;
                            break;
                        }
                    }
                }
            }
        }

        UpdatedScores();
    }

    public SocialUser GetScoreEntry(ScoreContainer.SCORE_TYPE type, int index)
    {
        // An index at or past the count returns null rather than throwing.
        if(index < m_scoreEntries[(int)type].Count)
        {
            return m_scoreEntries[(int)type][index].GetParent();
        }

        return null;
    }

    public void ClearScores()
    {
        for(int i = 0; i < (int)ScoreContainer.SCORE_TYPE.NUM_TYPES; i ++)
        {
            // Walks backward so RemoveAt doesn't shift entries not yet checked. No ScoresUpdated
            // is raised here.
            for(int element = m_scoreEntries[i].Count - 1; element >= 0; element --)
            {
                if(!m_scoreEntries[i][element].m_bIsPlayer)
                {
                    m_scoreEntries[i].RemoveAt(element);
                }
            }
        }
    }

    public void UpdatedScores()
    {
        // The null check covers the case where nobody has subscribed.
        if(ScoresUpdated != null)
        {
            ScoresUpdated();
        }
    }
}
