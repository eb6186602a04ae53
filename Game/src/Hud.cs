/*
 * Draws a basketball shot-scoring HUD with Unity's immediate-mode GUI. It keeps scene quads for
 * trail dots in step with score data held in ScoreKeeper's static fields. Update and FixedUpdate
 * count down bonus timers, rebuild horse letter strings, and grow, move or destroy the quads for
 * floating scores, breadcrumbs and a simulated trajectory. OnGUI then reads the same timers and
 * lists to draw labels, digits and bonus pop-ups. Every screen rectangle is looked up by name in a
 * table filled once in Awake for the current resolution, and DrawHudString is shared by all digit
 * and letter drawing.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class Hud : MonoBehaviour
{
    public Screen scrn;
    public Vector2 screenSize;
    public Array horseCollisionGuiArray;
    public Array floatingScoreGuiArray;
    public Array horseBreadcrumbGuiArray;
    /// <summary>
    /// Four-character strings rebuilt by UpdateScoreGui on each frame in the horse playing states.
    /// OnGUI draws the one belonging to whichever player is current.
    /// </summary>
    public string player1HorseLetters;
    public string player2HorseLetters;
    /// <summary>
    /// A character's position in this string is the index of its glyph in the texture array passed
    /// to DrawHudString, so '0' uses entry 0 and '+' uses entry 10. Any drawn string may hold only
    /// these characters, and each glyph array needs an entry for every position in this string.
    /// </summary>
    [NonSerialized]
    private static string charToTextureIndexMap = "0123456789+x.DUEdue*$/";
    public Array simulatedTrajectoryGuiArray;
    public GUIStyle transparentButtonGUIStyle;
    public float updateDelay;
    /// <summary>
    /// Shared by the horse breadcrumbs and the simulated trajectory dots. An index is picked as a
    /// fraction of this array's length, so points later in a list, or later in the breadcrumb time,
    /// get later materials.
    /// </summary>
    public Material[] breadcrumbMaterialArray;
    /// <summary>
    /// Glyph sets indexed through charToTextureIndexMap. The second set is used for the multiplier
    /// text, and for floating scores while the multiplier is above 1.
    /// </summary>
    public Texture[] fontTextureArray;
    public Texture[] fontTextureArray2;
    public Texture scoreTexture;
    public Texture highScoreTexture;
    public Texture perfectScoreTexture;
    public Texture briteTraScoreTexture;
    public Texture goodAirTexture;
    public Texture greatAirTexture;
    public Texture perfectAirTexture;
    public Texture greatShotTexture;
    public Texture twinBonusTexture;
    public Texture ballBonus1Texture;
    public Texture ballBonus2Texture;
    public Texture player1UnlitTexture;
    public Texture player2UnlitTexture;
    public Texture player1LitTexture;
    public Texture player2LitTexture;
    public Texture ballLitTexture;
    public Texture ballUnlitTexture;
    public Texture perfectBallTexture;
    public Texture horseFailedTexture;
    public Texture player1ScoreArrowTexture;
    public Texture player2ScoreArrowTexture;
    public Texture offScreenArrowTexture;
    /// <summary>
    /// Selects which timers UpdateScoreGui counts down and which panel OnGUI draws. It is changed
    /// through SetHudState, which also turns player input on or off.
    /// </summary>
    private HudStateEnum hudState;
    /// <summary>
    /// Starts true, so Update calls RestorePlayerTrajectoryArrow on every frame until one call gets
    /// all the way through its try block and clears this flag.
    /// </summary>
    private bool waitingToRestoreArrow;
    /// <summary>
    /// Seconds gathered since the last breadcrumb was spawned. It is reset to 0 on each spawn and
    /// by ResetShot.
    /// </summary>
    private float breadcrumbIntervalTimer;
    /// <summary>
    /// Maps a layout name to a UIComponent whose rect gives a position and size for the current
    /// resolution. It is filled once by CreateUIComponents and read by name in OnGUI and the
    /// drawing helpers.
    /// </summary>
    private Hashtable uiComponentHash;
    /// <summary>
    /// The in-air bonus timer as it was on the last OnGUI pass in which that timer was positive. A
    /// larger value than this one means a new bonus has started.
    /// </summary>
    private float oldInAirBonusTimer;
    public AudioClip bigAirClip;
    private AudioSource audioSource;
    /// <summary>
    /// Defaults are set before Awake runs. hudState starts at TestPlaying, so test-mode timers and
    /// scoring are used until SetHudState is called.
    /// </summary>
    public Hud()
    {
        player1HorseLetters = string.Empty;
        player2HorseLetters = string.Empty;
        horseCollisionGuiArray = new Array();
        floatingScoreGuiArray = new Array();
        horseBreadcrumbGuiArray = new Array();
        simulatedTrajectoryGuiArray = new Array();
        updateDelay = 1;
        hudState = HudStateEnum.TestPlaying;
        waitingToRestoreArrow = true;
        uiComponentHash = new Hashtable();
    }


    /// <summary>
    /// Fetches the AudioSource used by PlayAudioClip and fills uiComponentHash. Both have to be
    /// ready before the first OnGUI pass, which assumes the named entries exist.
    /// </summary>
    public virtual void Awake()
    {
        audioSource = (AudioSource)this.GetComponent(typeof(AudioSource));
        CreateUIComponents(VeldaTro.GetCurrentResolution());
        if (hudState == HudStateEnum.Undefined && ScoreKeeper.gameMode == GameModeEnum.Test)
        {
            ScoreKeeper.SetInputEnabled(true);
        }
    }


    /// <summary>
    /// Empties all four GUI lists. For breadcrumbs and trajectory dots this also destroys their
    /// quads, so the quads do not outlive the HUD.
    /// </summary>
    public virtual void OnDestroy()
    {
        ClearHorseCollisionGuiArray();
        ClearHorseBreadcrumbGuiArray();
        ClearFloatingScoreGuiArray();
        ClearSimulatedTrajectoryGuiArray();
    }


    /// <summary>
    /// The arrow restore runs first, then floating scores are moved and timed, then the bonus
    /// timers tick. Drawing happens later, in OnGUI, from these updated values.
    /// </summary>
    public virtual void Update()
    {
        if (waitingToRestoreArrow)
        {
            RestorePlayerTrajectoryArrow();
        }
        UpdateFloatingScoreGui();
        UpdateScoreGui();
        // The current player's characterType is an index into the character info array. A value of
        // -1 means the level's default character, so that type decides whether trajectory dots are
        // shown or destroyed.
        Player player = ScoreKeeper.playerScoreArray[ScoreKeeper.currentPlayerIndex] as Player;
        int characterType = player.characterType;
        if (player.characterType == -1)
        {
            characterType = VeldaTro.currentLevelInfo.defaultCharacterType;
        }
        if (VeldaTro.info.characterInfoArray[characterType].simulateTrajectory)
        {
            UpdateSimulatedTrajectoryGui();
        }
        else
        {
            ClearSimulatedTrajectoryGuiArray();
        }
    }


    /// <summary>
    /// Breadcrumbs are built on the physics step in the horse modes only. Inside FixedUpdate,
    /// Time.deltaTime reports the fixed step, so the breadcrumb timers advance in fixed increments.
    /// </summary>
    public virtual void FixedUpdate()
    {
        if (ScoreKeeper.gameMode == GameModeEnum.MultiplayerHorse || ScoreKeeper.gameMode == GameModeEnum.OnlineHorse)
        {
            UpdateHorseBreadcrumbGui();
        }
    }


    /// <summary>
    /// Each timer is lowered only while it is positive. So a timer stops at its first value at or
    /// below 0, and it stays there until ScoreKeeper sets it again. The start and results states
    /// return without touching any timer.
    /// </summary>
    public virtual void UpdateScoreGui()
    {
        HudStateEnum switchValue = hudState;
        switch (switchValue)
        {
            case HudStateEnum.TestResults:
            case HudStateEnum.SinglePlayerStart:
            case HudStateEnum.MultiplayerStart:
            case HudStateEnum.OnlineLocalPlayerStart:
            case HudStateEnum.MultiplayerHorseStart:
            case HudStateEnum.OnlineHorseLocalPlayerStart:
                return;
            case HudStateEnum.SinglePlayerPlaying:
                if (!(ScoreKeeper.inAirBonusTimer <= 0))
                {
                    ScoreKeeper.inAirBonusTimer -= Time.deltaTime;
                }
                if (!(ScoreKeeper.twinBonusTimer <= 0))
                {
                    ScoreKeeper.twinBonusTimer -= Time.deltaTime;
                }
                // In single player, the remaining-ball bonus is scored only in the frame when the
                // subtraction takes greatShotTimer below zero. A timer that lands exactly on 0
                // stops without scoring it.
                if (!(ScoreKeeper.greatShotTimer <= 0))
                {
                    ScoreKeeper.greatShotTimer -= Time.deltaTime;
                    if (!(ScoreKeeper.greatShotTimer >= 0))
                    {
                        ScoreKeeper.ScoreRemainingBallBonus();
                    }
                }
                if (!(ScoreKeeper.ballBonusTimer <= 0))
                {
                    ScoreKeeper.ballBonusTimer -= Time.deltaTime;
                }
                break;
            case HudStateEnum.TestPlaying:
            case HudStateEnum.MultiplayerPlaying:
            case HudStateEnum.OnlineLocalPlayerPlaying:
                if (!(ScoreKeeper.inAirBonusTimer <= 0))
                {
                    ScoreKeeper.inAirBonusTimer -= Time.deltaTime;
                }
                if (!(ScoreKeeper.twinBonusTimer <= 0))
                {
                    ScoreKeeper.twinBonusTimer -= Time.deltaTime;
                }
                if (!(ScoreKeeper.greatShotTimer <= 0))
                {
                    ScoreKeeper.greatShotTimer -= Time.deltaTime;
                }
                break;
            case HudStateEnum.MultiplayerHorsePlaying:
            case HudStateEnum.OnlineHorseLocalPlayerPlaying:
                if (!(ScoreKeeper.greatShotTimer <= 0))
                {
                    ScoreKeeper.greatShotTimer -= Time.deltaTime;
                }
                if (!(ScoreKeeper.horseFailedTimer <= 0))
                {
                    ScoreKeeper.horseFailedTimer -= Time.deltaTime;
                }
                // Slots 0 and 1 of playerScoreArray are read as player one and player two. Both
                // letter strings are rebuilt from their counts, even though OnGUI shows only the
                // current one.
                Player player = ScoreKeeper.playerScoreArray[0] as Player;
                player1HorseLetters = this.FormatHorseLetters(player.horseLetters);
                player = ScoreKeeper.playerScoreArray[1] as Player;
                player2HorseLetters = this.FormatHorseLetters(player.horseLetters);
                break;
        }
    }


    /// <summary>
    /// Keeps one quad per entry in ScoreKeeper.horseBreadcrumbArray, in the same order. Quads are
    /// only added at the end, or all dropped and rebuilt when the score list gets shorter. The
    /// method then spawns new breadcrumbs while a free shot is in the air.
    /// </summary>
    public virtual void UpdateHorseBreadcrumbGui()
    {
        if (ScoreKeeper.horseBreadcrumbArray != null)
        {
            // A shorter score list means the breadcrumbs were reset. Destroying every quad and
            // rebuilding keeps the invariant that the GUI list is never longer than the breadcrumb
            // list.
            if (ScoreKeeper.horseBreadcrumbArray.length < horseBreadcrumbGuiArray.length)
            {
                this.ClearHorseBreadcrumbGuiArray();
            }
            for (int i = 0; i < ScoreKeeper.horseBreadcrumbArray.length; i++)
            {
                if (horseBreadcrumbGuiArray.length <= i)
                {
                    HorseBreadcrumbGui horseBreadcrumbGui = new HorseBreadcrumbGui();
                    int materialIndex = 0;
                    // In Copy state a crumb's material comes from its place in the list. For
                    // example, with 4 materials, 10 crumbs and i = 7, the index is 4·7/10 = 2 in
                    // integer division. Otherwise every crumb added in this pass takes its
                    // material from how much breadcrumb time has been used: a timer of 1.5 out of
                    // 2 gives 4·0.75 = 3. Math.Min caps the index at the last material.
                    if (ScoreKeeper.horseState == HorseStateEnum.Copy)
                    {
                        materialIndex = Math.Min(breadcrumbMaterialArray.Length - 1, breadcrumbMaterialArray.Length * i / ScoreKeeper.horseBreadcrumbArray.length);
                    }
                    else
                    {
                        materialIndex = (int)Math.Min(breadcrumbMaterialArray.Length - 1, breadcrumbMaterialArray.Length * (ScoreKeeper.horseBreadcrumbTimer / ScoreKeeper.horseMaxBreadcrumbTime));
                    }
                    Material material = breadcrumbMaterialArray[materialIndex];
                    horseBreadcrumbGui.quad = PrimitiveHelpers.CreateQuad(material, new Vector3(0, -0.5f, 0));
                    horseBreadcrumbGuiArray.push(horseBreadcrumbGui);
                    // A new quad is placed only when a following crumb already exists. The newest
                    // crumb's quad is left unplaced here, and the block below handles it while the
                    // ball is still flying.
                    if (i < ScoreKeeper.horseBreadcrumbArray.length - 1)
                    {
                        HorseBreadcrumb nextCrumb = ScoreKeeper.horseBreadcrumbArray[i + 1] as HorseBreadcrumb;
                        HorseBreadcrumb crumb = ScoreKeeper.horseBreadcrumbArray[i] as HorseBreadcrumb;
                        this.UpdateBreadcrumbGui(horseBreadcrumbGui, crumb.pos, nextCrumb.pos);
                    }
                }
            }
            // In a free horse shot, the newest quad is placed again on each step through
            // UpdateBreadcrumbGui, using the newest crumb and the ball's current position.
            if (VeldaTro.basketball.active && (ScoreKeeper.gameMode == GameModeEnum.MultiplayerHorse || ScoreKeeper.gameMode == GameModeEnum.OnlineHorse) && ScoreKeeper.horseState == HorseStateEnum.Free && horseBreadcrumbGuiArray.length > 0)
            {
                HorseBreadcrumbGui lastCrumbGui = horseBreadcrumbGuiArray[horseBreadcrumbGuiArray.length - 1] as HorseBreadcrumbGui;
                HorseBreadcrumb lastCrumb = ScoreKeeper.horseBreadcrumbArray[horseBreadcrumbGuiArray.length - 1] as HorseBreadcrumb;
                this.UpdateBreadcrumbGui(lastCrumbGui, lastCrumb.pos, VeldaTro.basketball.transform.position);
            }
        }
        // Spawning stops once horseBreadcrumbTimer reaches horseMaxBreadcrumbTime, and during
        // instant replay, so a replay adds no crumbs.
        if (ScoreKeeper.shotInProgress && ScoreKeeper.horseState == HorseStateEnum.Free && !ScoreKeeper.viewingInstantReplay && !(ScoreKeeper.horseBreadcrumbTimer >= ScoreKeeper.horseMaxBreadcrumbTime))
        {
            ScoreKeeper.horseBreadcrumbTimer += Time.deltaTime;
            breadcrumbIntervalTimer += Time.deltaTime;
            // A crumb is spawned at the ball once more than 1/60 s has gathered, and the gathered
            // time is then set to 0 rather than reduced. With a 0.02 s fixed step, each step
            // spawns one crumb. With a 0.01 s step, every second step does.
            if (!(breadcrumbIntervalTimer <= 0.0166666675f))
            {
                ScoreKeeper.SpawnBreadcrumb(VeldaTro.basketball.transform.position);
                breadcrumbIntervalTimer = 0;
            }
        }
    }


    /// <summary>
    /// Sets the quad to a 0.1 by 0.1 square and moves it to startPos. The quad's own offset of -0.5
    /// on y was given when CreateQuad built it.
    /// </summary>
    public virtual void UpdateBreadcrumbGui(HorseBreadcrumbGui breadcrumb, Vector3 startPos, Vector3 endPos)
    {
        breadcrumb.quad.transform.localScale = new Vector3(0.1f, 0.1f, 1);
        breadcrumb.quad.transform.localPosition = startPos;
    }


    /// <summary>
    /// Pairs entry i of ScoreKeeper.floatingScoreArray with entry i of floatingScoreGuiArray. Each
    /// new score gets a GUI entry with a one-second timer. Every entry's screen point is then
    /// updated, and expired pairs are removed from both lists together, so the indexes stay
    /// matched.
    /// </summary>
    public virtual void UpdateFloatingScoreGui()
    {
        int num = default(int);
        FloatingScoreGui floatingScoreGui = null;
        if (ScoreKeeper.floatingScoreArray != null)
        {
            // When the score list has shrunk, the GUI list is emptied. The loop below then
            // rebuilds an entry for every remaining score, and each rebuilt entry restarts at the
            // full one-second timer.
            if (ScoreKeeper.floatingScoreArray.length < floatingScoreGuiArray.length)
            {
                this.ClearFloatingScoreGuiArray();
            }
            Camera camera = Camera.allCameras[0];
            for (num = 0; num < ScoreKeeper.floatingScoreArray.length; num++)
            {
                if (floatingScoreGuiArray.length <= num)
                {
                    FloatingScore floatingScore = ScoreKeeper.floatingScoreArray[num] as FloatingScore;
                    FloatingScoreGui floatingScoreGui2 = new FloatingScoreGui();
                    // Column 3 of cameraToWorldMatrix is the camera's world position. It is stored
                    // so that later frames can measure how far the camera has moved since this
                    // label appeared.
                    floatingScoreGui2.initialCameraPosition = (Vector3)camera.cameraToWorldMatrix.GetColumn(3);
                    floatingScoreGui2.pos = floatingScore.collisionPos;
                    floatingScoreGui2.timer = 1;
                    // A multiplier score shows its whole part and its first decimal, cut off
                    // rather than rounded. For example, 2.35 gives whole 2 and tenths 3, shown as
                    // "x2.3". A plain score such as 150.7 shows as "+150".
                    if (floatingScore.isMultiply)
                    {
                        int whole = (int)Math.Floor(floatingScore.score);
                        int tenths = (int)((floatingScore.score - whole * 1f) * 10);
                        floatingScoreGui2.text = "x" + whole + "." + tenths;
                    }
                    else
                    {
                        int whole = (int)Math.Floor(floatingScore.score);
                        floatingScoreGui2.text = "+" + whole;
                    }
                    floatingScoreGuiArray.push(floatingScoreGui2);
                }
            }
            // New entries are also timed in this same frame, so a label's first drawn timer is 1
            // minus deltaTime.
            for (num = 0; num < floatingScoreGuiArray.length; num++)
            {
                floatingScoreGui = floatingScoreGuiArray[num] as FloatingScoreGui;
                floatingScoreGui.timer = floatingScoreGui.timer - Time.deltaTime;
                if (!(floatingScoreGui.timer <= 0))
                {
                    // The label's world point is moved against the camera's travel since it was
                    // created, and then it is projected. Screen space has y growing upward while
                    // GUI space has y growing downward, so y becomes Screen.height minus y.
                    Vector3 cameraShift = (Vector3)(camera.cameraToWorldMatrix.GetColumn(3) - (Vector4)floatingScoreGui.initialCameraPosition);
                    Vector3 screenPoint = camera.WorldToScreenPoint(floatingScoreGui.pos - cameraShift);
                    floatingScoreGui.screenPos.x = screenPoint.x;
                    floatingScoreGui.screenPos.y = Screen.height - screenPoint.y;
                }
            }
            // The loop runs backward so that RemoveAt does not shift entries that have not been
            // visited yet. Removing from both lists at the same index keeps the pairing intact.
            for (num = floatingScoreGuiArray.length - 1; num >= 0; num--)
            {
                floatingScoreGui = floatingScoreGuiArray[num] as FloatingScoreGui;
                if (!(floatingScoreGui.timer > 0))
                {
                    ScoreKeeper.floatingScoreArray.RemoveAt(num);
                    floatingScoreGuiArray.RemoveAt(num);
                }
            }
        }
    }


    /// <summary>
    /// Keeps one quad per point of RubberBandLaunch.sim_trajectory. The whole set is rebuilt
    /// whenever the point count changes, and every quad is moved to its point on each frame. A null
    /// trajectory leaves the existing quads where they are.
    /// </summary>
    public virtual void UpdateSimulatedTrajectoryGui()
    {
        int num = 0;
        if (RubberBandLaunch.sim_trajectory != null)
        {
            if (RubberBandLaunch.sim_trajectory.Length != simulatedTrajectoryGuiArray.length)
            {
                this.ClearSimulatedTrajectoryGuiArray();
                for (num = 0; num < RubberBandLaunch.sim_trajectory.Length; num++)
                {
                    SimulatedTrajectoryGui simulatedTrajectoryGui = new SimulatedTrajectoryGui();
                    // Materials follow each point's place along the path. For example, with 4
                    // materials and 20 points, point 13 gets 4·13/20 = 2.
                    int materialIndex = Math.Min(breadcrumbMaterialArray.Length - 1, breadcrumbMaterialArray.Length * num / RubberBandLaunch.sim_trajectory.Length);
                    Material material = breadcrumbMaterialArray[materialIndex];
                    simulatedTrajectoryGui.quad = PrimitiveHelpers.CreateQuad(material, new Vector3(0, -0.5f, 0));
                    simulatedTrajectoryGuiArray.push(simulatedTrajectoryGui);
                }
            }
            for (num = 0; num < simulatedTrajectoryGuiArray.length; num++)
            {
                Vector3 point = RubberBandLaunch.sim_trajectory[num];
                SimulatedTrajectoryGui simulatedTrajectoryGui2 = simulatedTrajectoryGuiArray[num] as SimulatedTrajectoryGui;
                simulatedTrajectoryGui2.quad.transform.localScale = new Vector3(0.1f, 0.1f, 1);
                simulatedTrajectoryGui2.quad.transform.localPosition = point;
            }
        }
    }


    public virtual void DrawSimulatedTrajectoryGui()
    {
    }


    /// <summary>
    /// Draws in a fixed order: the online turn timer, the off-screen ball arrow, the panel for the
    /// current hudState, and then the test-mode buttons. Unity may call OnGUI several times per
    /// frame, so everything here is redrawn on each pass from the current state.
    /// </summary>
    public virtual void OnGUI()
    {
        int multiplierWhole = default(int);
        int multiplierTenths = default(int);
        int ballIndex = default(int);
        string text = null;
        Vector2 digitSize = default(Vector2);
        Vector2 digitTextSize = default(Vector2);
        float popScale = 1;
        Vector2 labelSize = default(Vector2);
        Texture texture = null;
        UIComponent component = null;
        UIComponent scoreComponent = null;
        UIComponent textComponent = null;
        UIComponent arrowComponent = null;
        // The digit rect's width and height set the drawn size of each glyph. Separate "Text"
        // rects give the advance between glyphs, so a glyph drawn 18 wide can step only 15 and
        // overlap its neighbour.
        component = uiComponentHash["HudFontDigit"] as UIComponent;
        digitSize = new Vector2(component.rect.width, component.rect.height);
        int turnSecondsLeft;
        if (ScoreKeeper.gameMode == GameModeEnum.OnlineMultiplayer || ScoreKeeper.gameMode == GameModeEnum.OnlineHorse)
        {
            // Seconds left in the online turn, cut toward zero. For example, a 30 s turn started
            // at 100 s, read at 112.4 s, gives 17.6, which shows as 17. At 0 or below, the timer
            // is not drawn.
            turnSecondsLeft = (int)(VeldaTro.onlineMaxTurnTime + VeldaTro.onlineTurnStartTime - Time.realtimeSinceStartup);
            if (turnSecondsLeft > 0)
            {
                textComponent = uiComponentHash["HudFontDigitText"] as UIComponent;
                digitTextSize = new Vector2(textComponent.rect.width, textComponent.rect.height);
                component = uiComponentHash["HudOnlineTimer"] as UIComponent;
                DrawHudString(string.Empty + turnSecondsLeft, new Vector2(component.rect.x, component.rect.y), digitSize, digitTextSize, fontTextureArray, HudStringJustificationEnum.Centered, false, true);
            }
        }
        // If the ball is above the top of the screen, its GUI y is below 0. The arrow is then
        // pinned to the top edge and centred on the ball's x. A ball off the other edges gets no
        // arrow.
        if (ScoreKeeper.shotInProgress)
        {
            Camera camera = Camera.allCameras[0];
            component = uiComponentHash["HudOffScreenArrow"] as UIComponent;
            Vector3 ballScreenPos = camera.WorldToScreenPoint(VeldaTro.basketball.transform.position);
            ballScreenPos.y = Screen.height - ballScreenPos.y;
            if (!(ballScreenPos.y >= 0))
            {
                ballScreenPos.y = 0;
                GUI.DrawTexture(new Rect(ballScreenPos.x - component.rect.width / 2, ballScreenPos.y, component.rect.width, component.rect.height), offScreenArrowTexture);
            }
        }
        HudStateEnum switchValue = hudState;
        float popProgress;
        int popRise;
        // Test and single-player panel: the total for this shot, right-justified at HudScore, the
        // multiplier when above 1, three ball icons, the bonus pop-ups, and then the floating
        // scores.
        if (switchValue == HudStateEnum.TestPlaying || switchValue == HudStateEnum.SinglePlayerPlaying)
        {
            textComponent = uiComponentHash["HudFontDigitText"] as UIComponent;
            digitTextSize = new Vector2(textComponent.rect.width, textComponent.rect.height);
            component = uiComponentHash["HudScoreLabel"] as UIComponent;
            GUI.DrawTexture(component.rect, scoreTexture);
            scoreComponent = uiComponentHash["HudScore"] as UIComponent;
            DrawHudString(string.Empty + ScoreKeeper.shotTotal, new Vector2(scoreComponent.rect.x, scoreComponent.rect.y), digitSize, digitTextSize, fontTextureArray, HudStringJustificationEnum.Right, false, true);
            // The multiplier is cut to one decimal, as for floating scores, so 2.57 is drawn as
            // "x2.5" in the second glyph set.
            if (!(ScoreKeeper.multiplier <= 1))
            {
                multiplierWhole = (int)Math.Floor(ScoreKeeper.multiplier);
                multiplierTenths = (int)((ScoreKeeper.multiplier - multiplierWhole * 1f) * 10);
                text = "x" + multiplierWhole + "." + multiplierTenths;
                component = uiComponentHash["HudMultiplier"] as UIComponent;
                DrawHudString(text, new Vector2(component.rect.x, component.rect.y), digitSize, digitTextSize, fontTextureArray2, HudStringJustificationEnum.Right, false, true);
            }
            // HudBall1 to HudBall3 are lit while shotsRemaining is above their index. For example,
            // with 2 shots left, HudBall1 and HudBall2 are lit and HudBall3 is unlit.
            for (ballIndex = 0; ballIndex < 3; ballIndex++)
            {
                component = uiComponentHash["HudBall" + (ballIndex + 1)] as UIComponent;
                if (ScoreKeeper.shotsRemaining > ballIndex)
                {
                    // The perfect-ball index is counted from the other end of the ball row. A
                    // perfect index of 0 marks ballIndex 2, which is HudBall3, and only while that
                    // ball is still lit.
                    if (2 - ScoreKeeper.GetPerfectBallIndex() == ballIndex)
                    {
                        GUI.DrawTexture(component.rect, perfectBallTexture);
                    }
                    else
                    {
                        GUI.DrawTexture(component.rect, ballLitTexture);
                    }
                }
                else
                {
                    GUI.DrawTexture(component.rect, ballUnlitTexture);
                }
            }
            popProgress = default(float);
            popRise = default(int);
            // The clip plays only when the timer is higher than on the previous pass, which
            // happens when a new bonus restarts it. Extra OnGUI passes in the same frame see an
            // equal value and do not play it again.
            if (!(ScoreKeeper.inAirBonusTimer <= 0))
            {
                if (!(ScoreKeeper.inAirBonusTimer <= oldInAirBonusTimer))
                {
                    this.PlayAudioClip(bigAirClip);
                }
                oldInAirBonusTimer = ScoreKeeper.inAirBonusTimer;
                // This easing is shared by every bonus pop-up. s is 2 - timer while the timer is 1
                // or more, and holds at 1 below that. Scale is (1 + 2s - s²)/2 and the rise is
                // digitSize.y·(2s - s²). For example, timer 1.5 with digitSize.y 22 gives s 0.5, scale 0.875
                // and a rise of 16 pixels. From timer 1 down to 0, the label stays at full digitSize,
                // 22 pixels up.
                popProgress = ((!(ScoreKeeper.inAirBonusTimer >= 1)) ? 1 : (2 - ScoreKeeper.inAirBonusTimer));
                popScale = (1 + 2 * popProgress - 1 * popProgress * popProgress) * 0.5f;
                popRise = (int)(digitSize.y * 2 * popProgress - 0.5f * (digitSize.y * 2) * popProgress * popProgress);
                text = "+" + ScoreKeeper.inAirBonus;
                // The tier is chosen from the bonus amount: 425 or more uses the perfect label,
                // exactly 325 uses the great label, and any other amount uses the good label. Each
                // label has its own rect and word-width rect.
                if (ScoreKeeper.inAirBonus >= 425)
                {
                    component = uiComponentHash["HudPerfectAirLabel"] as UIComponent;
                    textComponent = uiComponentHash["HudPerfectAirText"] as UIComponent;
                    labelSize = new Vector2(textComponent.rect.width * popScale, component.rect.height * popScale);
                    labelSize.x = labelSize.x + text.Length * digitTextSize.x * popScale;
                    texture = perfectAirTexture;
                }
                else if (ScoreKeeper.inAirBonus == 325)
                {
                    component = uiComponentHash["HudGreatAirLabel"] as UIComponent;
                    textComponent = uiComponentHash["HudGreatAirText"] as UIComponent;
                    labelSize = new Vector2(textComponent.rect.width * popScale, component.rect.height * popScale);
                    labelSize.x = labelSize.x + text.Length * digitTextSize.x * popScale;
                    texture = greatAirTexture;
                }
                else
                {
                    component = uiComponentHash["HudGoodAirLabel"] as UIComponent;
                    textComponent = uiComponentHash["HudGoodAirText"] as UIComponent;
                    labelSize = new Vector2(textComponent.rect.width * popScale, component.rect.height * popScale);
                    labelSize.x = labelSize.x + text.Length * digitTextSize.x * popScale;
                    texture = goodAirTexture;
                }
                // The label texture and the bonus digits are centred together on the label's x.
                // labelSize.x is the width of the word part of the texture plus the digits. The
                // texture is also moved left by the blank part before the word, which is the text
                // rect's x. Example at 960x640, scale 1, "+250": the width is 75 + 4·15 = 135. The
                // texture starts at 240 - 67.5 - 53 = 119.5, the word at 172.5, and the digits at
                // 247.5, ending at 307.5.
                GUI.DrawTexture(new Rect(component.rect.x - labelSize.x * 0.5f - textComponent.rect.x * popScale, component.rect.y - popRise, component.rect.width * popScale, component.rect.height * popScale), texture);
                DrawHudString(text, new Vector2(component.rect.x - labelSize.x * 0.5f + textComponent.rect.width * popScale, component.rect.y - popRise), digitSize * popScale, digitTextSize * popScale, fontTextureArray, HudStringJustificationEnum.Left, false, true);
            }
            // The other pop-ups use the same easing, but they have no digits. They are centred on
            // the label's x using only the scaled label width.
            if (!(ScoreKeeper.greatShotTimer <= 0))
            {
                popProgress = ((!(ScoreKeeper.greatShotTimer >= 1)) ? 1 : (2 - ScoreKeeper.greatShotTimer));
                popScale = (1 + 2 * popProgress - 1 * popProgress * popProgress) * 0.5f;
                popRise = (int)(digitSize.y * 2 * popProgress - 0.5f * (digitSize.y * 2) * popProgress * popProgress);
                component = uiComponentHash["HudGreatShotLabel"] as UIComponent;
                labelSize = new Vector2(component.rect.width * popScale, component.rect.height * popScale);
                texture = greatShotTexture;
                GUI.DrawTexture(new Rect(component.rect.x - labelSize.x * 0.5f, component.rect.y - popRise, component.rect.width * popScale, component.rect.height * popScale), texture);
            }
            if (!(ScoreKeeper.twinBonusTimer <= 0))
            {
                popProgress = ((!(ScoreKeeper.twinBonusTimer >= 1)) ? 1 : (2 - ScoreKeeper.twinBonusTimer));
                popScale = (1 + 2 * popProgress - 1 * popProgress * popProgress) * 0.5f;
                popRise = (int)(digitSize.y * 2 * popProgress - 0.5f * (digitSize.y * 2) * popProgress * popProgress);
                component = uiComponentHash["HudTwinBonusLabel"] as UIComponent;
                labelSize = new Vector2(component.rect.width * popScale, component.rect.height * popScale);
                texture = twinBonusTexture;
                GUI.DrawTexture(new Rect(component.rect.x - labelSize.x * 0.5f, component.rect.y - popRise, component.rect.width * popScale, component.rect.height * popScale), texture);
            }
            if (!(ScoreKeeper.ballBonusTimer <= 0))
            {
                popProgress = ((!(ScoreKeeper.ballBonusTimer >= 1)) ? 1 : (2 - ScoreKeeper.ballBonusTimer));
                popScale = (1 + 2 * popProgress - 1 * popProgress * popProgress) * 0.5f;
                popRise = (int)(digitSize.y * 2 * popProgress - 0.5f * (digitSize.y * 2) * popProgress * popProgress);
                component = uiComponentHash["HudBallBonusLabel"] as UIComponent;
                labelSize = new Vector2(component.rect.width * popScale, component.rect.height * popScale);
                // With 1 shot left the one-ball texture is used, and with 2 or more the two-ball
                // texture. With none left, texture keeps whatever an earlier block in this pass
                // assigned.
                if (ScoreKeeper.shotsRemaining > 0)
                {
                    texture = ((ScoreKeeper.shotsRemaining <= 1) ? ballBonus1Texture : ballBonus2Texture);
                }
                GUI.DrawTexture(new Rect(component.rect.x - labelSize.x * 0.5f, component.rect.y - popRise, component.rect.width * popScale, component.rect.height * popScale), texture);
            }
            // Floating scores are drawn last, so they appear on top of the panel and the pop-ups.
            DrawFloatingScores();
        }
        else if (switchValue == HudStateEnum.MultiplayerPlaying || switchValue == HudStateEnum.OnlineLocalPlayerPlaying)
        {
            textComponent = uiComponentHash["HudFontDigitText"] as UIComponent;
            digitTextSize = new Vector2(textComponent.rect.width, textComponent.rect.height);
            component = uiComponentHash["HudPlayer1ScoreLabel"] as UIComponent;
            GUI.DrawTexture(component.rect, ScoreKeeper.currentPlayerIndex != 0 ? player1UnlitTexture : player1LitTexture);
            component = uiComponentHash["HudPlayer2ScoreLabel"] as UIComponent;
            GUI.DrawTexture(component.rect, ScoreKeeper.currentPlayerIndex != 1 ? player2UnlitTexture : player2LitTexture);
            Player player = ScoreKeeper.playerScoreArray[0] as Player;
            Player player2 = ScoreKeeper.playerScoreArray[1] as Player;
            component = uiComponentHash["HudPlayer1ScoreLabel"] as UIComponent;
            GUI.DrawTexture(component.rect, ScoreKeeper.currentPlayerIndex != 0 ? player1UnlitTexture : player1LitTexture);
            scoreComponent = uiComponentHash["HudPlayer1Score"] as UIComponent;
            // For example, if player one has banked 3000 and the current shot totals 450, player
            // one's line shows 3450.
            if (ScoreKeeper.currentPlayerIndex == 0)
            {
                arrowComponent = uiComponentHash["HudPlayer1ScoreArrow"] as UIComponent;
                GUI.DrawTexture(arrowComponent.rect, player1ScoreArrowTexture);
                DrawHudString(string.Empty + (ScoreKeeper.shotTotal + player.totalScore), new Vector2(scoreComponent.rect.x, scoreComponent.rect.y), digitSize, digitTextSize, fontTextureArray, HudStringJustificationEnum.Right, false, true);
            }
            else
            {
                DrawHudString(string.Empty + player.totalScore, new Vector2(scoreComponent.rect.x, scoreComponent.rect.y), digitSize, digitTextSize, fontTextureArray, HudStringJustificationEnum.Right, false, true);

            }
            component = uiComponentHash["HudPlayer2ScoreLabel"] as UIComponent;
            scoreComponent = uiComponentHash["HudPlayer2Score"] as UIComponent;
            if (ScoreKeeper.currentPlayerIndex == 1)
            {
                arrowComponent = uiComponentHash["HudPlayer2ScoreArrow"] as UIComponent;
                GUI.DrawTexture(arrowComponent.rect, player2ScoreArrowTexture);
                DrawHudString(string.Empty + (ScoreKeeper.shotTotal + player2.totalScore), new Vector2(scoreComponent.rect.x, scoreComponent.rect.y), digitSize, digitTextSize, fontTextureArray, HudStringJustificationEnum.Right, false, true);
            }
            else
            {
                DrawHudString(string.Empty + player2.totalScore, new Vector2(scoreComponent.rect.x, scoreComponent.rect.y), digitSize, digitTextSize, fontTextureArray, HudStringJustificationEnum.Right, false, true);
            }
            if (!(ScoreKeeper.inAirBonusTimer <= 0))
            {
                if (!(ScoreKeeper.inAirBonusTimer <= oldInAirBonusTimer))
                {
                    this.PlayAudioClip(bigAirClip);
                }
                oldInAirBonusTimer = ScoreKeeper.inAirBonusTimer;
                popProgress = ((!(ScoreKeeper.inAirBonusTimer >= 1)) ? 1 : (2 - ScoreKeeper.inAirBonusTimer));
                popScale = (1 + 2 * popProgress - 1 * popProgress * popProgress) * 0.5f;
                popRise = (int)(digitSize.y * 2 * popProgress - 0.5f * (digitSize.y * 2) * popProgress * popProgress);
                text = "+" + ScoreKeeper.inAirBonus;
                if (ScoreKeeper.inAirBonus >= 425)
                {
                    component = uiComponentHash["HudPerfectAirLabel"] as UIComponent;
                    textComponent = uiComponentHash["HudPerfectAirText"] as UIComponent;
                    labelSize = new Vector2(textComponent.rect.width * popScale, component.rect.height * popScale);
                    labelSize.x = labelSize.x + text.Length * digitTextSize.x * popScale;
                    texture = perfectAirTexture;
                }
                else if (ScoreKeeper.inAirBonus == 325)
                {
                    component = uiComponentHash["HudGreatAirLabel"] as UIComponent;
                    textComponent = uiComponentHash["HudGreatAirText"] as UIComponent;
                    labelSize = new Vector2(textComponent.rect.width * popScale, component.rect.height * popScale);
                    labelSize.x = labelSize.x + text.Length * digitTextSize.x * popScale;
                    texture = greatAirTexture;
                }
                else
                {
                    component = uiComponentHash["HudGoodAirLabel"] as UIComponent;
                    textComponent = uiComponentHash["HudGoodAirText"] as UIComponent;
                    labelSize = new Vector2(textComponent.rect.width * popScale, component.rect.height * popScale);
                    labelSize.x = labelSize.x + text.Length * digitTextSize.x * popScale;
                    texture = goodAirTexture;
                }
                GUI.DrawTexture(new Rect(component.rect.x - labelSize.x * 0.5f - textComponent.rect.x * popScale, component.rect.y - popRise, component.rect.width * popScale, component.rect.height * popScale), texture);
                DrawHudString(text, new Vector2(component.rect.x - labelSize.x * 0.5f + textComponent.rect.width * popScale, component.rect.y - popRise), digitSize * popScale, digitTextSize * popScale, fontTextureArray, HudStringJustificationEnum.Left, false, true);
            }
            if (!(ScoreKeeper.greatShotTimer <= 0))
            {
                popProgress = ((!(ScoreKeeper.greatShotTimer >= 1)) ? 1 : (2 - ScoreKeeper.greatShotTimer));
                popScale = (1 + 2 * popProgress - 1 * popProgress * popProgress) * 0.5f;
                popRise = (int)(digitSize.y * 2 * popProgress - 0.5f * (digitSize.y * 2) * popProgress * popProgress);
                component = uiComponentHash["HudGreatShotLabel"] as UIComponent;
                labelSize = new Vector2(component.rect.width * popScale, component.rect.height * popScale);
                texture = greatShotTexture;
                GUI.DrawTexture(new Rect(component.rect.x - labelSize.x * 0.5f, component.rect.y - popRise, component.rect.width * popScale, component.rect.height * popScale), texture);
            }
            DrawFloatingScores();
        }
        else if (switchValue == HudStateEnum.MultiplayerHorsePlaying || switchValue == HudStateEnum.OnlineHorseLocalPlayerPlaying)
        {
            // Horse panel. It shows the current player's letters, the three ball icons without any
            // perfect-ball marking, the collision numbers, and the failed and great-shot pop-ups.
            textComponent = uiComponentHash["HudHorseFontDigitText"] as UIComponent;
            digitTextSize = new Vector2(textComponent.rect.width, textComponent.rect.height);
            component = uiComponentHash["HudHorseScoreLabel"] as UIComponent;
            GUI.DrawTexture(component.rect, ScoreKeeper.currentPlayerIndex != 0 ? player2LitTexture : player1LitTexture);
            scoreComponent = uiComponentHash["HudHorseScore"] as UIComponent;
            // Letters are right-justified at HudHorseScore with the horse advance. At 17 pixels,
            // "DUde" spans from 68 pixels left of the anchor up to the anchor. Drawing right to
            // left changes only the order in which glyphs are drawn, not where they land.
            DrawHudString(ScoreKeeper.currentPlayerIndex != 0 ? player2HorseLetters : player1HorseLetters, new Vector2(scoreComponent.rect.x, scoreComponent.rect.y), digitSize, digitTextSize, fontTextureArray, HudStringJustificationEnum.Right, true, true);
            for (ballIndex = 0; ballIndex < 3; ballIndex++)
            {
                component = uiComponentHash["HudBall" + (ballIndex + 1)] as UIComponent;
                if (ScoreKeeper.shotsRemaining > ballIndex)
                {
                    GUI.DrawTexture(component.rect, ballLitTexture);
                }
                else
                {
                    GUI.DrawTexture(component.rect, ballUnlitTexture);
                }
            }
            // Collision numbers are drawn after the ball icons and before the pop-ups, so the
            // pop-ups cover them.
            DrawHorseCollisions();
            if (!(ScoreKeeper.horseFailedTimer <= 0))
            {
                popProgress = ((!(ScoreKeeper.horseFailedTimer >= 1)) ? 1 : (2 - ScoreKeeper.horseFailedTimer));
                popScale = (1 + 2 * popProgress - 1 * popProgress * popProgress) * 0.5f;
                popRise = (int)(digitSize.y * 2 * popProgress - 0.5f * (digitSize.y * 2) * popProgress * popProgress);
                component = uiComponentHash["HudHorseFailedLabel"] as UIComponent;
                labelSize = new Vector2(component.rect.width * popScale, component.rect.height * popScale);
                GUI.DrawTexture(new Rect(component.rect.x - labelSize.x * 0.5f, component.rect.y - popRise, component.rect.width * popScale, component.rect.height * popScale), horseFailedTexture);
            }
            if (!(ScoreKeeper.greatShotTimer <= 0))
            {
                popProgress = ((!(ScoreKeeper.greatShotTimer >= 1)) ? 1 : (2 - ScoreKeeper.greatShotTimer));
                popScale = (1 + 2 * popProgress - 1 * popProgress * popProgress) * 0.5f;
                popRise = (int)(digitSize.y * 2 * popProgress - 0.5f * (digitSize.y * 2) * popProgress * popProgress);
                component = uiComponentHash["HudGreatShotLabel"] as UIComponent;
                labelSize = new Vector2(component.rect.width * popScale, component.rect.height * popScale);
                texture = greatShotTexture;
                GUI.DrawTexture(new Rect(component.rect.x - labelSize.x * 0.5f, component.rect.y - popRise, component.rect.width * popScale, component.rect.height * popScale), texture);
            }
        }
        // Test mode only. Retry saves the aiming arrow into the current player before the score
        // and ball are reset, so that RestorePlayerTrajectoryArrow can bring it back.
        if (ScoreKeeper.gameMode == GameModeEnum.Test)
        {
            if (GUI.Button(new Rect(Screen.width - 110, 70, 100, 20), "Retry"))
            {
                this.StorePlayerTrajectoryArrow();
                Debug.Log("TEST RETRY!");
                ScoreKeeper.ResetScore();
                this.ResetShot();
                this.SetHudState(HudStateEnum.TestPlaying);
            }
            if (GUI.Button(new Rect(Screen.width - 110, 150, 100, 20), "Cheat"))
            {
                Debug.Log("TEST CHEAT");
                this.Cheat();
            }
            // While madeBasket stays true, every OnGUI pass hides the ball, calls
            // ScoreKeeper.OnShotEnded, and shows the results window. The window's rect centres a
            // 300-wide box: at 960x640 it starts at 330, 170.
            if (ScoreKeeper.madeBasket)
            {
                VeldaTro.basketball.active = false;
                ScoreKeeper.OnShotEnded();
                GUI.Window(0, new Rect(Screen.width / 2 - 150, Screen.height / 2 - 150, 300, 220), id => DoTestResultsWindow(), string.Empty);
            }
        }
    }


    /// <summary>
    /// Ends the current shot as if the ball had scored. It acts only while a shot has both started
    /// and is in progress, but shotInProgress is cleared in every case.
    /// </summary>
    public virtual void Cheat()
    {
        if (ScoreKeeper.shotStarted && ScoreKeeper.shotInProgress)
        {
            ScoreKeeper.cheated = true;
            VeldaTro.basketball.active = false;
            ScoreKeeper.madeBasket = true;
            GameModeEnum switchValue = ScoreKeeper.gameMode;
            switch (switchValue)
            {
                case GameModeEnum.Test:
                    ScoreKeeper.score += 1000;
                    // The shot total is the raw score times the multiplier, cut to an integer. For
                    // example, a score of 250 becomes 1250, and with a multiplier of 1.5 the total
                    // is 1875.
                    ScoreKeeper.shotTotal = (int)(ScoreKeeper.score * ScoreKeeper.multiplier);
                    ScoreKeeper.TotalScore();
                    VeldaTro.basketball.active = false;
                    ScoreKeeper.instantReplayAvailable = true;
                    break;
                case GameModeEnum.SinglePlayer:
                case GameModeEnum.Multiplayer:
                case GameModeEnum.OnlineMultiplayer:
                    ScoreKeeper.score += 1000;
                    ScoreKeeper.shotTotal = (int)(ScoreKeeper.score * ScoreKeeper.multiplier);
                    ScoreKeeper.TotalScore();
                    ScoreKeeper.instantReplayAvailable = true;
                    break;
                case GameModeEnum.MultiplayerHorse:
                case GameModeEnum.OnlineHorse:
                    ScoreKeeper.instantReplayAvailable = true;
                    // In the horse modes the basket only counts when the shot has reached as many
                    // collision steps as horseCollisionArray holds. Otherwise madeBasket is set
                    // back to false.
                    if (ScoreKeeper.horseCurrentCollisionStep != ScoreKeeper.horseCollisionArray.length)
                    {
                        ScoreKeeper.madeBasket = false;
                    }
                    if (ScoreKeeper.madeBasket)
                    {
                        ScoreKeeper.instantReplayAvailable = true;
                    }
                    break;
            }
        }
        ScoreKeeper.shotInProgress = false;
    }


    /// <summary>
    /// Runs inside the GUI.Window started in OnGUI. Its coordinates are relative to that window.
    /// The Retry button here restarts the temporary level, which the top-right Retry does not do.
    /// </summary>
    public virtual void DoTestResultsWindow()
    {
        GUI.Label(new Rect(100, 10, 100, 20), "Results");
        GUI.Label(new Rect(20, 30, 100, 20), "Score:" + ScoreKeeper.score);
        GUI.Label(new Rect(20, 50, 100, 20), "x:" + ScoreKeeper.multiplier);
        GUI.Label(new Rect(20, 70, 100, 20), "Total:" + ScoreKeeper.shotTotal);
        if (GUI.Button(new Rect(10, 120, 100, 20), "Retry"))
        {
            ScoreKeeper.ResetScore();
            BLEEDLevelSaveLoad.RestartTempLevel();
        }
    }


    /// <summary>
    /// Puts the ball back into a ready state. It clears the score, reactivates the ball, and sends
    /// it messages to stop its timers and to reset its simulation at step 0. The breadcrumb
    /// interval is zeroed, so the next shot's first crumb waits a full interval.
    /// </summary>
    public virtual void ResetShot()
    {
        ScoreKeeper.ResetScore();
        VeldaTro.basketball.active = true;
        VeldaTro.basketball.SendMessage("StopShotTimer");
        VeldaTro.basketball.SendMessage("StopInAirTimer");
        VeldaTro.basketball.SendMessage("StopIdleTimer");
        VeldaTro.basketball.SendMessage("ResetSimulation", (object)0);
        breadcrumbIntervalTimer = 0;
        // GameObject.Find returns null when no active object has that name. The implicit bool
        // check then skips the second reset.
        GameObject globalScripts = GameObject.Find("GlobalScripts");
        if (globalScripts)
        {
            globalScripts.SendMessage("ResetSimulation", (object)0);
        }
    }


    /// <summary>
    /// These entries own no scene objects, so emptying the list is enough.
    /// </summary>
    public virtual void ClearFloatingScoreGuiArray()
    {
        floatingScoreGuiArray.Clear();
    }


    public virtual void ClearHorseCollisionGuiArray()
    {
        horseCollisionGuiArray.Clear();
    }


    /// <summary>
    /// Each quad is destroyed before the list is cleared. Clearing alone would leave the quads in
    /// the scene. Unity carries out Destroy at the end of the frame.
    /// </summary>
    public virtual void ClearHorseBreadcrumbGuiArray()
    {
        int num = default(int);
        for (num = 0; num < horseBreadcrumbGuiArray.length; num++)
        {
            HorseBreadcrumbGui horseBreadcrumbGui = horseBreadcrumbGuiArray[num] as HorseBreadcrumbGui;
            UnityEngine.Object.Destroy(horseBreadcrumbGui.quad);
        }
        horseBreadcrumbGuiArray.Clear();
    }


    public virtual void ClearSimulatedTrajectoryGuiArray()
    {
        int num = default(int);
        for (num = 0; num < simulatedTrajectoryGuiArray.length; num++)
        {
            SimulatedTrajectoryGui simulatedTrajectoryGui = simulatedTrajectoryGuiArray[num] as SimulatedTrajectoryGui;
            UnityEngine.Object.Destroy(simulatedTrajectoryGui.quad);
        }
        simulatedTrajectoryGuiArray.Clear();
    }


    /// <summary>
    /// Stores the new state and sets input for it. Input is turned off in the start, results and
    /// replay states. The playing states and any state not listed turn it on.
    /// </summary>
    public virtual void SetHudState(HudStateEnum state)
    {
        hudState = state;
        Debug.Log("Switching Hud state to " + state);
        HudStateEnum switchValue = state;
        switch (switchValue)
        {
            case HudStateEnum.TestPlaying:
            case HudStateEnum.MultiplayerPlaying:
            case HudStateEnum.MultiplayerHorsePlaying:
                ScoreKeeper.SetInputEnabled(true);
                return;
            case HudStateEnum.TestResults:
            case HudStateEnum.SinglePlayerStart:
            case HudStateEnum.MultiplayerStart:
            case HudStateEnum.MultiplayerHorseStart:
            case HudStateEnum.InstantReplay:
            case HudStateEnum.OnlineHorseLocalPlayerStart:
            case HudStateEnum.OnlineLocalPlayerStart:
                ScoreKeeper.SetInputEnabled(false);
                return;
        }
        ScoreKeeper.SetInputEnabled(true);
    }


    /// <summary>
    /// Copies the local scale, rotation and position of the arrow head and shaft into the current
    /// Player. The arrow is marked to destroy itself when disabled, and an already disabled arrow
    /// has OnDestroy called on it directly.
    /// </summary>
    public virtual void StorePlayerTrajectoryArrow()
    {
        Player player = ScoreKeeper.playerScoreArray[ScoreKeeper.currentPlayerIndex] as Player;
        VisualTrajectoryArrow visualTrajectoryArrow = VeldaTro.basketball.GetComponent("VisualTrajectoryArrow") as VisualTrajectoryArrow;
        if (visualTrajectoryArrow && visualTrajectoryArrow.GetArrowHeadTransform())
        {
            player.prevArrowHeadScale = visualTrajectoryArrow.GetArrowHeadTransform().localScale;
            player.prevArrowHeadRotation = visualTrajectoryArrow.GetArrowHeadTransform().localRotation;
            player.prevArrowHeadPosition = visualTrajectoryArrow.GetArrowHeadTransform().localPosition;
            player.prevArrowShaftScale = visualTrajectoryArrow.GetArrowShaftTransform().localScale;
            player.prevArrowShaftRotation = visualTrajectoryArrow.GetArrowShaftTransform().localRotation;
            player.prevArrowShaftPosition = visualTrajectoryArrow.GetArrowShaftTransform().localPosition;
            visualTrajectoryArrow.destroyOnDisable = true;
            if (!visualTrajectoryArrow.enabled)
            {
                visualTrajectoryArrow.OnDestroy();
            }
        }
    }


    /// <summary>
    /// Writes the values saved by StorePlayerTrajectoryArrow onto the arrow's previous-launch head
    /// and shaft. It then marks the previous launch as shown and resets the arrow's simulation.
    /// </summary>
    public virtual void RestorePlayerTrajectoryArrow()
    {
        Player player = ScoreKeeper.playerScoreArray[ScoreKeeper.currentPlayerIndex] as Player;
        if (VeldaTro.basketball == null)
        {
            Debug.Log("basketball is null");
        }
        // Any exception leaves waitingToRestoreArrow true, so Update tries again on the next
        // frame. The flag is cleared only after all six transforms have been written.
        try
        {
            VisualTrajectoryArrow visualTrajectoryArrow = VeldaTro.basketball.GetComponent("VisualTrajectoryArrow") as VisualTrajectoryArrow;
            visualTrajectoryArrow.GetPrevArrowHeadTransform().localScale = player.prevArrowHeadScale;
            visualTrajectoryArrow.GetPrevArrowHeadTransform().localRotation = player.prevArrowHeadRotation;
            visualTrajectoryArrow.GetPrevArrowHeadTransform().localPosition = player.prevArrowHeadPosition;
            visualTrajectoryArrow.GetPrevArrowShaftTransform().localScale = player.prevArrowShaftScale;
            visualTrajectoryArrow.GetPrevArrowShaftTransform().localRotation = player.prevArrowShaftRotation;
            visualTrajectoryArrow.GetPrevArrowShaftTransform().localPosition = player.prevArrowShaftPosition;
            waitingToRestoreArrow = false;
            visualTrajectoryArrow.SetPrevLaunch(true);
            visualTrajectoryArrow.ResetSimulation(0);
        }
        catch (Exception)
        {
        }
    }


    /// <summary>
    /// Draws one glyph per character and returns the string's width: its length times the advance,
    /// cut to an integer. Justification picks what screenPos marks: Left puts the string's left
    /// edge there, Right its right edge, and Centered its middle. With clamp set, one offset for
    /// the whole string pushes it back inside the screen.
    /// </summary>
    public static int DrawHudString(string hudString, Vector2 screenPos, Vector2 digitSize, Vector2 digitTextSize, Texture[] textureArray, HudStringJustificationEnum justification, bool drawRightToLeft, bool clamp)
    {
        int width = (int)(hudString.Length * digitTextSize.x);
        int glyphOffsetX = 0;
        int clampOffsetX = 0;
        int clampOffsetY = 0;
        if (clamp)
        {
            // Vertical clamp. A top above 0 is pushed down to 0, and a bottom past the screen is
            // pulled up. For example, y 630 with a 22-pixel height on a 640 screen gives 652, so
            // the offset is -12.
            clampOffsetY = (int)((!(screenPos.y >= 0)) ? (-screenPos.y) : ((screenPos.y + digitTextSize.y <= Screen.height) ? 0 : (Screen.height - (screenPos.y + digitTextSize.y))));
            switch (justification)
            {
                case HudStringJustificationEnum.Left:
                    {
                        // For example, a left-justified string starting at x = -10 is moved right
                        // by 10. A 60-wide string at x = 440 on a 480 screen is moved left by 20.
                        clampOffsetX = (int)((!(screenPos.x >= 0)) ? (-screenPos.x) : ((screenPos.x + width <= Screen.width) ? 0 : (Screen.width - (screenPos.x + width))));
                        break;
                    }
                case HudStringJustificationEnum.Right:
                    {
                        // A right-justified string spans x - width to x. So the left check uses x
                        // - width and the right check uses x itself.
                        clampOffsetX = (int)((!(screenPos.x - width >= 0)) ? (-(screenPos.x - width)) : ((screenPos.x <= Screen.width) ? 0 : (Screen.width - screenPos.x)));
                        break;
                    }
                // The clamp halves the width with integer division. For example, a width of 45 at
                // x = 10 gives 10 - 22 = -12, so the string moves right by 12.
                case HudStringJustificationEnum.Centered:
                    {
                        clampOffsetX = (int)((!(screenPos.x - width / 2 >= 0)) ? (-(screenPos.x - width / 2)) : ((screenPos.x + width / 2 <= Screen.width) ? 0 : (Screen.width - (screenPos.x + width / 2))));
                        break;
                    }
            }
        }
        for (int i = 0; i < hudString.Length; i++)
        {
            // When drawing right to left, drawIndex runs from the last character to the first.
            // Each glyph's offset depends only on drawIndex, so the result looks the same apart
            // from how overlapping glyphs are layered.
            int drawIndex = (!drawRightToLeft) ? i : (hudString.Length - 1 - i);
            int textureIndex = 0;
            glyphOffsetX = 0;
            switch (justification)
            {
                case HudStringJustificationEnum.Left:
                    {
                        glyphOffsetX = (int)(drawIndex * digitTextSize.x);
                        break;
                    }
                case HudStringJustificationEnum.Right:
                    {
                        // For example, "1250" with a 15-pixel advance at x = 471 has a width of
                        // 60. Its glyphs start at 411, 426, 441 and 456.
                        glyphOffsetX = (int)(-(hudString.Length - drawIndex) * digitTextSize.x);
                        break;
                    }
                case HudStringJustificationEnum.Centered:
                    {
                        glyphOffsetX = (int)(-width * 0.5f + drawIndex * digitTextSize.x);
                        break;
                    }
            }
            // The character's position in charToTextureIndexMap picks its texture. The rect's size
            // is digitSize, not the advance, so wider glyphs run into the next character's space.
            textureIndex = charToTextureIndexMap.IndexOf(hudString[drawIndex]);
            GUI.DrawTexture(new Rect(screenPos.x + glyphOffsetX + clampOffsetX, screenPos.y + clampOffsetY, digitSize.x, digitSize.y), textureArray[textureIndex]);
        }
        return width;
    }


    /// <summary>
    /// Draws each live floating score centred at its screen point, with digits half the normal
    /// size. The label grows and rises as its one-second timer runs down. The second glyph set is
    /// used while the multiplier is above 1.
    /// </summary>
    public virtual void DrawFloatingScores()
    {
        int num = default(int);
        UIComponent digitComponent = uiComponentHash["HudFontDigit"] as UIComponent;
        UIComponent digitTextComponent = uiComponentHash["HudFontDigitText"] as UIComponent;
        for (num = 0; num < floatingScoreGuiArray.length; num++)
        {
            // The GUI list can be longer than the score list during a pass. This check keeps
            // drawing to pairs that still have their score.
            if (num < ScoreKeeper.floatingScoreArray.length)
            {
                FloatingScoreGui floatingScoreGui = floatingScoreGuiArray[num] as FloatingScoreGui;
                // Progress runs from 0 to 1 as the timer runs down, and scale = 1 + 2p - p². The
                // rise is a quarter of the screen height times (p - p²/2). For example, at p = 0.5
                // on a 640-high screen the scale is 1.75 and the rise is 80 - 20 = 60 pixels. At p
                // = 1 the values are 2 and 80.
                float progress = 1 - floatingScoreGui.timer;
                float scale = 1 + 2 * progress - 1 * progress * progress;
                int rise = (int)(Screen.height * 0.25f * progress - 0.5f * (Screen.height * 0.25f) * progress * progress);
                Vector2 digitSize = new Vector2(digitComponent.rect.width * 0.5f, digitComponent.rect.height * 0.5f);
                // Both parts of digitTextSize come from the width. Its y value only feeds the vertical
                // clamp.
                Vector2 digitTextSize = new Vector2(digitTextComponent.rect.width * 0.5f, digitTextComponent.rect.width * 0.5f);
                if (!(ScoreKeeper.multiplier <= 1))
                {
                    DrawHudString(floatingScoreGui.text, new Vector2(floatingScoreGui.screenPos.x, floatingScoreGui.screenPos.y - rise), digitSize * scale, digitTextSize * scale, fontTextureArray2, HudStringJustificationEnum.Centered, false, true);
                }
                else
                {
                    DrawHudString(floatingScoreGui.text, new Vector2(floatingScoreGui.screenPos.x, floatingScoreGui.screenPos.y - rise), digitSize * scale, digitTextSize * scale, fontTextureArray, HudStringJustificationEnum.Centered, false, true);
                }
            }
        }
    }


    /// <summary>
    /// Draws each horse collision label at its stored screen position, centred, with half-size
    /// digits. Clamp is off, so these labels can sit partly off screen.
    /// </summary>
    public virtual void DrawHorseCollisions()
    {
        int num = default(int);
        UIComponent digitComponent = uiComponentHash["HudFontDigit"] as UIComponent;
        UIComponent digitTextComponent = uiComponentHash["HudFontDigitText"] as UIComponent;
        for (num = 0; num < horseCollisionGuiArray.length; num++)
        {
            HorseCollisionGui horseCollisionGui = horseCollisionGuiArray[num] as HorseCollisionGui;
            Vector2 digitSize = new Vector2(digitComponent.rect.width * 0.5f, digitComponent.rect.height * 0.5f);
            Vector2 digitTextSize = new Vector2(digitTextComponent.rect.width * 0.5f, digitTextComponent.rect.width * 0.5f);
            DrawHudString(horseCollisionGui.text, horseCollisionGui.screenPos, digitSize, digitTextSize, fontTextureArray, HudStringJustificationEnum.Centered, false, false);
        }
    }


    /// <summary>
    /// The first numLetters letters are upper case and the rest lower case. For example, 2 gives
    /// "DUde", 0 gives "dude", and 4 or more gives "DUDE". Every letter used is in
    /// charToTextureIndexMap.
    /// </summary>
    public virtual string FormatHorseLetters(int numLetters)
    {
        string text = string.Empty;
        string text2 = "dude";
        string text3 = "DUDE";
        for (int i = 0; i < 4; i++)
        {
            if (i < numLetters)
            {
                text = text + text3[i];
            }
            else
            {
                text = text + text2[i];
            }
        }
        return text;
    }


    /// <summary>
    /// Fills uiComponentHash with named rects for one layout. Hashtable.Add throws on a key that is
    /// already present, so this runs once per HUD instance. A resolution not handled here leaves
    /// the table empty.
    /// </summary>
    private void CreateUIComponents(ResolutionsEnum resolution)
    {
        Debug.Log("Resolution=" + resolution);
        screenSize = new Vector2(Screen.width, Screen.height);
        switch (resolution)
        {
            // 480x320 and 960x640 share one layout. Labels at x = 240 are centre points for the
            // pop-ups. Rects with width 0 serve only as anchors for right-justified or centred
            // strings.
            case ResolutionsEnum.e480x320:
            case ResolutionsEnum.e960x640:
                uiComponentHash.Add("HudScoreLabel", new UIComponent(new Rect(330, 5, 64, 32)));
                uiComponentHash.Add("HudScore", new UIComponent(new Rect(471, 5, 64, 32)));
                uiComponentHash.Add("HudBall1", new UIComponent(new Rect(452, 28, 32, 32)));
                uiComponentHash.Add("HudBall2", new UIComponent(new Rect(429, 28, 32, 32)));
                uiComponentHash.Add("HudBall3", new UIComponent(new Rect(405, 28, 32, 32)));
                uiComponentHash.Add("HudMultiplier", new UIComponent(new Rect(474, 54, 0, 32)));
                uiComponentHash.Add("HudFontDigit", new UIComponent(new Rect(0, 0, 18, 22)));
                uiComponentHash.Add("HudFontDigitText", new UIComponent(new Rect(0, 0, 15, 22)));
                uiComponentHash.Add("HudGoodAirLabel", new UIComponent(new Rect(240, 90, 128, 32)));
                uiComponentHash.Add("HudGoodAirText", new UIComponent(new Rect(53, 0, 75, 32)));
                uiComponentHash.Add("HudGreatAirLabel", new UIComponent(new Rect(240, 90, 128, 32)));
                uiComponentHash.Add("HudGreatAirText", new UIComponent(new Rect(48, 0, 80, 32)));
                uiComponentHash.Add("HudPerfectAirLabel", new UIComponent(new Rect(240, 90, 256, 32)));
                uiComponentHash.Add("HudPerfectAirText", new UIComponent(new Rect(169, 0, 87, 32)));
                uiComponentHash.Add("HudHorseScoreLabel", new UIComponent(new Rect(299, 5, 128, 32)));
                uiComponentHash.Add("HudHorseScore", new UIComponent(new Rect(470, 5, 0, 32)));
                uiComponentHash.Add("HudHorseScoreArrow", new UIComponent(new Rect(279, 5, 32, 32)));
                uiComponentHash.Add("HudHorseFontDigitText", new UIComponent(new Rect(0, 0, 17, 32)));
                uiComponentHash.Add("HudPlayer1ScoreLabel", new UIComponent(new Rect(300, 5, 128, 32)));
                uiComponentHash.Add("HudPlayer2ScoreLabel", new UIComponent(new Rect(300, 29, 128, 32)));
                uiComponentHash.Add("HudPlayer1Score", new UIComponent(new Rect(470, 5, 0, 32)));
                uiComponentHash.Add("HudPlayer2Score", new UIComponent(new Rect(470, 29, 0, 32)));
                uiComponentHash.Add("HudPlayer1ScoreArrow", new UIComponent(new Rect(279, 5, 32, 32)));
                uiComponentHash.Add("HudPlayer2ScoreArrow", new UIComponent(new Rect(279, 29, 32, 32)));
                uiComponentHash.Add("HudGreatShotLabel", new UIComponent(new Rect(240, 130, 128, 32)));
                uiComponentHash.Add("HudTwinBonusLabel", new UIComponent(new Rect(240, 130, 256, 32)));
                uiComponentHash.Add("HudHorseFailedLabel", new UIComponent(new Rect(240, 90, 256, 32)));
                uiComponentHash.Add("HudOnlineTimer", new UIComponent(new Rect(120, 12, 0, 64)));
                uiComponentHash.Add("HudOffScreenArrow", new UIComponent(new Rect(0, 0, 32, 32)));
                uiComponentHash.Add("HudBallBonusLabel", new UIComponent(new Rect(240, 130, 512, 32)));
                break;
            // The 1024x768 layout uses its own coordinates and roughly doubled sizes, such as 36
            // by 45 digits with a 30-pixel advance.
            case ResolutionsEnum.e1024x768:
                uiComponentHash.Add("HudScoreLabel", new UIComponent(new Rect(734, 17, 128, 64)));
                uiComponentHash.Add("HudScore", new UIComponent(new Rect(1000, 18, 0, 64)));
                uiComponentHash.Add("HudBall1", new UIComponent(new Rect(964, 65, 65, 64)));
                uiComponentHash.Add("HudBall2", new UIComponent(new Rect(918, 65, 65, 64)));
                uiComponentHash.Add("HudBall3", new UIComponent(new Rect(871, 64, 65, 64)));
                uiComponentHash.Add("HudFontDigit", new UIComponent(new Rect(0, 0, 36, 45)));
                uiComponentHash.Add("HudFontDigitText", new UIComponent(new Rect(0, 0, 30, 45)));
                uiComponentHash.Add("HudMultiplier", new UIComponent(new Rect(1000, 113, 0, 64)));
                uiComponentHash.Add("HudGoodAirLabel", new UIComponent(new Rect(480, 180, 256, 64)));
                uiComponentHash.Add("HudGoodAirText", new UIComponent(new Rect(62, 0, 194, 64)));
                uiComponentHash.Add("HudGreatAirLabel", new UIComponent(new Rect(480, 180, 256, 64)));
                uiComponentHash.Add("HudGreatAirText", new UIComponent(new Rect(50, 0, 206, 64)));
                uiComponentHash.Add("HudPerfectAirLabel", new UIComponent(new Rect(480, 180, 512, 64)));
                uiComponentHash.Add("HudPerfectAirText", new UIComponent(new Rect(262, 0, 250, 64)));
                uiComponentHash.Add("HudHorseScoreLabel", new UIComponent(new Rect(658, 17, 256, 64)));
                uiComponentHash.Add("HudHorseScore", new UIComponent(new Rect(1002, 18, 0, 64)));
                uiComponentHash.Add("HudPlayer1ScoreLabel", new UIComponent(new Rect(658, 17, 256, 64)));
                uiComponentHash.Add("HudPlayer2ScoreLabel", new UIComponent(new Rect(658, 64, 256, 64)));
                uiComponentHash.Add("HudPlayer1Score", new UIComponent(new Rect(1000, 18, 0, 64)));
                uiComponentHash.Add("HudPlayer2Score", new UIComponent(new Rect(1000, 65, 0, 64)));
                uiComponentHash.Add("HudPlayer1ScoreArrow", new UIComponent(new Rect(615, 17, 64, 64)));
                uiComponentHash.Add("HudPlayer2ScoreArrow", new UIComponent(new Rect(615, 64, 64, 64)));
                uiComponentHash.Add("HudHorseFontDigitText", new UIComponent(new Rect(0, 0, 34, 64)));
                uiComponentHash.Add("HudGreatShotLabel", new UIComponent(new Rect(512, 280, 256, 64)));
                uiComponentHash.Add("HudTwinBonusLabel", new UIComponent(new Rect(512, 280, 512, 64)));
                uiComponentHash.Add("HudHorseFailedLabel", new UIComponent(new Rect(512, 180, 512, 64)));
                uiComponentHash.Add("HudOnlineTimer", new UIComponent(new Rect(256, 12, 0, 64)));
                uiComponentHash.Add("HudOffScreenArrow", new UIComponent(new Rect(0, 0, 64, 64)));
                uiComponentHash.Add("HudBallBonusLabel", new UIComponent(new Rect(512, 280, 1024, 64)));
                break;
        }
    }


    /// <summary>
    /// Swaps the single AudioSource's clip and starts it from the beginning, which stops any clip
    /// that source was already playing.
    /// </summary>
    public virtual void PlayAudioClip(AudioClip clip)
    {
        audioSource.clip = clip;
        audioSource.Play();
    }
}
