using System;

/// <summary>
/// Remote game configuration. The configuration server is not part of this build, so nothing
/// raises GameConfigUpdated here; listeners such as LivesManager subscribe to it.
/// </summary>
public static class GameDataManager
{
    public static event Action GameConfigUpdated;
}
