using System.Collections;
using UnityEngine;
using Array = UnityScript.Lang.Array;

/// <summary>
/// FrontEnd's fields, its start-up (Awake, Start), the Back/Menu key reads and the screen layout.
/// The public fields are the ones a prefab sets (art, styles, sounds, the game prefab); the rest is
/// the state the other FrontEnd parts keep.
/// </summary>
public partial class FrontEnd : MonoBehaviour
{
	// Set by the prefab.
	public GameObject veldaTroPrefab;
	public MusicPlayer musicPlayer;
	public AudioClip buttonPressClip;
	public AudioClip swipeClip;
	public AudioClip[] randomSuccessClips;
	public AudioClip[] randomFailClips;
	// Base delay in seconds between a made basket and the results screen.
	public int shotOverDelayTime = 1;
	// Seconds the main menu's online popup takes to slide fully open.
	public float onlinePopupTime = 0.5f;

	public GUIStyle transparentGUIStyle = new GUIStyle();
	public GUIStyle toolbarWindowGUIStyle = new GUIStyle();
	public GUIStyle splashScreen2GUIStyle = new GUIStyle();
	public GUIStyle textGUIStyle = new GUIStyle();
	public GUIStyle textGUIStyleSmall = new GUIStyle();
	public GUIStyle headerTextGUIStyle = new GUIStyle();
	public GUIStyle headerTextGUIStyleSmall = new GUIStyle();
	public GUIStyle tickerTextGUIStyle = new GUIStyle();
	public GUIStyle tickerTextGUIStyleSmall = new GUIStyle();
	public GUIStyle numberOfPlayersLabelGUIStyle = new GUIStyle();
	public GUIStyle gameTypeLabelGUIStyle = new GUIStyle();
	public GUIStyle gameModeLabelGUIStyle = new GUIStyle();
	public GUIStyle chooseWorldLabelGUIStyle = new GUIStyle();
	public GUIStyle chooseLevelLabelGUIStyle = new GUIStyle();
	public GUIStyle ballAndPlayerLabelGUIStyle = new GUIStyle();
	public GUIStyle resultsLabelGUIStyle = new GUIStyle();

	// Glyphs in Hud's character order "0123456789+x.DUEdue*$/".
	public Texture[] fontTextureArray = new Texture[22];
	// One per world; SetFrontEndState loads them on entering WorldSelect.
	public Texture[] worldButtonTextureArray = new Texture[7];
	public Texture[] lockedWorldButtonTextureArray = new Texture[7];
	// One per character and per ball of the game data.
	public Texture[] charButtonTextureArray = new Texture[7];
	public Texture[] charButtonLockedTextureArray = new Texture[7];
	public Texture[] ballButtonTextureArray = new Texture[8];
	public Texture[] ballButtonLockedTextureArray = new Texture[8];
	// Panda, Tyreke, level unlock, editor: the store's four items.
	public Texture[] storeDescriptionTextureArray = new Texture[4];
	// Pages load on demand from "Tutorial/DP_ui_tut_screen_0<n>", n one digit.
	public Texture[] helpScreenTextureArray = new Texture[9];
	// The six character help pages named in OnGUI.
	public Texture[] characterAndBallHelpScreenTextureArray = new Texture[6];

