/*
 * Keeps all scoring, turn and shot state in static fields that every caller shares. StartGame sets
 * the mode, builds the Player list and resets the counters. The scoring callbacks act only while
 * shotInProgress is true: OnShotStarted sets it, and ScoreBasket and OnShotEnded clear it.
 * Barrier, trigger, basket and in-air events go through HandleFloatingScoreEvent, which raises
 * score or multiplier, recomputes the capped shotTotal and queues a FloatingScore. OnShotEnded
 * moves turns between players in the multiplayer modes. In the two horse modes, barrier hits
 * record the setting shot's path, and a copy shot must hit the same colliders in the same order
 * for its basket to count.
 */
using System;
using UnityEngine;

[Serializable]
public class ScoreKeeper : MonoBehaviour
{
    public ScoreKeeper()
    {
    }

    [NonSerialized]
    public static bool viewingInstantReplay;

    /// <summary>
    /// ScoreBasket sets this when a basket scores; a made copy in a horse mode sets it false
    /// instead.
    /// </summary>
    [NonSerialized]
    public static bool instantReplayAvailable;

    /// <summary>
    /// Picks the branch taken in every scoring and turn method; StartGame sets it.
    /// </summary>
    [NonSerialized]
    public static GameModeEnum gameMode = GameModeEnum.Test;

    [NonSerialized]
    public static int numberOfPlayers = 1;

    /// <summary>
    /// Attempts left. StartGame, ResetMultiplayer and StartMultiplayerHorseTurn refill it from
    /// numberOfShots. In SinglePlayer and the horse modes it counts each player's shots; in plain
    /// multiplayer it counts rounds.
    /// </summary>
    [NonSerialized]
    public static int shotsRemaining = 3;

    [NonSerialized]
    public static int numberOfShots = 3;

    /// <summary>
    /// Player objects indexed by currentPlayerIndex; StartGame replaces the array with one or two
    /// entries.
    /// </summary>
    [NonSerialized]
    public static UnityScript.Lang.Array playerScoreArray = new UnityScript.Lang.Array();

    [NonSerialized]
    public static int currentPlayerIndex;

    /// <summary>
    /// Raw points for the current shot, before the multiplier is applied.
    /// </summary>
    [NonSerialized]
    public static int score;

    /// <summary>
    /// Set back to 1 by ResetScore; each multiply event adds to it.
    /// </summary>
    [NonSerialized]
    public static float multiplier;

    [NonSerialized]
    public static int airBonusCounter;

    [NonSerialized]
    public static int inAirBonus;

    /// <summary>
    /// Each of these timers is set to 2 when its event happens: in-air bonus, scored basket,
    /// remaining-ball bonus, failed horse copy and twin reset.
    /// </summary>
    [NonSerialized]
    public static float inAirBonusTimer;

    [NonSerialized]
    public static float greatShotTimer;

    [NonSerialized]
    public static float ballBonusTimer;

    [NonSerialized]
    public static float horseFailedTimer;

    [NonSerialized]
    public static float twinBonusTimer;

    /// <summary>
    /// round(score × multiplier), capped at maxScore; TotalScore banks it in the multiplayer modes.
    /// </summary>
    [NonSerialized]
    public static int shotTotal;

    /// <summary>
    /// Collider id of the last barrier that scored; -1 means none, so the next barrier with a value
    /// is not filtered out.
    /// </summary>
    [NonSerialized]
    public static int lastColliderId = -1;

    /// <summary>
    /// Fixed time at which the current one-second repeat window began.
    /// </summary>
    [NonSerialized]
    public static float lastBarrierCollisionFixedTime;

    /// <summary>
    /// One FloatingScore per scoring event, in order; ResetScore empties it.
    /// </summary>
    [NonSerialized]
    public static UnityScript.Lang.Array floatingScoreArray = new UnityScript.Lang.Array();

    [NonSerialized]
    private static bool inputEnabled;

    [NonSerialized]
    public static bool aimStarted;

    [NonSerialized]
    public static float aimTimer;

    [NonSerialized]
    public static bool shotStarted;

    [NonSerialized]
    public static bool shotInProgress;

    [NonSerialized]
    public static ShotStateEnum shotState;

    [NonSerialized]
    public static float shotTimer;

    /// <summary>
    /// ScoreBasket sets it, a horse basket that strayed from the path clears it, and OnShotEnded
    /// reads it to settle horse turns; ResetScore clears it.
    /// </summary>
    [NonSerialized]
    public static bool madeBasket;

    [NonSerialized]
    public static bool switchingPlayers;

    [NonSerialized]
    private static int lastUsedColliderId;

    [NonSerialized]
    public static bool cheated;

