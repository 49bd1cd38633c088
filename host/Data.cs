/*
 * Static tables and the factories that turn them into the objects the managers receive:
 * achievement infos, characters, loading hints, come-back rewards and one audio clip per SFX
 * value. Each call builds fresh arrays and objects, but all art comes from Build.Art, so repeated
 * calls share one Sprite per name. Achievement IDs and clip names come from casting array indices
 * to enums, so the tables depend on the enums' order and count.
 */
using UnityEngine;
using static MelriLio_Enums;

/// <summary>
/// The game's data that the scenes hold: achievements, characters, loading hints and come-back
/// rewards.
/// </summary>
static class Data
{
    /// <summary>
    /// Name, description before and after the award, one per Achievement in the enum's order.
    /// </summary>
    static readonly string[,] s_achievements =
    {
        { "First Finish", "Complete a level", "Completed a level" },
        { "World One", "Complete the first world", "Completed the first world" },
        { "World Two", "Complete the second world", "Completed the second world" },
        { "World Three", "Complete the third world", "Completed the third world" },
        { "World Four", "Complete the fourth world", "Completed the fourth world" },
        { "Eyes Front", "Complete a level without turning", "Completed a level without turning" },
        { "Bronze", "Get a bronze trophy", "Got a bronze trophy" },
        { "Bronze 10", "Get 10 bronze trophies", "Got 10 bronze trophies" },
        { "Bronze 20", "Get 20 bronze trophies", "Got 20 bronze trophies" },
        { "Bronze 30", "Get 30 bronze trophies", "Got 30 bronze trophies" },
        { "Bronze 40", "Get 40 bronze trophies", "Got 40 bronze trophies" },
        { "Silver", "Get a silver trophy", "Got a silver trophy" },
        { "Silver 10", "Get 10 silver trophies", "Got 10 silver trophies" },
        { "Silver 20", "Get 20 silver trophies", "Got 20 silver trophies" },
        { "Silver 30", "Get 30 silver trophies", "Got 30 silver trophies" },
        { "Silver 40", "Get 40 silver trophies", "Got 40 silver trophies" },
        { "Gold", "Get a gold trophy", "Got a gold trophy" },
        { "Gold 10", "Get 10 gold trophies", "Got 10 gold trophies" },
        { "Gold 20", "Get 20 gold trophies", "Got 20 gold trophies" },
        { "Gold 30", "Get 30 gold trophies", "Got 30 gold trophies" },
        { "Gold 40", "Get 40 gold trophies", "Got 40 gold trophies" },
        { "Speed Runner", "Beat a gold time by 5 seconds", "Beat a gold time by 5 seconds" },
        { "Spring Heels", "Jump 8000 times", "Jumped 8000 times" },
        { "Star Collector", "Collect 2000 stars", "Collected 2000 stars" },
    };

    public static AchievementManager.AchievementInfo[] Achievements()
    {
        // GetLength(0) is the row count, 24 here; the three columns are the name, the pre-award
        // text and the post-award text.
        AchievementManager.AchievementInfo[] achievements = new AchievementManager.AchievementInfo[s_achievements.GetLength(0)];
        for (int i = 0; i < achievements.Length; i++)
        {
            // The icon art name is "icon " plus the achievement name, e.g. "icon Bronze 10".
            achievements[i] = new AchievementManager.AchievementInfo
            {
                ID = (Achievement)i,
                Name = s_achievements[i, 0],
                preAwardDesc = s_achievements[i, 1],
                postAwardDesc = s_achievements[i, 2],
                icon = Build.Art("icon " + s_achievements[i, 0])
            };
        }
        return achievements;
    }

