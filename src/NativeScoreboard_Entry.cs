/*
 * Holds the rank, name and score Text fields of one leaderboard row.
 */
using UnityEngine;
using UnityEngine.UI;

public class NativeScoreboard_Entry : MonoBehaviour 
{

	public Text m_rankText;
	public Text m_nameText;
	public Text m_scoreText;

}
