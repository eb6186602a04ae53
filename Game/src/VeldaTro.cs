/*
 * Holds the game's global state in static fields and moves it between a data file, PlayerPrefs and
 * platform social plugins. LoadGameInfo reads the static game description into info, builds the
 * matching status arrays from its start values, overlays saved PlayerPrefs values, unlocks
 * progress earned by score and registers the achievement lists. The Save methods write single
 * entries back under keys built from 1-based world, level, character and ball numbers. Achievement
 * checks read status and ScoreKeeper and all go through SetAchievementCompleted, which records
 * first completions and repeat counts. Facebook and Twitter posting are small state machines: the
 * Set state methods run the entry action for a state, plugin callbacks move the state on, and
 * UpdateTwitter or the fake updaters are polled to advance it.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Every member is static, so all scripts share one copy of this state no matter how many instances
/// of the component exist.
/// </summary>
[Serializable]
public class VeldaTro : MonoBehaviour
{
    /// <summary>
    /// When set, LoadGameInfo skips the score-based unlock pass and SetAchievementCompleted returns
    /// without doing anything.
    /// </summary>
    [NonSerialized]
    public static bool isLiteVersion;

    [NonSerialized]
    public static string iTunesURL = "http://itunes.apple.com/us/app/britetra/idYOUR_APP_ID?mt=8&ls=1";

    /// <summary>
    /// Static game description that LoadGameInfo replaces from the data file; its world, level,
    /// character and ball arrays are indexed the same way as the matching arrays in status.
    /// </summary>
    [NonSerialized]
    public static GameInfo info = new GameInfo();

    /// <summary>
    /// Player progress, built by LoadGameInfo with one entry for each entry of info; every Save and
    /// Load method indexes it directly, so it must exist before any of them runs.
    /// </summary>
    [NonSerialized]
    public static GameStatus status = new GameStatus();

    /// <summary>
    /// Replaced by UpdateTickerCacheFromRSS on each call; waitingForTickerResponse is raised at the
    /// same moment and nothing in this class lowers it.
    /// </summary>
    [NonSerialized]
    public static WWW tickerWWW;

    [NonSerialized]
    public static bool waitingForTickerResponse;

    [NonSerialized]
    public static GameObject basketball;

    [NonSerialized]
    public static DudeCharacterController scrCharacter;

    [NonSerialized]
    public static DudeCharacterController scrCharacter2;

    /// <summary>
    /// Must be set before SetAchievementCompleted runs, because that method reads its custom flag
    /// to skip achievements on custom levels.
    /// </summary>
    [NonSerialized]
    public static LevelInfo currentLevelInfo;

    /// <summary>
    /// Null until BuildScoreMetrics or ClearScoreMetrics creates it; holds ScoreMetric entries that
    /// carry 1-based world and level numbers.
    /// </summary>
    [NonSerialized]
    public static UnityScript.Lang.Array scoreMetricsArray;

    /// <summary>
    /// Both overrides start at -1, which is not a valid array index.
    /// </summary>
    [NonSerialized]
    public static int characterTypeOverride = -1;

    [NonSerialized]
    public static int ballTypeOverride = -1;

    [NonSerialized]
    public static string realRewardsUUID;

    [NonSerialized]
    public static string uniqueDeviceID;

    [NonSerialized]
    public static float onlineTurnStartTime;

    [NonSerialized]
    public static FrontEnd gFronEnd;

    [NonSerialized]
    public static InGameEditorUI gInGameEditorUI;

    /// <summary>
    /// Read and written only through GetCurrentResolution and SetCurrentResolution; stays Undefined
    /// until the first set.
    /// </summary>
    [NonSerialized]
    private static ResolutionsEnum currentResolution = ResolutionsEnum.Undefined;

    [NonSerialized]
    public static string realRewardsHashPassword = "1111";

    [NonSerialized]
    public static string realRewardsUsername = string.Empty;

    /// <summary>
    /// SetAchievementCompleted sets this back to false on every first completion and on every
    /// repeat count.
    /// </summary>
    [NonSerialized]
    public static bool updatedRealRewards;

    [NonSerialized]
    public static string globalErrorString = string.Empty;

    [NonSerialized]
    public static float onlineMaxTurnTime = 60f;

    /// <summary>
    /// Filled by LoadGameInfo. SetAchievementCompleted and LoadAchievementStatus search it by name,
    /// while SaveAchievementPostedToGameCenter indexes it by position.
    /// </summary>
    [NonSerialized]
    public static UnityScript.Lang.Array achievementArray = new UnityScript.Lang.Array();

    /// <summary>
    /// Repeat counters. An achievement gains a count when completed again only if an entry with its
    /// name is here.
    /// </summary>
    [NonSerialized]
    public static UnityScript.Lang.Array achievementCountStatArray = new UnityScript.Lang.Array();

    /// <summary>
    /// SetAchievementCompleted appends one AchievementNotification for each first completion.
    /// </summary>
    [NonSerialized]
    public static UnityScript.Lang.Array achievementNotificationQueue = new UnityScript.Lang.Array();

    /// <summary>
    /// SetFacebookState reads entry 0 when it enters SendingMessage, so the queue must be non-empty
    /// before that state is set.
    /// </summary>
    [NonSerialized]
    public static UnityScript.Lang.Array facebookMessageQueue = new UnityScript.Lang.Array();

    /// <summary>
    /// Changed only through SetFacebookState, which also runs the entry action for the new state.
    /// </summary>
    [NonSerialized]
    private static FacebookStateEnum facebookState = FacebookStateEnum.Idle;

    [NonSerialized]
    public static string facebookUserName = string.Empty;

    /// <summary>
    /// UpdateFakeFacebook shares this timer across all its states and resets it only when it passes
    /// two, so a count left over from an interrupted state carries into the next one.
    /// </summary>
    [NonSerialized]
    private static float fakeFacebookTimer;

    /// <summary>
    /// SetTwitterState reads entry 0 when it enters SendingMessage, so the queue must be non-empty
    /// before that state is set.
    /// </summary>
    [NonSerialized]
    public static UnityScript.Lang.Array twitterMessageQueue = new UnityScript.Lang.Array();

    [NonSerialized]
    private static TwitterStateEnum twitterState = TwitterStateEnum.Idle;

    /// <summary>
    /// Raised whenever an alert is shown and lowered by alertButtonClickedEvent or
    /// alertCancelledEvent; UpdateTwitter does nothing in an asking state while it is set.
    /// </summary>
    [NonSerialized]
    public static bool twitterAlertPopupOn;

    /// <summary>
    /// Holds the answer to the last alert: true only after a Post button, false after any other
    /// button or a cancel. It starts true.
    /// </summary>
    [NonSerialized]
    public static bool twitterAllowPost = true;

    /// <summary>
    /// Parallel to urlEncodingEquivalents: entry i here pairs with entry i there, so index 0 pairs
    /// "!" with "%21" and the last entry pairs a space with "%20". Both arrays hold 33 entries and
    /// must keep the same length and order.
    /// </summary>
    [NonSerialized]
    public static string[] urlEncodingCharacters = new[] {"!", "*", "'", "(", ")", ";", ":", "@", "&", "=", "+", "$", ",", "/", "?", "#", "[", "]", "<", ">", "~", ".", "\"", "{", "}", "|", @"\", "-", "`", "_", "^", "%", " "};

    /// <summary>
    /// Each value is a percent sign followed by the two hex digits of the matching character's
    /// ASCII code.
    /// </summary>
    [NonSerialized]
    public static string[] urlEncodingEquivalents = new[]
    {
        "%21",
        "%2A",
        "%27",
        "%28",
        "%29",
        "%3B",
        "%3A",
        "%40",
        "%26",
        "%3D",
        "%2B",
        "%24",
        "%2C",
        "%2F",
        "%3F",
        "%23",
        "%5B",
        "%5D",
        "%3C",
        "%3E",
        "%7E",
        "%2E",
        "%22",
        "%7B",
        "%7D",
        "%7C",
        "%5C",
        "%2D",
        "%60",
        "%5F",
        "%5E",
        "%25",
        "%20"
    };

    [NonSerialized]
    public static bool pauseWhileShooting;

    /// <summary>
    /// Must run before any other member touches status or the achievement lists, because it
    /// allocates the status arrays. It appends to achievementArray and achievementCountStatArray
    /// without clearing them, so a second call would register each achievement twice.
    /// LoadAchievementStatus is not called here and has to follow this method.
    /// </summary>
    public static void LoadGameInfo()
    {
        var world = default(int);
        var level = default(int);
        // The data object named GameInfo is read from the read-only path and replaces info
        // entirely, so any earlier contents of info are discarded.
        var readOnlyPath = BLEEDIO.GetReadOnlyPath(string.Empty);
        info = (BLEEDXML.ReadObjectFromXMLEmbedded(info, readOnlyPath, "GameInfo") as GameInfo)!;
        Debug.Log("ACHIEVMENT INFO LENGTH=" + info.achievementInfoArray.get_length());
        Debug.Log("char info array LENGTH=" + info.characterInfoArray.get_length());
        Debug.Log("Creating World Status");
        // One WorldStatus for each WorldInfo, and below one LevelStatus for each LevelInfo, so
        // status mirrors the data file's shape index for index.
        status.worldStatusArray = new WorldStatus[info.worldInfoArray.get_length()];
        for (world = 0; world < status.worldStatusArray.get_length(); world++)
        {
            status.worldStatusArray[world] = new WorldStatus();
            status.worldStatusArray[world].levelStatusArray = new LevelStatus[info.worldInfoArray[world].levelInfoArray.get_length()];

            // The data file's startLocked is set first because LoadWorldLockedState passes the
            // current value as the PlayerPrefs default. With no saved key the start value
            // survives; with a saved key the saved value wins.
            status.worldStatusArray[world].locked = info.worldInfoArray[world].startLocked;
            LoadWorldLockedState(world);
            for (level = 0; level < status.worldStatusArray[world].levelStatusArray.get_length(); level++)
            {
                status.worldStatusArray[world].levelStatusArray[level] = new LevelStatus();
                status.worldStatusArray[world].levelStatusArray[level].locked = info.worldInfoArray[world].levelInfoArray[level].startLocked;
                status.worldStatusArray[world].levelStatusArray[level].highScore = 0;
                // The locked, played and shots loaders use the value just set as their default, so
                // a fresh install keeps the data file's values. The high-score loader defaults to
                // 0, which matches the assignment above.
                LoadLevelHighscore(world, level);
                LoadLevelLockedState(world, level);
                LoadLevelPlayedState(world, level);
                LoadLevelShotsMade(world, level);
            }

            // Runs after the level loop so it sees every loaded high score. A world counts as
            // completed only when every regular level reaches targetScore[2].
            status.worldStatusArray[world].completed = CalculateWorldCompletion(world);
        }

        // This runs only after every world's status is built, because each world reads the previous
        // world's high scores. Each unlock is saved at once, so it survives even if the data file
        // later relocks the level at start.
        if (!isLiteVersion)
        {
            for (world = 0; world < status.worldStatusArray.get_length(); world++)
            {
                // Index of the previous world's last regular level. Levels from index
                // firstCustomLevel - 1 onward count as custom, so the last regular one is
                // firstCustomLevel - 2. For example, firstCustomLevel 9 makes indices 0..7 regular
                // and gives 7 here. World 0 gets 0, which is never read because the world == 0 test
                // below short-circuits. Every world except the last needs a firstCustomLevel of at
                // least 2, or this index becomes -1.
                var lastRegularLevel = ((world != 0) ? (info.worldInfoArray[world - 1].firstCustomLevel - 2) : 0);
                // World 0 unlocks whenever it is locked. Worked case: the previous world's last
                // regular level has high score 14 and targetScore[0] 12, so this world unlocks and
                // its level 0 unlocks with it.
                if (
                    status.worldStatusArray[world].locked &&
                    (world == 0 ||
                     (status.worldStatusArray[world - 1].levelStatusArray[lastRegularLevel].highScore >=
                      info.worldInfoArray[world - 1].levelInfoArray[lastRegularLevel].targetScore[0]))
                )
                {
                    status.worldStatusArray[world].locked = false;
                    SaveWorldLockedState(world);
                    status.worldStatusArray[world].levelStatusArray[0].locked = false;
                    SaveLevelLockedState(world, 0);
                }

                // Inside each world, a locked level unlocks when the level before it has reached
                // targetScore[0]. Level 0 unlocks with no score test, even in a world that stays
                // locked. Scores do not change here, so one forward pass is enough: level 3
                // unlocks only if level 2's own score qualifies, whether or not level 2 was
                // locked.
                for (level = 0; level < status.worldStatusArray[world].levelStatusArray.get_length(); level++)
                    if (
                        status.worldStatusArray[world].levelStatusArray[level].locked &&
                        (level == 0 || (status.worldStatusArray[world].levelStatusArray[level - 1].highScore >=
                                        info.worldInfoArray[world].levelInfoArray[level - 1].targetScore[0]))
                    )
                    {
                        status.worldStatusArray[world].levelStatusArray[level].locked = false;
                        SaveLevelLockedState(world, level);
                    }
            }
        }

        Debug.Log("Creating Character Status");
        // Characters and balls follow the same start-value-then-saved-value pattern as worlds,
        // with no score-based unlock.
        status.characterStatusArray = new CharacterStatus[info.characterInfoArray.get_length()];
        for (var character = 0; character < status.characterStatusArray.get_length(); character++)
        {
            status.characterStatusArray[character] = new CharacterStatus();
            status.characterStatusArray[character].locked = info.characterInfoArray[character].startLocked;
            LoadCharacterLockedState(character);
        }

        Debug.Log("Creating Ball Status");
        status.ballStatusArray = new BallStatus[info.ballInfoArray.get_length()];
        for (var ball = 0; ball < status.ballStatusArray.get_length(); ball++)
        {
            status.ballStatusArray[ball] = new BallStatus();
            status.ballStatusArray[ball].locked = info.ballInfoArray[ball].startLocked;
            LoadBallLockedState(ball);
        }

        Debug.Log("Creating Achievements");
        // Registration order is the index that SaveAchievementPostedToGameCenter takes, so
        // inserting an entry here shifts the index of every entry after it.
        achievementArray.push(new Achievement("Nothin' But Net", "nuthin-but-net", "Nothing_But_net"));
        achievementArray.push(new Achievement("Around the World", "around-the-world", "Play_All_Levels"));
        achievementArray.push(new Achievement("Basically Brilliant", "basically-brilliant", "Beat_Basics"));
        achievementArray.push(new Achievement("Neighborhood Know-How", "neighborhood-know-how", "Beat_Backyard"));
        achievementArray.push(new Achievement("Resourceful Rancher", "resourceful-rancher", "Beat_Ranch"));
        achievementArray.push(new Achievement("Clever Camper", "clever-camper", "Beat_Summercamp"));

        achievementArray.push(
            new Achievement("Practice Makes Perfect", "practice-makes-perfect", "Play_Any_Over_10x"));

        achievementArray.push(new Achievement("Perfectionist", "perfectionist", "Too_Careful"));
        achievementArray.push(new Achievement("Quick Draw", "quick-draw", "Quick_Draw"));
        achievementArray.push(new Achievement("Basketbullet", "basketbullet", "Fastest_Hitter"));
        achievementArray.push(new Achievement("Just a Dude", "just-a-dude", "Beat_All_Levels"));
        achievementArray.push(new Achievement("Almost Perfect", "almost-perfect", "Earn_2_on_All_levels"));
        achievementArray.push(new Achievement("Perfect Dude", "perfect-dude", "Get_BriteTra_On_Every_Level"));
        achievementArray.push(new Achievement("Team Player", "team-player", "Use_All_Characters"));
        achievementArray.push(new Achievement("Passketball", "passketball", "Complete_MultiPlayer_Session"));
        achievementArray.push(new Achievement("Balloony", "balloony", "Earn_3.5xMultiplier"));
        achievementArray.push(new Achievement("Moonshot", "moonshot", "Earn_3_Airtime_Bonus"));
        achievementArray.push(new Achievement("Around the World Again", "around-the-world-again", "Play_All_Levels2"));
        achievementArray.push(new Achievement("Amusement Park Pro", "amusement-park-pro", "Beat_Amusement"));
        achievementArray.push(new Achievement("City Champ", "city-champ", "Beat_City"));
        achievementArray.push(new Achievement("Star Player", "star-player", "Beat_Space"));

        achievementArray.push(new Achievement("Just a Dude Part 2", "just-a-dude_part_2", "Beat_All_Levels2"));
        achievementArray.push(new Achievement("Almost Perfect Part 2", "almost-perfect_part_2", "Earn_2_on_All_levels2"));

        achievementArray.push(new Achievement("Perfect Dude Part 2", "perfect-dude_part_2",
            "Get_BriteTra_On_Every_Level2"));

        Debug.Log("GameInfo.LoadGameInfo Complete");
        // Only these six achievements have repeat counters. Completing any other achievement again
        // changes nothing.
        achievementCountStatArray.push(new AchievementCountStat("Nothin' But Net", "nuthin-but-net"));
        achievementCountStatArray.push(new AchievementCountStat("Perfectionist", "perfectionist"));
        achievementCountStatArray.push(new AchievementCountStat("Quick Draw", "quick-draw"));
        achievementCountStatArray.push(new AchievementCountStat("Basketbullet", "basketbullet"));
        achievementCountStatArray.push(new AchievementCountStat("Balloony", "balloony"));
        achievementCountStatArray.push(new AchievementCountStat("Moonshot", "moonshot"));
        // The all-levels and editor flags are read only after status exists. The ticker request is
        // started last and finishes asynchronously.
        LoadAllLevelsUnlockedState();
        LoadInGameEditorUnlockedState();
        UpdateTickerCacheFromRSS();
    }

    /// <summary>
    /// Overwrites info with a sample layout: three worlds of 8, 12 and 8 levels, each level with
    /// target scores 5, 10 and 20, plus three characters, three balls and 100 info lines. It then
    /// writes the result out as XML named GameInfo. status is not rebuilt here.
    /// </summary>
    public static void WriteSampleGameInfo()
    {
        var num = default(int);
        info.worldInfoArray = new WorldInfo[3];
        info.worldInfoArray[0] = new WorldInfo();
        info.worldInfoArray[0].levelInfoArray = new LevelInfo[8];
        info.worldInfoArray[0].name = "World1";
        info.worldInfoArray[0].displayName = "World 1";
        for (num = 0; num < info.worldInfoArray[0].levelInfoArray.get_length(); num++)
        {
            info.worldInfoArray[0].levelInfoArray[num] = new LevelInfo();
            info.worldInfoArray[0].levelInfoArray[num].name = "Level" + (num + 1);
            info.worldInfoArray[0].levelInfoArray[num].displayName = "Level " + (num + 1);
            info.worldInfoArray[0].levelInfoArray[num].fileName = "DevTest2";
            // targetScore is written by index and is not allocated here, so the LevelInfo
            // constructor must supply an array of at least three entries.
            info.worldInfoArray[0].levelInfoArray[num].targetScore[0] = 5;
            info.worldInfoArray[0].levelInfoArray[num].targetScore[1] = 10;
            info.worldInfoArray[0].levelInfoArray[num].targetScore[2] = 20;
        }

        info.worldInfoArray[1] = new WorldInfo();
        info.worldInfoArray[1].levelInfoArray = new LevelInfo[12];
        info.worldInfoArray[1].name = "World2";
        info.worldInfoArray[1].displayName = "World 2";
        for (num = 0; num < info.worldInfoArray[1].levelInfoArray.get_length(); num++)
        {
            info.worldInfoArray[1].levelInfoArray[num] = new LevelInfo();
            info.worldInfoArray[1].levelInfoArray[num].name = "Level" + (num + 1);
            info.worldInfoArray[1].levelInfoArray[num].displayName = "Level " + (num + 1);
            info.worldInfoArray[1].levelInfoArray[num].fileName = "DevTest2";
            info.worldInfoArray[1].levelInfoArray[num].targetScore[0] = 5;
            info.worldInfoArray[1].levelInfoArray[num].targetScore[1] = 10;
            info.worldInfoArray[1].levelInfoArray[num].targetScore[2] = 20;
        }

        info.worldInfoArray[2] = new WorldInfo();
        info.worldInfoArray[2].levelInfoArray = new LevelInfo[8];
        info.worldInfoArray[2].name = "World3";
        info.worldInfoArray[2].displayName = "World 3";
        for (num = 0; num < info.worldInfoArray[2].levelInfoArray.get_length(); num++)
        {
            info.worldInfoArray[2].levelInfoArray[num] = new LevelInfo();
            info.worldInfoArray[2].levelInfoArray[num].name = "Level" + (num + 1);
            info.worldInfoArray[2].levelInfoArray[num].displayName = "Level " + (num + 1);
            info.worldInfoArray[2].levelInfoArray[num].fileName = "DevTest2";
            info.worldInfoArray[2].levelInfoArray[num].targetScore[0] = 5;
            info.worldInfoArray[2].levelInfoArray[num].targetScore[1] = 10;
            info.worldInfoArray[2].levelInfoArray[num].targetScore[2] = 20;
        }

        info.characterInfoArray = new CharacterInfoB[3];
        info.characterInfoArray[0] = new CharacterInfoB();
        info.characterInfoArray[0].name = "Character1";
        info.characterInfoArray[0].displayName = "Character 1";
        info.characterInfoArray[1] = new CharacterInfoB();
        info.characterInfoArray[1].name = "Character2";
        info.characterInfoArray[1].displayName = "Character 2";
        info.characterInfoArray[2] = new CharacterInfoB();
        info.characterInfoArray[2].name = "Character3";
        info.characterInfoArray[2].displayName = "Character 3";
        info.ballInfoArray = new BallInfo[3];
        info.ballInfoArray[0] = new BallInfo();
        info.ballInfoArray[0].name = "Ball1";
        info.ballInfoArray[0].displayName = "Ball 1";
        info.ballInfoArray[1] = new BallInfo();
        info.ballInfoArray[1].name = "Ball2";
        info.ballInfoArray[1].displayName = "Ball 2";
        info.ballInfoArray[2] = new BallInfo();
        info.ballInfoArray[2].name = "Ball3";
        info.ballInfoArray[2].displayName = "Ball 3";
        info.infoLineArray = new InfoLine[100];

        for (num = 0; num < 100; num++)
        {
            info.infoLineArray[num] = new InfoLine();
            info.infoLineArray[num].line = "Info line " + (num + 1);
        }

        BLEEDXML.WriteObjectToXML(info, "Y:/BriteTra/RuntimeAssets/LevelData/", "GameInfo");
    }

    public static void SetCurrentResolution(ResolutionsEnum newResolution)
    {
        currentResolution = newResolution;
    }

    public static ResolutionsEnum GetCurrentResolution()
    {
        return currentResolution;
    }

    /// <summary>
    /// Levels from index firstCustomLevel - 1 onward are saved under a custom key numbered level -
    /// firstCustomLevel + 1. With firstCustomLevel 9 in world 0, index 8 writes
    /// World1CustomHighscore0 and index 9 writes World1CustomHighscore1. Regular levels also save
    /// the score's date as text and the posted flag as 1 or 0.
    /// </summary>
    public static void SaveLevelHighscore(int world, int level)
    {
        Debug.Log("Saving high score");
        if (level >= (info.worldInfoArray[world].firstCustomLevel - 1))
            PlayerPrefs.SetInt(
                string.Concat(
                    "World" + (world + 1) + "CustomHighscore",
                    level -
                    info.worldInfoArray[world].firstCustomLevel + 1
                ),
                status.worldStatusArray[world].levelStatusArray[level].highScore
            );
        else
        {
            // Keys use 1-based numbers, so world 0, level 2 writes World1Level3Highscore.
            PlayerPrefs.SetInt("World" + (world + 1) + "Level" + (level + 1) + "Highscore",
                status.worldStatusArray[world].levelStatusArray[level].highScore);

            // The date is stored as DateTime.ToString text, and LoadLevelHighscore reads it back
            // with DateTime.Parse.
            var dateText =
                status.worldStatusArray[world].levelStatusArray[level].highScoreDate.ToString();

            PlayerPrefs.SetString("World" + (world + 1) + "Level" + (level + 1) + "HighscoreDate",
                dateText);

            PlayerPrefs.SetInt("World" + (world + 1) + "Level" + (level + 1) + "HighscorePosted",
                status.worldStatusArray[world].levelStatusArray[level].highScorePosted ? 1 : 0);
        }
    }

    /// <summary>
    /// Stored as 1 or 0. LoadLevelLockedState treats only 1 as locked.
    /// </summary>
    public static void SaveLevelLockedState(int world, int level)
    {
        Debug.Log("Saving locked state");
        PlayerPrefs.SetInt("World" + (world + 1) + "Level" + (level + 1) + "Locked",
            status.worldStatusArray[world].levelStatusArray[level].locked ? 1 : 0);
    }

    /// <summary>
    /// Writes play count, seconds played and shots made together. ShotsMade uses the same key as
    /// SaveLevelShotsMade, so either call stores the same value.
    /// </summary>
    public static void SaveLevelPlayedState(int world, int level)
    {
        Debug.Log("Saving played state");
        PlayerPrefs.SetInt("World" + (world + 1) + "Level" + (level + 1) + "Played",
            status.worldStatusArray[world].levelStatusArray[level].playCount);

        PlayerPrefs.SetInt("World" + (world + 1) + "Level" + (level + 1) + "SecondsPlayed",
            status.worldStatusArray[world].levelStatusArray[level].secondsPlayed);

        PlayerPrefs.SetInt("World" + (world + 1) + "Level" + (level + 1) + "ShotsMade",
            status.worldStatusArray[world].levelStatusArray[level].shotsMade);
    }

    public static void SaveLevelShotsMade(int world, int level)
    {
        Debug.Log("Saving shots made");
        PlayerPrefs.SetInt("World" + (world + 1) + "Level" + (level + 1) + "ShotsMade",
            status.worldStatusArray[world].levelStatusArray[level].shotsMade);
    }

    /// <summary>
    /// The world flag uses the key World&lt;n&gt;Locked and is kept apart from each level's own
    /// Locked key.
    /// </summary>
    public static void SaveWorldLockedState(int world)
    {
        Debug.Log("Saving world locked state");
        PlayerPrefs.SetInt("World" + (world + 1) + "Locked",
            status.worldStatusArray[world].locked ? 1 : 0);
    }

    /// <summary>
    /// Stored as 1 or 0 like the other lock flags and read back by LoadCharacterLockedState.
    /// </summary>
    public static void SaveCharacterLockedState(int character)
    {
        var flag = true;
        Debug.Log("Saving character locked state");
        PlayerPrefs.SetInt("Character" + (character + 1) + "Locked",
            (status.characterStatusArray[character].locked == flag) ? 1 : 0);
    }

    public static void SaveAllLevelsUnlockedState()
    {
        var flag = true;
        Debug.Log("Saving all levels unlocked state");
        PlayerPrefs.SetInt("AllLevelsUnlocked", (status.allLevelsUnlocked == flag) ? 1 : 0);
    }

    public static void SaveInGameEditorUnlockedState()
    {
        var flag = true;
        Debug.Log("Saving editor unlocked state");
        PlayerPrefs.SetInt("EditorUnlocked", (status.inGameEditorUnlocked == flag) ? 1 : 0);
    }

    /// <summary>
    /// Read back by LoadCharacterMadeBasket. DetectAchievementOnBasket checks this flag for
    /// characters 0 to 4.
    /// </summary>
    public static void SaveCharacterMadeBasket(int characterIndex)
    {
        PlayerPrefs.SetInt("Character" + (characterIndex + 1) + "MadeBasket",
            status.characterStatusArray[characterIndex].madeBasket ? 1 : 0);
    }

    public static void SaveBallLockedState(int ball)
    {
        Debug.Log("Saving ball locked state");
        PlayerPrefs.SetInt("Ball" + (ball + 1) + "Locked",
            status.ballStatusArray[ball].locked ? 1 : 0);
    }

    /// <summary>
    /// achievementIndex is a position in achievementArray, which follows the registration order in
    /// LoadGameInfo. The key is built from the achievement's name, the same key
    /// LoadAchievementStatus reads.
    /// </summary>
    public static void SaveAchievementPostedToGameCenter(int achievementIndex)
    {
        var achievement = achievementArray[achievementIndex] as Achievement;
        PlayerPrefs.SetInt("AchievementGCPosted " + achievement!.name,
            achievement.postedToGameCenter ? 1 : 0);
    }

    /// <summary>
    /// Picks the key from the level's custom flag in the data file; a missing key gives 0. For a
    /// regular level with a positive score, it also restores the date, defaulting to now, and the
    /// posted flag. A missing posted key counts as posted because its default is 1. A zero score
    /// leaves both fields as they were.
    /// </summary>
    public static void LoadLevelHighscore(int world, int level)
    {
        if (info.worldInfoArray[world].levelInfoArray[level].custom)
            status.worldStatusArray[world].levelStatusArray[level].highScore = PlayerPrefs.GetInt(
                string.Concat(
                    "World" + (world + 1) + "CustomHighscore",
                    level -
                    info.worldInfoArray[world].firstCustomLevel +
                    1
                ),
                0
            );
        else
        {
            status.worldStatusArray[world].levelStatusArray[level].highScore =
                PlayerPrefs.GetInt("World" + (world + 1) + "Level" + (level + 1) + "Highscore", 0);

            if (status.worldStatusArray[world].levelStatusArray[level].highScore > 0)
            {
                var dateText = PlayerPrefs.GetString("World" + (world + 1) + "Level" + (level + 1) + "HighscoreDate",
                    DateTime.Now.ToString());

                status.worldStatusArray[world].levelStatusArray[level].highScoreDate = DateTime.Parse(dateText);
                var levelStatus = status.worldStatusArray[world].levelStatusArray[level];

                int highScorePosted;

                if (PlayerPrefs.GetInt("World" + (world + 1) + "Level" + (level + 1) + "HighscorePosted", 1) == 0)
                    highScorePosted = 0;
                else
                    highScorePosted = 1;

                levelStatus.highScorePosted = highScorePosted != 0;
            }
        }
    }

    /// <summary>
    /// The current in-memory flag becomes the default, so with no saved key a level keeps the data
    /// file's startLocked. Any saved value other than 1 reads as unlocked.
    /// </summary>
    public static void LoadLevelLockedState(int world, int level)
    {
        status.worldStatusArray[world].levelStatusArray[level].locked =
            (PlayerPrefs.GetInt("World" + (world + 1) + "Level" + (level + 1) + "Locked",
                (!status.worldStatusArray[world].levelStatusArray[level].locked)
                    ? 0
                    : 1) == 1)
                ? true
                : false;
    }

    /// <summary>
    /// Same default rule as LoadLevelLockedState, applied to the world flag.
    /// </summary>
    public static void LoadWorldLockedState(int world)
    {
        status.worldStatusArray[world].locked =
            (PlayerPrefs.GetInt("World" + (world + 1) + "Locked",
                status.worldStatusArray[world].locked ? 1 : 0) == 1)
                ? true
                : false;
    }

    /// <summary>
    /// Both counters default to their current values, so a missing key leaves them unchanged.
    /// </summary>
    public static void LoadLevelPlayedState(int world, int level)
    {
        status.worldStatusArray[world].levelStatusArray[level].playCount = PlayerPrefs.GetInt(
            "World" + (world + 1) + "Level" + (level + 1) + "Played",
            status.worldStatusArray[world].levelStatusArray[level].playCount);
        status.worldStatusArray[world].levelStatusArray[level].secondsPlayed = PlayerPrefs.GetInt(
            "World" + (world + 1) + "Level" + (level + 1) + "SecondsPlayed",
            status.worldStatusArray[world].levelStatusArray[level].secondsPlayed);
    }

    public static void LoadLevelShotsMade(int world, int level)
    {
        status.worldStatusArray[world].levelStatusArray[level].shotsMade = PlayerPrefs.GetInt(
            "World" + (world + 1) + "Level" + (level + 1) + "ShotsMade",
            status.worldStatusArray[world].levelStatusArray[level].shotsMade);
    }

    /// <summary>
    /// Same default rule as the level loaders. The comparison with flag only tests whether locked
    /// is true.
    /// </summary>
    public static void LoadCharacterLockedState(int character)
    {
        var flag = true;
        status.characterStatusArray[character].locked =
            (PlayerPrefs.GetInt("Character" + (character + 1) + "Locked",
                (status.characterStatusArray[character].locked !=
                 flag)
                    ? 0
                    : 1) == 1)
                ? true
                : false;
    }

    /// <summary>
    /// Defaults to the current in-memory flag, so the flag stays false until a saved 1 exists.
    /// </summary>
    public static void LoadAllLevelsUnlockedState()
    {
        var flag = true;
        status.allLevelsUnlocked =
            (PlayerPrefs.GetInt("AllLevelsUnlocked",
                (status.allLevelsUnlocked !=
                 flag)
                    ? 0
                    : 1) == 1)
                ? true
                : false;
    }

    /// <summary>
    /// Returns early when the editor is already unlocked in memory, so a saved 0 can never relock
    /// it; otherwise a saved 1 unlocks it.
    /// </summary>
    public static void LoadInGameEditorUnlockedState()
    {
        var flag = true;
        if (status.inGameEditorUnlocked)
            return;
        status.inGameEditorUnlocked =
            (PlayerPrefs.GetInt("EditorUnlocked",
                (status.inGameEditorUnlocked !=
                 flag)
                    ? 0
                    : 1) == 1)
                ? true
                : false;
    }

    /// <summary>
    /// Defaults to the current in-memory value, so a character without a saved key keeps whatever
    /// madeBasket already holds.
    /// </summary>
    public static void LoadCharacterMadeBasket(int characterIndex)
    {
        status.characterStatusArray[characterIndex].madeBasket =
            (PlayerPrefs.GetInt("Character" + (characterIndex + 1) + "MadeBasket",
                (!status.characterStatusArray[characterIndex].madeBasket)
                    ? 0
                    : 1) == 1)
                ? true
                : false;
    }

    public static void LoadBallLockedState(int ball)
    {
        status.ballStatusArray[ball].locked =
            (PlayerPrefs.GetInt("Ball" + (ball + 1) + "Locked",
                (!status.ballStatusArray[ball].locked)
                    ? 0
                    : 1) == 1)
                ? true
                : false;
    }

    /// <summary>
    /// Tests regular levels 0 through firstCustomLevel - 2 against the top tier, targetScore[2],
    /// and stops at the first miss. With firstCustomLevel 9, levels 0 to 7 are tested. With
    /// firstCustomLevel 1 or less the loop never runs and the world counts as completed.
    /// </summary>
    public static bool CalculateWorldCompletion(int worldToTest)
    {
        var level = default(int);
        for (level = 0; level < info.worldInfoArray[worldToTest].firstCustomLevel - 1; level++)
            if (status.worldStatusArray[worldToTest].levelStatusArray[level].highScore <
                info.worldInfoArray[worldToTest].levelInfoArray[level].targetScore[2])
                return false;

        return true;
    }

    /// <summary>
    /// Probes one PlayerPrefs key for every score from 0 to 24999 in every level; seven worlds of
    /// 12 levels means 2,100,000 reads. A missing key reads as 0 and is skipped. Every other key
    /// becomes a ScoreMetric holding the score and the stored count.
    /// </summary>
    public static void BuildScoreMetrics()
    {
        scoreMetricsArray = new UnityScript.Lang.Array();
        var world = default(int);
        var level = default(int);
        var score = default(int);
        var times = default(int);
        for (world = 0; world < info.worldInfoArray.get_length(); world++)
        {
            for (level = 0; level < info.worldInfoArray[world].levelInfoArray.get_length(); level++)
                for (score = 0; score < 25000; score++)
                {
                    // The score part of the key is not shifted, so score 0 in world 0, level 0
                    // probes Log-W1-L1-S0.
                    var key = string.Concat("Log-W" + (world + 1), "-L" + (level + 1), "-S", score);
                    times = PlayerPrefs.GetInt(key);
                    if (times <= 0)
                        continue;
                    var scoreMetric = new ScoreMetric();
                    scoreMetric.world = world + 1;
                    scoreMetric.level = level + 1;
                    scoreMetric.score = score;
                    scoreMetric.times = times;
                    scoreMetricsArray.Push(scoreMetric);
                }
        }
    }

    /// <summary>
    /// Deletes the log keys for scores 0 to 24999 in every level and then starts an empty list.
    /// </summary>
    public static void ClearScoreMetrics()
    {
        scoreMetricsArray = new UnityScript.Lang.Array();
        var world = default(int);
        var level = default(int);
        var score = default(int);
        for (world = 0; world < info.worldInfoArray.get_length(); world++)
            for (level = 0; level < info.worldInfoArray[world].levelInfoArray.get_length(); level++)
                for (score = 0; score < 25000; score++)
                {
                    // The key format must match BuildScoreMetrics so that the deleted keys are
                    // exactly the ones it reads.
                    var key = string.Concat("Log-W" + (world + 1), "-L" + (level + 1), "-S", score);
                    PlayerPrefs.DeleteKey(key);
                }

        scoreMetricsArray.Clear();
    }

    /// <summary>
    /// Needs achievementArray and achievementCountStatArray filled by LoadGameInfo first. Missing
    /// completion and posted keys read as 0, which means false. A missing completion date defaults
    /// to now, and a missing repeat date keeps the stat's current dateRepeated.
    /// </summary>
    public static void LoadAchievementStatus()
    {
        var num = default(int);
        for (num = 0; num < achievementArray.length; num++)
        {
            var achievement = achievementArray[num] as Achievement;
            achievement!.completed = PlayerPrefs.GetInt("Achievement " + achievement.name) == 1;

            achievement.postedToGameCenter = PlayerPrefs.GetInt("AchievementGCPosted " + achievement.name) == 1;

            var dateText = PlayerPrefs.GetString("AchievementDate " + achievement.name, DateTime.Now.ToString());
            achievement.dateCompleted = DateTime.Parse(dateText);
        }

        num = 0;
        while (num < achievementCountStatArray.length)
        {
            var achievementCountStat = achievementCountStatArray[num] as AchievementCountStat;
            achievementCountStat!.count = PlayerPrefs.GetInt("AchievementCount " + achievementCountStat.name);

            var repeatDateText = PlayerPrefs.GetString("AchievementRepeatDate " + achievementCountStat.name,
                achievementCountStat.dateRepeated.ToString());

            achievementCountStat.dateRepeated = DateTime.Parse(repeatDateText);
            num++;
        }
    }

    /// <summary>
    /// Handles every achievement whose name matches. The first time, it marks the achievement
    /// completed, dates it, saves it and queues a notification. On later calls, if one of the six
    /// count stats has the same name, that stat's count is incremented, dated and saved. A name
    /// that matches nothing is ignored.
    /// </summary>
    public static void SetAchievementCompleted(string achievementName)
    {
        if (isLiteVersion)
            return;
        // currentLevelInfo is read before any lookup, so it must be non-null whenever this runs
        // outside the lite version.
        if (currentLevelInfo.custom)
            return;
        for (var num = 0; num < achievementArray.length; num++)
        {
            var achievement = achievementArray[num] as Achievement;
            if (achievementName != achievement!.name)
                continue;
            if (!achievement.completed)
            {
                Debug.Log("ACHIEVEMENT COMPLETED:" + achievement.name);
                achievement.completed = true;
                achievement.dateCompleted = DateTime.Now;
                PlayerPrefs.SetInt("Achievement " + achievement.name, 1);
                PlayerPrefs.SetString("AchievementDate " + achievement.name, achievement.dateCompleted.ToString());
                achievementNotificationQueue.push(new AchievementNotification(achievementName));
                updatedRealRewards = false;
                // Moves on to the next achievement, so a first completion is never also counted as
                // a repeat.
                continue;
            }

            // Repeat path: the achievement was already completed before this call.
            var num2 = 0;
            while (num2 < achievementCountStatArray.length)
            {
                var achievementCountStat = achievementCountStatArray[num2] as AchievementCountStat;
                if (achievementCountStat!.name == achievement.name)
                {
                    achievementCountStat.dateRepeated = DateTime.Now;
                    achievementCountStat.count = achievementCountStat.count + 1;
                    PlayerPrefs.SetInt("AchievementCount " + achievement.name, achievementCountStat.count);
                    PlayerPrefs.SetString("AchievementRepeatDate " + achievement.name, achievementCountStat.dateRepeated.ToString());
                    Debug.Log("ACHIEVEMENT REPEATED:" + achievement.name + ", Times=" + achievementCountStat.count);
                    updatedRealRewards = false;
                }

                num2++;
            }
        }
    }

    /// <summary>
    /// Needs at least seven worlds: worlds 0 to 3 are checked for Around the World and worlds 4 to
    /// 6 for Around the World Again. A world passes when any of its levels has a playCount above 0,
    /// and the first world with none stops the scan.
    /// </summary>
    public static void DetectAchievementOnLoad(int world, int level)
    {
        var worldIndex = default(int);
        var levelIndex = default(int);
        var allPlayed = true;
        for (worldIndex = 0; worldIndex < 4; worldIndex++)
        {
            var anyPlayed = false;
            for (levelIndex = 0; levelIndex < status.worldStatusArray[worldIndex].levelStatusArray.get_length(); levelIndex++)
                if (status.worldStatusArray[worldIndex].levelStatusArray[levelIndex].playCount > 0)
                {
                    anyPlayed = true;
                    break;
                }

            if (anyPlayed)
                continue;
            allPlayed = false;
            break;
        }

        if (allPlayed)
            SetAchievementCompleted("Around the World");

        allPlayed = true;
        for (worldIndex = 4; worldIndex < 7; worldIndex++)
        {
            var anyPlayed = false;
            for (levelIndex = 0; levelIndex < status.worldStatusArray[worldIndex].levelStatusArray.get_length(); levelIndex++)
                if (status.worldStatusArray[worldIndex].levelStatusArray[levelIndex].playCount > 0)
                {
                    anyPlayed = true;
                    break;
                }

            if (anyPlayed)
                continue;
            allPlayed = false;
            break;
        }

        if (allPlayed)
            SetAchievementCompleted("Around the World Again");

        // world and level name the loaded level: a playCount of 10 awards the achievement, 9 does
        // not.
        if (status.worldStatusArray[world].levelStatusArray[level].playCount >= 10)
            SetAchievementCompleted("Practice Makes Perfect");
    }

    /// <summary>
    /// Re-checks every score-based achievement after a basket. Each per-world check passes when
    /// every non-custom level's high score reaches targetScore[0], and custom levels are skipped.
    /// Re-awarding an achievement with no count stat has no effect, so these repeated checks cost
    /// only time. Needs at least seven worlds and five characters in status.
    /// </summary>
    public static void DetectAchievementOnBasket()
    {
        var allMet = true;
        var world = default(int);
        var level = default(int);
        // Worlds 0 to 6 each map to one achievement, in this order; the seven blocks differ only
        // in the world index and the name.
        for (level = 0; level < status.worldStatusArray[0].levelStatusArray.get_length(); level++)
            if (
                !info.worldInfoArray[0].levelInfoArray[level].custom &&
                (status.worldStatusArray[0].levelStatusArray[level].highScore <
                 info.worldInfoArray[0].levelInfoArray[level].targetScore[0])
            )
            {
                allMet = false;
                break;
            }

        if (allMet)
            SetAchievementCompleted("Basically Brilliant");

        allMet = true;
        for (level = 0; level < status.worldStatusArray[1].levelStatusArray.get_length(); level++)
            if (
                !info.worldInfoArray[1].levelInfoArray[level].custom &&
                (status.worldStatusArray[1].levelStatusArray[level].highScore <
                 info.worldInfoArray[1].levelInfoArray[level].targetScore[0])
            )
            {
                allMet = false;
                break;
            }

        if (allMet)
            SetAchievementCompleted("Neighborhood Know-How");

        allMet = true;
        for (level = 0; level < status.worldStatusArray[2].levelStatusArray.get_length(); level++)
            if (
                !info.worldInfoArray[2].levelInfoArray[level].custom &&
                (status.worldStatusArray[2].levelStatusArray[level].highScore <
                 info.worldInfoArray[2].levelInfoArray[level].targetScore[0])
            )
            {
                allMet = false;
                break;
            }

        if (allMet)
            SetAchievementCompleted("Resourceful Rancher");

        allMet = true;
        for (level = 0; level < status.worldStatusArray[3].levelStatusArray.get_length(); level++)
            if (
                !info.worldInfoArray[3].levelInfoArray[level].custom &&
                (status.worldStatusArray[3].levelStatusArray[level].highScore <
                 info.worldInfoArray[3].levelInfoArray[level].targetScore[0])
            )
            {
                allMet = false;
                break;
            }

        if (allMet)
            SetAchievementCompleted("Clever Camper");

        allMet = true;
        for (level = 0; level < status.worldStatusArray[4].levelStatusArray.get_length(); level++)
            if (
                !info.worldInfoArray[4].levelInfoArray[level].custom &&
                (status.worldStatusArray[4].levelStatusArray[level].highScore <
                 info.worldInfoArray[4].levelInfoArray[level].targetScore[0])
            )
            {
                allMet = false;
                break;
            }

        if (allMet)
            SetAchievementCompleted("Amusement Park Pro");

        allMet = true;
        for (level = 0; level < status.worldStatusArray[5].levelStatusArray.get_length(); level++)
            if (
                !info.worldInfoArray[5].levelInfoArray[level].custom &&
                (status.worldStatusArray[5].levelStatusArray[level].highScore <
                 info.worldInfoArray[5].levelInfoArray[level].targetScore[0])
            )
            {
                allMet = false;
                break;
            }

        if (allMet)
            SetAchievementCompleted("City Champ");

        allMet = true;
        for (level = 0; level < status.worldStatusArray[6].levelStatusArray.get_length(); level++)
            if (
                !info.worldInfoArray[6].levelInfoArray[level].custom &&
                (status.worldStatusArray[6].levelStatusArray[level].highScore <
                 info.worldInfoArray[6].levelInfoArray[level].targetScore[0])
            )
            {
                allMet = false;
                break;
            }

        if (allMet)
            SetAchievementCompleted("Star Player");

        // An aimTimer above 7 and one below 1 exclude each other, so one shot can earn
        // Perfectionist or Quick Draw but not both. shotTimer is tested separately, so a 0.5 aim
        // with a 0.8 shot earns both Quick Draw and Basketbullet.
        if ((ScoreKeeper.aimTimer > 7f) && ScoreKeeper.madeBasket)
            SetAchievementCompleted("Perfectionist");

        if ((ScoreKeeper.aimTimer < 1f) && ScoreKeeper.madeBasket)
            SetAchievementCompleted("Quick Draw");

        if ((ScoreKeeper.shotTimer < 1f) && ScoreKeeper.madeBasket)
            SetAchievementCompleted("Basketbullet");

        // The next three checks span worlds 0 to 3 with targetScore tiers 0, 1 and 2. The inner
        // break leaves one world, and the outer test then stops the scan.
        allMet = true;
        for (world = 0; world < 4; world++)
        {
            for (level = 0; level < status.worldStatusArray[world].levelStatusArray.get_length(); level++)
                if (
                    !info.worldInfoArray[world].levelInfoArray[level].custom &&
                    (status.worldStatusArray[world].levelStatusArray[level].highScore <
                     info.worldInfoArray[world].levelInfoArray[level].targetScore[0])
                )
                {
                    allMet = false;
                    break;
                }

            if (!allMet)
                break;
        }

        if (allMet)
            SetAchievementCompleted("Just a Dude");

        allMet = true;
        for (world = 0; world < 4; world++)
        {
            for (level = 0; level < status.worldStatusArray[world].levelStatusArray.get_length(); level++)
                if (
                    !info.worldInfoArray[world].levelInfoArray[level].custom &&
                    (status.worldStatusArray[world].levelStatusArray[level].highScore <
                     info.worldInfoArray[world].levelInfoArray[level].targetScore[1])
                )
                {
                    allMet = false;
                    break;
                }

            if (!allMet)
                break;
        }

        if (allMet)
            SetAchievementCompleted("Almost Perfect");

        allMet = true;
        for (world = 0; world < 4; world++)
        {
            for (level = 0; level < status.worldStatusArray[world].levelStatusArray.get_length(); level++)
                if (
                    !info.worldInfoArray[world].levelInfoArray[level].custom &&
                    (status.worldStatusArray[world].levelStatusArray[level].highScore <
                     info.worldInfoArray[world].levelInfoArray[level].targetScore[2])
                )
                {
                    allMet = false;
                    break;
                }

            if (!allMet)
                break;
        }

        if (allMet)
            SetAchievementCompleted("Perfect Dude");

        // Worlds 4 to 6 repeat the same three tiers for the Part 2 achievements. This block also
        // logs the first level that falls short.
        allMet = true;
        for (world = 4; world < 7; world++)
        {
            for (level = 0; level < status.worldStatusArray[world].levelStatusArray.get_length(); level++)
                if (
                    !info.worldInfoArray[world].levelInfoArray[level].custom &&
                    (status.worldStatusArray[world].levelStatusArray[level].highScore <
                     info.worldInfoArray[world].levelInfoArray[level].targetScore[0])
                )
                {
                    allMet = false;
                    Debug.Log("LEVEL WORLD" + world + " LEVEL " + level + " highscore=" +
                              status.worldStatusArray[world].levelStatusArray[level].highScore + " targetscore=" +
                              info.worldInfoArray[world].levelInfoArray[level].targetScore[0]);

                    break;
                }

            if (!allMet)
                break;
        }

        if (allMet)
        {
            Debug.Log("Just a dude 2");
            SetAchievementCompleted("Just a Dude Part 2");
        }

        allMet = true;
        for (world = 4; world < 7; world++)
        {
            for (level = 0; level < status.worldStatusArray[world].levelStatusArray.get_length(); level++)
                if (
                    !info.worldInfoArray[world].levelInfoArray[level].custom &&
                    (status.worldStatusArray[world].levelStatusArray[level].highScore <
                     info.worldInfoArray[world].levelInfoArray[level].targetScore[1])
                )
                {
                    allMet = false;
                    break;
                }

            if (!allMet)
                break;
        }

        if (allMet)
            SetAchievementCompleted("Almost Perfect Part 2");

        allMet = true;
        for (world = 4; world < 7; world++)
        {
            for (level = 0; level < status.worldStatusArray[world].levelStatusArray.get_length(); level++)
                if (
                    !info.worldInfoArray[world].levelInfoArray[level].custom &&
                    (status.worldStatusArray[world].levelStatusArray[level].highScore <
                     info.worldInfoArray[world].levelInfoArray[level].targetScore[2])
                )
                {
                    allMet = false;
                    break;
                }

            if (!allMet)
                break;
        }

        if (allMet)
            SetAchievementCompleted("Perfect Dude Part 2");

        allMet = true;
        // Characters 0 to 4 must all have madeBasket set, so characterStatusArray needs at least
        // five entries.
        for (var character = 0; character < 5; character++)
            if (!status.characterStatusArray[character].madeBasket)
            {
                allMet = false;
                break;
            }

        if (allMet)
            SetAchievementCompleted("Team Player");

        // An airBonusCounter of 3 or more on a made basket earns Moonshot; 2 does not.
        if (ScoreKeeper.madeBasket && (ScoreKeeper.airBonusCounter >= 3))
            SetAchievementCompleted("Moonshot");

        if (ScoreKeeper.madeBasket && ScoreKeeper.IsNothingButNet())
            SetAchievementCompleted("Nothin' But Net");

        Debug.Log("Multiplier=" + ScoreKeeper.multiplier);
        // The threshold is inclusive, so a multiplier of exactly 3.5 qualifies.
        if ((ScoreKeeper.multiplier >= 3.5f) && ScoreKeeper.madeBasket)
            SetAchievementCompleted("Balloony");
    }

    /// <summary>
    /// Lighter than DetectAchievementOnLoad: it checks only the play count of the retried level.
    /// </summary>
    public static void DetectAchievementOnRetry(int world, int level)
    {
        if (status.worldStatusArray[world].levelStatusArray[level].playCount >= 10)
            SetAchievementCompleted("Practice Makes Perfect");
    }

    /// <summary>
    /// Awarded with no condition; later calls do nothing because Passketball has no count stat.
    /// </summary>
    public static void DetectAchievementOnMultiplayerGameFinished()
    {
        SetAchievementCompleted("Passketball");
    }

    public static FacebookStateEnum GetFacebookState()
    {
        return facebookState;
    }

    /// <summary>
    /// Stores the new state and then runs its entry action. LoggingIn opens the plugin's login
    /// dialog, SendingMessage opens a post dialog for entry 0 of facebookMessageQueue, and
    /// RetrievingUserName only logs. Callers must fill the queue before asking for SendingMessage.
    /// </summary>
    public static void SetFacebookState(FacebookStateEnum newFacebookState)
    {
        Debug.Log("SET FACEBOOK STATE: OLD=" + facebookState + ", NEW=" + newFacebookState);
        facebookState = newFacebookState;
        switch (facebookState)
        {
            case FacebookStateEnum.LoggingIn:
            {
                Debug.Log("FacebookAndroid.showLoginDialog()");
                FacebookAndroid.showLoginDialog();
                break;
            }

            case FacebookStateEnum.RetrievingUserName:
                Debug.Log("FacebookBinding.getLoggedinUsersName() ?");
                break;

            case FacebookStateEnum.SendingMessage:
            {
                // Only the first queued message is shown.
                var facebookMessage = facebookMessageQueue[0] as FacebookMessage;
                Debug.Log("FacebookAndroid.showPostMessageDialogWithOptions(" + facebookMessage!.link + "," +
                          facebookMessage.linkDescription + "," + facebookMessage.imageLink + "," +
                          facebookMessage.caption +
                          ")");

                FacebookAndroid.showPostMessageDialogWithOptions(facebookMessage.link, facebookMessage.linkDescription,
                    facebookMessage.imageLink, facebookMessage.caption);

                break;
            }
        }
    }

    public static TwitterStateEnum GetTwitterState()
    {
        return twitterState;
    }

    /// <summary>
    /// Same pattern as SetFacebookState. AskingForUsernameAndPassword opens the login dialog. The
    /// two asking-for-post states show a Post/Cancel alert and raise twitterAlertPopupOn so
    /// UpdateTwitter waits for the answer. SendingMessage posts entry 0 of twitterMessageQueue, and
    /// LoggingIn only logs.
    /// </summary>
    public static void SetTwitterState(TwitterStateEnum newTwitterState)
    {
        Debug.Log("SET TWITTER STATE: OLD=" + twitterState + ", NEW=" + newTwitterState);
        twitterState = newTwitterState;
        switch (twitterState)
        {
            case TwitterStateEnum.AskingForUsernameAndPassword:
                TwitterAndroid.showLoginDialog();
                break;

            case TwitterStateEnum.LoggingIn:
                Debug.Log("SetTwitterState LoggingIn stub");
                break;

            case TwitterStateEnum.AskingForAchievementPost:
                twitterAlertPopupOn = true;
                EtceteraAndroid.showAlert("Twitter", "Post your achievement?", "Post", "Cancel");
                break;

            case TwitterStateEnum.AskingForHighScorePost:
                twitterAlertPopupOn = true;
                EtceteraAndroid.showAlert("Twitter", "Post your high score?", "Post", "Cancel");
                break;

            case TwitterStateEnum.SendingMessage:
            {
                var twitterMessage = twitterMessageQueue[0] as TwitterMessage;
                Debug.Log("Sending Twitter message:" + twitterMessage!.message);
                TwitterAndroid.postUpdate(twitterMessage.message);
                break;
            }
        }
    }

    /// <summary>
    /// Any button text other than Post leaves twitterAllowPost false until the next Post answer,
    /// and Quit also exits the application. Lowering twitterAlertPopupOn lets UpdateTwitter act on
    /// the answer at its next call.
    /// </summary>
    public static void alertButtonClickedEvent(string positiveButton)
    {
        switch (positiveButton)
        {
            case "Post":
                twitterAllowPost = true;
                break;
            default:
                twitterAllowPost = false;
                break;
        }

        twitterAlertPopupOn = false;
        if (positiveButton == "Quit")
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// A cancelled alert counts as declining the post.
    /// </summary>
    public static void alertCancelledEvent()
    {
        twitterAllowPost = false;
        twitterAlertPopupOn = false;
    }

    /// <summary>
    /// Acts only in the state that expects this callback, so late or repeated plugin events are
    /// ignored. After login, a queued message is sent at once; with an empty queue the machine
    /// returns to Idle.
    /// </summary>
    public static void OnTwitterLogin()
    {
        Debug.Log("TWITTER: LOGIN");
        if (twitterState == TwitterStateEnum.LoggingIn)
        {
            if (twitterMessageQueue.length > 0)
                SetTwitterState(TwitterStateEnum.SendingMessage);
            else
            {
                SetTwitterState(TwitterStateEnum.Idle);
            }
        }
    }

    /// <summary>
    /// A failed login drops every queued message and reports to WebViewB before returning to Idle.
    /// </summary>
    public static void OnTwitterLoginFailed()
    {
        Debug.Log("TWITTER: LOGIN FAILED");
        if (twitterState == TwitterStateEnum.LoggingIn)
        {
            WebViewB.onTwitterLoginFailed();
            twitterMessageQueue.Clear();
            SetTwitterState(TwitterStateEnum.Idle);
        }
    }

    /// <summary>
    /// Shows a success alert and clears the whole queue, so only entry 0 is posted and anything
    /// queued behind it is dropped.
    /// </summary>
    public static void OnTwitterPost()
    {
        Debug.Log("TWITTER: POST");
        if (twitterState == TwitterStateEnum.SendingMessage)
        {
            twitterAlertPopupOn = true;
            EtceteraAndroid.showAlert("Twitter", "Post Successful", "Ok");
            twitterMessageQueue.Clear();
            SetTwitterState(TwitterStateEnum.Idle);
        }
    }

    /// <summary>
    /// A failed post ends the same way as a success, with different alert text.
    /// </summary>
    public static void OnTwitterPostFailed()
    {
        Debug.Log("TWITTER: TWITTER POST FAILED");
        if (twitterState == TwitterStateEnum.SendingMessage)
        {
            twitterAlertPopupOn = true;
            EtceteraAndroid.showAlert("Twitter", "Post failed", "Ok");
            twitterMessageQueue.Clear();
            SetTwitterState(TwitterStateEnum.Idle);
        }
    }

    /// <summary>
    /// Advances the machine one step per call. In an asking state it waits while the alert is up,
    /// then either drops the queue when the answer was not Post or moves on. If not logged in it
    /// goes to AskingForUsernameAndPassword, and the next call moves that to LoggingIn to wait for
    /// OnTwitterLogin or OnTwitterLoginFailed. If logged in it goes straight to SendingMessage.
    /// </summary>
    public static void UpdateTwitter()
    {
        switch (twitterState)
        {
            case TwitterStateEnum.Idle:
                break;

            case TwitterStateEnum.AskingForHighScorePost:
            case TwitterStateEnum.AskingForAchievementPost:
            {
                if (twitterAlertPopupOn)
                    break;
                if (twitterAllowPost)
                {
                    // Login status is queried only after the player chose to post.
                    var loggedIn = TwitterAndroid.isLoggedIn();
                    if (!loggedIn && (GetTwitterState() != TwitterStateEnum.LoggingIn) &&
                        (GetTwitterState() != TwitterStateEnum.AskingForUsernameAndPassword))
                        SetTwitterState(TwitterStateEnum.AskingForUsernameAndPassword);
                    else
                        SetTwitterState(TwitterStateEnum.SendingMessage);
                }
                else
                {
                    twitterMessageQueue.Clear();
                    SetTwitterState(TwitterStateEnum.Idle);
                }

                break;
            }

            case TwitterStateEnum.AskingForUsernameAndPassword:
            {
                SetTwitterState(TwitterStateEnum.LoggingIn);
                break;
            }
        }
    }

    /// <summary>
    /// Works like OnTwitterLogin: it acts only in LoggingIn, then sends the queued message or
    /// returns to Idle.
    /// </summary>
    public static void OnFacebookLogin()
    {
        Debug.Log("FACEBOOK: LOGIN");
        if (facebookState == FacebookStateEnum.LoggingIn)
        {
            if (facebookMessageQueue.length > 0)
                SetFacebookState(FacebookStateEnum.SendingMessage);
            else
            {
                SetFacebookState(FacebookStateEnum.Idle);
            }
        }
    }

    /// <summary>
    /// A failed login drops every queued message.
    /// </summary>
    public static void OnFacebookLoginFailed()
    {
        Debug.Log("FACEBOOK: LOGIN FAILED");
        if (facebookState == FacebookStateEnum.LoggingIn)
        {
            facebookMessageQueue.Clear();
            SetFacebookState(FacebookStateEnum.Idle);
        }
    }

    /// <summary>
    /// Stores the name only when one was requested, then continues like a completed login.
    /// </summary>
    public static void OnFacebookReceivedUsername(string newUserName)
    {
        Debug.Log("FACEBOOK: RECEIVED USERNAME");
        if (facebookState == FacebookStateEnum.RetrievingUserName)
        {
            facebookUserName = newUserName;
            if (facebookMessageQueue.length > 0)
                SetFacebookState(FacebookStateEnum.SendingMessage);
            else
            {
                SetFacebookState(FacebookStateEnum.Idle);
            }
        }
    }

    public static void OnFacebookUsernameRequestFailed()
    {
        Debug.Log("FACEBOOK: USERNAME REQUEST FAILED");
        if (facebookState == FacebookStateEnum.RetrievingUserName)
        {
            facebookMessageQueue.Clear();
            SetFacebookState(FacebookStateEnum.Idle);
        }
    }

    public static void OnFacebookDialogCompleted()
    {
        Debug.Log("FACEBOOK: DIALOG COMPLETED");
        if (facebookState == FacebookStateEnum.SendingMessage)
        {
            facebookMessageQueue.Clear();
            if (facebookMessageQueue.length > 0)
                SetFacebookState(FacebookStateEnum.SendingMessage);
            else
            {
                SetFacebookState(FacebookStateEnum.Idle);
            }
        }
    }

    /// <summary>
    /// A failed dialog drops every queued message.
    /// </summary>
    public static void OnFacebookDialogFailed()
    {
        Debug.Log("FACEBOOK: DIALOG FAILED");
        if (facebookState == FacebookStateEnum.SendingMessage)
        {
            facebookMessageQueue.Clear();
            SetFacebookState(FacebookStateEnum.Idle);
        }
    }

    public static void OnFacebookDialogDidntComplete()
    {
        Debug.Log("FACEBOOK: DIALOG DIDNT COMPLETE");
        if (facebookState == FacebookStateEnum.SendingMessage)
        {
            facebookMessageQueue.Clear();
            if (facebookMessageQueue.length > 0)
                SetFacebookState(FacebookStateEnum.SendingMessage);
            else
            {
                SetFacebookState(FacebookStateEnum.Idle);
            }
        }
    }

    /// <summary>
    /// Simulates the plugin's callbacks. Each call adds 0.016, about one frame at 60 frames per
    /// second. Once the total passes 2, the timer resets and the callback for the current state
    /// fires. 2 / 0.016 is 125, so roughly the 126th call fires, about two seconds at 60 calls per
    /// second.
    /// </summary>
    public static void UpdateFakeFacebook()
    {
        switch (facebookState)
        {
            case FacebookStateEnum.LoggingIn:
            {
                fakeFacebookTimer += 0.016f;
                if (fakeFacebookTimer > 2f)
                {
                    fakeFacebookTimer = 0;
                    OnFacebookLogin();
                }

                break;
            }

            case FacebookStateEnum.RetrievingUserName:
            {
                fakeFacebookTimer += 0.016f;
                if (fakeFacebookTimer > 2f)
                {
                    fakeFacebookTimer = 0;
                    // Feeds a fixed test name through the normal callback.
                    OnFacebookReceivedUsername("TestName");
                }

                break;
            }

            case FacebookStateEnum.SendingMessage:
            {
                fakeFacebookTimer += 0.016f;
                if (fakeFacebookTimer > 2f)
                {
                    fakeFacebookTimer = 0;
                    OnFacebookDialogCompleted();
                }

                break;
            }
        }
    }

    /// <summary>
    /// Settles the Twitter state on the first call: LoggingIn always fails and SendingMessage
    /// always succeeds, each through its normal callback.
    /// </summary>
    public static void UpdateFakeTwitter()
    {
        switch (twitterState)
        {
            case TwitterStateEnum.LoggingIn:
                OnTwitterLoginFailed();
                break;

            case TwitterStateEnum.SendingMessage:
                OnTwitterPost();
                break;
        }
    }

    /// <summary>
    /// Linear search of info.achievementInfoArray. The first entry with the name wins, and null
    /// comes back when none matches, so callers must check for null.
    /// </summary>
    public static AchievementInfo GetAchievementInfoByName(string name)
    {
        var num = default(int);
        for (num = 0; num < info.achievementInfoArray.get_length(); num++)
        {
            var achievementInfo = info.achievementInfoArray[num];
            if (achievementInfo!.name == name)
                return achievementInfo;
        }

        return null;
    }

    public static void PostAdTimes()
    {
    }

    public static void PostAdTime(string adName)
    {
    }

    /// <summary>
    /// Unlocks and saves every world and every level; the allLevelsUnlocked flag is neither set nor
    /// saved here.
    /// </summary>
    public static void UnlockAllLevels()
    {
        var world = default(int);
        var level = default(int);
        for (world = 0; world < status.worldStatusArray.get_length(); world++)
        {
            status.worldStatusArray[world].locked = false;
            SaveWorldLockedState(world);
            for (level = 0; level < status.worldStatusArray[world].levelStatusArray.get_length(); level++)
            {
                status.worldStatusArray[world].levelStatusArray[level].locked = false;
                SaveLevelLockedState(world, level);
            }
        }
    }

    /// <summary>
    /// Starts a WWW request and returns at once while the download continues in the background;
    /// waitingForTickerResponse marks that a response is pending. Each call replaces tickerWWW with
    /// a new request.
    /// </summary>
    public static void UpdateTickerCacheFromRSS()
    {
        var url = "http://twitter.com/favorites/britetra.rss";
        tickerWWW = new WWW(url);
        waitingForTickerResponse = true;
    }
}
