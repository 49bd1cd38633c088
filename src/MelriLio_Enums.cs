/// <summary>
/// Groups shared enumerations and one empty score-type array under a single class. GameStatistics
/// imports it with using static so it can name Achievement members directly, while other code
/// qualifies them, as with MelriLio_Enums.SFX.
/// </summary>
public class MelriLio_Enums {
    /// <summary>
    /// Zero-length, so any loop over the types to rank does nothing.
    /// </summary>
    public static readonly ScoreContainer.SCORE_TYPE[] TYPES_TO_RANK = new ScoreContainer.SCORE_TYPE[0];

    public enum SCORE_TYPES : int {
        /// <summary>
        /// NUM_TYPES is the only member, so the count of score types is 0.
        /// </summary>
        NUM_TYPES,
    }

    public enum AD_PLACEMENTS : int {
        STARTUP,

        DEFAULT,
        /// <summary>
        /// COUNT equals the number of placements listed before it, 2.
        /// </summary>
        COUNT    
    }

    public enum GAMEUSER_DATA : int {
        NUMTYPES,
    }

    public enum GAMECONFIG_DATA : int {
        AD_PROVIDERS,
        MOREGAMES_PROVIDER,
        BANNER_PROVIDER,
        FB_APP_AK,
        MIN_AD_DIST,
        LIVES_REGEN_CAP,
        /// <summary>
        /// NUMTYPES is 6, the number of configuration keys listed above it.
        /// </summary>
        NUMTYPES
    }

    public enum PRODUCT_ID : int {
        LIVES_20,
        LIVES_50,
        LIVES_100,
        LIVES_150,
        LIVES_200,
        CHAR_OGRE,
        CHAR_WILLY,
        CHAR_DRACULA,
        CHAR_POPSTAR,
        CHAR_ELSIE,
        CHAR_MRPOTATO,
        CHAR_ACTRESS,
        CHAR_CHICKENMAN,
        CHAR_DRAGONMAN
    }


    /// <summary>
    /// Values are explicit from 0 to 70, so reordering members does not change their numbers; COUNT
    /// follows as 71.
    /// </summary>
    public enum SFX : int {
        GAME_MUSIC = 0,
        JUMP = 1,
        DEATH = 2,
        WALK = 3,
        LAND = 4,
        MULTIJUMP = 5,
        COLLECT = 6,
        PANEL_IN = 7,
        PANEL_OUT = 8,
        BUTTON_CLICK = 9,
        FISH = 10,
        COLLECTED_ALL = 11,
        BLAST = 12,
        WALLJUMP = 13,
        RUN = 14,
        LEDGEGROAN = 15,
        WALLSLIDE = 16,
        LEDGEJUMP = 17,
        IDLE = 18,
        YEAH = 19,
        THUMP = 20,
        MUSICSTAGE2 = 21,
        MUSICSTAGE3 = 22,
        MUSICSTAGE4 = 23,
        MENUMUSIC = 24,
        STONESLIDER = 25,
        SNAKE = 26,
        ROTATOR = 27,
        SKELETON = 28,
        SPEARS = 29,
        LARGEGHOST = 30,
        STONEHAMMER = 31,
        SLIDINGWALLSPIKES = 32,
        LAVA = 33,
        SPRING = 34,
        STALTITEBREAKING = 35,
        STALITITEFALL = 36,
        ITEMBOXHIT = 37,
        STARAPPEAR = 38,
        BUBBLEPOP = 39,
        ROTATINGMACE = 40,
        CROWSQUARK = 41,
        CROWSPIT = 42,
        GUNFIRE = 43,
        SIDEMACEHAMMER = 44,
        JELLYALIEN = 45,
        SLIDINGROCKSPIKE = 46,
        TROLLS = 47,
        SQUIRREL = 48,
        BUZZSAW = 49,
        ZIPWIRE = 50,
        SPIKEMACHINE = 51,
        AmbientLevel1 = 52,
        AmbientLevel2 = 53,
        AmbientLevel3 = 54,
        AmbientLevel4 = 55,
        FALL = 56,
        FIRE = 57,
        FASTWALK = 58,
        ALIENWALK = 59,
        LIFT = 60,
        STALITITESHAKEFALL = 61,
        FIRELOOP = 62,
        BUBBLEPOP2 = 63,
        SNAKEHISS = 64,
        LEVELCOMPLETEMUSIC = 65,
        LEVELUNLOCKSTARS = 66,
        LEVELCOMPLETEJINGLE = 67,
        FIREWORK = 68,
        LEVELCOMPLETE_NO_TROPHY = 69,
        TIMECOUNT = 70,
        COUNT,
    }

    /// <summary>
    /// Values are implicit, so inserting a member renumbers every member after it; COUNT is 24, the
    /// number of achievements. GameStatistics reports these through AchievementManager.
    /// </summary>
    public enum Achievement : int {
        COMPLETE_A_LEVEL,
        COMPLETE_FIRST_ZONE,
        COMPLETE_SECOND_ZONE,
        COMPLETE_THIRD_ZONE,
        COMPLETE_FOURTH_ZONE,
        COMPLETE_WITHOUT_TURNING,
        GET_A_BRONZE_TROPHY,
        GET_10_BRONZE_TROPHIES,
        GET_20_BRONZE_TROPHIES,
        GET_30_BRONZE_TROPHIES,
        GET_40_BRONZE_TROPHIES,
        GET_A_SILVER_TROPHY,
        GET_10_SILVER_TROPHIES,
        GET_20_SILVER_TROPHIES,
        GET_30_SILVER_TROPHIES,
        GET_40_SILVER_TROPHIES,
        GET_A_GOLD_TROPHY,
        GET_10_GOLD_TROPHIES,
        GET_20_GOLD_TROPHIES,
        GET_30_GOLD_TROPHIES,
        GET_40_GOLD_TROPHIES,
        COMPLETE_5_SECONDS_FASTER_THAN_GOLD,
        JUMP_8000_TIMES,
        COLLECT_2000_STARS,
        COUNT,
    }

}