    /// <summary>
    /// Index 0 is unlocked from the start, index 1 by the gold trophy achievement, the others by
    /// the products PurchaseHandler names for their index.
    /// </summary>
    public static Character[] Characters()
    {
        // Entry order is significant because the summary's unlock rules go by index; only the
        // first entry passes true for unlocked by default.
        return new[]
        {
            Char("Hero", UnlockMethod.Purchase, PRODUCT_ID.LIVES_20, true),
            Char("Ninja", UnlockMethod.Achievement, PRODUCT_ID.LIVES_20, false),
            Char("Ogre", UnlockMethod.Purchase, PRODUCT_ID.CHAR_OGRE, false),
            Char("Willy", UnlockMethod.Purchase, PRODUCT_ID.CHAR_WILLY, false),
            Char("Dracula", UnlockMethod.Purchase, PRODUCT_ID.CHAR_DRACULA, false),
            Char("Popstar", UnlockMethod.Purchase, PRODUCT_ID.CHAR_POPSTAR, false),
            Char("Elsie", UnlockMethod.Purchase, PRODUCT_ID.CHAR_ELSIE, false),
            Char("Mr Potato", UnlockMethod.Purchase, PRODUCT_ID.CHAR_MRPOTATO, false),
            Char("Actress", UnlockMethod.Purchase, PRODUCT_ID.CHAR_ACTRESS, false),
            Char("Chicken Man", UnlockMethod.Purchase, PRODUCT_ID.CHAR_CHICKENMAN, false),
            Char("Dragon Man", UnlockMethod.Purchase, PRODUCT_ID.CHAR_DRAGONMAN, false),
        };
    }

    static Character Char(string name, UnlockMethod method, PRODUCT_ID product, bool unlocked)
    {
        // Every character gets GET_A_GOLD_TROPHY as m_unlockAchievement whatever its unlock
        // method, and its own name as sprite art.
        return new Character
        {
            m_charName = name,
            m_defaultSprite = Build.Art(name),
            m_mapAnimatorPath = MapAnimatorPath(name),
            m_unlockMethod = method,
            m_unlockAchievement = Achievement.GET_A_GOLD_TROPHY,
            m_productID = product,
            m_unlockedByDefault = unlocked
        };
    }

    public static string MapAnimatorPath(string character)
    {
        // Scenes.Register registers a RuntimeAnimatorController under exactly this path for each
        // character, e.g. "Characters/Ogre Map" for Ogre.
        return "Characters/" + character + " Map";
    }

    /// <summary>
    /// Assigned as-is to LoadingScene.m_hints by Scenes.BuildLoading.
    /// </summary>
    public static readonly string[] Hints =
    {
        "Hold to jump higher.",
        "Beat the gold time for a gold trophy.",
        "Lives come back one every three minutes.",
        "Collect every star in a level.",
    };

    public static NotificationManager.ComeBackNotification[] ComeBack()
    {
        // Three tiers, after 1, 3 and 7 days, granting 50, 150 and 500 coins.
        return new[]
        {
            ComeBack(1, 50),
            ComeBack(3, 150),
            ComeBack(7, 500),
        };
    }

    static NotificationManager.ComeBackNotification ComeBack(int days, int coins)
    {
        // The message embeds the coin count, e.g. ComeBack(3, 150) yields "Come back and collect
        // 150 coins".
        return new NotificationManager.ComeBackNotification
        {
            m_numberOfDays = days,
            m_coinsGranted = coins,
            m_message = "Come back and collect " + coins + " coins"
        };
    }

    public static AudioClip[] Clips()
    {
        // Sized by SFX.COUNT so index i holds the clip for (SFX)i; enum values at or after COUNT
        // get no clip.
        AudioClip[] clips = new AudioClip[(int)SFX.COUNT];
        for (int i = 0; i < clips.Length; i++)
        {
            string name = ((SFX)i).ToString();
            // A clip whose enum name contains MUSIC gets a 60 second length and any other 1
            // second, e.g. MUSICSTAGE2 is 60 seconds.
            clips[i] = new AudioClip { name = name, length = name.Contains("MUSIC") ? 60f : 1f };
        }
        return clips;
    }
}
