/// <summary>
/// How a locked character is unlocked.
/// </summary>
public enum UnlockMethod
{
    Achievement,
    Purchase,
    AchievementOrPurchase
}
