/*
 * Implements the front end's store bookkeeping, audio helpers, score-metrics drawing and the
 * online-match callbacks of the partial FrontEnd class. PopulateFakeAppStoreData builds the store
 * entries, OnPurchaseSuccessful marks them purchased, and OnStoreUpdated turns those flags into
 * saved unlocks in VeldaTro.status. An online match runs as a chain of messages.
 * OnlineMatchmakerFoundMatch broadcasts a random handshake number, OnlineHandleHandShakeMessage
 * lets the device with the larger number pick and send a level, and OnlineHandleLoadLevelMessage
 * starts that level on the other device. During play the end-turn and shot-state handlers apply
 * the remote player's results, and UpdateFakeGameCenter can drive the same handlers locally once
 * per second.
 */
using System;
using System.Collections;
using System.Linq;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Object = UnityEngine.Object;
using Component = UnityEngine.Component;
using Array = UnityScript.Lang.Array;

/// <summary>Provides the state tracking and main functional body to the Front End interface of the game.</summary>
public partial class FrontEnd
    : MonoBehaviour
{
    /// <summary>Toggles whether the game is running in Mute mode for the whole app or not.</summary>
    void SetMuteOption(
        bool on 
    ){
        // The flag is written first, so the branch below and LaunchWebView both read the new
        // setting.
        VeldaTro.status.muteOptionOn = on;
        if (VeldaTro.status.muteOptionOn)
        {
            // The current volume is kept in oldAudioVolume before silencing, so turning the option
            // off restores that level rather than a fixed one.
            oldAudioVolume = AudioListener.volume;
            AudioListener.volume = 0.0f;
        }
        else
        {
            // Restores the last value saved in oldAudioVolume, which LaunchWebView can also write,
            // so the restored value is the latest one saved by either method.
            AudioListener.volume = oldAudioVolume;
        }
    }

    /// <summary>FrontEnd: Initialize in-app data from persistent saved state.</summary>
    public virtual void PopulateFakeAppStoreData()
    {
        asObjectToBuyDescription objectToBuy = null;
    
        // Rebuilds the list from scratch on every call, so earlier entries and their purchased
        // flags are dropped; the four entries are then pushed in a fixed order.
        appStoreObjectsArray = new Array();
    
        // Each entry carries two store identifiers, and OnPurchaseSuccessful matches a purchase
        // against either of them.
        objectToBuy = new asObjectToBuyDescription("Panda", string.Empty, "0.99", false, "com.dalnerix.britetra.panda1", "com.dalnerix.britetrahd.panda2");
        // Purchased mirrors saved state: slot 5 of characterStatusArray being unlocked means this
        // entry counts as bought. The name given here must match the name tested in
        // OnStoreUpdated.
        objectToBuy._purchased = !VeldaTro.status.characterStatusArray[5].locked;
        appStoreObjectsArray.Push(objectToBuy);
    
        objectToBuy = new asObjectToBuyDescription("Tyreke", string.Empty, "0.99", false, "com.dalnerix.britetra.tyreke1a", "com.dalnerix.britetrahd.tyreke2");
        objectToBuy._purchased = !VeldaTro.status.characterStatusArray[6].locked;
        appStoreObjectsArray.Push(objectToBuy);
    
        objectToBuy = new asObjectToBuyDescription("Levels", string.Empty, "0.99", false, "com.dalnerix.britetra.levelunlock1a", "com.dalnerix.britetrahd.levelunlock2");
        // The two unlock flags map directly to the purchased state, with no character slot
        // involved.
        objectToBuy._purchased = VeldaTro.status.allLevelsUnlocked;
        appStoreObjectsArray.Push(objectToBuy);
    
        objectToBuy = new asObjectToBuyDescription("Level Editor", string.Empty, "1.99", false, "com.dalnerix.britetra.leveleditor1", "com.dalnerix.britetrahd.leveleditor2");
        objectToBuy._purchased = VeldaTro.status.inGameEditorUnlocked;
        appStoreObjectsArray.Push(objectToBuy);
        
        Debug.Log(RuntimeServices.op_Addition(" =*POPULATING*= appStoreObjectsArray.length", appStoreObjectsArray.length));
    }

    /// <summary>FrontEnd: Callback function to play one of a number of victory audio clips.</summary>
    public virtual void PlayCelebrationClip()
    {
        // Range(0, 0.999f) times the clip count stays below the count, so flooring gives a valid
        // index: with 4 clips the largest product is 3.996, which floors to 3. The array needs at
        // least one clip for an index to exist.
        PlayAudioClip(randomSuccessClips[((int)Math.Floor((UnityEngine.Random.Range(0, 0.999f) * randomSuccessClips.Length)))]);
    }

    /// <summary>FrontEnd: Plays the specified AudioClip.</summary>
    public virtual void PlayAudioClip(
        AudioClip clip
    ){
        // Assigning a new clip replaces what the shared audioSource holds, so any clip still
        // playing is cut off and the new one starts from its beginning.
        audioSource.clip = clip;
        audioSource.Play();
    }

    /// <summary>FrontEnd: Returns whether the AudioSource is playing an AudioClip.</summary>
    public virtual bool IsPlayingClip()
    {
        // Reports only the shared audioSource, so it is true for any clip started through
        // PlayAudioClip, celebration clips included.
        return audioSource.isPlaying;
    }

    public virtual void LogScore(
        int world,
        int level,
        int score
    ){
    }

    /// <summary>FrontEnd: Callback function to draw the score metrics UI.</summary>
    public virtual void DoScoreMetricsWindow()
    {
        UIComponent topBannerUIC = null;
        UIComponent levelLabel1UIC = null;
        UIComponent levelLabel2UIC = null;
        int labelGap = 25;

        // These variables are EXPLICITLY always assigned below before being used.
        float scrollViewHeight = default(float);
        float boxWidth = default(float);
        float boxHeight = default(float);
        float boxY = default(float);
        float boxX = default(float);
    
        // The controls panel spans the full screen width and reaches down to the top edge of the
        // toolbar window, so the toolbar's rect.y becomes the panel height.
        topBannerUIC = (uiComponentHash["ToolbarWindow"] as UIComponent);
        Rect controlsPanelRect = new Rect(0, 0, screenSize.x, topBannerUIC.rect.y);

        var headerStyle = new GUIStyle();
        headerStyle.alignment = TextAnchor.UpperCenter;
        headerStyle.fontStyle = FontStyle.Bold;
        headerStyle.normal.textColor = Color.white;
    
        // Content height uses the initial gap of 25 before it is measured below, giving 50 pixels
        // per metric: 10 metrics make a 500-pixel scroll area.
        scrollViewHeight = VeldaTro.scoreMetricsArray.length * (labelGap*2);
        // The box is inset 10 pixels on each side, starts 50 pixels below the panel top and is 100
        // pixels shorter than the panel.
        boxWidth = controlsPanelRect.width - 20;
        boxHeight = controlsPanelRect.height - 100;
        boxY = 50 + controlsPanelRect.y;
        boxX = 10 + controlsPanelRect.x;
    
        GUI.Box(new Rect(boxX, boxY, boxWidth, boxHeight), string.Empty);
        GUI.Label(new Rect(boxX, boxY, boxWidth, 25), "BriteTra Score Metrics", headerStyle);
    
        levelLabel1UIC = (uiComponentHash["ScoreMetricsLevelLabel1"] as UIComponent);
        levelLabel2UIC = (uiComponentHash["ScoreMetricsLevelLabel2"] as UIComponent);
        // Row spacing is taken from the distance between the two layout labels, so moving either
        // label in uiComponentHash changes every row step.
        labelGap = (int)(levelLabel2UIC.rect.y - levelLabel1UIC.rect.y);
    
        // The view starts one gap below the box top, under the header label, and is two gaps
        // shorter than the box; the scroll offset is kept in storeScrollViewVector between GUI
        // passes.
        storeScrollViewVector = GUI.BeginScrollView(new Rect(boxX, boxY+labelGap, boxWidth, boxHeight-labelGap-labelGap), storeScrollViewVector,
            new Rect(0, 0, boxWidth-20, scrollViewHeight));
    
        float labelHeight;
        // Rows start at the first label's y, measured inside the scroll content, and each row
        // advances by labelGap.
        labelHeight = levelLabel1UIC.rect.y;
    
        var rectForWorldLabel = ((UIComponent)uiComponentHash["ScoreMetricsLevelLabel1"]).rect;
        var rectForScoreLabel = ((UIComponent)uiComponentHash["ScoreMetricsScoreLabel"]).rect;
        var rectForTimesLabel = ((UIComponent)uiComponentHash["ScoreMetricsTimesLabel"]).rect;
        var clearButtonUIC = (uiComponentHash["ScoreMetricsClearButton"] as UIComponent);
    
        // Each metric draws three labels in one row at the x and size of the matching layout
        // label; the numbers use invariant formatting, so they do not change with the device
        // locale.
        foreach (ScoreMetric scoreMetric in VeldaTro.scoreMetricsArray)
        {
            GUI.Label(new Rect(rectForWorldLabel.x, labelHeight, rectForWorldLabel.width, rectForWorldLabel.height), string.Concat(scoreMetric.world, "-", scoreMetric.level));
            GUI.Label(new Rect(rectForScoreLabel.x, labelHeight, rectForScoreLabel.width, rectForScoreLabel.height), scoreMetric.score.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            GUI.Label(new Rect(rectForTimesLabel.x, labelHeight, rectForTimesLabel.width, rectForTimesLabel.height), scoreMetric.times.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            labelHeight += labelGap;
        }
        // Must follow BeginScrollView in the same GUI pass, or Unity's GUI clip stack is left
        // unbalanced.
        GUI.EndScrollView();
    }

    /// <summary>FrontEnd/Online: Callback function from the GameCenter binding showing matchmaking succeeded.</summary>
    public virtual void OnlineMatchmakerFoundMatch()
    {
        // Gives a number from 0 to 9990 (0.999 times 10000 at most). It is set before the switch,
        // so it changes even when the current state ignores the match.
        this.handShakeNumber = (int)Math.Floor(UnityEngine.Random.Range(0, 0.999f)* 10000);
        Debug.Log("OnlineMatchmakerFoundMatch");

        switch (frontEndState)
        {
            // In menu states the navigation stack is emptied, the handshake number is broadcast
            // and the state moves to OnlineHandShaking, the only state in which
            // OnlineHandleHandShakeMessage accepts the peer's number.
            case FrontEndStateEnum.MainMenu:
            case FrontEndStateEnum.InfoState:
            case FrontEndStateEnum.HelpState:
            case FrontEndStateEnum.WorldSelect:
            case FrontEndStateEnum.PostWorldSelectAd:
            case FrontEndStateEnum.LevelSelect:
            case FrontEndStateEnum.MultiplayerTypeSelect:
            case FrontEndStateEnum.MultiplayerModeSelect:
            case FrontEndStateEnum.Store:
            case FrontEndStateEnum.RealRewardsChooseID:
            case FrontEndStateEnum.RealRewardsRequestLogin:
            case FrontEndStateEnum.FacebookPostRequest:
            case FrontEndStateEnum.ScoreMetricsView:
            case FrontEndStateEnum.OnlineMatchmaking:
                frontEndStateStack.Clear();
                // The number is sent as its decimal text, which OnlineHandleHandShakeMessage
                // parses on the other device.
                GameCenterMultiplayerBinding.sendMessageToAllPeers("FrontEnd", "OnlineHandleHandShakeMessage", RuntimeServices.op_Addition(string.Empty, handShakeNumber), true);
                SetFrontEndState(FrontEndStateEnum.OnlineHandShaking);
                break;

            // In-game states also stop the current game first: instant replay is disabled, the
            // score is reset and the loaded level is dumped, all before the same handshake
            // broadcast.
            case FrontEndStateEnum.CharacterAndBallHelpState:
            case FrontEndStateEnum.TutorialState:
            case FrontEndStateEnum.CharacterAndBallSelect:
            case FrontEndStateEnum.InGameSinglePlayerStart:
            case FrontEndStateEnum.InGameSinglePlayerRelaunching:
            case FrontEndStateEnum.InGameSinglePlayerPlaying:
            case FrontEndStateEnum.InGamePaused:
            case FrontEndStateEnum.InGameMultiplayerStart:
            case FrontEndStateEnum.InGameMultiplayerPlaying:
            case FrontEndStateEnum.InGameMultiplayerHorseStart:
            case FrontEndStateEnum.InGameMultiplayerHorsePlaying:
            case FrontEndStateEnum.InGameInstantReplay:
            case FrontEndStateEnum.OnlineHorseLocalPlayerStart:
            case FrontEndStateEnum.OnlineHorseLocalPlayerPlaying:
            case FrontEndStateEnum.OnlineLocalPlayerStart:
            case FrontEndStateEnum.OnlineLocalPlayerPlaying:
            case FrontEndStateEnum.PerfectBallNotification:
            case FrontEndStateEnum.PerfectBallFailed:
            case FrontEndStateEnum.PerfectBallSuccessful:
                frontEndStateStack.Clear();
                ScoreKeeper.instantReplayAvailable = false;
                ScoreKeeper.ResetScore();
                BLEEDLevelSaveLoad.DumpLevel(true);
                GameCenterMultiplayerBinding.sendMessageToAllPeers("FrontEnd", "OnlineHandleHandShakeMessage", RuntimeServices.op_Addition(string.Empty, handShakeNumber), true);
                SetFrontEndState(FrontEndStateEnum.OnlineHandShaking);
                break;
            // Any other state, OnlineHandShaking itself included, ignores the match.
            default:
                // do nothing...
                break;            
        }
    }

    /// <summary>FrontEnd/Online: Callback function from the GameCenter binding showing whether a remote player connected after a matchmaking request.</summary>
    public virtual void OnlinePlayerConnected(
        string playerId
    ){
        Debug.Log(RuntimeServices.op_Addition("OnlinePlayerConnected", playerId));
        // These two fields only record the connection; the front end state is not changed here.
        this.remotePlayerConnected = true;
        this.remotePlayerId = playerId;
    }

    /// <summary>FrontEnd/Online: Callback function from the GameCenter binding showing whether a remote player disconnected during a match or ending a matchmaking request.</summary>
    public virtual void OnlinePlayerDisconnected(
        string playerId
    ){
        Debug.Log(RuntimeServices.op_Addition("OnlinePlayerDisconnected", playerId));
        // Marks the remote shot as Disconnected and clears the id, so the remote state no longer
        // reads as Aiming or Airborne.
        this.remotePlayerShotState = ShotStateEnum.Disconnected;
        this.remotePlayerConnected = false;
        this.remotePlayerId = string.Empty;
    }

    /// <summary>FrontEnd/Online: Callback function from the GameCenter binding notifying of a general connection failure.</summary>
    public virtual void OnlinePlayerConnectionFailed(
        string reason
    ){
        // Only logs the reason; the front end state is left as it is.
        Debug.Log(RuntimeServices.op_Addition("Connection Failed: ", reason));
    }

    /// <summary>FrontEnd/Online: Messaging method for receiving a handshake message and the running the match arbitration.</summary>
    public virtual void OnlineHandleHandShakeMessage(
        string paramString
    ){
        // Messages arriving in any other state, such as a late duplicate after the level has
        // loaded, are ignored.
        if (frontEndState != FrontEndStateEnum.OnlineHandShaking)
        {
            return;
        }
        // The device holding the larger positive number becomes player 1 and chooses the level.
        // The other device only refreshes its turn start time below and waits for
        // OnlineHandleLoadLevelMessage.
        int remoteHandShakeNumber = UnityBuiltins.parseInt(paramString);
        Debug.Log("HandleHandShakeMessage");
        if (handShakeNumber > 0 && handShakeNumber > remoteHandShakeNumber)
        {
            this.localPlayerIsPlayer1 = true;
    
            int i = 0;

            for (i = 0; i < 100; i++)
            {
                // Picks a random world and then a level given by the truncated value of r times
                // firstCustomLevel minus 1. With firstCustomLevel 10 this runs from 0 (small
                // negatives truncate to 0) to 8. Up to 100 tries are made to hit a level with
                // onlineAllowed set.
                this.world = (int)(UnityEngine.Random.Range(0, 0.999f)* VeldaTro.info.worldInfoArray.Length);
                SetLevel((int)(UnityEngine.Random.Range(0, 0.999f)* VeldaTro.info.worldInfoArray[world].firstCustomLevel-1));
    
                if (VeldaTro.info.worldInfoArray[world].levelInfoArray[level].onlineAllowed)
                {
                    break;
                }
            }
            // i reaches 100 only when no try succeeded, since a hit breaks out of the loop with i
            // below 100.
            if (i == 100)
            {
                // In the fallback scan, level -1 marks that nothing has been found yet. The worlds
                // are walked in order with the same level bound, and the first allowed level is
                // taken.
                SetLevel(-1);
                for (i = 0; i < VeldaTro.info.worldInfoArray.Length; i++)
                { 
                    for (int j = 0; j < VeldaTro.info.worldInfoArray[i].firstCustomLevel-1; j++)
                        if(VeldaTro.info.worldInfoArray[i].levelInfoArray[j].onlineAllowed) {
                            world = i;
                            SetLevel(j);
                            // This break leaves only the inner loop; the level check below then
                            // ends the outer loop.
                            break;
                        }
                    if (level != -1)
                        break;
                }
                // With no allowed level in any world, the stack is cleared and the front end goes
                // back to the main menu instead of launching.
                if (level == -1) {
                    frontEndStateStack.clear();
                    SetFrontEndState(FrontEndStateEnum.MainMenu);
                    return;
                }
            }
    
            Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Sending OnlineHandleLoadLevelMessage:", world), "-"), level));
            // The choice is sent as "world-level" text, for example world 2 level 7 as "2-7",
            // which the peer splits at the first dash.
            GameCenterMultiplayerBinding.sendMessageToAllPeers("FrontEnd", "OnlineHandleLoadLevelMessage", RuntimeServices.op_Addition(RuntimeServices.op_Addition(world, "-"), level), true);
    
            levelSelectMode = LevelSelectModeEnum.Game;
            LaunchLevel();
            // Reuses the game object if it is already in the scene, instantiates veldaTroPrefab
            // only when the find returns null, and then takes its Hud component.
            GameObject gameObject = GameObject.Find("BriteTraGamePrefab");
            if (gameObject == null) gameObject = (GameObject)GameObject.Instantiate(veldaTroPrefab);
            hud = (Hud)gameObject.GetComponent("Hud");
    
            firstAttemptSinceLoad = true;

            ScoreKeeper.StartGame(GameModeEnum.OnlineMultiplayer);
            // The game starts with input disabled, then the front end enters
            // OnlineLocalPlayerStart and the remote shot state is reset to Aiming for the first
            // turn.
            ScoreKeeper.SetInputEnabled(false);
            SetFrontEndState(FrontEndStateEnum.OnlineLocalPlayerStart);
            this.remotePlayerShotState = ShotStateEnum.Aiming;
        }
        Debug.Log("RESETTING ONLINE TURN START TIME -4-");
        // Runs on both devices whatever the arbitration result, so each one times the turn from
        // when the handshake arrived.
        VeldaTro.onlineTurnStartTime = Time.realtimeSinceStartup;
    }

    /// <summary>FrontEnd/Online: Messaging method for transitioning each device into a running match.</summary>
    public virtual void OnlineHandleLoadLevelMessage(
        string messageParams
    ){
        Debug.Log(RuntimeServices.op_Addition("HandleLoadLevelMessage", messageParams));
        // Player 1 already launched the level when it sent this message, so only the other device
        // acts on it.
        if (!localPlayerIsPlayer1)
        {
            // Splits at the first dash: for "2-7" the separator is at index 1, the world is parsed
            // from "2" and the level from the text after the dash, "7". The message must contain a
            // dash.
            int worldLevelSeparator = messageParams.IndexOf("-");
            world = UnityBuiltins.parseInt(messageParams.Substring(0, worldLevelSeparator));
            SetLevel(UnityBuiltins.parseInt(messageParams.Substring(worldLevelSeparator + 1, messageParams.Length - (worldLevelSeparator + 1))));
    
            Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Loading Level: World=", world), " level="), level));
            levelSelectMode = LevelSelectModeEnum.Game;
            // The steps after parsing match the player 1 path in OnlineHandleHandShakeMessage, so
            // both devices start the same level in the same state.
            LaunchLevel();
            GameObject gameObject = GameObject.Find("BriteTraGamePrefab");
            if (gameObject == null) gameObject = (GameObject)GameObject.Instantiate(veldaTroPrefab);
            hud = (Hud)gameObject.GetComponent("Hud");
            firstAttemptSinceLoad = true;
            this.remotePlayerShotState = ShotStateEnum.Aiming;

            ScoreKeeper.StartGame(GameModeEnum.OnlineMultiplayer);
            ScoreKeeper.SetInputEnabled(false);
            SetFrontEndState(FrontEndStateEnum.OnlineLocalPlayerStart);
        }
    }

    /// <summary>FrontEnd/Online: Messaging method for ending shots in horse mode second player shots.</summary>
    public virtual void OnlineHorseHandleEndTurnMessage(
        string messageParams
    ){
        Debug.Log(RuntimeServices.op_Addition("HandleEndTurnMessage", messageParams));
    
        // The fresh object is passed to the deserializer and replaced by the cast result, so
        // results holds the decoded message.
        HorseShotResults results = new HorseShotResults();
        results = (HorseShotResults)BLEEDXML.DeserializeObject(messageParams, results);
        ScoreKeeper.madeBasket = results.shotMade;
        // The remote player's character and ball are copied only for a made basket while
        // horseState is Free; in other horse states only the shot paths below are applied.
        if (ScoreKeeper.horseState == HorseStateEnum.Free && results.shotMade)
        {
            // The remote player's slot is 1 when this device is player 1 and 0 otherwise.
            Player remotePlayer = (Player)ScoreKeeper.playerScoreArray[(!this.localPlayerIsPlayer1 ? 0 : 1)];
            remotePlayer.characterType = results.characterType;
            remotePlayer.ballType = results.ballType;
        }
    
        // The remote shot's breadcrumb and collision arrays are copied into ScoreKeeper before the
        // shot events are raised.
        ScoreKeeper.horseBreadcrumbArray = new Array(results.horseBreadcrumbArray);
        ScoreKeeper.horseCollisionArray = new Array(results.horseCollisionArray);
        // Raising start and then end at once runs the remote shot through ScoreKeeper with
        // madeBasket already set above.
        ScoreKeeper.OnShotStarted();
        ScoreKeeper.OnShotEnded();
        // Both the local and the remote shot state go back to Aiming, and the turn timer restarts
        // for the next turn.
        oldShotState = ShotStateEnum.Aiming;
        this.remotePlayerShotState = ShotStateEnum.Aiming;
        Debug.Log("RESETTING ONLINE TURN START TIME -5-");
        VeldaTro.onlineTurnStartTime = Time.realtimeSinceStartup;
    }

    /// <summary>FrontEnd/Online: Messaging method for ending shots in normal multiplayer second player shots.</summary>
    public virtual void OnlineHandleEndTurnMessage(
        string messageParams
    ){
        Debug.Log(RuntimeServices.op_Addition("HandleEndTurnMessage", messageParams));

        ShotResults results = new ShotResults();
        results = (ShotResults)BLEEDXML.DeserializeObject(messageParams, results);
        ScoreKeeper.madeBasket = results.shotMade;
        // On a made shot the remote player's character, ball and total score are taken from the
        // message; a miss leaves the remote player's record as it was.
        if (results.shotMade)
        {
            Player remotePlayer = (Player)ScoreKeeper.playerScoreArray[(!this.localPlayerIsPlayer1 ? 0 : 1)];
            remotePlayer.characterType = results.characterType;
            remotePlayer.ballType = results.ballType;
            Debug.Log(RuntimeServices.op_Addition("Updating Remote Player Score:", remotePlayer.totalScore));
            remotePlayer.totalScore = results.totalScore;
        }
        ScoreKeeper.OnShotStarted();
        ScoreKeeper.OnShotEnded();
        // Unlike the horse handler, this one also resets the score after the remote shot is
        // processed.
        ScoreKeeper.ResetScore();
        oldShotState = ShotStateEnum.Aiming;
        this.remotePlayerShotState = ShotStateEnum.Aiming;
        Debug.Log("RESETTING ONLINE TURN START TIME -6-");
        VeldaTro.onlineTurnStartTime = Time.realtimeSinceStartup;
    }

    /// <summary>FrontEnd/Online: Messaging method for receiving shot state updates of the remote player.</summary>
    public virtual void OnlineHandleShotStateUpdateMessage(
        string messageParams
    ){
        Debug.Log(RuntimeServices.op_Addition("HandleShotStateUpdate:", messageParams));
        // Compares the text against each enum name, since the sender transmits the state's string
        // form. Text matching none of Aiming, Airborne or Made is treated as Missed.
        if (messageParams == RuntimeServices.op_Addition(string.Empty, ShotStateEnum.Aiming))
        {
            this.remotePlayerShotState = ShotStateEnum.Aiming;
        }
        else if (messageParams == RuntimeServices.op_Addition(string.Empty, ShotStateEnum.Airborne))
        {
            this.remotePlayerShotState = ShotStateEnum.Airborne;
        }
        else if (messageParams == RuntimeServices.op_Addition(string.Empty, ShotStateEnum.Made))
        {
            this.remotePlayerShotState = ShotStateEnum.Made;
        }
        else
        {
            this.remotePlayerShotState = ShotStateEnum.Missed;
        }
    }

    /// <summary>FrontEnd/Online: Callback function from the GameCenter binding notifying of a matchmaking request cancelation.</summary>
    public virtual void OnlineMatchmakerCancelled()
    {
        // Clears the navigation stack, so the main menu becomes the only state.
        frontEndStateStack.Clear();
        SetFrontEndState(FrontEndStateEnum.MainMenu);
    }

    /// <summary>FrontEnd/Online: Update method simulating local and internet Game Center events.</summary>
    public virtual void UpdateFakeGameCenter()
    {
        // The timer counts down with frame time and is reset to one second once it reaches zero,
        // so at most one simulated event happens per second.
        if (this.fakeGameCenterTimer > 0)
            this.fakeGameCenterTimer -= Time.deltaTime;
        if (this.fakeGameCenterTimer <= 0)
        {
            this.fakeGameCenterTimer = 1.0f;
            switch (frontEndState)
            {
                // While matchmaking, a fake remote player with the id "FakePlayer" connects.
                case FrontEndStateEnum.OnlineMatchmaking:
                    OnlinePlayerConnected("FakePlayer");
                    break;
                case FrontEndStateEnum.OnlineHandShaking:
                    // The fake peer's number, 10001, is above the largest local number of 9990, so
                    // this device always loses arbitration. The handshake call then only resets
                    // the turn timer, and the load message starts world 0 level 0 when
                    // localPlayerIsPlayer1 is false.
                    int remoteHandshakeNumber = 10001;
                    if (remoteHandshakeNumber > handShakeNumber)
                    {
                        OnlineHandleHandShakeMessage("10001");
                        OnlineHandleLoadLevelMessage("0-0");
                    }
                    break;
                case FrontEndStateEnum.OnlineHorseLocalPlayerStart:
                    // Acts only on the remote player's turn, when the current player index is the
                    // remote slot (1 if this device is player 1, else 0).
                    if (ScoreKeeper.currentPlayerIndex == (!this.localPlayerIsPlayer1 ? 0 : 1))
                    {
                        Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("currentPlayerIndex=", ScoreKeeper.currentPlayerIndex), ", localPlayerIsPlayer1="), this.localPlayerIsPlayer1));
                        // Each tick moves the fake remote shot one step, from Aiming to Airborne
                        // to Missed, and the tick after that sends a missed end-turn message, so a
                        // fake remote turn takes about three seconds.
                        if (this.remotePlayerShotState == ShotStateEnum.Aiming)
                        {
                            OnlineHandleShotStateUpdateMessage(RuntimeServices.op_Addition(string.Empty, ShotStateEnum.Airborne));
                        }
                        else if (this.remotePlayerShotState == ShotStateEnum.Airborne)
                        {
                            OnlineHandleShotStateUpdateMessage(RuntimeServices.op_Addition(string.Empty, ShotStateEnum.Missed));
                        }
                        else
                        {
                            HorseShotResults results = new HorseShotResults();
                            results.shotMade = false;
                            // The missed result carries ScoreKeeper's current collision and
                            // breadcrumb arrays as built-in arrays, which the handler copies
                            // straight back.
                            results.horseCollisionArray = (HorseCollision[])ScoreKeeper.horseCollisionArray.ToBuiltin(typeof(HorseCollision));
                            results.horseBreadcrumbArray = (HorseBreadcrumb[])ScoreKeeper.horseBreadcrumbArray.ToBuiltin(typeof(HorseBreadcrumb));
    
                            // The results are serialized and the text is handed to the handler, so
                            // they go through the same XML decoding as a received message.
                            string resultsString = BLEEDXML.SerializeObject(results);
    
                            Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition("END TURN MESSAGE: ResultsString=\"", resultsString), "\""));
                            OnlineHorseHandleEndTurnMessage(resultsString);
                        }
                    }
                    break;
                case FrontEndStateEnum.OnlineLocalPlayerStart:
                    if (ScoreKeeper.currentPlayerIndex == (!this.localPlayerIsPlayer1 ? 0 : 1))
                    {
                        Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("currentPlayerIndex=", ScoreKeeper.currentPlayerIndex), ", localPlayerIsPlayer1="), this.localPlayerIsPlayer1));
                        if (this.remotePlayerShotState == ShotStateEnum.Aiming)
                        {
                            OnlineHandleShotStateUpdateMessage(RuntimeServices.op_Addition(string.Empty, ShotStateEnum.Airborne));
                        }
                        else if (this.remotePlayerShotState == ShotStateEnum.Airborne)
                        {
                            OnlineHandleShotStateUpdateMessage(RuntimeServices.op_Addition(string.Empty, ShotStateEnum.Missed));
                        }
                        else
                        {
                            // Only shotMade is set, so the normal end-turn handler skips the
                            // remote player update for this miss.
                            ShotResults results = new ShotResults();
                            results.shotMade = false;
    
                            string resultsString = BLEEDXML.SerializeObject(results);
    
                            Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition("END TURN MESSAGE: ResultsString=\"", resultsString), "\""));
                            OnlineHandleEndTurnMessage(resultsString);
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>FrontEnd: Loads all advertising metadata in to the FrontEnd's slots for ad content.</summary>
    public virtual void LoadAdData()
    {
        // All three ad slots are read from the same read-only path and the same "AdData" element,
        // so they start with identical contents.
        string path = BLEEDIO.GetReadOnlyPath(string.Empty);
        Debug.Log(RuntimeServices.op_Addition("path=", path));
        mainAd1 = new AdData();
        // Each slot gets a fresh AdData, which is passed to the reader and replaced by its result.
        mainAd1 = (AdData)BLEEDXML.ReadObjectFromXML(mainAd1, path, "AdData");
        mainAd2 = new AdData();
        mainAd2 = (AdData)BLEEDXML.ReadObjectFromXML(mainAd2, path, "AdData");
        postWorldSelectAd = new AdData();
        postWorldSelectAd = (AdData)BLEEDXML.ReadObjectFromXML(postWorldSelectAd, path, "AdData");
    }

    /// <summary>FrontEnd: When the store updates to reflect a purchase, all other game systems refresh.</summary>
    public virtual void OnStoreUpdated()
    {
        // Each purchased item is applied once: its saved state is changed and written only while
        // it is purchased and still locked, so repeated calls change nothing further.
        for (int i = 0; i < appStoreObjectsArray.length; i++)
        {
            asObjectToBuyDescription objectToBuy = ((asObjectToBuyDescription)appStoreObjectsArray[i]);
            // Names must match those used in PopulateFakeAppStoreData; an entry with any other
            // name is skipped.
            if (objectToBuy._name == "Panda")
            {
                if (objectToBuy._purchased && VeldaTro.status.characterStatusArray[5].locked)
                {
                    // Character slot 5 is unlocked and saved by its index; the Tyreke branch
                    // handles slot 6 the same way.
                    VeldaTro.status.characterStatusArray[5].locked = false;
                    VeldaTro.SaveCharacterLockedState(5);
                }
            }
            else if (objectToBuy._name == "Tyreke")
            {
                if (objectToBuy._purchased && VeldaTro.status.characterStatusArray[6].locked)
                {
                    Debug.Log("TyrekePurchased");
                    VeldaTro.status.characterStatusArray[6].locked = false;
                    VeldaTro.SaveCharacterLockedState(6);
                }
            }
            else if (objectToBuy._name == "Levels")
            {
                if (objectToBuy._purchased && !VeldaTro.status.allLevelsUnlocked)
                {
                    Debug.Log("LevelsPurchased");
                    VeldaTro.status.allLevelsUnlocked = true;
                    // The unlocked flag is saved before UnlockAllLevels runs.
                    VeldaTro.SaveAllLevelsUnlockedState();
                    VeldaTro.UnlockAllLevels();
                }
            }
            else if (objectToBuy._name == "Level Editor")
            {
                if (objectToBuy._purchased && !VeldaTro.status.inGameEditorUnlocked)
                {
                    Debug.Log("LevelEditorPurchased");
                    VeldaTro.status.inGameEditorUnlocked = true;
                    VeldaTro.SaveInGameEditorUnlockedState();
                }
            }
        }
        // Flushes PlayerPrefs to storage once, after every entry has been handled.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Always passes -1, whatever the current level or state.
    /// </summary>
    public virtual void DeterminePerfectBall()
    {
        ScoreKeeper.SetPerfectBallIndex(-1);
    }

    /// <summary>
    /// Makes the state on top of the navigation stack current, removing it from the stack.
    /// </summary>
    public virtual void OnVCRFinished()
    {
        SetFrontEndState(PopFrontEndState());
    }

    /// <summary>
    /// Finds the first entry whose _appStoreIdSD or _appStoreIdHD equals productId, marks it
    /// purchased, sets storeState to Successful and applies the unlocks through OnStoreUpdated. An
    /// identifier that matches no entry leaves everything unchanged, storeState included.
    /// </summary>
    public virtual void OnPurchaseSuccessful(
        string productId,
        string receipt,
        int quantity
    ){
        asObjectToBuyDescription objectToBuy = null;
        for (int i = 0; i < appStoreObjectsArray.length; i++)
        {
            objectToBuy = ((asObjectToBuyDescription)appStoreObjectsArray[i]);
            if (productId == objectToBuy._appStoreIdSD || productId == objectToBuy._appStoreIdHD)
            {
                objectToBuy._purchased = true;
                storeState = StoreStateEnum.Successful;
                OnStoreUpdated();
                break;
            }
        }
    }

    /// <summary>
    /// Failure and cancellation both set storeState to Failed, so that field alone does not tell
    /// them apart.
    /// </summary>
    public virtual void OnPurchaseFailed()
    {
        Debug.Log("OnPurchaseFailed");
        storeState = StoreStateEnum.Failed;
    }

    public virtual void OnPurchaseCancelled()
    {
        Debug.Log("OnPurchaseCancelled");
        storeState = StoreStateEnum.Failed;
    }

    /// <summary>
    /// Returns one uppercase hex character; the index runs from 0 to 15, since 0.999 times 16 is at
    /// most 15.984.
    /// </summary>
    private static string GetRandomHexDigit()
    {
        string hexDigits = "0123456789ABCDEF";
        int randomIndex = (int)Math.Floor(UnityEngine.Random.Range(0, 0.999f)* 16);
        return RuntimeServices.op_Addition(string.Empty, hexDigits[randomIndex]);
    }

    /// <summary>
    /// Four random hex characters, made by concatenating four calls.
    /// </summary>
    private static string S4()
    {
        return RuntimeServices.op_Addition(
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition(
                    (GetRandomHexDigit())
                    , (GetRandomHexDigit()))
                , (GetRandomHexDigit()))
            , (GetRandomHexDigit()));
    }

    /// <summary>
    /// Three random hex characters, used after the fixed characters in CreateUUID.
    /// </summary>
    private static string S3()
    {
        return RuntimeServices.op_Addition(
            RuntimeServices.op_Addition(
                (GetRandomHexDigit())
                , (GetRandomHexDigit()))
            , (GetRandomHexDigit()));
    }

    /// <summary>
    /// Builds a 36-character string in the 8-4-4-4-12 layout of a version 4 UUID. The third group
    /// starts with a fixed 4 and the fourth with a fixed A, each followed by three random
    /// characters, as in XXXXXXXX-XXXX-4XXX-AXXX-XXXXXXXXXXXX.
    /// </summary>
    public static string CreateUUID()
    {
        return RuntimeServices.op_Addition(
            RuntimeServices.op_Addition(
                RuntimeServices.op_Addition(
                    RuntimeServices.op_Addition(
                        RuntimeServices.op_Addition(
                            RuntimeServices.op_Addition(
                                RuntimeServices.op_Addition(
                                    RuntimeServices.op_Addition(
                                        RuntimeServices.op_Addition(
                                            RuntimeServices.op_Addition(
                                                RuntimeServices.op_Addition(
                                                    (S4())
                                                    , (S4()))
                                                , "-")
                                            , (S4()))
                                        , "-4")
                                    , (S3()))
                                , "-A")
                            , (S3()))
                        , "-")
                    , (S4()))
                , (S4()))
            , (S4()));
    }

    /// <summary>FrontEnd: Shows a web page corresponding to the supplied address by way of unified web view binding.</summary>
    private void LaunchWebView(
        string url
    ){
        Debug.Log(RuntimeServices.op_Addition("Showing Web Page: ", url));
        WebViewB.ShowWebPage(url);
        // Audio is silenced only when the mute option is off. When it is on, the volume is already
        // zero and oldAudioVolume still holds the level saved by SetMuteOption, so that level is
        // not overwritten with zero.
        if (!VeldaTro.status.muteOptionOn)
        {
            oldAudioVolume = AudioListener.volume;
            AudioListener.volume = 0.0f;
        }
        // The flag is set in both cases, recording that audio is off for the web view.
        audioOffForWebView = true;
    }

    /// <summary>
    /// Acts only while scorePostPending is set, so a callback with no score post outstanding is
    /// ignored.
    /// </summary>
    public virtual void OnGameCenterReportScoreFailed()
    {
        if (scorePostPending)
        {
            Debug.Log("GameCenter reportScore() failed.");
            // On failure the pending flag is cleared and updatedGameCenterScores is set, while
            // highScorePosted is left unchanged.
            scorePostPending = false;
            updatedGameCenterScores = true;
        }
    }

    public virtual void OnGameCenterReportScoreFinished()
    {
        if (scorePostPending)
        {
            Debug.Log("GameCenter reportScore() succeeded.");
            // On success the high score for scorePostWorld and scorePostLevel is marked as posted
            // and saved, so those two fields must still name the level that was posted.
            VeldaTro.status.worldStatusArray[scorePostWorld].levelStatusArray[scorePostLevel].highScorePosted = true;
            VeldaTro.SaveLevelHighscore(scorePostWorld, scorePostLevel);
            scorePostPending = false;
        }
    }

    /// <summary>
    /// Acts only while achievementPostPending is set; on failure it clears that flag and sets
    /// updatedGameCenterAchievements.
    /// </summary>
    public virtual void OnGameCenterReportAchievementFailed()
    {
        if (achievementPostPending)
        {
            Debug.Log("GameCenter reportAchievement() failed.");
            achievementPostPending = false;
            updatedGameCenterAchievements = true;
        }
    }

    public virtual void OnGameCenterReportAchievementFinished()
    {
        if (achievementPostPending)
        {
            Debug.Log("GameCenter reportAchievement() succeeded.");
            // achievementPostIndex selects the achievement in VeldaTro.achievementArray, which is
            // then marked as posted and saved under the same index.
            Achievement achievement = (Achievement)VeldaTro.achievementArray[achievementPostIndex];
            achievement.postedToGameCenter = true;
            VeldaTro.SaveAchievementPostedToGameCenter(achievementPostIndex);
            achievementPostPending = false;
        }
    }

    /// <summary>FrontEnd: Static utility function to parse WebViewData for discrete rect and URL hot-spot data from a given HTML/JavaScript object data export with a very specific form.</summary>
    public virtual void ParseWebLinkData(
        AdData adData,
        string dataString
    ){
        bool doneParsing = false;
        // The scan starts right after the nine-character quoted "buttons" key; if the key is
        // absent, IndexOf returns -1 and the scan starts at index 8.
        int buttonsIndex = dataString.IndexOf("\"buttons\"", 0);
        int indexPtr = buttonsIndex + 9;
    
        while (!doneParsing)
        {
            // A record needs all five keys at or after indexPtr, and the loop ends the first time
            // any of them is missing.
            int rectXIndex = dataString.IndexOf("\"x\"", indexPtr);
            int rectYIndex = dataString.IndexOf("\"y\"", indexPtr);
            int rectWidthIndex = dataString.IndexOf("\"width\"", indexPtr);
            int rectHeightIndex = dataString.IndexOf("\"height\"", indexPtr);
            int urlIndex = dataString.IndexOf("\"url\"", indexPtr);
            if (rectXIndex > -1 && rectYIndex > -1 && rectWidthIndex > -1 && rectHeightIndex > -1 && urlIndex > -1)
            {
                // The offsets skip each quoted key plus fixed separator characters. That is five
                // for "x" and "y" (three-character key plus two), nine for "width" (seven plus
                // two) and "height" (eight plus one), and eight for "url" (five plus three). In
                // "x": 120, for example, the value starts at "120".
                rectXIndex += 5;
                rectYIndex += 5;
                rectWidthIndex += 9;
                rectHeightIndex += 9;
                urlIndex += 8;
                // Numbers end at the next comma and the address at the next quote, so every
                // numeric value, height included, must be followed by a comma later in the text.
                int rectXEndIndex = dataString.IndexOf(",", rectXIndex);
                int rectYEndIndex = dataString.IndexOf(",", rectYIndex);
                int rectWidthEndIndex = dataString.IndexOf(",", rectWidthIndex);
                int rectHeightEndIndex = dataString.IndexOf(",", rectHeightIndex);
                int urlEndIndex = dataString.IndexOf("\"", urlIndex);
                if (rectXEndIndex > -1 && rectYEndIndex > -1 && rectWidthEndIndex > -1 && rectHeightEndIndex > -1 && urlEndIndex > -1)
                {
                    WebLinkData webLinkData = new WebLinkData();
                    // The four numbers are parsed as integers into the hot-spot rect, and the text
                    // up to the closing quote becomes the address.
                    webLinkData.rect = new Rect(UnityBuiltins.parseInt(dataString.Substring(rectXIndex, rectXEndIndex - rectXIndex)),
                        UnityBuiltins.parseInt(dataString.Substring(rectYIndex, rectYEndIndex - rectYIndex)),
                        UnityBuiltins.parseInt(dataString.Substring(rectWidthIndex, rectWidthEndIndex - rectWidthIndex)),
                        UnityBuiltins.parseInt(dataString.Substring(rectHeightIndex, rectHeightEndIndex - rectHeightIndex)));
                    webLinkData.address = dataString.Substring(urlIndex, urlEndIndex - urlIndex);
                    adData.webLinkDataArray.push(webLinkData);
                    // The next record is searched for after the address's closing quote.
                    indexPtr = urlEndIndex+1;
                }
                else
                {
                    doneParsing = true;
                }
            }
            else
            {
                doneParsing = true;
            }
        }
    }

    /// <summary>
    /// Logs the new value and stores it in perfectBallState.
    /// </summary>
    public virtual void SetPerfectBallState(PerfectBallStateEnum state)
    {
        Debug.Log(RuntimeServices.op_Addition("NEW PERFECT BALL STATE=", state));
        this.perfectBallState = state;
    }

    /// <summary>
    /// Asks Unity to unload unreferenced assets and then runs a full managed collection;
    /// UnloadUnusedAssets runs asynchronously, so its work may continue after this returns.
    /// </summary>
    public virtual void ForceGarbageCollection()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
}