	public Texture frontEndBackgroundTexture;
	public Texture frontEndStartButtonTexture;
	public Texture singlePlayerButtonTexture;
	public Texture twoPlayerButtonTexture;
	public Texture twoPlayerButtonLockedTexture;
	public Texture purchaseFullVersionButtonTexture;
	public Texture multiplayerHandOffButtonTexture;
	public Texture multiplayerOnlineButtonTexture;
	public Texture multiplayerBattleButtonTexture;
	public Texture multiplayerHorseButtonTexture;
	public Texture realRewardsButtonTexture;
	public Texture toolbarTexture;
	public Texture achievementsButtonTexture;
	public Texture infoButtonTexture;
	public Texture storeButtonTexture;
	public Texture leaderboardsButtonTexture;
	public Texture muteOffButtonTexture;
	public Texture muteOnButtonTexture;
	public Texture helpButtonTexture;
	public Texture backButtonTexture;
	public Texture continueButtonTexture;
	public Texture endTurnButtonTexture;
	public Texture levelsButtonTexture;
	public Texture levelEditButtonTexture;
	public Texture charBallButtonTexture;
	public Texture replayButtonTexture;
	public Texture restartButtonTexture;
	public Texture retryButtonTexture;
	public Texture pauseButtonTexture;
	public Texture replayActiveTexture;
	public Texture currentPageSelectedTexture;
	public Texture currentPageUnselectedTexture;
	public Texture onlinePopupBackgroundTexture;
	public Texture onlinePopupButtonUpTexture;
	public Texture onlinePopupButtonDownTexture;
	public Texture facebookButtonTexture;
	public Texture twitterButtonTexture;
	public Texture youTubeButtonTexture;
	public Texture backgroundPanelTexture;
	public Texture creditsHeaderTexture;
	public Texture achievementHeaderTexture;
	public Texture customShotHeaderTexture;
	public Texture lockedLevelTexture;
	public Texture levelButtonBackgroundTexture;
	public Texture levelButtonDPLogoTexture;
	public Texture levelButtonLitBallTexture;
	public Texture levelButtonUnlitBallTexture;
	public Texture ballAndCharacterSelectTexture;
	public Texture ballAndCharacterBackgroundTexture;
	public Texture ballAndCharacterGrayBackgroundTexture;
	public Texture storeHeaderTexture;
	public Texture storeLevelsTexture;
	public Texture storeLevelsLockedTexture;
	public Texture storeEditorTexture;
	public Texture storeEditorLockedTexture;
	public Texture storePurchaseButtonTexture;
	public Texture storeConfirmMessageTexture;
	public Texture storeYesButtonTexture;
	public Texture storeNoButtonTexture;
	public Texture storeFailedMessageTexture;
	public Texture storeSuccessfulMessageTexture;
	public Texture storeContinueButtonTexture;
	public Texture startScreenScoreTexture;
	public Texture startScreenOldHighScoreTexture;
	public Texture startScreenNewHighScoreTexture;
	public Texture startScreenLitStarTexture;
	public Texture startScreenUnlitStarTexture;
	public Texture startScreenBallTexture;
	public Texture startScreenGrayBallTexture;
	public Texture targetScoreTexture;
	public Texture nextTargetScoreTexture;
	public Texture goodLuckMessageTexture;
	public Texture tryAgainMessageTexture;
	public Texture congratsMessageTexture;
	public Texture greatShotMessageTexture;
	public Texture beatYourHighScoreMessageTexture;
	public Texture onToTheNextWorldTexture;
	public Texture shotsRemainingTexture;
	public Texture player1HeaderTexture;
	public Texture player2HeaderTexture;
	public Texture player1Texture;
	public Texture player2Texture;
	public Texture player1ShotTexture;
	public Texture player2ShotTexture;
	public Texture player1WinsTexture;
	public Texture player2WinsTexture;
	public Texture tieTexture;
	public Texture makeAnyShotTexture;
	public Texture copyPlayer1ShotTexture;
	public Texture copyPlayer2ShotTexture;
	public Texture onlineHeaderTexture;
	public Texture onlineConnectingMessageTexture;
	public Texture onlineYouArePlayer1Texture;
	public Texture onlineYouArePlayer2Texture;
	public Texture onlineWaitingForPlayer1Texture;
	public Texture onlineWaitingForPlayer2Texture;
	public Texture onlineBallInAirTexture;
	public Texture onlinePlayer1MadeShotTexture;
	public Texture onlinePlayer2MadeShotTexture;
	public Texture onlinePlayer1MissedShotTexture;
	public Texture onlinePlayer2MissedShotTexture;
	public Texture onlinePlayer1DisconnectedTexture;
	public Texture onlinePlayer2DisconnectedTexture;
	public Texture onlineQuitConfirmationTexture;
	public Texture loadingScreenIPadTexture;
	public Texture loadingScreenIPhoneTexture;
	public Texture adTexture2IPad;
	public Texture adTexture2IPhone;
	public Texture perfectBallAdTextureIPad;
	public Texture perfectBallAdTextureIPhone;
	public Texture perfectBallAdBorderTexture;
	public Texture perfectBallHeaderTexture;
	public Texture perfectBallScreenReceivedTexture;
	public Texture perfectBallScreenInstructionsTexture;
	public Texture perfectBallScreenBallTexture;
	public Texture perfectBallScreenCongratsTexture;
	public Texture perfectBallOutstandingTexture;
	public Texture perfectBallLogInTexture;
	public Texture perfectBallLoginButtonTexture;
	public Texture perfectBallCancelButtonTexture;
	public Texture perfectBallNiceTryTexture;
	public Texture perfectBallBetterLuckTexture;
	public Texture sellScreenEndGameText;