    /// <summary>
    /// Free: the shooter sets a path. Copy: the shooter must repeat the recorded path.
    /// </summary>
    [NonSerialized]
    public static HorseStateEnum horseState = HorseStateEnum.Free;

    /// <summary>
    /// In Free, the number of recorded entries; in Copy, the 1-based index of the last matched
    /// entry; -1 marks a failed copy.
    /// </summary>
    [NonSerialized]
    public static int horseCurrentCollisionStep;

    /// <summary>
    /// HorseCollision entries in hit order; no two consecutive entries share a collider.
    /// </summary>
    [NonSerialized]
    public static UnityScript.Lang.Array horseCollisionArray = new UnityScript.Lang.Array();

    [NonSerialized]
    public static UnityScript.Lang.Array horseBreadcrumbArray = new UnityScript.Lang.Array();

    [NonSerialized]
    public static float horseMaxBreadcrumbTime = 1f;

    [NonSerialized]
    public static float horseBreadcrumbTimer;

    /// <summary>
    /// Stays -1 until SetPerfectBallIndex is called.
    /// </summary>
    [NonSerialized]
    private static int perfectBallIndex = -1;

    /// <summary>
    /// True only for a shot that started with 3 remaining and has hit no barrier yet.
    /// </summary>
    [NonSerialized]
    private static bool nothingButNet;

    [NonSerialized]
    private static int maxScore = 99999;

    /// <summary>
    /// True from a made free shot until the copy is settled.
    /// </summary>
    [NonSerialized]
    public static bool horseReplayRequired;

    /// <summary>
    /// Increments before returning, so the first id after ResetLastUsedColliderId is 1, and later
    /// ids count up 2, 3 and so on until the next reset.
    /// </summary>
    public static int GetUniqueColliderId()
    {
        ScoreKeeper.lastUsedColliderId = ScoreKeeper.lastUsedColliderId + 1;
        return ScoreKeeper.lastUsedColliderId;
    }

    public static void ResetLastUsedColliderId()
    {
        ScoreKeeper.lastUsedColliderId = 0;
    }

