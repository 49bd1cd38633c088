/*
 * Drives the game through the host's command interface, with one test per job. Do redirects the
 * console, runs each command through Program.Run, and fails on any logged line that starts with a
 * refusal prefix. It then returns the printed lines, which helpers slice by prefix (From, Number),
 * while Find and Sounds reach scene objects directly. Most tests first seed PlayerPrefs and then
 * call Start. They move through scenes with wait, frames, click, drag and move commands, and check
 * printed lines, object state and saved prefs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MelriLio_Enums;

/// <summary>
/// One test per job of JOBS.md, run as the player runs it: the host's scenes on the engine
/// stand-in's frame loop, driven by the host's own commands and checked on what `show` prints.
/// </summary>
public class JobTests : TestWorld
{
    /// <summary>
    /// Any error-stream line that starts with one of these prefixes counts as a refused command and
    /// fails the test inside Do.
    /// </summary>
    static readonly string[] s_refusals = { "click: ", "slide: ", "move: ", "unknown command", "Error: " };

    /// <summary>
    /// Runs host commands and returns the lines they print. A command the host refuses (a button
    /// not on screen or not taking input, a missing object) or a logged error fails the test.
    /// </summary>
    static string[] Do(params string[] commands)
    {
        // Output and error are captured separately. The finally block restores the real streams
        // even when a command throws, so later tests do not print into a dead buffer.
        StringWriter screen = new StringWriter();
        StringWriter log = new StringWriter();
        TextWriter output = Console.Out;
        TextWriter errors = Console.Error;
        Console.SetOut(screen);
        Console.SetError(log);
        try
        {
            foreach (string command in commands)
            {
                // The first word names the command and the rest are its arguments, so "click Level
                // 1" passes "Level" and "1" as two arguments; an empty or all-space command has no
                // first word and throws here.
                string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Program.Run(words[0], words.Skip(1).ToArray());
            }
        }
        finally
        {
            Console.SetOut(output);
            Console.SetError(errors);
        }
        // The error log is checked only after every command has run, and the first refusing line
        // becomes the assertion message so the failure shows what was refused.
        string refused = log.ToString().Split('\n').FirstOrDefault(line => s_refusals.Any(line.StartsWith));
        Assert.True(refused == null, refused);
        // Empty lines are dropped, so index 0 is the first printed line; tests read screen[0] as
        // the "scene ..." line.
        return screen.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
    }

    static string[] Show()
    {
        return Do("show");
    }

    /// <summary>
    /// The host's start: its scenes, then Loading, which opens the map by itself.
    /// </summary>
    static string[] Start()
    {
        // Loading is the first scene, and the three waited seconds give it time to open the map
        // before the screen is printed.
        Scenes.Register();
        EngineDriver.LoadFirstScene("Loading");
        return Do("wait 3", "show");
    }

    /// <summary>
    /// From the map: Play, the Loading scene, and Play on the level's start panel.
    /// </summary>
    static string[] PlayLevel()
    {
        // The first Play leaves the map through the Loading scene; after three seconds the second
        // Play is pressed on the level's start panel.
        return Do("click Play", "wait 3", "click Play", "show");
    }

    /// <summary>
    /// The lines of the screen from the first that starts with `first`, `count` of them.
    /// </summary>
    static string[] From(string[] screen, string first, int count)
    {
        // When no line starts with first the result is empty, so an Equal against it fails instead
        // of throwing.
        return screen.SkipWhile(line => !line.StartsWith(first)).Take(count).ToArray();
    }

    static float Number(string[] screen, string first)
    {
        // First throws when no line matches, and the invariant culture reads "0.50" the same on
        // any machine locale.
        return float.Parse(screen.First(line => line.StartsWith(first)).Substring(first.Length), CultureInfo.InvariantCulture);
    }

    static GameObject Find(string name)
    {
        // First throws when no object has that name; when several share it, the first in
        // SceneObjects order is returned.
        return EngineDriver.SceneObjects.First(go => go.name == name);
    }

    static List<AudioSource> Sounds()
    {
        return EngineDriver.SceneObjects.Select(go => go.GetComponent<AudioSource>()).Where(source => source != null).ToList();
    }

    static AudioSource Sound(string clip)
    {
        // Returns the last matching source in SceneObjects order, or null when no source plays
        // that clip.
        return Sounds().LastOrDefault(source => source.clip.name == clip);
    }

    [Fact]
    public void Job01_Start()
    {
        Scenes.Register();
        EngineDriver.LoadFirstScene("Loading");
        // Frames are stepped rather than waited, so the Loading scene is still up for the first
        // print.
        string[] screen = Do("frames 2", "show");
        Assert.Equal("scene Loading", screen[0]);
        Assert.Contains(screen, line => Data.Hints.Any(hint => line == "text Hint: " + hint));
        float bar = 0f;
        // Steps one frame at a time while Loading is shown, requiring the progress slider never to
        // go back; once Map replaces it, the last reading must be at least 0.99.
        while (screen[0] == "scene Loading")
        {
            float now = Number(screen, "slider Progress: ");
            Assert.True(now >= bar);
            bar = now;
            screen = Do("frames 1", "show");
        }
        Assert.True(bar >= 0.99f);
        Assert.Equal("scene Map", screen[0]);
    }

    static float CameraX()
    {
        return Find("MapCamera").transform.position.x;
    }

    [Fact]
    public void Job02_MapOverview()
    {
        // Levels 1 to 3 get saved times of 10, 30 and 50, which the map shows as gold, silver and
        // bronze; level 4 is reached but has no time.
        PlayerPrefs.SetInt("LevelReached", 4);
        PlayerPrefs.SetFloat("Level_1_Time", 10f);
        PlayerPrefs.SetFloat("Level_2_Time", 30f);
        PlayerPrefs.SetFloat("Level_3_Time", 50f);
        string[] screen = Start();
        Assert.Contains("text LevelProgress: 4/40", screen);
        Assert.Equal(new[] { "text BronzeCount: 1", "text SilverCount: 1", "text GoldCount: 1" }, From(screen, "text BronzeCount", 3));
        Assert.Equal(new[] { "button Level 1", "image Trophy: gold", "text Number: 1" }, From(screen, "button Level 1", 3));
        Assert.Equal(new[] { "button Level 2", "image Trophy: silver", "text Number: 2" }, From(screen, "button Level 2", 3));
        Assert.Equal(new[] { "button Level 3", "image Trophy: bronze", "text Number: 3" }, From(screen, "button Level 3", 3));
        // Level 4 has no trophy image line, and level 5, past LevelReached, is printed as off.
        Assert.Equal(new[] { "button Level 4", "text Number: 4" }, From(screen, "button Level 4", 2));
        Assert.Contains("button Level 5 (off)", screen);
        // The level panel opens on the reached level 4, whose missing best time prints as
        // --:--:--.
        Assert.Equal(new[] { "text Level: 4", "text BestTime: --:--:--", "text GoldTime: 00:33:00", "text SilverTime: 00:41:50", "text BronzeTime: 00:53:00" }, From(screen, "text Level:", 5));
        Assert.Contains("sprite Character: Hero Map at 7.50,1.00", screen);

        // The camera starts on the character's x of 7.5.
        Assert.Equal(7.5f, CameraX());
        // A drag from 1800 to 100 pixels moves the camera right by between 15 and 16 units, which
        // takes level 1 off screen.
        screen = Do("drag 1800 500 100 500", "show");
        Assert.InRange(CameraX(), 7.5f + 15f, 7.5f + 16f);
        Assert.Contains("button Level 1 (off screen)", screen);
        // Six more drags push the camera against its right limit.
        for (int i = 0; i < 6; i++)
        {
            screen = Do("drag 1800 500 100 500", "show");
        }
        // The map camera's left edge, 0.2 of the screen, shrinks for 16:9 in ResizePanelCamera and again in MapScroller.
        float halfWidth = 5f * 16f / 9f * (1f - 0.2f * 0.75f * 0.75f);
        // The right limit is 100 minus halfWidth: 5·16/9 is about 8.889, times 0.8875 gives about
        // 7.889, so the camera stops at about 92.11.
        Assert.Equal(100f - halfWidth, CameraX(), 3);
        Assert.Contains("button Level 40 (off)", screen);
        // Seven drags the other way stop the camera at its left limit, -2.5 plus halfWidth, which
        // is about 5.389.
        for (int i = 0; i < 7; i++)
        {
            screen = Do("drag 300 500 1800 500", "show");
        }
        Assert.Equal(-2.5f + halfWidth, CameraX(), 3);
        Assert.Contains("button Level 1", screen);
    }

    [Fact]
    public void Job03_SelectLevel()
    {
        PlayerPrefs.SetInt("LevelReached", 4);
        PlayerPrefs.SetFloat("Level_1_Time", 10.25f);
        Start();
        // The saved 10.25 prints as 00:10:25, so the last field holds hundredths of a second.
        string[] screen = Do("click Level 1", "wait 0.5", "show");
        Assert.Equal(new[] { "text Level: 1", "text BestTime: 00:10:25", "image Trophy: gold", "text GoldTime: 00:14:50", "text SilverTime: 00:18:00", "text BronzeTime: 00:23:00" }, From(screen, "text Level:", 6));
        // Half a second after the click the character is between level 4's spot at 7.5 and level
        // 1's, and three seconds later it stands on level 1 at 0,-1.
        Assert.InRange(Find("Character").transform.position.x, 0.1f, 7.4f);
        Assert.Contains("sprite Character: Hero Map at 0.00,-1.00", Do("wait 3", "show"));
        // The panel shows a new selection without any wait.
        Assert.Contains("text Level: 4", Do("click Level 4", "show"));
    }

    [Fact]
    public void Job04_PlayLevel()
    {
        PlayerPrefs.SetInt("LevelReached", 12);
        Start();
        // Play switches to the Loading scene at once, and three waited seconds reach the Game
        // scene.
        Assert.Equal("scene Loading", Do("click Level 11", "click Play", "show")[0]);
        string[] screen = Do("wait 3", "show");
        Assert.Equal("scene Game", screen[0]);
        Assert.Equal(new[] { "text Title: LEVEL 11", "text GoldTime: 00:37:00", "text SilverTime: 00:46:50", "text BronzeTime: 00:59:00", "button Play" }, From(screen, "text Title", 5));
        Assert.Equal(Find("Spawn").transform.position, Find("Player").transform.position);
        // Exactly one looping source plays, and it is this level's music.
        Assert.Equal(new[] { "MUSICSTAGE2" }, Sounds().Where(source => source.loop).Select(source => source.clip.name));
        // The counter reads 25 before play; pressing Play on the panel spends one life and saves
        // 24.
        Assert.Contains("text Lives: 25", screen);

        screen = Do("click Play", "wait 2", "show");
        Assert.DoesNotContain("text Title: LEVEL 11", screen);
        Assert.Contains("text Lives: 24", screen);
        Assert.Equal(24, PlayerPrefs.GetInt("Lives"));
        // Each waited second adds 1.20 to the shown timer, from 00:02:40 to 00:03:60.
        Assert.Contains("text Timer: 00:02:40", screen);
        Assert.Contains("text Timer: 00:03:60", Do("wait 1", "show"));
    }

    [Fact]
    public void Job05_OutOfLives()
    {
        // The player starts with no lives, two queued, the next life two minutes away and full
        // lives three minutes after that. The dates are stored with DateTime.ToString in the
        // current culture.
        DateTime next = DateTime.Now.AddMinutes(2);
        PlayerPrefs.SetInt("Lives", 0);
        PlayerPrefs.SetInt("livesQueued", 2);
        PlayerPrefs.SetString("nextRegenDate", next.ToString());
        PlayerPrefs.SetString("fullRegenDate", next.AddMinutes(3).ToString());
        string[] screen = Start();
        Assert.Contains("text Lives: 0", screen);
        // Just under two minutes remain, so the countdown starts "01:5".
        Assert.Contains(screen, line => line.StartsWith("text LivesTimer: NEXT LIFE: 01:5"));

        // With no lives, Play on the level panel opens the next-life panel instead of starting the
        // level, so the timer stays at zero.
        screen = Do("click Play", "wait 3", "click Play", "wait 1", "show");
        Assert.Contains(screen, line => line.StartsWith("text NextLife: Next life in: 01:5"));
        Assert.Contains("button More Lives", screen);
        Assert.Contains("text Timer: 00:00:00", Do("wait 1", "show"));

        // The clock passes the next life's time, then the full time.
        LivesManager.Instance.m_nextRegenTime = DateTime.Now.AddSeconds(-1);
        // Moving the next-life time into the past grants one life, and the countdown moves on to
        // about three minutes.
        screen = Do("wait 1", "show");
        Assert.Contains("text Lives: 1", screen);
        Assert.Contains(screen, line => line.StartsWith("text NextLife: Next life in: 02:5"));
        // Moving the full time into the past fills the lives to 25 and saves them.
        LivesManager.Instance.m_fullRegenTime = DateTime.Now.AddSeconds(-1);
        screen = Do("wait 1", "show");
        Assert.Contains("text Lives: 25", screen);
        Assert.Contains("text NextLife: Lives Full", screen);
        Assert.Equal(25, PlayerPrefs.GetInt("Lives"));

        // After closing the panel, Play starts the level, spending a life, so the timer runs.
        screen = Do("click Close", "wait 1", "click Play", "wait 1", "show");
        Assert.Contains("text Lives: 24", screen);
        Assert.DoesNotContain("text Timer: 00:00:00", screen);
    }

    [Fact]
    public void Job06_Collect()
    {
        List<int> all = new List<int>();
        // Each type ID passed to CollectedAll is recorded so the test can count completions.
        CollectibleManager.CollectedAll += all.Add;
        Start();
        // A pickup that is not managed counts towards no type.
        EngineDriver.MakeAsset(() => new GameObject("Gem", typeof(SpriteRenderer), typeof(Collectible))).transform.parent = ((GameObject)Resources.Load("Levels/Level 1")).transform;
        PlayLevel();
        // The player is placed on the first star; one frame later the count is 1/3 and the star's
        // sprite is gone.
        string[] screen = Do("move Player 4.5 0", "frames 1", "show");
        Assert.Contains("text Stars: 1/3", screen);
        Assert.DoesNotContain(screen, line => line.StartsWith("sprite Star 1"));
        // The other two stars complete the set: CollectedAll is raised once with type 0,
        // COLLECTED_ALL plays, and the total star count is 3.
        Do("move Player 8 0", "frames 3", "move Player 12 0", "frames 3");
        Assert.Equal(new[] { 0 }, all);
        Assert.NotNull(Sound("COLLECTED_ALL"));
        Assert.Equal(3, GameStatistics.GetTotalStars());

        // The stored coins are already 25 while the on-screen counter is still climbing between 1
        // and 24; one second later it has caught up.
        screen = Do("move Player 16 0", "frames 3", "show");
        Assert.InRange(Number(screen, "text Coins: "), 1f, 24f);
        Assert.Equal(25, CurrencyManager.Instance.GetCoins());
        Assert.Contains("text Coins: 25", Do("wait 1", "show"));
        // No second completion is raised after the coins are collected.
        Assert.Equal(new[] { 0 }, all);
    }

    [Fact]
    public void Job07_LevelEvents()
    {
        Start();
        PlayLevel();
        // Only the activator tag fires the trap: a star in the volume does nothing.
        Do("move Star 1 20 0", "frames 1");
        Assert.Null(Sound("SPRING"));
        // Touching the trap volume at x 20 plays SPRING and shows the crate at 21,1.
        Assert.Contains("sprite Crate: crate at 21.00,1.00", Do("move Player 20 0", "frames 1", "show"));
        Assert.NotNull(Sound("SPRING"));
        // The saw's LoadingIndicator must be disabled in the level.
        Assert.False(Find("Saw").GetComponent<LoadingIndicator>().enabled);
        // The flag is not playing right after the trigger; half a second later it plays, and half
        // a second after that the crate is gone.
        Animation flag = Find("Flag").GetComponent<Animation>();
        Assert.False(flag.isPlaying);
        Assert.Contains("sprite Crate: crate at 21.00,1.00", Do("wait 0.5", "show"));
        Assert.True(flag.isPlaying);
        Assert.DoesNotContain("sprite Crate: crate at 21.00,1.00", Do("wait 0.5", "show"));
    }

    [Fact]
    public void Job08_LevelComplete()
    {
        Start();
        PlayLevel();
        // Reaching the goal at x 24 after 18 seconds saves the run time as Level_1_Time, advances
        // LevelReached to 2, and saves the bronze achievement flag as 1.
        string[] screen = Do("wait 18", "move Player 24 0", "frames 3", "show");
        float time = GameStatistics.GetLevelTime();
        Assert.Contains("text ToastName: FIRST FINISH", screen);
        Assert.Equal(time, PlayerPrefs.GetFloat("Level_1_Time"));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelReached"));
        Assert.Equal(1, PlayerPrefs.GetInt("Achievement_GET_A_BRONZE_TROPHY"));
        // The level time is frozen after finishing. 21.62 seconds is over level 1's silver limit
        // of 18 and within bronze at 23, so the results show bronze.
        screen = Do("wait 12", "show");
        Assert.Equal(time, GameStatistics.GetLevelTime());
        Assert.Equal(new[]
        {
            "text ResultTitle: LEVEL 1 COMPLETE", "text YourTime: Your Time 00:21:62", "text ResultBestTime: Best Time 00:21:62",
            "text ResultGoldTime: 00:14:50", "text ResultSilverTime: 00:18:00", "text ResultBronzeTime: 00:23:00", "sprite ResultTrophy: bronze at 41.57,0.00"
        }, From(screen, "text ResultTitle", 7));

        // Replay reloads level 1, and its start panel shows the saved best.
        screen = Do("click Replay", "wait 3", "show");
        Assert.Equal(new[] { "text Title: LEVEL 1", "text BestTime: Best Time:  00:21:62" }, From(screen, "text Title", 2));
        // A 16.82 run lands in silver and becomes the best, while LevelReached stays at 2 because
        // level 1 had already been completed.
        screen = Do("click Play", "wait 14", "move Player 24 0", "wait 12", "show");
        Assert.Contains("text ResultBestTime: Best Time 00:16:82", screen);
        Assert.Contains("sprite ResultTrophy: silver at 41.57,0.00", screen);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelReached"));

        // Next goes back through loading, so frames are stepped until the map is printed.
        Do("click Next");
        while (Show()[0] != "scene Map")
        {
            Do("frames 1");
        }
        screen = Do("wait 0.5", "show");
        Assert.Contains("text Level: 1", screen);
        // Half a second in, the path to level 2 is partly filled, printed as a 0.x fraction.
        Assert.Contains(screen, line => line.StartsWith("image Path: path 0.") && line.EndsWith(" filled"));
        screen = Do("wait 3", "show");
        // Three seconds later the character stands on level 2 at 2.50,1.00, and level 2 shows no
        // trophy.
        Assert.Contains("sprite Character: Hero Map at 2.50,1.00", screen);
        Assert.Contains("text LevelProgress: 2/40", screen);
        Assert.Equal(new[] { "button Level 2", "text Number: 2" }, From(screen, "button Level 2", 2));
        Assert.Equal(new[] { "text Level: 2", "text BestTime: --:--:--" }, From(screen, "text Level:", 2));

        // After the last level every button is completed, and the map takes input again.
        Restart();
        PlayerPrefs.SetInt("LevelReached", 40);
        Start();
        PlayLevel();
        // Finishing level 40 and pressing Next returns to a full 40/40 map.
        screen = Do("wait 75", "move Player 24 0", "wait 12", "click Next", "wait 6", "show");
        Assert.Contains("text LevelProgress: 40/40", screen);
        // Play must start a level again, so the map no longer blocks input.
        Assert.Equal("scene Game", Do("click Play", "wait 3", "show")[0]);
    }

    [Fact]
    public void Job09_Achievements()
    {
        Start();
        PlayLevel();
        // Reaching the goal after five seconds completes several achievements at once, and their
        // toasts show one after another.
        Do("wait 5", "move Player 24 0");
        Text toast = Find("ToastName").GetComponent<Text>();
        int gone = 0;
        Find("Toast").GetComponent<AchievementToast>().DismissComplete += () => gone++;
        List<string> toasts = new List<string>();
        // Over 900 frames each change of toast text is recorded. When a new text appears, the
        // dismiss count must equal the number already seen, so each toast is gone before the next
        // one shows.
        for (int i = 0; i < 900; i++)
        {
            Do("frames 1");
            if (toasts.LastOrDefault() != toast.text)
            {
                Assert.Equal(toasts.Count, gone);
                toasts.Add(toast.text);
            }
        }
        Assert.Equal(new[] { "FIRST FINISH", "EYES FRONT", "BRONZE", "SILVER", "GOLD", "SPEED RUNNER" }, toasts);

        // Next brings up the reward for the gold achievement, and the map's Play stays off while
        // the reward is shown.
        string[] screen = Do("click Next", "wait 4", "show");
        Assert.Equal(new[] { "text RewardTitle: NEW CHARACTER", "text RewardName: Ninja", "text RewardAchievement: GOLD", "image RewardGraphic: Ninja" }, From(screen, "text RewardTitle", 4));
        Assert.Contains("text InfoText: Congratulations you have unlocked a new character!", screen);
        Assert.Contains("button Play (off)", screen);
        // Select makes Ninja the map character and saves its index, 1.
        screen = Do("click Select", "wait 4", "show");
        Assert.Contains("sprite Character: Ninja Map at 2.50,1.00", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedCharacter"));

        screen = Do("click Achievements", "wait 1", "show");
        // An awarded achievement shows a full bar with no percent line.
        Assert.Equal(new[] { "text Name: FIRST FINISH", "text Description: COMPLETED A LEVEL", "image Progress: progress bar", "image Icon: icon World One" }, From(screen, "text Name: FIRST FINISH", 4));
        // One completed level out of the zone's ten gives 0.10 filled and 10%.
        Assert.Equal(new[] { "text Name: WORLD ONE", "text Description: COMPLETE THE FIRST WORLD", "image Progress: progress bar 0.10 filled", "text Percent: 10%" }, From(screen, "text Name: WORLD ONE", 4));
    }

    /// <summary>
    /// The screen at the moment the billing stand-in answers a purchase, before the game hears it.
    /// </summary>
    static List<string> ScreenWhenPurchaseFails()
    {
        List<string> screen = new List<string>();
        // The handler prints the screen when the purchase failure is reported, so the list is
        // empty until a purchase is made and the test reads it after the click.
        Unibill.Unibiller.onPurchaseFailed += failed => screen.AddRange(Show());
        return screen;
    }

    [Fact]
    public void Job10_CharacterStore()
    {
        // Ogre starts unlocked, so the carousel has an unlocked, non-selected character to switch
        // to.
        PlayerPrefs.SetInt("CharUnlocked_Ogre", 1);
        List<string> purchasing = ScreenWhenPurchaseFails();
        Start();
        string[] screen = Do("click Characters", "wait 1", "show");
        // Hero is already selected, so Action is off with the Select label.
        Assert.Equal(new[] { "text CharacterName: Hero", "button Action (off)", "text ActionLabel: Select" }, From(screen, "text CharacterName", 3));
        // A 60-pixel drag to the right turns the carousel one step to a locked character, which
        // shows ??? and the achievement it needs.
        screen = Do("drag 900 540 960 540", "wait 2", "show");
        Assert.Equal(new[] { "text CharacterName: ???", "button Action (off)", "text ActionLabel: Achievement" }, From(screen, "text CharacterName", 3));
        Assert.Contains("text InfoText: Get a gold trophy", screen);
        screen = Do("drag 900 540 960 540", "wait 2", "show");
        Assert.Equal(new[] { "text CharacterName: Ogre", "button Action", "text ActionLabel: Select" }, From(screen, "text CharacterName", 3));
        // Selecting Ogre changes the map character and saves index 2.
        screen = Do("click Action", "show");
        Assert.Contains("sprite Character: Ogre Map at 0.00,-1.00", screen);
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedCharacter"));

        // Three drags to the left reach a character that is bought for a price.
        screen = Do("drag 960 540 900 540", "wait 2", "drag 960 540 900 540", "wait 2", "drag 960 540 900 540", "wait 2", "show");
        Assert.Equal(new[] { "text CharacterName: Dragon Man", "button Action", "text ActionLabel: $0.99" }, From(screen, "text CharacterName", 3));
        // During the purchase the spinner is up and the carousel is hidden; the failure then opens
        // an alert.
        screen = Do("click Action", "show");
        Assert.Contains("image Spinner: spinner", purchasing);
        Assert.DoesNotContain("text CharacterName: Dragon Man", purchasing);
        Assert.Equal(new[] { "text AlertTitle: Purchase Failed", "text AlertMessage: An error occurred while processing your transaction. Please try again later" }, From(screen, "text AlertTitle", 2));
        // Ok closes the alert and brings the carousel back without the spinner.
        screen = Do("click Ok", "show");
        Assert.DoesNotContain("text AlertTitle: Purchase Failed", screen);
        Assert.Equal(new[] { "text CharacterName: Dragon Man", "button Action", "text ActionLabel: $0.99" }, From(screen, "text CharacterName", 3));
        Assert.DoesNotContain("image Spinner: spinner", screen);

        // Swiped, a second swipe while the ring crosses its zero angle turns it one more step.
        Find("Carousel").GetComponent<CarouselList>().m_controlMethod = CarouselList.CarouselControl.Swipe;
        // With swipe control one swipe turns the ring one step, and two swipes in a row turn it
        // two.
        Assert.Contains("text CharacterName: Hero", Do("drag 960 540 900 540", "wait 3", "show"));
        Assert.Contains("text CharacterName: Ogre", Do("drag 960 540 900 540", "drag 960 540 900 540", "wait 4", "show"));
    }

    [Fact]
    public void Job11_LivesStore()
    {
        List<string> purchasing = ScreenWhenPurchaseFails();
        Start();
        string[] screen = Do("click Buy Lives", "wait 1", "show");
        // The store offers one video item and two life packs, each with a graphic, name and price.
        Assert.Equal(new[] { "button Video", "image Graphic: Video", "text Name: EARN LIVES", "text Price: WATCH VIDEO" }, From(screen, "button Video", 4));
        Assert.Equal(new[] { "button Lives 50", "image Graphic: Lives 50", "text Name: 50 LIVES", "text Price: $1.99" }, From(screen, "button Lives 50", 4));
        Assert.Equal(new[] { "button Lives 200", "image Graphic: Lives 200", "text Name: 200 LIVES", "text Price: $4.99" }, From(screen, "button Lives 200", 4));

        // During the purchase the spinner replaces the packs; after Ok the packs return and the
        // lives are unchanged.
        screen = Do("click Lives 50", "show");
        Assert.Contains("image Spinner: spinner", purchasing);
        Assert.DoesNotContain("button Lives 50", purchasing);
        Assert.Contains("text AlertTitle: Purchase Failed", screen);
        screen = Do("click Ok", "show");
        Assert.Contains("button Lives 50", screen);
        Assert.Contains("text Lives: 25", screen);

        // The video item leaves the store open with input unlocked and the lives unchanged.
        screen = Do("click Video", "show");
        Assert.Contains("button Video", screen);
        Assert.False(UIManager.Instance.InputLocked());
        Assert.Contains("text Lives: 25", screen);
    }

    [Fact]
    public void Job12_StorePanel()
    {
        List<string> purchasing = ScreenWhenPurchaseFails();
        Start();
        // Half a second in, the store shows only the spinner; one second later the product buttons
        // appear.
        string[] screen = Do("click Store", "wait 0.5", "show");
        Assert.Contains("image Spinner: spinner", screen);
        Assert.DoesNotContain("button Product(Clone)", screen);
        screen = Do("wait 1", "show");
        Assert.DoesNotContain("image Spinner: spinner", screen);
        // Product clones share one name, so the printed lines tell them apart with a #n suffix.
        Assert.Equal(new[] { "button Product(Clone)", "image Image: LIVES_20", "text Name: A pack of 20 lives", "text Price: $0.99" }, From(screen, "button Product(Clone)", 4));
        Assert.Equal(new[] { "button Product(Clone)#5", "image Image: LIVES_200", "text Name: A pack of 200 lives", "text Price: $4.99" }, From(screen, "button Product(Clone)#5", 4));

        // While a purchase is in progress its product button is off, and it is back on after Ok.
        screen = Do("click Product(Clone)#2", "show");
        Assert.Contains("button Product(Clone)#2 (off)", purchasing);
        Assert.Contains("text AlertTitle: Purchase Failed", screen);
        screen = Do("click Ok", "show");
        Assert.Contains("button Product(Clone)#2", screen);
        Assert.Contains("text Lives: 25", screen);
    }

    [Fact]
    public void Job13_Options()
    {
        List<string> restoring = new List<string>();
        // The screen is printed when restored transactions are reported, so the list shows the
        // state during the restore.
        Unibill.Unibiller.onTransactionsRestored += restored => restoring.AddRange(Show());
        Start();
        string[] screen = Do("click Options", "wait 1", "show");
        Assert.Equal(new[] { "slider Music: 1.00", "slider Sfx: 1.00", "button Replays", "image Replays: replays on", "text ReplaysLabel: Replays Enabled" }, From(screen, "slider Music", 5));
        // The slider values go straight to SoundManager, and the Replays toggle turns replays off.
        screen = Do("slide Music 0.3", "slide Sfx 0.2", "click Replays", "show");
        Assert.Equal(new[] { "slider Music: 0.30", "slider Sfx: 0.20", "button Replays", "image Replays: replays off", "text ReplaysLabel: Replays Disabled" }, From(screen, "slider Music", 5));
        Assert.Equal(0.3f, SoundManager.Get().m_musicModifier);
        Assert.Equal(0.2f, SoundManager.Get().m_sfxModifier);
        Assert.False(GameStatistics.ReplaysEnabled());

        // During the restore the spinner replaces the Restore button, and afterwards the button
        // returns.
        screen = Do("click Restore", "show");
        Assert.Contains("image Spinner: spinner", restoring);
        Assert.DoesNotContain("button Restore", restoring);
        Assert.Contains("button Restore", screen);
        Assert.DoesNotContain("image Spinner: spinner", screen);

        // Quitting saves the prefs; the next start shows the kept settings.
        PlayerPrefs.Save();
        Restart();
        Start();
        screen = Do("click Options", "wait 1", "show");
        Assert.Equal(new[] { "slider Music: 0.30", "slider Sfx: 0.20", "button Replays", "image Replays: replays off", "text ReplaysLabel: Replays Disabled" }, From(screen, "slider Music", 5));
    }

    [Fact]
    public void Job14_Sound()
    {
        // With LevelReached at 31, Play opens level 31, whose loop is expected to be MUSICSTAGE4.
        PlayerPrefs.SetInt("LevelReached", 31);
        Start();
        Assert.Equal(new[] { "GAME_MUSIC" }, Sounds().Where(source => source.loop).Select(source => source.clip.name));
        Do("click Options", "frames 1");
        // The panel sound starts at full volume and follows the Sfx slider while it is still
        // playing.
        AudioSource panelIn = Sound("PANEL_IN");
        Assert.Equal(1f, panelIn.volume);
        Do("slide Music 0.3", "slide Sfx 0.2");
        Assert.Equal(0.2f, panelIn.volume);
        Assert.Equal(0.3f, Sound("GAME_MUSIC").volume);
        Do("wait 1", "click Close", "frames 1");
        // Sounds started after the change use the saved Sfx level.
        Assert.Equal(0.2f, Sound("PANEL_OUT").volume);

        // The destroyed music source comes back within two frames, at the saved music level.
        UnityEngine.Object.Destroy(Sound("GAME_MUSIC").gameObject);
        Do("frames 2");
        Assert.Equal(0.3f, Sound("GAME_MUSIC").volume);
        Do("wait 1");
        PlayLevel();
        Assert.Equal(new[] { "MUSICSTAGE4" }, Sounds().Where(source => source.loop).Select(source => source.clip.name));
        Assert.Equal(0.3f, Sound("MUSICSTAGE4").volume);
        Do("move Player 4 0", "frames 1");
        Assert.Equal(0.2f, Sound("COLLECT").volume);

        // The looped LAVA effect, started twice, is gone after the stop. FISH is played after YEAH
        // and is still heard at the Sfx level after 1.5 seconds.
        SoundManager.Get().PlaySoundEffect(SFX.LAVA, true, true);
        SoundManager.Get().PlaySoundEffect(SFX.LAVA, true, true);
        SoundManager.Get().StopSoundEffect(SFX.LAVA, 0);
        SoundManager.Get().PlaySpeech(SFX.YEAH, 1, false);
        SoundManager.Get().PlaySpeech(SFX.FISH, 1, true);
        Do("wait 1.5");
        Assert.Null(Sound("LAVA"));
        Assert.Equal(0.2f, Sound("FISH").volume);
    }

    [Fact]
    public void Job15_Panels()
    {
        Start();
        // Six frames in, the Options panel is mid-fade over the shade, and its Close and the map
        // buttons are off until the fade ends.
        string[] screen = Do("click Options", "frames 6", "show");
        Assert.InRange(Find("Options").GetComponent<CanvasGroup>().alpha, 0.1f, 0.9f);
        Assert.Contains("image Background: shade", screen);
        Assert.Contains("button Close (off)", screen);
        Assert.Contains("button Characters (off)", screen);
        screen = Do("wait 0.5", "show");
        // After the fade the panel is fully shown and its Close takes input.
        Assert.Equal(1f, Find("Options").GetComponent<CanvasGroup>().alpha);
        Assert.Contains("button Close", screen);
        Assert.Contains("slider Music: 1.00", screen);

        // Achievements replaces Options behind the same shade; a second click closes it, the shade
        // goes, and the map buttons take input again.
        screen = Do("click Achievements", "wait 0.5", "show");
        Assert.DoesNotContain("slider Music: 1.00", screen);
        Assert.Contains("text Name: FIRST FINISH", screen);
        Assert.Contains("image Background: shade", screen);
        screen = Do("click Achievements", "wait 0.5", "show");
        Assert.DoesNotContain("text Name: FIRST FINISH", screen);
        Assert.DoesNotContain("image Background: shade", screen);
        Assert.Contains("button Characters", screen);

        // The loading screen turns the map buttons off and shows the spinner until Hide is called.
        LoadingScreen.Show();
        screen = Do("wait 0.5", "show");
        Assert.Contains("button Characters (off)", screen);
        Assert.Contains("image Spinner: spinner", screen);
        LoadingScreen.Hide();
        screen = Do("wait 0.5", "show");
        Assert.Contains("button Characters", screen);
        Assert.DoesNotContain("image Spinner: spinner", screen);
    }

    [Fact]
    public void Job16_Scores()
    {
        // Both the reached level and the saved level string start at 39.
        PlayerPrefs.SetInt("LevelReached", 39);
        PlayerPrefs.SetString("level", "39");
        Start();
        // A friend scoring level 45 ranks above the player, so the player's row is rank 2.
        SocialUser friend = new SocialUser();
        friend.scores.SetScore(ScoreContainer.SCORE_TYPE.LEVEL, 45, false);
        string[] screen = Do("frames 2", "show");
        Assert.Contains("text HighScore: LEVEL 39", screen);
        Assert.Equal(new[] { "text RowRank: 2", "text RowScore: 39" }, From(screen, "text RowRank: 2", 2));

        // Level 39 raises the score to 40; the last level keeps it at the level count.
        for (int level = 39; level <= 40; level++)
        {
            PlayLevel();
            // Each pass finishes a level and returns to the map; the high score and the saved
            // level string must read 40 after both passes.
            screen = Do("wait 75", "move Player 24 0", "wait 12", "click Next", "wait 6", "show");
            Assert.Contains("text HighScore: LEVEL 40", screen);
            Assert.Equal(new[] { "text RowRank: 2", "text RowScore: 40" }, From(screen, "text RowRank: 2", 2));
            Assert.Equal("40", PlayerPrefs.GetString("level"));
        }
    }

    [Fact]
    public void Job17_ProceduralSpawning()
    {
        Start();
        // The scene command opens the procedural scene directly, with the distance at 0.
        Assert.Contains("text Distance: 0", Do("scene Procedural", "frames 1", "show"));
        Assert.NotNull(Sound("MUSICSTAGE2"));
        ProceduralObjectHistory history = Find("Spawner").GetComponent<ProceduralObjectHistory>();
        Dictionary<GameObject, bool> active = new Dictionary<GameObject, bool>();
        List<KeyValuePair<string, float>> spawns = new List<KeyValuePair<string, float>>();
        GameObject mover = null;
        float moved = 0f;
        // The first clone seen active becomes the mover. Its y must never change, and its leftward
        // travel adds up while it stays active. When it is deactivated, moved is negated, which
        // stops tracking because the branch needs moved at least 0.
        for (int frame = 0; frame < 1200; frame++)
        {
            Vector3 before = mover == null ? Vector3.zero : mover.transform.position;
            Do("frames 1");
            if (mover != null && moved >= 0f)
            {
                Assert.Equal(before.y, mover.transform.position.y);
                moved = mover.activeSelf ? moved + before.x - mover.transform.position.x : -moved;
            }
            foreach (GameObject clone in EngineDriver.SceneObjects.Where(go => go.name.EndsWith("(Clone)")))
            {
                // No active clone may be left of -12.5.
                Assert.True(!clone.activeSelf || clone.transform.position.x > -12.5f, clone.name + " passed the path's end");
                // A clone counts as a new spawn each time it turns active after being inactive, so
                // reused clones are counted again; each spawn must appear at x 12 ± 0.5.
                if (clone.activeSelf && !active.GetValueOrDefault(clone))
                {
                    spawns.Add(new KeyValuePair<string, float>(clone.name, history.GetTotalDistance()));
                    Assert.Equal(12f, clone.transform.position.x, 0.5f);
                    mover = mover ?? clone;
                }
                active[clone] = clone.activeSelf;
            }
        }
        // The mover traveled about 24 units before it was deactivated.
        Assert.InRange(-moved, 23.5f, 24.5f);
        Assert.Equal(history.GetTotalObjects(), spawns.Count);
        // The first two spawns are crates. The first gem appears at a distance of at least 30, and
        // each later gem at least 20 further on.
        Assert.Equal(new[] { "Crate(Clone)", "Crate(Clone)" }, spawns.Take(2).Select(spawn => spawn.Key));
        Assert.Contains(spawns, spawn => spawn.Key == "Spikes(Clone)");
        float[] gems = spawns.Where(spawn => spawn.Key == "Gem(Clone)").Select(spawn => spawn.Value).ToArray();
        Assert.NotEmpty(gems);
        Assert.True(gems[0] >= 30f);
        Assert.All(gems.Skip(1).Zip(gems), pair => Assert.True(pair.First - pair.Second >= 20f));
        // Fewer distinct clones than spawns means clones are reused, and at least one is inactive
        // at the end.
        Assert.True(active.Count < spawns.Count);
        Assert.Contains(active, clone => !clone.Value);
        // The second printed line shows the history's distance truncated to an int.
        Assert.Equal("text Distance: " + (int)history.GetTotalDistance(), Show()[1]);

        // A prewarming spawner paused before its first frame waits, and prewarms once unpaused.
        Do("scene Procedural");
        ProceduralSpawner spawner = Find("Spawner").GetComponent<ProceduralSpawner>();
        spawner.m_preWarm = true;
        spawner.Pause(false);
        // The frames run on a worker with a five-second limit, so a paused spawner that never
        // returns fails the test instead of hanging it.
        Assert.True(Task.Run(() => EngineDriver.RunFrames(2)).Wait(5000));
        history = spawner.GetComponent<ProceduralObjectHistory>();
        Assert.Equal(0f, history.GetTotalDistance());
        spawner.Unpause(false);
        Do("frames 1");
        // One frame after unpausing, the prewarm has advanced at least twice the mover reset
        // distance.
        Assert.True(history.GetTotalDistance() >= 2 * spawner.GetComponent<ProceduralObjectManager>().m_moverResetDist);
    }

    [Fact]
    public void Job18_ComeBackCoins()
    {
        // The last play date is four days back, written as yyyy-MM-dd in the invariant culture.
        PlayerPrefs.SetString("LastDayPlayed", DateTime.Today.AddDays(-4).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        Start();
        string[] screen = Do("click Store", "wait 2", "show");
        // Opening the store shows the alert offering 150 coins, and Collect adds them.
        Assert.Equal(new[] { "text AlertTitle: Congratulations", "text AlertMessage: You have 150 awaiting collection!" }, From(screen, "text AlertTitle", 2));
        screen = Do("click Collect!", "wait 1", "show");
        Assert.Contains("text Coins: 150", screen);
        Assert.DoesNotContain("text AlertTitle: Congratulations", screen);

        // After a restart the coins are kept and the alert is not shown again.
        Restart();
        Start();
        screen = Do("click Store", "wait 2", "show");
        Assert.Contains("text Coins: 150", screen);
        Assert.DoesNotContain("text AlertTitle: Congratulations", screen);
    }

    [Fact]
    public void Job19_LevelParts()
    {
        PlayerPrefs.SetInt("Lives", 0);
        Start();
        // The map camera's left edge is 0.2·0.75·0.75, which is 0.1125 of the screen.
        Assert.Equal(0.2f * 0.75f * 0.75f, Find("MapCamera").GetComponent<Camera>().rect.x, 4);
        Do("click Play");
        while (Show()[0] != "scene Game")
        {
            Do("frames 1");
        }
        // With no lives Play brings in the out-of-lives panel, whose talk text types its line.
        string[] screen = Do("frames 1", "click Play", "wait 1", "show");
        // One second in, the speech line is only partly typed.
        Assert.Contains(screen, line => line.StartsWith("text Speech: Out") && !line.EndsWith("more."));
        // The lift is expected at 2 + 2·1.2 = 4.4 on x, at y 3.
        Near(new Vector3(2f + 2f * 1.2f, 3f, 0f), Find("Lift").transform.position);
        Assert.True(Find("Block").GetComponent<Rigidbody2D>().isKinematic);
        Transform saw = Find("Saw").transform;
        float turned = saw.localRotation.eulerAngles.z;

        Do("frames 15");
        // In 15 frames the saw turns 90·1.2 = 108 degrees; Mathf.Repeat wraps the difference into
        // 0 to 360 so a crossing of 0 degrees still compares.
        Assert.Equal(90f * 1.2f, Mathf.Repeat(saw.localRotation.eulerAngles.z - turned, 360f), 1);
        // By now the speech line is fully typed, and the block is no longer kinematic.
        screen = Do("move Player 18 0", "wait 0.5", "move Player 60 20", "wait 4", "show");
        Assert.Contains("text Speech: Out of lives! Wait for the next one or get more.", screen);
        Assert.Contains("text SceneTime: 00.06", screen);
        Assert.False(Find("Block").GetComponent<Rigidbody2D>().isKinematic);
        // The UI camera's size is 5.5·0.75 = 4.125.
        Assert.Equal(5.5f * 0.75f, Find("UICamera").GetComponent<Camera>().orthographicSize, 3);
        // The game camera is expected at x 24, y 4 + 6.35 − 4.7625 = 5.5875, and z -10.
        Near(new Vector3(24f, 4f + 6.35f - 6.35f * 0.75f, -10f), Find("GameCamera").transform.position);
        Assert.InRange(Find("BackgroundCamera").transform.position.y, 4f, 5f);
        AnimationState wave = Find("Flag").GetComponent<Animation>()["wave"];
        // The flag's wave clip is expected at speed 2 and time 0.25.
        Assert.Equal((2f, 0.25f), (wave.speed, wave.time));
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // Passes when the points are within 0.05 units; the message shows only x and y.
        Assert.True((expected - actual).magnitude < 0.05f, "expected " + expected.x + "," + expected.y + ", got " + actual.x + "," + actual.y);
    }

    [Fact]
    public void Job20_LeaderboardsAndReplays()
    {
        // The game signs in to the social service as "tester" before starting.
        EngineDriver.SignInSocial("tester");
        Start();
        Do("click Leaderboard");
        // Leaderboard opens the platform leaderboard UI once.
        Assert.Equal(1, EngineDriver.LeaderboardUIShown);
        PlayLevel();
        // Recording runs during the level and stops when it is completed.
        Assert.True(Everyplay.IsRecording);
        string[] screen = Do("wait 16", "move Player 24 0", "wait 12", "show");
        Assert.False(Everyplay.IsRecording);
        // The reported value is whole centiseconds times 10, and as the only score it ranks 1.
        int centiseconds = Mathf.FloorToInt(GameStatistics.GetLevelTime() * 100);
        UnityEngine.SocialPlatforms.IScore[] scores = null;
        Social.LoadScores(NativeScoreManager.LeaderboardIDs[0], loaded => scores = loaded);
        Assert.Equal((centiseconds * 10L, 1), (scores.Single().value, scores.Single().rank));
        Do("click Watch Replay");
        Assert.Equal(1, Everyplay.PlaybackCount);

        // A second user reports twice the tester's value, and the tester signs back in.
        EngineDriver.SignInSocial("rival");
        Social.ReportScore(centiseconds * 20L, NativeScoreManager.LeaderboardIDs[0], reported => { });
        EngineDriver.SignInSocial("tester");
        screen = Do("click Next", "wait 6", "click Level 1", "show");
        // Level 1's panel now shows the tester at rank 2, while level 2 has no score and shows
        // N/A.
        Assert.Equal(new[] { "text Level: 1", "text BestTime: 00:19:22" }, From(screen, "text Level:", 2));
        Assert.Contains("text Rank: 2", screen);
        Assert.Contains("text Rank: N/A", Do("click Level 2", "show"));

        // With replays turned off, the next level does not record, and Watch Replay is off on the
        // results.
        screen = Do("click Options", "wait 1", "click Replays", "click Close", "wait 1", "click Play", "wait 3", "click Play", "show");
        Assert.False(Everyplay.IsRecording);
        screen = Do("move Player 24 0", "wait 12", "show");
        Assert.Contains("button Watch Replay (off)", screen);
    }

}
