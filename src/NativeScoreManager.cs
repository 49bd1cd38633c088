/*
 * Holds the leaderboard ID table and submits scores through Unity's Social API, keeping a single
 * static Instance.
 */
using UnityEngine;


using Prime31;

public class NativeScoreManager : MonoBehaviour {
    public static NativeScoreManager Instance;

    /// <summary>
    /// Level n reads entry n - 1 in the map controller, so entry 0 belongs to level 1, and the
    /// table's 40 entries bound the levels that can load scores.
    /// </summary>
    public static string [] LeaderboardIDs = 
    {
        "LEADERBOARD_ID_01", 
        "LEADERBOARD_ID_02", 
        "LEADERBOARD_ID_03", 
        "LEADERBOARD_ID_04", 
        "LEADERBOARD_ID_05", 
        "LEADERBOARD_ID_06", 
        "LEADERBOARD_ID_07", 
        "LEADERBOARD_ID_08", 
        "LEADERBOARD_ID_09", 
        "LEADERBOARD_ID_10", 
        "LEADERBOARD_ID_11", 
        "LEADERBOARD_ID_12", 
        "LEADERBOARD_ID_13", 
        "LEADERBOARD_ID_14", 
        "LEADERBOARD_ID_15", 
        "LEADERBOARD_ID_16",
        "LEADERBOARD_ID_17", 
        "LEADERBOARD_ID_18", 
        "LEADERBOARD_ID_19", 
        "LEADERBOARD_ID_20", 
        "LEADERBOARD_ID_21", 
        "LEADERBOARD_ID_22", 
        "LEADERBOARD_ID_23", 
        "LEADERBOARD_ID_24", 
        "LEADERBOARD_ID_25", 
        "LEADERBOARD_ID_26", 
        "LEADERBOARD_ID_27", 
        "LEADERBOARD_ID_28", 
        "LEADERBOARD_ID_29", 
        "LEADERBOARD_ID_30", 
        "LEADERBOARD_ID_31", 
        "LEADERBOARD_ID_32", 
        "LEADERBOARD_ID_33", 
        "LEADERBOARD_ID_34", 
        "LEADERBOARD_ID_35", 
        "LEADERBOARD_ID_36", 
        "LEADERBOARD_ID_37", 
        "LEADERBOARD_ID_38", 
        "LEADERBOARD_ID_39", 
        "LEADERBOARD_ID_40" };
	
	void Awake () {
        // The first instance to wake becomes Instance; any later copy destroys its whole
        // GameObject, not just this component, and returns.
        if (Instance == null)
            Instance = this;
        else
        {
            Destroy(gameObject);
            return;
        }
	}
	
	void Start () {
	
	}

    public void SubmitScore(string scoreboard, int score)
    {
        // Nothing is sent or queued when the local user is not signed in; the score is simply
        // dropped.
        if (Social.localUser.authenticated)
        {
            // The reported value is ten times the given score, so 42 is posted as 420; the
            // callback only logs whether the platform accepted it.
            Social.ReportScore(score * 10, scoreboard, result =>
            {
                Debugger.Print("Score submission successful = " + result);
            });
        }
    }
}