	// Named layout rects for the current resolution; InGameEditorUI reads them too.
	public Hashtable uiComponentHash = new Hashtable();

	private bool started;
	private Vector2 screenSize;
	private AudioSource audioSource;
	private Hud hud;
	private GameObject titleStartScreen;
	private GameObject inGameEditorUIInstance;
	private bool m_bBackPressed;
	private bool m_bMenuPressed;

	private FrontEndStateEnum frontEndState = FrontEndStateEnum.Loading;
	private Array frontEndStateStack;
	private TextureSetEnum currentTextureSet = TextureSetEnum.None;
	private int gameMode;
	private int numberOfPlayers;
	private int world;
	private int level;
	private int levelPage;
	private LevelSelectModeEnum levelSelectMode;
	private LeaderboardViewEnum leaderboardView;
	private int characterType;
	private int ballType;
	private int characterTypePage;
	private int ballTypePage;
	private bool relaunchLevelNeeded;
	private bool firstAttemptSinceLoad;
	private int oldHighScore;
	private float oldAudioVolume = 1;
	private bool audioOffForWebView;
	private bool confirmingQuit;

	// Scroll strips of world, level, character and ball select.
	private int horizScrollOffset;
	private int desiredHorizScrollOffset;
	private int horizScrollOffsetLower;
	private int desiredHorizScrollOffsetLower;
	private bool horizScrolling;
	private bool lowerScrolling;
	private Vector2 horizScrollPosition;
	private int tapDownHorizScrollOffsetX;
	private float tapDownTime;

	private float splashScreenTimer;
	private float titleScreenStartButtonTimer;
	private bool titleScreenStartButtonEnabled;
	private float loadingScreenTimer;
	private float infoWindowTimer;
	private int tempTimer;
	private int currentHelpScreenIndex;
	private int currentTutorialScreenIndex;

	private float tickerWindowTimer;
	private int currentTickerNewsItemIndex;
	private int[] tickerTitlePixelWidthArray;
	private int[] tickerDescriptionPixelWidthArray;
	private bool onlinePopupShowing;
	private float onlinePopupTimer;

	private bool bIsShotOverDelay;
	private float shotOverDelayTimer;
	private float facebookCooldown;

	private Array appStoreObjectsArray;
	private asObjectToBuyDescription currentlySelectedAppstoreObj;
	private int selectedStoreItemIndex;
	private StoreStateEnum storeState;
	private bool canMakePayments;
	private Vector2 storeScrollViewVector;

	private AdData mainAd1;
	private AdData mainAd2;
	private AdData postWorldSelectAd;
	private PerfectBallStateEnum perfectBallState;

	private bool updatedGameCenterScores;
	private bool updatedGameCenterAchievements;
	private bool scorePostPending;
	private int scorePostWorld;
	private int scorePostLevel;
	private bool achievementPostPending;
	private int achievementPostIndex;
	private float fakeGameCenterTimer;

	// Online match.
	private int handShakeNumber;
	private float handShakeTimer;
	private bool localPlayerIsPlayer1;
	private bool remotePlayerConnected;
	private string remotePlayerId;
	private ShotStateEnum remotePlayerShotState;
	private ShotStateEnum oldShotState;


