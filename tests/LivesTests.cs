/*
 * Checks that spending lives starts a regen timer and that lives come back while the game is
 * closed, by moving the saved regen date into the past and restarting.
 */
using System;
using UnityEngine;
using Xunit;

public class LivesTests : TestWorld
{
    static LivesManager StartLives()
    {
        LivesManager lives = null;
        EngineDriver.Build(() => lives = Make<LivesManager>("Lives", typeof(NotificationManager)));
        EngineDriver.RunFrames(2);
        return lives;
    }

    /// <summary>
    /// Time away from the game: the stored regen date is moved into the past, then the game starts
    /// again.
    /// </summary>
    static LivesManager ComeBackAfter(string dateKey)
    {
        PlayerPrefs.SetString(dateKey, DateTime.Now.AddMinutes(-1).ToString());
        // The save is needed because Restart keeps only the PlayerPrefs written to the file.
        PlayerPrefs.Save();
        Restart();
        return StartLives();
    }

    [Fact]
    public void SpentLivesStartTheTimerAndComeBackWhileTheGameIsClosed()
    {
        PlayerPrefs.SetInt("Lives", 2);
        LivesManager lives = StartLives();
        Assert.True(lives.UseLives());
        Assert.True(lives.UseLives());
        Assert.InRange(lives.GetNextRegenTime().TotalMinutes, 2.9, 3.0);

        lives = ComeBackAfter("nextRegenDate");
        // Both lives were spent, and one is expected back after the restart.
        Assert.Equal(1, lives.GetLives());
        Assert.InRange(lives.GetNextRegenTime().TotalMinutes, 0.1, 3.0);
    }
}