    /// <summary>
    /// Sets the mode, rebuilds playerScoreArray from scratch and resets the per-shot state and shot
    /// count. Test and SinglePlayer get one Player. The four two-player modes get two Players and
    /// also run ResetMultiplayer to clear totals, letters and the horse path. Any other mode
    /// changes only gameMode and leaves players and counters as they were.
    /// </summary>
    public static void StartGame(GameModeEnum newMode)
    {
        UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("ScoreKeeper: StartGame mode ", newMode));
        ScoreKeeper.gameMode = newMode;
        Player player = null;
        if (newMode == GameModeEnum.Test || newMode == GameModeEnum.SinglePlayer)
        {
            ScoreKeeper.numberOfPlayers = 1;
            ScoreKeeper.playerScoreArray = new UnityScript.Lang.Array();
            player = new Player();
            // An override above -1 beats the level default; with no level info, character and ball
            // types both fall back to 0.
            player.characterType = (VeldaTro.currentLevelInfo != null ? (VeldaTro.characterTypeOverride > -1 ? VeldaTro.characterTypeOverride : VeldaTro.currentLevelInfo.defaultCharacterType) : 0);
            player.ballType = (VeldaTro.currentLevelInfo != null ? (VeldaTro.ballTypeOverride > -1 ? VeldaTro.ballTypeOverride : VeldaTro.currentLevelInfo.defaultBallType) : 0);
            ScoreKeeper.playerScoreArray.push(player);
            ScoreKeeper.ResetScore();
            ScoreKeeper.shotsRemaining = ScoreKeeper.numberOfShots;
            ScoreKeeper.currentPlayerIndex = 0;
            return;
        }
        switch (newMode)
        {
            case GameModeEnum.Multiplayer:
            case GameModeEnum.OnlineMultiplayer:
            case GameModeEnum.MultiplayerHorse:
            case GameModeEnum.OnlineHorse:
            {
                ScoreKeeper.numberOfPlayers = 2;
                ScoreKeeper.playerScoreArray = new UnityScript.Lang.Array();
                player = new Player();
                // Both players take the level's default character; no override is applied here and
                // ballType is not set.
                player.characterType = VeldaTro.currentLevelInfo.defaultCharacterType;
                ScoreKeeper.playerScoreArray.push(player);
                player = new Player();
                player.characterType = VeldaTro.currentLevelInfo.defaultCharacterType;
                ScoreKeeper.playerScoreArray.push(player);
                ScoreKeeper.ResetScore();
                ScoreKeeper.ResetMultiplayer();
                ScoreKeeper.shotsRemaining = ScoreKeeper.numberOfShots;
                ScoreKeeper.currentPlayerIndex = 0;
                break;
            }
            default:
            {
                break;
            }
        }
    }

    public static void StartMultiplayerHorseTurn()
    {
        ScoreKeeper.shotsRemaining = ScoreKeeper.numberOfShots;
    }

    public static void OnAimStarted()
    {
        ScoreKeeper.aimStarted = true;
    }

    /// <summary>
    /// Marks the shot airborne and in progress, which opens the gate that every scoring method
    /// checks. Shots are counted here only in SinglePlayer and the two horse modes; plain
    /// multiplayer counts them in OnShotEnded.
    /// </summary>
    public static void OnShotStarted()
    {
        UnityEngine.Debug.Log("SHOT STARTED");
        ScoreKeeper.aimStarted = false;
        ScoreKeeper.shotStarted = true;
        ScoreKeeper.shotInProgress = true;
        ScoreKeeper.shotState = ShotStateEnum.Airborne;
        // Read before the decrement, so it is true only when the shot starts with exactly 3
        // remaining; any barrier hit during the shot clears it.
        ScoreKeeper.nothingButNet = ScoreKeeper.shotsRemaining == 3;
        GameModeEnum gameMode = ScoreKeeper.gameMode;
        if (gameMode == GameModeEnum.SinglePlayer)
        {
            if (ScoreKeeper.shotsRemaining > 0)
            {
                UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("ShotsRemaining ==", ScoreKeeper.shotsRemaining));
                --ScoreKeeper.shotsRemaining;
            }
        }
        else if (gameMode == GameModeEnum.Multiplayer || gameMode == GameModeEnum.OnlineMultiplayer)
        {
            return;
        }
        else if (gameMode == GameModeEnum.MultiplayerHorse || gameMode == GameModeEnum.OnlineHorse)
        {
            if (ScoreKeeper.shotsRemaining > 0)
            {
                UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("ShotsRemaining ==", ScoreKeeper.shotsRemaining));
                --ScoreKeeper.shotsRemaining;
            }
            // Only a free horse shot restarts path recording; a copy shot keeps its step counter
            // as it stands.
            if (ScoreKeeper.horseState == HorseStateEnum.Free)
            {
                ScoreKeeper.horseCurrentCollisionStep = 0;
                ScoreKeeper.horseBreadcrumbTimer = 0f;
            }
        }
    }

    /// <summary>
    /// Settles turn order after a shot; Test and SinglePlayer only clear shotInProgress.
    /// </summary>
    public static void OnShotEnded()
    {
        UnityEngine.Debug.Log("SHOT ENDED");
        ScoreKeeper.shotInProgress = false;
        Player player = null;
        Player firstPlayer = null;
        Player secondPlayer = null;
        GameModeEnum gameMode = ScoreKeeper.gameMode;
        if (gameMode == GameModeEnum.Test)
        {
            return;
        }
        if (gameMode == GameModeEnum.SinglePlayer)
        {
            return;
        }
        if (gameMode == GameModeEnum.Multiplayer)
        {
            // Players alternate each shot, and shotsRemaining drops only when the last player
            // wraps back to index 0, so it counts rounds. With 2 players and 3 shots the order is
            // P0, P1 (3→2), P0, P1 (2→1), P0, P1 (1→0); at 0 the turn stops moving.
            if (ScoreKeeper.shotsRemaining > 0)
            {
                if (ScoreKeeper.currentPlayerIndex == ScoreKeeper.numberOfPlayers - 1)
                {
                    ScoreKeeper.currentPlayerIndex = 0;
                    ScoreKeeper.shotsRemaining--;
                }
                else
                {
                    ScoreKeeper.currentPlayerIndex++;
                }
                ScoreKeeper.switchingPlayers = true;
                ScoreKeeper.switchingPlayers = false;
            }
        }
        else if (gameMode == GameModeEnum.OnlineMultiplayer)
        {
            // Same round-based rotation as local multiplayer.
            if (ScoreKeeper.shotsRemaining > 0)
            {
                if (ScoreKeeper.currentPlayerIndex == ScoreKeeper.numberOfPlayers - 1)
                {
                    ScoreKeeper.currentPlayerIndex = 0;
                    ScoreKeeper.shotsRemaining--;
                }
                else
                {
                    ScoreKeeper.currentPlayerIndex++;
                }
                ScoreKeeper.switchingPlayers = true;
                ScoreKeeper.switchingPlayers = false;
            }
        }
        else if (gameMode == GameModeEnum.MultiplayerHorse)
        {
            // A made free shot becomes the shot to copy and passes the turn; a miss throws its
            // recorded path away.
            if (ScoreKeeper.horseState == HorseStateEnum.Free)
            {
                // Setting shotsRemaining to 0 makes the turn pass below, so the other player
                // copies the shot.
                if (ScoreKeeper.madeBasket)
                {
                    ScoreKeeper.horseState = HorseStateEnum.Copy;
                    ScoreKeeper.horseReplayRequired = true;
                    ScoreKeeper.shotsRemaining = 0;
                }
                else
                {
                    ScoreKeeper.horseCollisionArray.Clear();
                    ScoreKeeper.horseBreadcrumbArray.Clear();
                }
            }
            else if (ScoreKeeper.horseState == HorseStateEnum.Copy)
            {
                // A letter is given only for a miss on the last attempt; a miss with attempts left
                // keeps the copy going for the same player. A make, or running out of attempts,
                // ends the copy and frees the next shot.
                if (!ScoreKeeper.madeBasket && ScoreKeeper.shotsRemaining == 0)
                {
                    player = (ScoreKeeper.playerScoreArray[ScoreKeeper.currentPlayerIndex] as Player);
                    player.horseLetters = player.horseLetters + 1;
                }
                if (ScoreKeeper.madeBasket || ScoreKeeper.shotsRemaining == 0)
                {
                    ScoreKeeper.horseCollisionArray.Clear();
                    ScoreKeeper.horseBreadcrumbArray.Clear();
                    ScoreKeeper.horseState = HorseStateEnum.Free;
                    ScoreKeeper.horseReplayRequired = false;
                }
            }
            // The turn passes only when attempts run out; the index wraps from 1 back to 0.
            if (ScoreKeeper.shotsRemaining == 0)
            {
                ScoreKeeper.switchingPlayers = true;
                ScoreKeeper.switchingPlayers = false;
                ScoreKeeper.currentPlayerIndex++;
                if (ScoreKeeper.currentPlayerIndex >= ScoreKeeper.numberOfPlayers)
                {
                    ScoreKeeper.currentPlayerIndex = 0;
                }
                // Still being in Copy here means a free shot was just made, and player 0 then
                // takes player 1's character and ball types. This needs two entries in
                // playerScoreArray.
                if (ScoreKeeper.horseState == HorseStateEnum.Copy)
                {
                    firstPlayer = (ScoreKeeper.playerScoreArray[0] as Player);
                    secondPlayer = (ScoreKeeper.playerScoreArray[1] as Player);
                    firstPlayer.characterType = secondPlayer.characterType;
                    firstPlayer.ballType = secondPlayer.ballType;
                }
            }
        }
        else if (gameMode == GameModeEnum.OnlineHorse)
        {
            // Online horse gives each player a single attempt per turn. Every shot end passes the
            // turn, and a copy is settled in that one try, with a miss adding a letter.
            if (ScoreKeeper.horseState == HorseStateEnum.Free)
            {
                if (ScoreKeeper.madeBasket)
                {
                    ScoreKeeper.horseState = HorseStateEnum.Copy;
                    ScoreKeeper.horseReplayRequired = true;
                }
                else
                {
                    ScoreKeeper.horseCollisionArray.Clear();
                    ScoreKeeper.horseBreadcrumbArray.Clear();
                }
            }
            else if (ScoreKeeper.horseState == HorseStateEnum.Copy)
            {
                if (!ScoreKeeper.madeBasket)
                {
                    player = (ScoreKeeper.playerScoreArray[ScoreKeeper.currentPlayerIndex] as Player);
                    player.horseLetters = player.horseLetters + 1;
                }
                ScoreKeeper.horseCollisionArray.Clear();
                ScoreKeeper.horseBreadcrumbArray.Clear();
                ScoreKeeper.horseState = HorseStateEnum.Free;
                ScoreKeeper.horseReplayRequired = false;
            }
            ScoreKeeper.switchingPlayers = true;
            ScoreKeeper.switchingPlayers = false;
            ScoreKeeper.currentPlayerIndex++;
            if (ScoreKeeper.currentPlayerIndex >= ScoreKeeper.numberOfPlayers)
            {
                ScoreKeeper.currentPlayerIndex = 0;
            }
            if (ScoreKeeper.horseState == HorseStateEnum.Copy)
            {
                firstPlayer = (ScoreKeeper.playerScoreArray[0] as Player);
                secondPlayer = (ScoreKeeper.playerScoreArray[1] as Player);
                firstPlayer.characterType = secondPlayer.characterType;
                firstPlayer.ballType = secondPlayer.ballType;
            }
        }
    }

    /// <summary>
    /// Acts only during a shot. Any barrier hit rules out a clean shot. The collision then scores
    /// in the non-horse modes or feeds the horse path in the horse modes.
    /// </summary>
    public static void ScoreBarrierCollision(Barrier barrier, Vector3 collisionPosition)
    {
        if (ScoreKeeper.shotInProgress)
        {
            ScoreKeeper.nothingButNet = false;
            // lastColliderId is cleared, and the window restarted, only when more than 1 second of
            // fixed time has passed since the window began. Staying on one barrier therefore
            // scores it again about once a second: hits at 0.0, 0.5 and 1.2 s score at 0.0 and
            // 1.2.
            if (UnityEngine.Time.fixedTime - ScoreKeeper.lastBarrierCollisionFixedTime > 1f)
            {
                ScoreKeeper.lastColliderId = -1;
                ScoreKeeper.lastBarrierCollisionFixedTime = UnityEngine.Time.fixedTime;
            }
            GameModeEnum gameMode = ScoreKeeper.gameMode;
            switch (gameMode)
            {
                case GameModeEnum.Test:
                case GameModeEnum.SinglePlayer:
                case GameModeEnum.Multiplayer:
                case GameModeEnum.OnlineMultiplayer:
                {
                    // A barrier scores only if it differs from the last barrier that scored and
                    // carries some add or multiply value.
                    if (barrier.GetColliderId() != ScoreKeeper.lastColliderId && (barrier.addScore > 0 || barrier.multiplyScore > 0f))
                    {
                        ScoreKeeper.HandleFloatingScoreEvent(barrier.addScore, barrier.multiplyScore, collisionPosition);
                        ScoreKeeper.lastColliderId = barrier.GetColliderId();
                    }
                    break;
                }
                default:
                {
                    if (gameMode == GameModeEnum.MultiplayerHorse || gameMode == GameModeEnum.OnlineHorse)
                    {
                        // Recording: consecutive hits on one collider collapse into one entry. The
                        // step counter grows with the entry count, so ScoreBasket can compare the
                        // two.
                        if (ScoreKeeper.horseState == HorseStateEnum.Free)
                        {
                            HorseCollision horseCollision = null;
                            if (ScoreKeeper.horseCollisionArray.length > 0)
                            {
                                horseCollision = (ScoreKeeper.horseCollisionArray[ScoreKeeper.horseCollisionArray.length - 1] as HorseCollision);
                            }
                            if (horseCollision == null || barrier.GetColliderId() != horseCollision.colliderId)
                            {
                                HorseCollision newCollision = new HorseCollision();
                                newCollision.pos = collisionPosition;
                                newCollision.colliderId = barrier.GetColliderId();
                                ScoreKeeper.horseCollisionArray.push(newCollision);
                                ScoreKeeper.horseCurrentCollisionStep++;
                                // Breadcrumbs are added only while horseBreadcrumbTimer is below
                                // horseMaxBreadcrumbTime (1 by default); collisions are still
                                // recorded after that.
                                if (!(ScoreKeeper.horseBreadcrumbTimer >= ScoreKeeper.horseMaxBreadcrumbTime))
                                {
                                    ScoreKeeper.SpawnBreadcrumb(collisionPosition);
                                }
                            }
                        }
                        else
                        {
                            // Copying: a repeat hit on the last matched entry is ignored. Any
                            // other hit must equal the next entry, or step becomes -1 for the rest
                            // of the shot, as does a hit past the end of the path. With a recorded
                            // path of 5 then 8, hits 5, 5, 8 leave step at 2, while hits 5, 9 set
                            // it to -1.
                            HorseCollision horseCollision = null;
                            if (ScoreKeeper.horseCurrentCollisionStep > 0 && ScoreKeeper.horseCurrentCollisionStep <= ScoreKeeper.horseCollisionArray.length)
                            {
                                horseCollision = (ScoreKeeper.horseCollisionArray[ScoreKeeper.horseCurrentCollisionStep - 1] as HorseCollision);
                            }
                            if (horseCollision == null || barrier.GetColliderId() != horseCollision.colliderId)
                            {
                                if (ScoreKeeper.horseCurrentCollisionStep != -1)
                                {
                                    ScoreKeeper.horseCurrentCollisionStep++;
                                    horseCollision = null;
                                    if (ScoreKeeper.horseCurrentCollisionStep > 0 && ScoreKeeper.horseCurrentCollisionStep <= ScoreKeeper.horseCollisionArray.length)
                                    {
                                        horseCollision = (ScoreKeeper.horseCollisionArray[ScoreKeeper.horseCurrentCollisionStep - 1] as HorseCollision);
                                    }
                                    if (horseCollision == null || horseCollision.colliderId != barrier.GetColliderId())
                                    {
                                        ScoreKeeper.horseCurrentCollisionStep = -1;
                                        ScoreKeeper.horseFailedTimer = 2f;
                                    }
                                }
                            }
                        }
                        ScoreKeeper.lastColliderId = barrier.GetColliderId();
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Bonus triggers score only in Test, SinglePlayer and the two plain multiplayer modes. Unlike
    /// barriers they are not filtered by value or by repeats, so a trigger with no add or multiply
    /// value still queues a zero FloatingScore.
    /// </summary>
    public static void ScoreBonusTrigger(BonusTrigger trigger, Vector3 collisionPosition)
    {
        if (ScoreKeeper.shotInProgress)
        {
            GameModeEnum gameMode = ScoreKeeper.gameMode;
            if (gameMode == GameModeEnum.Test)
            {
                ScoreKeeper.HandleFloatingScoreEvent(trigger.addScore, trigger.multiplyScore, collisionPosition);
            }
            else if (gameMode == GameModeEnum.SinglePlayer)
            {
                ScoreKeeper.HandleFloatingScoreEvent(trigger.addScore, trigger.multiplyScore, collisionPosition);
            }
            else if (gameMode == GameModeEnum.Multiplayer || gameMode == GameModeEnum.OnlineMultiplayer)
            {
                ScoreKeeper.HandleFloatingScoreEvent(trigger.addScore, trigger.multiplyScore, collisionPosition);
            }
        }
    }

    /// <summary>
    /// Scores a made basket once, because it clears shotInProgress at the end; later calls in the
    /// same shot are then ignored. The floating-score calls must run before that reset, since they
    /// check the same flag.
    /// </summary>
    public static void ScoreBasket(Basket basket)
    {
        if (ScoreKeeper.shotInProgress)
        {
            ScoreKeeper.madeBasket = true;
            GameModeEnum gameMode = ScoreKeeper.gameMode;
            if (gameMode == GameModeEnum.Test)
            {
                ScoreKeeper.HandleFloatingScoreEvent(basket.addScore, basket.multiplyScore, basket.gameObject.transform.position);
                ScoreKeeper.TotalScore();
                ScoreKeeper.instantReplayAvailable = true;
            }
            else if (gameMode == GameModeEnum.SinglePlayer)
            {
                ScoreKeeper.HandleFloatingScoreEvent(basket.addScore, basket.multiplyScore, basket.gameObject.transform.position);
                ScoreKeeper.TotalScore();
                ScoreKeeper.instantReplayAvailable = true;
                ScoreKeeper.greatShotTimer = 2f;
            }
            else if (gameMode == GameModeEnum.Multiplayer || gameMode == GameModeEnum.OnlineMultiplayer)
            {
                ScoreKeeper.HandleFloatingScoreEvent(basket.addScore, basket.multiplyScore, basket.gameObject.transform.position);
                ScoreKeeper.TotalScore();
                ScoreKeeper.instantReplayAvailable = true;
                ScoreKeeper.greatShotTimer = 2f;
            }
            else if (gameMode == GameModeEnum.MultiplayerHorse || gameMode == GameModeEnum.OnlineHorse)
            {
                // A horse basket counts only when every recorded collision was matched, meaning
                // step equals the path length. In a free shot the two grow together. A copy that
                // fell short, strayed or overran loses madeBasket, and a copy not already failed
                // also starts the failed timer here.
                if (ScoreKeeper.horseCurrentCollisionStep != ScoreKeeper.horseCollisionArray.length)
                {
                    if (ScoreKeeper.horseCurrentCollisionStep != -1)
                    {
                        ScoreKeeper.horseCurrentCollisionStep = -1;
                        ScoreKeeper.horseFailedTimer = 2f;
                    }
                    ScoreKeeper.madeBasket = false;
                }
                if (ScoreKeeper.madeBasket)
                {
                    ScoreKeeper.greatShotTimer = 2f;
                    // A successful copy offers no instant replay; only the shot that set the path
                    // does.
                    if (ScoreKeeper.horseState == HorseStateEnum.Copy)
                    {
                        ScoreKeeper.instantReplayAvailable = false;
                    }
                    else
                    {
                        ScoreKeeper.instantReplayAvailable = true;
                    }
                }
            }
            ScoreKeeper.shotInProgress = false;
        }
    }

    /// <summary>
    /// A positive multiplyScore raises the multiplier and addScore is ignored; otherwise a positive
    /// addScore raises score. Either way shotTotal = round(score × multiplier), capped at 99999.
    /// From score 300 at multiplier 1, a multiply of 0.5 gives 1.5 and a shotTotal of 450, shown as
    /// 1.5. A following add of 100 shows as 150 and lifts shotTotal to 600.
    /// </summary>
    public static void HandleFloatingScoreEvent(int addScore, float multiplyScore, Vector3 position)
    {
        if (ScoreKeeper.shotInProgress)
        {
            FloatingScore floatingScore = new FloatingScore();
            floatingScore.collisionPos = position;
            floatingScore.score = 0;
            // With neither value positive, an entry with score 0 and isMultiply false is still
            // queued.
            if (multiplyScore > 0f)
            {
                floatingScore.isMultiply = true;
                ScoreKeeper.multiplier += multiplyScore;
                // Math.Round rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
                ScoreKeeper.shotTotal = (int)Math.Round((double)(ScoreKeeper.score * ScoreKeeper.multiplier));
                ScoreKeeper.shotTotal = Math.Min(ScoreKeeper.maxScore, ScoreKeeper.shotTotal);
                floatingScore.score = ScoreKeeper.multiplier;
            }
            else if (addScore > 0)
            {
                floatingScore.isMultiply = false;
                ScoreKeeper.score += addScore;
                ScoreKeeper.shotTotal = (int)Math.Round((double)(ScoreKeeper.score * ScoreKeeper.multiplier));
                ScoreKeeper.shotTotal = Math.Min(ScoreKeeper.maxScore, ScoreKeeper.shotTotal);
                floatingScore.score = (float)Math.Round((double)(addScore * ScoreKeeper.multiplier));
            }
            ScoreKeeper.floatingScoreArray.Push(floatingScore);
        }
    }

    /// <summary>
    /// Longer air time earns a bigger one-off bonus: over 3.25 s gives 425, over 2.75 s gives 325,
    /// over 2.25 s gives 225, and 2.25 s or less gives nothing, so 3.0 s earns 325. The bonus goes
    /// into score only; shotTotal includes it after the next HandleFloatingScoreEvent recomputes
    /// the total.
    /// </summary>
    public static void ScoreInAirBonus(float inAirTime, Vector3 bonusPosition)
    {
        if (ScoreKeeper.shotInProgress)
        {
            if (inAirTime > 3.25f)
            {
                ScoreKeeper.inAirBonus = 425;
                ScoreKeeper.inAirBonusTimer = 2f;
                ScoreKeeper.score += ScoreKeeper.inAirBonus;
                ScoreKeeper.airBonusCounter++;
            }
            else if (inAirTime > 2.75f)
            {
                ScoreKeeper.inAirBonus = 325;
                ScoreKeeper.inAirBonusTimer = 2f;
                ScoreKeeper.score += ScoreKeeper.inAirBonus;
                ScoreKeeper.airBonusCounter++;
            }
            else if (inAirTime > 2.25f)
            {
                ScoreKeeper.inAirBonus = 225;
                ScoreKeeper.inAirBonusTimer = 2f;
                ScoreKeeper.score += ScoreKeeper.inAirBonus;
                ScoreKeeper.airBonusCounter++;
            }
        }
    }

    /// <summary>
    /// Banks shotTotal into the current player's totalScore and zeroes it, but only in Multiplayer
    /// and OnlineMultiplayer; other modes leave shotTotal as it is. playerScoreArray is indexed in
    /// every mode, so currentPlayerIndex must be in range.
    /// </summary>
    public static void TotalScore()
    {
        Player player = ScoreKeeper.playerScoreArray[ScoreKeeper.currentPlayerIndex] as Player;
        if (ScoreKeeper.gameMode == GameModeEnum.Multiplayer || ScoreKeeper.gameMode == GameModeEnum.OnlineMultiplayer)
        {
            player.totalScore = player.totalScore + ScoreKeeper.shotTotal;
            ScoreKeeper.shotTotal = 0;
        }
    }

    /// <summary>
    /// Clears per-shot state only: shotsRemaining, player totals, the horse path and horseState
    /// survive, though horseCurrentCollisionStep goes back to 0. With multiplier back at 1, the
    /// first add counts at face value.
    /// </summary>
    public static void ResetScore()
    {
        UnityEngine.Debug.Log("RESET SCORE");
        ScoreKeeper.cheated = false;
        ScoreKeeper.score = 0;
        ScoreKeeper.multiplier = 1f;
        ScoreKeeper.shotTotal = 0;
        ScoreKeeper.lastColliderId = -1;
        ScoreKeeper.floatingScoreArray.Clear();
        ScoreKeeper.inAirBonusTimer = 0f;
        ScoreKeeper.inAirBonus = 0;
        ScoreKeeper.madeBasket = false;
        ScoreKeeper.shotInProgress = false;
        ScoreKeeper.shotStarted = false;
        ScoreKeeper.shotState = ShotStateEnum.Airborne;
        ScoreKeeper.airBonusCounter = 0;
        ScoreKeeper.aimTimer = 0f;
        ScoreKeeper.shotTimer = 0f;
        ScoreKeeper.horseCurrentCollisionStep = 0;
    }

    /// <summary>
    /// Expects at least two players. Zeroes both totals and horse letters, resets the stored arrow
    /// values, refills shotsRemaining, and returns the horse game to a free shot with an empty
    /// path.
    /// </summary>
    public static void ResetMultiplayer()
    {
        ScoreKeeper.currentPlayerIndex = 0;
        ScoreKeeper.ResetScore();
        Player player = ScoreKeeper.playerScoreArray[0] as Player;
        Player player2 = ScoreKeeper.playerScoreArray[1] as Player;
        player.totalScore = 0;
        player2.totalScore = 0;
        player.prevArrowHeadScale = Vector3.zero;
        player2.prevArrowHeadRotation = Quaternion.identity;
        player.prevArrowShaftScale = Vector3.zero;
        player2.prevArrowShaftRotation = Quaternion.identity;
        player.prevArrowHeadRotation = Quaternion.identity;
        player.prevArrowShaftRotation = Quaternion.identity;
        player2.prevArrowHeadScale = Vector3.zero;
        player2.prevArrowShaftScale = Vector3.zero;
        ScoreKeeper.shotsRemaining = ScoreKeeper.numberOfShots;
        player.horseLetters = 0;
        player2.horseLetters = 0;
        ScoreKeeper.horseCollisionArray.Clear();
        ScoreKeeper.horseBreadcrumbArray.Clear();
        ScoreKeeper.horseCurrentCollisionStep = 0;
        ScoreKeeper.horseState = HorseStateEnum.Free;
        ScoreKeeper.horseReplayRequired = false;
    }

    public static void SetInputEnabled(bool enabled)
    {
        UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("InputEnabled=", enabled));
        ScoreKeeper.inputEnabled = enabled;
    }

    public static bool IsInputEnabled()
    {
        return ScoreKeeper.inputEnabled;
    }

    /// <summary>
    /// Skips a breadcrumb within 0.01 units of the previous one, so repeated hits on one spot leave
    /// a single mark.
    /// </summary>
    public static void SpawnBreadcrumb(Vector3 collisionPosition)
    {
        HorseBreadcrumb horseBreadcrumb = null;
        if (ScoreKeeper.horseBreadcrumbArray.length > 0)
        {
            horseBreadcrumb = (ScoreKeeper.horseBreadcrumbArray[ScoreKeeper.horseBreadcrumbArray.length - 1] as HorseBreadcrumb);
        }
        if (horseBreadcrumb != null)
        {
            if ((horseBreadcrumb.pos - collisionPosition).magnitude <= 0.01f)
            {
                return;
            }
        }
        HorseBreadcrumb newBreadcrumb = new HorseBreadcrumb();
        newBreadcrumb.pos = collisionPosition;
        ScoreKeeper.horseBreadcrumbArray.push(newBreadcrumb);
    }

    /// <summary>
    /// Adds 500 per unused shot to shotTotal and writes the result into the current player's
    /// totalScore; with 2 shots left, 1200 becomes 2200. With none left, nothing changes.
    /// </summary>
    public static void ScoreRemainingBallBonus()
    {
        if (ScoreKeeper.shotsRemaining > 0)
        {
            Player player = ScoreKeeper.playerScoreArray[ScoreKeeper.currentPlayerIndex] as Player;
            ScoreKeeper.shotTotal += 500 * ScoreKeeper.shotsRemaining;
            player.totalScore = ScoreKeeper.shotTotal;
            ScoreKeeper.ballBonusTimer = 2f;
        }
    }

    /// <summary>
    /// In SinglePlayer, gives back the shot that OnShotStarted used up. Per-shot state is then
    /// reset and the new score starts at 500; with the multiplier back at 1, shotTotal is 500 too.
    /// </summary>
    public static void ResetShotForTwin()
    {
        if (ScoreKeeper.gameMode == GameModeEnum.SinglePlayer)
        {
            ScoreKeeper.shotsRemaining++;
        }
        ScoreKeeper.ResetScore();
        ScoreKeeper.score += 500;
        ScoreKeeper.shotTotal = ScoreKeeper.score;
        ScoreKeeper.twinBonusTimer = 2f;
    }

    public static bool IsNothingButNet()
    {
        return ScoreKeeper.nothingButNet;
    }

    public static void SetPerfectBallIndex(int index)
    {
        UnityEngine.Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("NEW PERFECT BALL INDEX = ", index));
        ScoreKeeper.perfectBallIndex = index;
    }

    public static int GetPerfectBallIndex()
    {
        return ScoreKeeper.perfectBallIndex;
    }

    public virtual void Main()
    {
    }
}