	public virtual void Awake()
	{
		VeldaTro.gFronEnd = this;
		// VCRManager and BLEEDLevelSaveLoad find the front end by this name; a copy made from
		// the prefab is named "FrontEnd(Clone)".
		gameObject.name = "FrontEnd";
		audioSource = GetComponent(typeof(AudioSource)) as AudioSource;
		frontEndStateStack = new Array();
		CreateUIComponents(VeldaTro.GetCurrentResolution());
	}


	/// <summary>
	/// Loads the game data and saved progress, then leaves Loading for the splash movie. OnGUI
	/// draws nothing until started is set.
	/// </summary>
	public virtual void Start()
	{
		int i;

		VeldaTro.LoadGameInfo();
		VeldaTro.LoadAchievementStatus();
		for (i = 0; i < VeldaTro.status.characterStatusArray.Length; i++)
		{
			VeldaTro.LoadCharacterMadeBasket(i);
		}
		PopulateFakeAppStoreData();
		LoadAdData();

		started = true;
		SetFrontEndState(FrontEndStateEnum.SplashScreen1);
	}


	/// <summary>
	/// True once per press of Back (Escape): OnGUI can run more than once a frame, and a press
	/// must act only once.
	/// </summary>
	public virtual bool IsBackDown()
	{
		bool pressed = m_bBackPressed;
		m_bBackPressed = false;
		return pressed;
	}


	/// <summary>
	/// True once per press of the Menu key, as IsBackDown.
	/// </summary>
	public virtual bool IsMenuDown()
	{
		bool pressed = m_bMenuPressed;
		m_bMenuPressed = false;
		return pressed;
	}


