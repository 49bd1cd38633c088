using UnityEngine;

/// <summary>
/// A person on the score table: the local player or a friend, with their scores and photo.
/// </summary>
public class SocialUser
{
    public ScoreContainer scores;

    public Texture2D photo;
    public bool photoLoaded = false;
    public bool photoLoading = false;

    public SocialUser()
    {
        scores = new ScoreContainer(this);
    }

    /// <summary>
    /// Marks this user as the local player, whose scores come from PlayerPrefs.
    /// </summary>
    public void SetAsPlayer()
    {
        scores.SetAsPlayer();
    }
}
