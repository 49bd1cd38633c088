/*
 * Checks ScoreManager's ranking of level scores: the list is capped at MAX_SCORES entries with the
 * player kept in it, ties keep earlier entries ahead, and the player's place follows the player's
 * score.
 */
using UnityEngine;
using Xunit;

public class ScoreTests : TestWorld
{
    const ScoreContainer.SCORE_TYPE Level = ScoreContainer.SCORE_TYPE.LEVEL;

    static SocialUser Friend(int level)
    {
        SocialUser friend = new SocialUser();
        friend.scores.SetScore(Level, level, false);
        return friend;
    }

    [Fact]
    public void RankingKeepsThePlayerAtTheEnd()
    {
        ScoreManager scores = null;
        EngineDriver.Build(() => scores = Make<ScoreManager>("Scores", typeof(SocialManager)));
        SocialUser player = new SocialUser();
        player.SetAsPlayer();
        SocialUser[] friends = new SocialUser[20];
        for (int i = 0; i < friends.Length; i++)
        {
            // Friends get levels 10 to 29, so friends[19] ranks first, and each friend is only
            // created and scored here.
            friends[i] = Friend(10 + i);
        }

        Assert.Equal(ScoreManager.MAX_SCORES, scores.GetEntryCount(Level));
        Assert.Same(friends[19], scores.GetScoreEntry(Level, 0));
        // Friend 0, at level 10, is left out so the player keeps the last slot, 19.
        Assert.Same(friends[1], scores.GetScoreEntry(Level, 18));
        Assert.Same(player, scores.GetScoreEntry(Level, 19));

        Friend(11);
        // A new friend tied at 11 does not push out the earlier friends[1].
        Assert.Same(friends[1], scores.GetScoreEntry(Level, 18));
        Assert.Same(player, scores.GetScoreEntry(Level, 19));

        player.scores.SetScore(Level, 15, true);
        Assert.Same(friends[5], scores.GetScoreEntry(Level, 14));
        // At level 15 the player sits after friends[5], also at 15, and before friends[4], at 14.
        Assert.Same(player, scores.GetScoreEntry(Level, 15));
        Assert.Same(friends[4], scores.GetScoreEntry(Level, 16));
        Assert.Same(friends[1], scores.GetScoreEntry(Level, 19));
        Assert.Equal(ScoreManager.MAX_SCORES, scores.GetEntryCount(Level));

        player.scores.SetScore(Level, 40, true);
        Assert.Same(player, scores.GetScoreEntry(Level, 0));
        Assert.Same(friends[19], scores.GetScoreEntry(Level, 1));
    }
}
