/*
 * Keeps a scroll list's row count matched to ScoreManager's entry count for one score type, adding
 * or removing one row per frame; each new row is given this board and its position index.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class Scoreboard : MonoBehaviour 
{
	public GameObject m_entryPrefab;
	public ScrollList m_list;
	
	public ScoreContainer.SCORE_TYPE m_scoreType = ScoreContainer.SCORE_TYPE.NUM_TYPES;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// With the default NUM_TYPES and an empty list, the board does nothing.
		if(m_scoreType == ScoreContainer.SCORE_TYPE.NUM_TYPES && m_list.Count() <= 0)
		{
			return;
		}
		
		// Adjusts by at most one row per frame, so 5 missing rows take 5 frames to appear.
		if(m_list.Count() < ScoreManager.Instance.GetEntryCount(m_scoreType))
		{
			GameObject newEntry = (GameObject)Object.Instantiate(m_entryPrefab);
			Scoreboard_Entry entry = newEntry.GetComponent<Scoreboard_Entry>();
			if(entry != null)
			{
				entry.m_parent = this;
				entry.index = m_list.Count();
			}
			
			m_list.AddItem(newEntry);
		}
		
		if(m_list.Count() > ScoreManager.Instance.GetEntryCount(m_scoreType))
		{
			m_list.RemoveItem(m_list.Count() - 1);
		}
	}
}