	/// <summary>
	/// Must run exactly once, before OnGUI: Hashtable.Add throws on a repeated key. Rects are laid
	/// out on a 480x320 screen and scaled to the real one, so every resolution gets the same
	/// arrangement. Toolbar buttons, the ticker line, the info lines, the score-metrics labels and
	/// the page indicator are relative to the window that draws them; the editor scrollbar items
	/// are in bottom-up screen pixels, as InGameEditorUI compares them with Input.mousePosition.
	/// </summary>
	private void CreateUIComponents(ResolutionsEnum resolution)
	{
		int i;
		int j;

		Debug.Log("Resolution=" + resolution);
		screenSize = new Vector2(Screen.width, Screen.height);

		AddUIComponent("FullScreenButton", 0, 0, 480, 320);
		AddUIComponent("FrontEndBackground", 0, 0, 480, 320);
		AddUIComponent("FontDigit", 0, 0, 18, 22);
		AddUIComponent("FontDigitText", 0, 0, 15, 22);
		AddUIComponent("HorseFontDigitText", 0, 0, 17, 32);

		// The toolbar is a strip along the bottom with eight 60-wide button slots; each screen
		// uses each slot for one button at most.
		AddUIComponent("ToolbarWindow", 0, 272, 480, 48);
		AddToolbarButton("ToolbarInfoButton", 0);
		AddToolbarButton("ToolbarBackButton", 0);
		AddToolbarButton("RetryButton", 0);
		AddToolbarButton("ToolbarEditQuitButton", 0);
		AddToolbarButton("ToolbarHelpButton", 1);
		AddToolbarButton("ToolbarBackToEditorButton", 1);
		AddToolbarButton("ToolbarStoreButton", 2);
		AddToolbarButton("ToolbarLevelsButton", 2);
		AddToolbarButton("ToolbarAchievementsButton", 3);
		AddToolbarButton("ToolbarCharacterAndBallSelectButton", 3);
		AddToolbarButton("ToolbarLeaderboardsButton", 4);
		AddToolbarButton("ToolbarReplayButton", 4);
		AddToolbarButton("ToolbarOnlinePopupButton", 5);
		AddToolbarButton("ToolbarLevelEditButton", 5);
		AddToolbarButton("ToolbarMuteButton", 6);
		AddToolbarButton("ToolbarContinueButton", 7);
		AddToolbarButton("ToolbarEditPlayButton", 7);
		AddUIComponent("ToolbarEditTrashButton", 216, 0, 48, 48);
		AddUIComponent("CurrentPageIndicator", 240, 18, 12, 12);

		AddUIComponent("TitleScreenStartButton", 0, 0, 480, 320);
		AddUIComponent("TitleScreenStartButtonTexture", 176, 236, 128, 48);

		// Main menu: two big buttons, the ticker above the toolbar, the online popup between.
		AddUIComponent("MainMenuNumberOfPlayersLabel", 140, 16, 200, 30);
		AddButtonAndTexture("MainMenuSinglePlayerButton", 50, 56, 170, 124);
		AddButtonAndTexture("MainMenuMultiplayerButton", 260, 56, 170, 124);
		AddButtonAndTexture("MainMenuBuyButton", 180, 190, 120, 40);
		AddUIComponent("MainMenuTickerWindow", 0, 238, 480, 30);
		AddUIComponent("MainMenuTickerLine", 0, 0, 480, 30);
		AddUIComponent("OnlinePopupWindow", 300, 182, 180, 56);
		AddUIComponent("OnlinePopupFacebookButton", 306, 186, 48, 48);
		AddUIComponent("OnlinePopupTwitterButton", 366, 186, 48, 48);
		AddUIComponent("OnlinePopupYouTubeButton", 426, 186, 48, 48);

		AddUIComponent("MultiplayerTypeLabel", 140, 16, 200, 30);
		AddButtonAndTexture("MultiplayerTypeMenuHandOffButton", 50, 56, 170, 124);
		AddButtonAndTexture("MultiplayerTypeMenuOnlineButton", 260, 56, 170, 124);
		AddUIComponent("MultiplayerModeLabel", 140, 16, 200, 30);
		AddButtonAndTexture("MultiplayerModeMenuBattleButton", 50, 56, 170, 124);
		AddButtonAndTexture("MultiplayerModeMenuHorseButton", 260, 56, 170, 124);

		// World strip: world n sits one spacing (220) right of world n-1; the centred one is at 140.
		AddUIComponent("WorldSelectLabel", 140, 6, 200, 30);
		for (i = 1; i <= 7; i++)
		{
			AddUIComponent("WorldMenuWorldButton" + i, 140 + (i - 1) * 220, 44, 200, 200);
			AddUIComponent("WorldMenuWorldTexture" + i, 140 + (i - 1) * 220, 44, 200, 200);
		}

		// Level pages: 5 columns by 3 rows; column 6 is the first column of the next page, one
		// screen width on.
		AddUIComponent("LevelSelectLabel", 140, 6, 200, 30);
		AddUIComponent("CustomShotLabel", 140, 6, 200, 30);
		for (i = 1; i <= 3; i++)
		{
			for (j = 1; j <= 10; j++)
			{
				AddUIComponent("LevelMenuLevelButtonRow" + i + "Col" + j, 16 + (j - 1) * 96, 42 + (i - 1) * 76, 64, 64);
				AddUIComponent("LevelMenuLevelButtonTextureRow" + i + "Col" + j, 16 + (j - 1) * 96, 42 + (i - 1) * 76, 64, 64);
			}
		}
		// Offsets inside the first level button.
		AddUIComponent("LevelButtonBall1", 20, 90, 16, 16);
		AddUIComponent("LevelButtonBall2", 40, 90, 16, 16);
		AddUIComponent("LevelButtonBall3", 60, 90, 16, 16);
		AddUIComponent("LevelButtonDPLogo", 58, 44, 20, 20);
		AddUIComponent("LevelButtonNumber", 48, 56, 0, 22);

		// Character row above the ball row: seven 68-wide columns a page (button 2 gives the
		// column step); button 7 is the first column of the next page, a screen width on.
		AddUIComponent("BallAndPlayerSelectLabel", 140, 6, 200, 30);
		for (i = 1; i <= 7; i++)
		{
			AddButtonAndTexture("CharBallMenuCharButton" + i, (i < 7 ? 6 + (i - 1) * 68 : 486), 50, 60, 60);
			AddButtonAndTexture("CharBallMenuBallButton" + i, (i < 7 ? 6 + (i - 1) * 68 : 486), 150, 60, 60);
		}

		AddUIComponent("HelpScreen", 0, 0, 480, 320);
		AddUIComponent("HelpScreenContinueButton", 420, 264, 52, 48);

		// Info and the single-player start/results panel share one centred panel.
		AddUIComponent("SinglePlayerStartWindow", 40, 16, 400, 250);
		AddUIComponent("InfoHeaderLabel", 140, 22, 200, 30);
		AddUIComponent("InfoWindow", 56, 56, 368, 204);
		AddUIComponent("InfoLine1", 0, 0, 368, 20);
		AddUIComponent("InfoLine2", 0, 20, 368, 20);

		AddUIComponent("StoreHeaderComponent", 140, 6, 200, 30);
		for (i = 1; i <= 4; i++)
		{
			AddUIComponent("StoreButtonComponent" + i, 16 + (i - 1) * 116, 44, 100, 100);
			AddUIComponent("StoreButtonTextureComponent" + i, 16 + (i - 1) * 116, 44, 100, 100);
			AddUIComponent("StorePriceComponent" + i, 66 + (i - 1) * 116, 150, 0, 22);
		}
		AddUIComponent("StoreDescriptionTextureComponent", 40, 178, 400, 90);
		AddUIComponent("StoreMessageComponent", 90, 90, 300, 100);
		// The store draws its buttons on the toolbar strip itself, in screen coordinates.
		AddUIComponent("StoreBackButton", 6, 272, 48, 48);
		AddButtonAndTexture("ToolbarStoreYesButton", 264, 272, 102, 48);
		AddButtonAndTexture("ToolbarStoreNoButton", 372, 272, 102, 48);
		AddButtonAndTexture("ToolbarStorePurchaseButton", 372, 272, 102, 48);
		AddButtonAndTexture("ToolbarStoreContinueButton", 372, 272, 102, 48);

		// In play. While paused, Retry (toolbar slot 0 taken as screen coordinates), Reset and
		// End Turn form a column at the left; the rest of the screen above the toolbar resumes.
		AddUIComponent("PauseButton", 6, 4, 48, 48);
		AddUIComponent("PauseWindowPlayButton", 200, 110, 80, 60);
		AddUIComponent("ResetButton", 6, 60, 48, 48);
		AddUIComponent("SinglePlayerEndTurnButton", 6, 116, 48, 48);
		AddUIComponent("MultiplayerEndTurnButton", 6, 116, 48, 48);
		AddUIComponent("ReplayActiveIcon", 6, 6, 54, 30);

		// Score x positions of the panels (the strings end there); the rows give the y.
		AddUIComponent("ResultsHeaderLabel", 140, 22, 200, 30);
		AddUIComponent("AchievementHeader", 140, 22, 200, 30);
		AddUIComponent("AchievementName", 60, 64, 360, 30);
		AddUIComponent("AchievementDescriptionLine1", 60, 100, 360, 26);
		AddUIComponent("AchievementDescriptionLine2", 60, 128, 360, 26);
		AddUIComponent("AchievementDescriptionLine3", 60, 156, 360, 26);
		AddUIComponent("StartScreenScore", 410, 60, 0, 26);
		AddUIComponent("HighScoreLabel", 70, 60, 180, 26);
		AddUIComponent("NewHighScoreLabel", 70, 60, 180, 26);
		AddUIComponent("YourScoreLabel", 70, 92, 180, 26);
		AddUIComponent("SinglePlayerStartScreenTargetLabel", 70, 92, 180, 26);
		AddUIComponent("SinglePlayerStartScreenTargetScore", 410, 92, 0, 26);
		AddUIComponent("SinglePlayerResultsScreenTargetLabel", 70, 124, 180, 26);
		AddUIComponent("SinglePlayerResultsScreenTargetScore", 410, 124, 0, 26);
		AddUIComponent("SinglePlayerResultsScreenNextTargetLabel", 70, 156, 180, 26);
		AddUIComponent("SinglePlayerResultsScreenNextTargetScore", 410, 156, 0, 26);
		AddUIComponent("StartScreenStar1", 186, 186, 36, 36);
		AddUIComponent("StartScreenStar2", 222, 186, 36, 36);
		AddUIComponent("StartScreenStar3", 258, 186, 36, 36);
		AddUIComponent("SinglePlayerResultsScreenTwitterButton", 60, 186, 40, 36);
		AddUIComponent("SinglePlayerResultsScreenFacebookButton", 380, 186, 40, 36);
		AddUIComponent("SinglePlayerStartScreenGoodLuckMessage", 80, 226, 320, 34);
		AddUIComponent("SinglePlayerResultsScreenTryAgainMessage", 80, 226, 320, 34);
		AddUIComponent("SinglePlayerResultsScreenCongratsMessage", 80, 226, 320, 34);
		AddUIComponent("SinglePlayerResultsScreenGreatShotMessage", 80, 226, 320, 34);
		AddUIComponent("SinglePlayerResultsScreenBeatYourHighScoreMessage", 80, 226, 320, 34);
		AddUIComponent("SinglePlayerResultsScreenOnToTheNextMessage", 80, 226, 320, 34);

		AddUIComponent("MultiplayerStartWindow", 40, 16, 400, 250);
		AddUIComponent("MultiplayerHorseStartWindow", 40, 16, 400, 250);
		AddUIComponent("MultiplayerPlayer1HeaderLabel", 140, 22, 200, 30);
		AddUIComponent("MultiplayerPlayer2HeaderLabel", 140, 22, 200, 30);
		AddUIComponent("YouArePlayer1Header", 140, 54, 200, 24);
		AddUIComponent("YouArePlayer2Header", 140, 54, 200, 24);
		AddUIComponent("OnlineQuitConfirmationLabel", 90, 54, 300, 24);
		AddUIComponent("MultiplayerStartScreenScore", 410, 84, 0, 26);
		AddUIComponent("MultiplayerPlayer1ScoreLabel", 60, 84, 150, 26);
		AddUIComponent("MultiplayerPlayer1ShotsLeftLabel", 60, 112, 150, 22);
		AddUIComponent("MultiplayerPlayer2ScoreLabel", 60, 142, 150, 26);
		AddUIComponent("MultiplayerPlayer2ShotsLeftLabel", 60, 170, 150, 22);
		for (i = 1; i <= 3; i++)
		{
			AddUIComponent("MultiplayerPlayer1Ball" + i, 220 + (i - 1) * 28, 112, 24, 24);
			AddUIComponent("MultiplayerPlayer2Ball" + i, 220 + (i - 1) * 28, 170, 24, 24);
		}
		AddUIComponent("Player1WinsLabel", 90, 200, 300, 30);
		AddUIComponent("Player2WinsLabel", 90, 200, 300, 30);
		AddUIComponent("TieLabel", 90, 200, 300, 30);
		AddUIComponent("MultiplayerPlayer1Shot", 90, 230, 300, 30);
		AddUIComponent("MultiplayerPlayer2Shot", 90, 230, 300, 30);
		AddUIComponent("OnlineMessageLabel", 90, 230, 300, 30);
		AddUIComponent("MultiplayerHorseStartScreenScore", 410, 90, 0, 32);
		AddUIComponent("MultiplayerHorsePlayer1ScoreLabel", 60, 90, 150, 32);
		AddUIComponent("MultiplayerHorsePlayer2ScoreLabel", 60, 140, 150, 32);
		AddUIComponent("MakeAnyShotLabel", 90, 200, 300, 30);
		AddUIComponent("CopyPlayer1ShotLabel", 90, 200, 300, 30);
		AddUIComponent("CopyPlayer2ShotLabel", 90, 200, 300, 30);

		AddUIComponent("OnlineHeader", 140, 40, 200, 40);
		AddUIComponent("OnlineConnectingMessage", 90, 120, 300, 40);

		AddUIComponent("AdScreen", 0, 0, 480, 320);
		AddUIComponent("AdContinueButton", 420, 6, 54, 40);

		AddUIComponent("PerfectBallScreenHeader", 140, 22, 200, 30);
		AddUIComponent("PerfectBallScreenReceivedMessage", 60, 60, 360, 28);
		AddUIComponent("PerfectBallScreenCongratsMessage", 60, 60, 360, 28);
		AddUIComponent("PerfectBallScreenOutstandingShotMessage", 60, 60, 360, 28);
		AddUIComponent("PerfectBallScreenNiceTryMessage", 60, 60, 360, 28);
		AddUIComponent("PerfectBallScreenInstructionMessage", 60, 92, 360, 28);
		AddUIComponent("PerfectBallScreenLoginMessage", 60, 92, 360, 28);
		AddUIComponent("PerfectBallScreenBetterLuckMessage", 60, 92, 360, 28);
		AddUIComponent("PerfectBallScreenAdBorder", 150, 126, 180, 90);
		AddUIComponent("PerfectBallScreenAd", 154, 130, 172, 82);
		AddUIComponent("PerfectBallScreenBall", 70, 136, 64, 64);
		AddUIComponent("PerfectBallScreenNextButton", 380, 220, 48, 40);
		AddButtonAndTexture("PerfectBallLoginButton", 100, 214, 120, 44);
		AddButtonAndTexture("PerfectBallCancelButton", 260, 214, 120, 44);

		AddUIComponent("SellScreenEndGameText", 60, 28, 360, 40);
		AddUIComponent("SellScreenBackyardTexture", 60, 80, 110, 110);
		AddUIComponent("SellScreenRanchTexture", 185, 80, 110, 110);
		AddUIComponent("SellScreenCampTexture", 310, 80, 110, 110);
		AddUIComponent("SellScreenBuyButton", 100, 210, 120, 44);
		AddUIComponent("SellScreenCancelButton", 260, 210, 120, 44);

		// Score metrics rows are relative to the metrics scroll view.
		AddUIComponent("ScoreMetricsWindow", 0, 0, 480, 272);
		AddUIComponent("ScoreMetricsLevelLabel1", 10, 0, 120, 25);
		AddUIComponent("ScoreMetricsLevelLabel2", 10, 25, 120, 25);
		AddUIComponent("ScoreMetricsScoreLabel", 150, 0, 120, 25);
		AddUIComponent("ScoreMetricsTimesLabel", 300, 0, 120, 25);
		AddUIComponent("ScoreMetricsClearButton", 360, 10, 110, 30);

		// In-game editor: the placing area lies between the scrollbar along the top and the
		// toolbar; the scrollbar and its items are centres in bottom-up pixels. The first item sits
		// one spacing in, as the press index (x + scroll - spacing / 2) / spacing assumes.
		AddUIComponent("EditorEditableArea", 0, 56, 480, 214);
		AddUIComponent("EditorScrollbar", 240, 290, 480, 60);
		AddUIComponent("EditorScrollbarItem1", 80, 290, 64, 48);
		AddUIComponent("EditorScrollbarItem2", 160, 290, 64, 48);
	}


	private void AddUIComponent(string name, float x, float y, float width, float height)
	{
		float scaleX = screenSize.x / 480;
		float scaleY = screenSize.y / 320;
		uiComponentHash.Add(name, new UIComponent(new Rect(x * scaleX, y * scaleY, width * scaleX, height * scaleY)));
	}


	private void AddButtonAndTexture(string name, float x, float y, float width, float height)
	{
		AddUIComponent(name, x, y, width, height);
		// The texture key puts "Texture" after the first "Button": "...ButtonTexture1" for
		// numbered buttons, "...ButtonTexture" otherwise.
		int buttonEnd = name.IndexOf("Button") + "Button".Length;
		AddUIComponent(name.Substring(0, buttonEnd) + "Texture" + name.Substring(buttonEnd), x, y, width, height);
	}


	private void AddToolbarButton(string name, int slot)
	{
		AddUIComponent(name, slot * 60 + 6, 0, 48, 48);
	}
}
