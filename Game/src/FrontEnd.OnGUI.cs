public partial class FrontEnd : UnityEngine.MonoBehaviour {

/// <summary>
/// Unity calls OnGUI for every GUI event, so one frame can run it several times (layout, repaint,
/// input). Each call draws the screen for the current frontEndState and reads taps on that same
/// screen. Screens are built from rects looked up by name in uiComponentHash. A screen usually
/// moves on with SetFrontEndState. When it first calls PushFrontEndState, the pushed state is where
/// a later PopFrontEndState returns.
/// </summary>
public virtual void OnGUI ()
{
// Until started is set, nothing is drawn or handled. The Facebook cooldown below does not run down
// either.
if(!started)
{
return;
}

// These are scratch locals shared by all the cases below. Because they are locals, nothing in them
// survives from one OnGUI call to the next; every case assigns what it reads.
int i = (int) 0;
string url = (string) null;
Player p = (Player) null;
UIComponent fullScreenButtonComponent = (UIComponent) null;
UIComponent uic = (UIComponent) null;
UIComponent uibg = (UIComponent) null;
UIComponent uic1 = (UIComponent) null;
Basketball basketball = (Basketball) null;
UnityEngine.Rigidbody brb = (UnityEngine.Rigidbody) null;
UIComponent startScreenScoreFontComponent = (UIComponent) null;
UnityEngine.Vector2 startScreenScoreFontSize = new UnityEngine.Vector2();
UIComponent startScreenScoreFontTextComponent = (UIComponent) null;
UnityEngine.Vector2 startScreenScoreFontTextSize = new UnityEngine.Vector2();
UIComponent yourScoreFontComponent = (UIComponent) null;
Player pOne = (Player) null;
UnityEngine.Vector2 startPos = new UnityEngine.Vector2();
// facebookCooldown drops by Time.deltaTime on each call while it is zero or more, so it settles
// slightly below zero. The share buttons on the single-player results screen set it to 3. They
// accept a press only once it is no longer above zero, which limits Facebook posts to one per
// cooldown.
if(!(this.facebookCooldown < 0))
{
this.facebookCooldown -= UnityEngine.Time.deltaTime;
}


// All cases of this switch share one C# declaration space. That is why locals declared inside one
// case are reassigned, not redeclared, by later cases: the grid values of LevelSelect are reused
// by CustomShot, playerIndex_3 and shotPlayer_3 by the online screens, and playerPing by the
// online start screen.
switch (this.frontEndState) {
case FrontEndStateEnum.Loading:
// The label rect is 100 wide and centred by x = width / 2 - 50, so on a 480-wide screen it starts
// at x 190. The 480x320 resolution uses the smaller text style.
if(VeldaTro.GetCurrentResolution() == ResolutionsEnum.e480x320)
{
UnityEngine.GUI.Label(new UnityEngine.Rect((float)(this.screenSize.x / 2 - 50), (float)(this.screenSize.y / 2 - 10), (float)100, (float)80), (string)"Loading...", (UnityEngine.GUIStyle)this.textGUIStyleSmall);
}
else
{
UnityEngine.GUI.Label(new UnityEngine.Rect((float)(this.screenSize.x / 2 - 50), (float)(this.screenSize.y / 2 - 10), (float)100, (float)80), (string)"Loading...", (UnityEngine.GUIStyle)this.textGUIStyle);
}

break;
case FrontEndStateEnum.SplashScreen1:
return;
case FrontEndStateEnum.SplashScreen2:
// A tap on the full-screen button, or splashScreenTimer rising above 3, leaves the second splash
// for the title screen. The timer is zeroed first, so a later visit counts again from zero.
fullScreenButtonComponent = uiComponentHash[(object)"FullScreenButton"] as UIComponent;
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.splashScreen2GUIStyle) || this.splashScreenTimer > 3)
{
this.splashScreenTimer = (int) 0;
if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
{
this.SetFrontEndState(FrontEndStateEnum.TitleScreen);
}
else
{
this.SetFrontEndState(FrontEndStateEnum.TitleScreen);
}


}


break;
case FrontEndStateEnum.TitleScreen:
// The start button is drawn and live only once titleScreenStartButtonEnabled is set. A tap, the
// back key or the menu key opens the main menu and asks Game Center to authenticate the local
// player. The main menu's two-player button later tests that with isPlayerAuthenticated.
if(this.titleScreenStartButtonEnabled)
{
fullScreenButtonComponent = uiComponentHash[(object)"TitleScreenStartButton"] as UIComponent;
uic = uiComponentHash[(object)"TitleScreenStartButtonTexture"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.frontEndStartButtonTexture);
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle) || this.IsBackDown() || this.IsMenuDown())
{
this.SetFrontEndState(FrontEndStateEnum.MainMenu);
GameCenterBinding.authenticateLocalPlayer();
}


}


break;
case FrontEndStateEnum.MainMenu:
uic = uiComponentHash[(object)"FrontEndBackground"] as UIComponent;
// A UnityEngine.Object converts to false when it is null or destroyed, so the background is
// skipped until its texture is assigned.
if(this.frontEndBackgroundTexture)
{
UnityEngine.GUI.DrawTexture(uic.rect, this.frontEndBackgroundTexture);
}


uic = uiComponentHash[(object)"MainMenuNumberOfPlayersLabel"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, "", this.numberOfPlayersLabelGUIStyle);
fullScreenButtonComponent = uiComponentHash[(object)"MainMenuSinglePlayerButton"] as UIComponent;
uic = uiComponentHash[(object)"MainMenuSinglePlayerButtonTexture"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.singlePlayerButtonTexture);
// Single player stores gameMode 1 and one player, browses levels in Game mode, and zeroes world,
// level, level page and both scroll offsets. World Select therefore opens on the first world with
// no leftover drag. MainMenu is pushed first so PopFrontEndState can return here.
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle))
{
this.PlayAudioClip(this.buttonPressClip);
this.gameMode = (int) 1;
this.numberOfPlayers = (int) 1;
this.levelSelectMode = (LevelSelectModeEnum) LevelSelectModeEnum.Game;
this.world = (int) 0;
this.SetLevel((int) 0);
this.levelPage = (int) 0;
this.horizScrollOffset = (int) 0;
this.desiredHorizScrollOffset = (int) 0;
this.PushFrontEndState(FrontEndStateEnum.MainMenu);
this.SetFrontEndState(FrontEndStateEnum.WorldSelect);
}


// The lite build draws the two-player button with its locked texture and gives it no button. It
// adds a buy button that opens VeldaTro.iTunesURL. The full build gets a live two-player button
// instead.
if(VeldaTro.isLiteVersion)
{
fullScreenButtonComponent = uiComponentHash[(object)"MainMenuMultiplayerButton"] as UIComponent;
uic = uiComponentHash[(object)"MainMenuMultiplayerButtonTexture"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.twoPlayerButtonLockedTexture);
fullScreenButtonComponent = uiComponentHash[(object)"MainMenuBuyButton"] as UIComponent;
uic = uiComponentHash[(object)"MainMenuBuyButtonTexture"] as UIComponent;
UnityEngine.GUI.DrawTexture(fullScreenButtonComponent.rect, this.purchaseFullVersionButtonTexture);
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle))
{
UnityEngine.Application.OpenURL((string)VeldaTro.iTunesURL);
}


}
else
{
fullScreenButtonComponent = uiComponentHash[(object)"MainMenuMultiplayerButton"] as UIComponent;
uic = uiComponentHash[(object)"MainMenuMultiplayerButtonTexture"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.twoPlayerButtonTexture);
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle))
{
this.PlayAudioClip(this.buttonPressClip);
// Two players and the pushed MainMenu are set before either branch, so backing out of the type
// select or the mode select both lead to the main menu.
this.numberOfPlayers = (int) 2;
this.PushFrontEndState(FrontEndStateEnum.MainMenu);
// With GameCenter signed in, the player chooses between hand-off and online play. Otherwise
// two-player goes straight to local hand-off, where battle or HORSE is chosen.
if(GameCenterBinding.isGameCenterAvailable() && GameCenterBinding.isPlayerAuthenticated())
{
this.SetFrontEndState(FrontEndStateEnum.MultiplayerTypeSelect);
}
else
{
// The hand-off path skips the type screen and applies the same resets as single player, but with
// gameMode 2, before opening the battle/HORSE choice.
this.gameMode = (int) 2;
this.levelSelectMode = (LevelSelectModeEnum) LevelSelectModeEnum.Game;
this.world = (int) 0;
this.SetLevel((int) 0);
this.levelPage = (int) 0;
this.horizScrollOffset = (int) 0;
this.desiredHorizScrollOffset = (int) 0;
this.SetFrontEndState(FrontEndStateEnum.MultiplayerModeSelect);
}


}


}


// The ticker area is also a transparent button. A tap asks WebViewB for the URL of the news item
// at currentTickerNewsItemIndex and opens it only when that URL is not empty.
fullScreenButtonComponent = uiComponentHash[(object)"MainMenuTickerWindow"] as UIComponent;
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle))
{
url = (string)WebViewB.GetTickerURL(this.currentTickerNewsItemIndex);
if(url != "")
{
UnityEngine.Debug.Log((object)(string)("Launching URL:" + url));
UnityEngine.Application.OpenURL((string)url);
}


}


// GUI.Window ids must differ within one OnGUI pass. The main menu uses 0 for the toolbar and 1 for
// the ticker; the pause screen uses 2. The window contents come from the Do...Window callbacks
// passed in.
uic1 = uiComponentHash[(object)"ToolbarWindow"] as UIComponent;
UnityEngine.GUI.Window(0, uic1.rect, id => this.DoMainMenuToolbarWindow(), "", this.toolbarWindowGUIStyle);
uic1 = uiComponentHash[(object)"MainMenuTickerWindow"] as UIComponent;
UnityEngine.GUI.Window(1, uic1.rect, id => this.DoMainMenuTickerWindow(), "", this.toolbarWindowGUIStyle);
// onlinePopupTimer moves between 0 and onlinePopupTime. While onlinePopupShowing, it grows by
// deltaTime per call and is capped at onlinePopupTime. When hidden, it shrinks and is floored at
// 0. The panel is drawn whenever the timer is above zero, so it slides out as well as in.
if(this.onlinePopupShowing && this.onlinePopupTimer < this.onlinePopupTime)
{
this.onlinePopupTimer = (float)System.Math.Min((float)(this.onlinePopupTimer + UnityEngine.Time.deltaTime), (float)this.onlinePopupTime);
}
else
{
if(!this.onlinePopupShowing && this.onlinePopupTimer > 0)
{
this.onlinePopupTimer = (float)System.Math.Max((float)(this.onlinePopupTimer - UnityEngine.Time.deltaTime), (float)0);
}


}


if(this.onlinePopupTimer > 0)
{
uic = uiComponentHash[(object)"OnlinePopupWindow"] as UIComponent;
// The panel starts one full height below its rest position and slides up to rest. With a height of
// 100 and the timer at half of onlinePopupTime, yPos = y + 100 × 0.5 = y + 50. At the full time
// the offset is 0.
float yPos = uic.rect.y + (float)(uic.rect.height * (1 - (this.onlinePopupTimer / this.onlinePopupTime)));
UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(uic.rect.x, (float)yPos, uic.rect.width, uic.rect.height), this.onlinePopupBackgroundTexture);
// The three buttons appear in turn as the ratio grows: YouTube from 0.25, Twitter from 0.66,
// Facebook only at 1. At a ratio of 0.7, YouTube and Twitter show and Facebook does not. The
// buttons use their rest-position rects, not the sliding yPos.
if(this.onlinePopupTimer / this.onlinePopupTime >= 1)
{
uibg = uiComponentHash[(object)"OnlinePopupFacebookButton"] as UIComponent;
uic1 = uiComponentHash[(object)"OnlinePopupFacebookButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic1.rect, this.facebookButtonTexture);
if(UnityEngine.GUI.Button(uibg.rect, "", this.transparentGUIStyle))
{
url = (string)"http://m.facebook.com/BriteTra";
UnityEngine.Application.OpenURL((string)url);
}


}


if(this.onlinePopupTimer / this.onlinePopupTime >= 0.66f)
{
uibg = uiComponentHash[(object)"OnlinePopupTwitterButton"] as UIComponent;
uic1 = uiComponentHash[(object)"OnlinePopupTwitterButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic1.rect, this.twitterButtonTexture);
if(UnityEngine.GUI.Button(uibg.rect, "", this.transparentGUIStyle))
{
url = (string)"http://www.twitter.com/britetra";
UnityEngine.Application.OpenURL((string)url);
}


}


if(this.onlinePopupTimer / this.onlinePopupTime >= 0.25f)
{
uibg = uiComponentHash[(object)"OnlinePopupYouTubeButton"] as UIComponent;
uic1 = uiComponentHash[(object)"OnlinePopupYouTubeButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic1.rect, this.youTubeButtonTexture);
if(UnityEngine.GUI.Button(uibg.rect, "", this.transparentGUIStyle))
{
url = (string)"http://m.youtube.com/#/examplechannel";
UnityEngine.Application.OpenURL((string)url);
}


}


}


break;
case FrontEndStateEnum.InfoState:
// The info screen draws its background, panel and credits header directly, puts the info content
// in window 1 and a back toolbar in window 0.
uic = uiComponentHash[(object)"FrontEndBackground"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.frontEndBackgroundTexture);
uic = uiComponentHash[(object)"SinglePlayerStartWindow"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.backgroundPanelTexture);
uic = uiComponentHash[(object)"InfoHeaderLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.creditsHeaderTexture);
uic1 = uiComponentHash[(object)"InfoWindow"] as UIComponent;
UnityEngine.GUI.Window(1, uic1.rect, id => this.DoInfoWindow(), "", this.transparentGUIStyle);
uic1 = uiComponentHash[(object)"ToolbarWindow"] as UIComponent;
UnityEngine.GUI.Window(0, uic1.rect, id => this.DoBackToolbarWindow(), "", this.toolbarWindowGUIStyle);
break;
case FrontEndStateEnum.Leaderboards:
fullScreenButtonComponent = uiComponentHash[(object)"FullScreenButton"] as UIComponent;
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "Leaderboards(TBD)"))
{
this.SetFrontEndState(FrontEndStateEnum.MainMenu);
}


break;
case FrontEndStateEnum.Store:
// The store has four fixed slots tied to indexes 0 to 3 of appStoreObjectsArray. Each slot shows a
// highlight when selected, full or gray art depending on _purchased, and, when not yet bought, a
// "$" price in HUD digits. The selected item's description texture is also drawn. Slots 1 and 2
// show character button textures 5 and 6, the two characters whose locked buttons open this store.
uic = uiComponentHash[(object)"FrontEndBackground"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.frontEndBackgroundTexture);
asObjectToBuyDescription storeItem = (asObjectToBuyDescription) null;
uic = uiComponentHash[(object)"StoreHeaderComponent"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.storeHeaderTexture);
uic = uiComponentHash[(object)"ToolbarWindow"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.toolbarTexture);
// FontDigit and FontDigitText are read only for their sizes, which Hud.DrawHudString needs for the
// price digits; their positions are ignored.
startScreenScoreFontComponent = uiComponentHash[(object)"FontDigit"] as UIComponent;
yourScoreFontComponent = uiComponentHash[(object)"FontDigitText"] as UIComponent;
startScreenScoreFontSize = new UnityEngine.Vector2(startScreenScoreFontComponent.rect.width, startScreenScoreFontComponent.rect.height);
startScreenScoreFontTextSize = new UnityEngine.Vector2(yourScoreFontComponent.rect.width, yourScoreFontComponent.rect.height);
// A selection of -1 becomes the first item, so the Browse logic below always has a valid index
// into appStoreObjectsArray.
if(this.selectedStoreItemIndex == -1)
{
this.selectedStoreItemIndex = (int) 0;
}


storeItem = this.appStoreObjectsArray[(int) 0] as asObjectToBuyDescription;
fullScreenButtonComponent = uiComponentHash[(object)"StoreButtonComponent1"] as UIComponent;
uic = uiComponentHash[(object)"StoreButtonTextureComponent1"] as UIComponent;
if(this.selectedStoreItemIndex == (int) 0)
{
UnityEngine.GUI.DrawTexture(uic.rect, this.ballAndCharacterSelectTexture);
}


// A bought item gets the normal background and full-colour art. An unbought one gets the gray
// background, the locked art and its price from _price, centred at the slot's price rect.
if(storeItem ._purchased)
{
UnityEngine.GUI.DrawTexture(uic.rect, this.ballAndCharacterBackgroundTexture);
UnityEngine.GUI.DrawTexture(uic.rect, this.charButtonTextureArray[5]);
}
else
{
UnityEngine.GUI.DrawTexture(uic.rect, this.ballAndCharacterGrayBackgroundTexture);
UnityEngine.GUI.DrawTexture(uic.rect, this.charButtonLockedTextureArray[5]);
uic = uiComponentHash[(object)"StorePriceComponent1"] as UIComponent;
Hud.DrawHudString("$" + storeItem._price, new UnityEngine.Vector2(uic.rect.x, uic.rect.y), startScreenScoreFontSize, startScreenScoreFontTextSize, this.fontTextureArray, HudStringJustificationEnum.Centered, false, true);
}


if(this.selectedStoreItemIndex == (int) 0)
{
uic = uiComponentHash[(object)"StoreDescriptionTextureComponent"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.storeDescriptionTextureArray[0]);
}


// Slot taps change the selection only in Browse. In Confirm, Pending, Failed or Successful the
// slots are still drawn but ignore taps, so the item being bought cannot change mid-purchase.
if(this.storeState == StoreStateEnum.Browse)
{
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle))
{
this.selectedStoreItemIndex = (int) 0;
}


}


storeItem = this.appStoreObjectsArray[(int) 1] as asObjectToBuyDescription;
fullScreenButtonComponent = uiComponentHash[(object)"StoreButtonComponent2"] as UIComponent;
uic = uiComponentHash[(object)"StoreButtonTextureComponent2"] as UIComponent;
if(this.selectedStoreItemIndex == (int) 1)
{
UnityEngine.GUI.DrawTexture(uic.rect, this.ballAndCharacterSelectTexture);
}


if(storeItem ._purchased)
{
UnityEngine.GUI.DrawTexture(uic.rect, this.ballAndCharacterBackgroundTexture);
UnityEngine.GUI.DrawTexture(uic.rect, this.charButtonTextureArray[6]);
}
else
{
UnityEngine.GUI.DrawTexture(uic.rect, this.ballAndCharacterGrayBackgroundTexture);
UnityEngine.GUI.DrawTexture(uic.rect, this.charButtonLockedTextureArray[6]);
uic = uiComponentHash[(object)"StorePriceComponent2"] as UIComponent;
Hud.DrawHudString("$" + storeItem._price, new UnityEngine.Vector2(uic.rect.x, uic.rect.y), startScreenScoreFontSize, startScreenScoreFontTextSize, this.fontTextureArray, HudStringJustificationEnum.Centered, false, true);
}


if(this.selectedStoreItemIndex == (int) 1)
{
uic = uiComponentHash[(object)"StoreDescriptionTextureComponent"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.storeDescriptionTextureArray[1]);
}


if(this.storeState == StoreStateEnum.Browse)
{
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle))
{
this.selectedStoreItemIndex = (int) 1;
}


}


storeItem = this.appStoreObjectsArray[(int) 2] as asObjectToBuyDescription;
fullScreenButtonComponent = uiComponentHash[(object)"StoreButtonComponent3"] as UIComponent;
uic = uiComponentHash[(object)"StoreButtonTextureComponent3"] as UIComponent;
if(this.selectedStoreItemIndex == (int) 2)
{
UnityEngine.GUI.DrawTexture(uic.rect, this.ballAndCharacterSelectTexture);
}


if(storeItem ._purchased)
{
UnityEngine.GUI.DrawTexture(uic.rect, this.ballAndCharacterBackgroundTexture);
UnityEngine.GUI.DrawTexture(uic.rect, this.storeLevelsTexture);
}
else
{
UnityEngine.GUI.DrawTexture(uic.rect, this.ballAndCharacterGrayBackgroundTexture);
UnityEngine.GUI.DrawTexture(uic.rect, this.storeLevelsLockedTexture);
uic = uiComponentHash[(object)"StorePriceComponent3"] as UIComponent;
Hud.DrawHudString("$" + storeItem._price, new UnityEngine.Vector2(uic.rect.x, uic.rect.y), startScreenScoreFontSize, startScreenScoreFontTextSize, this.fontTextureArray, HudStringJustificationEnum.Centered, false, true);
}


if(this.selectedStoreItemIndex == (int) 2)
{
uic = uiComponentHash[(object)"StoreDescriptionTextureComponent"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.storeDescriptionTextureArray[2]);
}


if(this.storeState == StoreStateEnum.Browse)
{
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle))
{
this.selectedStoreItemIndex = (int) 2;
}


}


storeItem = this.appStoreObjectsArray[(int) 3] as asObjectToBuyDescription;
fullScreenButtonComponent = uiComponentHash[(object)"StoreButtonComponent4"] as UIComponent;
uic = uiComponentHash[(object)"StoreButtonTextureComponent4"] as UIComponent;
if(this.selectedStoreItemIndex == (int) 3)
{
UnityEngine.GUI.DrawTexture(uic.rect, this.ballAndCharacterSelectTexture);
}


if(storeItem ._purchased)
{
UnityEngine.GUI.DrawTexture(uic.rect, this.ballAndCharacterBackgroundTexture);
UnityEngine.GUI.DrawTexture(uic.rect, this.storeEditorTexture);
}
else
{
UnityEngine.GUI.DrawTexture(uic.rect, this.ballAndCharacterGrayBackgroundTexture);
UnityEngine.GUI.DrawTexture(uic.rect, this.storeEditorLockedTexture);
uic = uiComponentHash[(object)"StorePriceComponent4"] as UIComponent;
Hud.DrawHudString("$" + storeItem._price, new UnityEngine.Vector2(uic.rect.x, uic.rect.y), startScreenScoreFontSize, startScreenScoreFontTextSize, this.fontTextureArray, HudStringJustificationEnum.Centered, false, true);
}


if(this.selectedStoreItemIndex == (int) 3)
{
uic = uiComponentHash[(object)"StoreDescriptionTextureComponent"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.storeDescriptionTextureArray[3]);
}


if(this.storeState == StoreStateEnum.Browse)
{
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle))
{
this.selectedStoreItemIndex = (int) 3;
}


}


// Browse offers a purchase button for an unbought selection and moves to Confirm. Confirm's Yes
// starts the purchase; No or the back key returns to Browse. Failed and Successful each show a
// message with Continue back to Browse. Pending matches no case here, so while it lasts only the
// slots and the back button are drawn.
switch (this.storeState) {
case StoreStateEnum.Browse:
if(this.selectedStoreItemIndex > -1)
{
storeItem = this.appStoreObjectsArray[(int) this.selectedStoreItemIndex] as asObjectToBuyDescription;
if(!storeItem ._purchased)
{
uic = uiComponentHash[(object)"ToolbarStorePurchaseButton"] as UIComponent;
uic1 = uiComponentHash[(object)"ToolbarStorePurchaseButtonTexture"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic1.rect, this.storePurchaseButtonTexture);
if(UnityEngine.GUI.Button(uic.rect, "", this.transparentGUIStyle))
{
this.PlayAudioClip(this.buttonPressClip);
this.storeState = (StoreStateEnum) StoreStateEnum.Confirm;
}


}


}


break;
case StoreStateEnum.Confirm:
uic = uiComponentHash[(object)"StoreMessageComponent"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.storeConfirmMessageTexture);
uic = uiComponentHash[(object)"ToolbarStoreYesButton"] as UIComponent;
uic1 = uiComponentHash[(object)"ToolbarStoreYesButtonTexture"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic1.rect, this.storeYesButtonTexture);
if(UnityEngine.GUI.Button(uic.rect, "", this.transparentGUIStyle))
{
storeItem = this.appStoreObjectsArray[(int) this.selectedStoreItemIndex] as asObjectToBuyDescription;
this.PlayAudioClip(this.buttonPressClip);
// purchaseStarted becomes true only when canMakePayments allowed GoogleIAB.purchaseProduct to be
// called with the item's _appStoreIdSD. Otherwise the store moves straight to Failed without a
// purchase request.
bool purchaseStarted = (bool) false;
UnityEngine.Debug.Log((object)(string)("==***== GoogleIAB.purchaseProduct(" + storeItem ._appStoreIdSD + ")"));
if(this.canMakePayments)
{
GoogleIAB.purchaseProduct((string)storeItem ._appStoreIdSD);
this.storeState = (StoreStateEnum) StoreStateEnum.Pending;
purchaseStarted = (bool) true;
}


if(!purchaseStarted)
{
this.storeState = (StoreStateEnum) StoreStateEnum.Failed;
}


}


uic = uiComponentHash[(object)"ToolbarStoreNoButton"] as UIComponent;
uic1 = uiComponentHash[(object)"ToolbarStoreNoButtonTexture"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic1.rect, this.storeNoButtonTexture);
if(UnityEngine.GUI.Button(uic.rect, "", this.transparentGUIStyle) || this.IsBackDown())
{
this.storeState = (StoreStateEnum) StoreStateEnum.Browse;
}


break;
case StoreStateEnum.Failed:
uic = uiComponentHash[(object)"StoreMessageComponent"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.storeFailedMessageTexture);
uic = uiComponentHash[(object)"ToolbarStoreContinueButton"] as UIComponent;
uic1 = uiComponentHash[(object)"ToolbarStoreContinueButtonTexture"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic1.rect, this.storeContinueButtonTexture);
if(UnityEngine.GUI.Button(uic.rect, "", this.transparentGUIStyle))
{
this.storeState = (StoreStateEnum) StoreStateEnum.Browse;
}


break;
case StoreStateEnum.Successful:
uic = uiComponentHash[(object)"StoreMessageComponent"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.storeSuccessfulMessageTexture);
uic = uiComponentHash[(object)"ToolbarStoreContinueButton"] as UIComponent;
uic1 = uiComponentHash[(object)"ToolbarStoreContinueButtonTexture"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic1.rect, this.storeContinueButtonTexture);
if(UnityEngine.GUI.Button(uic.rect, "", this.transparentGUIStyle) || this.IsBackDown())
{
this.storeState = (StoreStateEnum) StoreStateEnum.Browse;
}


break;
}
// The store's back button works in every store sub-state. It pops to whatever screen pushed the
// store: the previous menu, or InGamePaused when the store was opened from a locked character.
uic = uiComponentHash[(object)"StoreBackButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.backButtonTexture);
if(UnityEngine.GUI.Button(uic.rect, "", this.transparentGUIStyle) || this.IsBackDown() || this.IsMenuDown())
{
this.PlayAudioClip(this.buttonPressClip);
this.SetFrontEndState(this.PopFrontEndState());
}


break;
case FrontEndStateEnum.HelpState:
// Help pages are loaded one at a time from Resources by index + 1: index 0 loads the page ending
// in 01, index 2 the one ending in 03. Whenever a page is left, its slot is set to null and a
// garbage collection is forced, so only the page on screen stays referenced.
uic = uiComponentHash[(object)"FrontEndBackground"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.frontEndBackgroundTexture);
if(this.helpScreenTextureArray[(int) this.currentHelpScreenIndex] == null)
{
UnityEngine.Debug.Log((object)"Loading Help Screen");
this.helpScreenTextureArray[(int) this.currentHelpScreenIndex] = UnityEngine.Resources.Load((string)("Tutorial/DP_ui_tut_screen_0" + (this.currentHelpScreenIndex + 1))) as UnityEngine.Texture;
}


fullScreenButtonComponent = uiComponentHash[(object)"FullScreenButton"] as UIComponent;
// A tap advances one page. After the last slot of helpScreenTextureArray it resets to page 0 and
// pops to the screen that opened help. The menu key leaves at once. The back key steps one page
// back and leaves from page 0. Every exit zeroes currentHelpScreenIndex, so the next visit starts
// on the first page.
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle))
{
this.PlayAudioClip(this.buttonPressClip);
this.helpScreenTextureArray[(int) this.currentHelpScreenIndex] = (UnityEngine.Texture)null;
this.ForceGarbageCollection();
if(this.currentHelpScreenIndex < this.helpScreenTextureArray.Length - 1)
{
this.currentHelpScreenIndex++;
}
else
{
this.currentHelpScreenIndex = (int) 0;
this.SetFrontEndState(this.PopFrontEndState());
}


}


if(this.IsMenuDown())
{
this.PlayAudioClip(this.buttonPressClip);
this.helpScreenTextureArray[(int) this.currentHelpScreenIndex] = (UnityEngine.Texture)null;
this.ForceGarbageCollection();
this.currentHelpScreenIndex = (int) 0;
this.SetFrontEndState(this.PopFrontEndState());
}


if(this.IsBackDown())
{
this.PlayAudioClip(this.buttonPressClip);
this.helpScreenTextureArray[(int) this.currentHelpScreenIndex] = (UnityEngine.Texture)null;
this.ForceGarbageCollection();
if(this.currentHelpScreenIndex > 0)
{
this.currentHelpScreenIndex--;
}
else
{
this.currentHelpScreenIndex = (int) 0;
this.SetFrontEndState(this.PopFrontEndState());
}


}


uic = uiComponentHash[(object)"HelpScreen"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.helpScreenTextureArray[this.currentHelpScreenIndex]);
fullScreenButtonComponent = uiComponentHash[(object)"HelpScreenContinueButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(fullScreenButtonComponent.rect, this.continueButtonTexture);
break;
case FrontEndStateEnum.CharacterAndBallHelpState:
// Character and ball help maps indexes 0 to 5 to six named pages. Loading, release and paging work
// as on the main help screen, and all exits reset currentHelpScreenIndex to 0.
if(this.characterAndBallHelpScreenTextureArray[(int) this.currentHelpScreenIndex] == null)
{
UnityEngine.Debug.Log((object)"Loading Help Screen");
string screenName = (string) null;
switch (this.currentHelpScreenIndex) {
case 0:
screenName = (string)"DP_ui_help_screen_athlete1";
break;
case 1:
screenName = (string)"DP_ui_help_screen_athlete2";
break;
case 2:
screenName = (string)"DP_ui_help_screen_athlete3";
break;
case 3:
screenName = (string)"DP_ui_help_screen_athlete4";
break;
case 4:
screenName = (string)"DP_ui_help_screen_panda";
break;
case 5:
screenName = (string)"DP_ui_help_screen_guest";
break;
}
this.characterAndBallHelpScreenTextureArray[(int) this.currentHelpScreenIndex] = UnityEngine.Resources.Load((string)("Tutorial/" + screenName)) as UnityEngine.Texture;
}


fullScreenButtonComponent = uiComponentHash[(object)"FullScreenButton"] as UIComponent;
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle))
{
this.PlayAudioClip(this.buttonPressClip);
this.characterAndBallHelpScreenTextureArray[(int) this.currentHelpScreenIndex] = (UnityEngine.Texture)null;
this.ForceGarbageCollection();
if(this.currentHelpScreenIndex < this.characterAndBallHelpScreenTextureArray.Length - 1)
{
this.currentHelpScreenIndex++;
}
else
{
this.currentHelpScreenIndex = (int) 0;
this.SetFrontEndState(this.PopFrontEndState());
}


}


if(this.IsBackDown())
{
this.PlayAudioClip(this.buttonPressClip);
this.characterAndBallHelpScreenTextureArray[(int) this.currentHelpScreenIndex] = (UnityEngine.Texture)null;
this.ForceGarbageCollection();
if(this.currentHelpScreenIndex > 0)
{
this.currentHelpScreenIndex--;
}
else
{
this.currentHelpScreenIndex = (int) 0;
this.SetFrontEndState(this.PopFrontEndState());
}


}


if(this.IsMenuDown())
{
this.PlayAudioClip(this.buttonPressClip);
this.characterAndBallHelpScreenTextureArray[(int) this.currentHelpScreenIndex] = (UnityEngine.Texture)null;
this.ForceGarbageCollection();
this.currentHelpScreenIndex = (int) 0;
this.SetFrontEndState(this.PopFrontEndState());
}


if(this.currentHelpScreenIndex < this.characterAndBallHelpScreenTextureArray.Length)
{
uic = uiComponentHash[(object)"HelpScreen"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.characterAndBallHelpScreenTextureArray[this.currentHelpScreenIndex]);
}


fullScreenButtonComponent = uiComponentHash[(object)"HelpScreenContinueButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(fullScreenButtonComponent.rect, this.continueButtonTexture);
// In online games, when it is the local player's turn and more than onlineMaxTurnTime seconds of
// real time have passed since onlineTurnStartTime, help closes and the popped state resumes. The
// local player's index is 0 when localPlayerIsPlayer1 and 1 otherwise; the same turn test recurs
// in the other online-aware states.
if(ScoreKeeper.gameMode == GameModeEnum.OnlineMultiplayer || ScoreKeeper.gameMode == GameModeEnum.OnlineHorse)
{
int playerIndex = (int) ScoreKeeper.currentPlayerIndex;
int shotPlayer;
if(this.localPlayerIsPlayer1)
{
shotPlayer = (int) 0;
}
else
{
shotPlayer = (int) 1;
}


if(playerIndex == shotPlayer)
{
if(UnityEngine.Time.realtimeSinceStartup - VeldaTro.onlineTurnStartTime > VeldaTro.onlineMaxTurnTime)
{
this.currentHelpScreenIndex = (int) 0;
this.SetFrontEndState(this.PopFrontEndState());
}


}


}


break;
case FrontEndStateEnum.TutorialState:
// Tutorial pages come from the current level's helpScreenIndexArray. currentTutorialScreenIndex
// walks that list, and each entry names the shared help texture slot to show; entries {3, 5} show
// the pages ending 04 and 06. Each page is loaded on demand and released when left.
int index = (int) VeldaTro.info.worldInfoArray[(int) this.world].levelInfoArray[(int) this.level].helpScreenIndexArray[(int) this.currentTutorialScreenIndex];
if(this.helpScreenTextureArray[(int) index] == null)
{
UnityEngine.Debug.Log((object)"Loading Help Screen");
this.helpScreenTextureArray[(int) index] = UnityEngine.Resources.Load((string)("Tutorial/DP_ui_tut_screen_0" + (1 + index))) as UnityEngine.Texture;
}


fullScreenButtonComponent = uiComponentHash[(object)"FullScreenButton"] as UIComponent;
// Every way out of the tutorial enters InGameSinglePlayerPlaying directly, not by popping: a tap
// past the last page, the back key on the first page, or the menu key.
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, ""))
{
this.PlayAudioClip(this.buttonPressClip);
this.helpScreenTextureArray[(int) index] = (UnityEngine.Texture)null;
this.ForceGarbageCollection();
if(this.currentTutorialScreenIndex < VeldaTro.info.worldInfoArray[(int) this.world].levelInfoArray[(int) this.level].helpScreenIndexArray.Length - 1)
{
this.currentTutorialScreenIndex++;
}
else
{
this.currentTutorialScreenIndex = (int) 0;
// On leaving, the perfect-ball notice is armed (PreNotification) only when the state is Idle and
// shotsRemaining equals 3 - GetPerfectBallIndex(). With index 1 that means 2 shots left. The
// playing state turns PreNotification into the notification screen.
if(this.perfectBallState == PerfectBallStateEnum.Idle && ScoreKeeper.shotsRemaining == 3 - ScoreKeeper.GetPerfectBallIndex())
{
this.SetPerfectBallState(PerfectBallStateEnum.PreNotification);
}


this.SetFrontEndState(FrontEndStateEnum.InGameSinglePlayerPlaying);
}


}


if(this.IsBackDown())
{
this.PlayAudioClip(this.buttonPressClip);
this.helpScreenTextureArray[(int) index] = (UnityEngine.Texture)null;
this.ForceGarbageCollection();
if(this.currentTutorialScreenIndex > 0)
{
this.currentTutorialScreenIndex--;
}
else
{
this.currentTutorialScreenIndex = (int) 0;
if(this.perfectBallState == PerfectBallStateEnum.Idle && ScoreKeeper.shotsRemaining == 3 - ScoreKeeper.GetPerfectBallIndex())
{
this.SetPerfectBallState(PerfectBallStateEnum.PreNotification);
}


this.SetFrontEndState(FrontEndStateEnum.InGameSinglePlayerPlaying);
}


}


if(this.IsMenuDown())
{
this.PlayAudioClip(this.buttonPressClip);
this.helpScreenTextureArray[(int) index] = (UnityEngine.Texture)null;
this.ForceGarbageCollection();
this.currentTutorialScreenIndex = (int) 0;
if(this.perfectBallState == PerfectBallStateEnum.Idle && ScoreKeeper.shotsRemaining == 3 - ScoreKeeper.GetPerfectBallIndex())
{
this.SetPerfectBallState(PerfectBallStateEnum.PreNotification);
}


this.SetFrontEndState(FrontEndStateEnum.InGameSinglePlayerPlaying);
}


uic = uiComponentHash[(object)"HelpScreen"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.helpScreenTextureArray[index]);
fullScreenButtonComponent = uiComponentHash[(object)"HelpScreenContinueButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(fullScreenButtonComponent.rect, this.continueButtonTexture);
break;
case FrontEndStateEnum.MultiplayerTypeSelect:
// This screen is reached only with Game Center signed in. Hand-off repeats the single-player
// resets with gameMode 2 and opens the local mode choice. Online opens Game Center's matchmaker
// for exactly two players and then waits in OnlineMatchmaking.
uic = uiComponentHash[(object)"FrontEndBackground"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.frontEndBackgroundTexture);
uic = uiComponentHash[(object)"MultiplayerTypeLabel"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, "", this.gameTypeLabelGUIStyle);
fullScreenButtonComponent = uiComponentHash[(object)"MultiplayerTypeMenuHandOffButton"] as UIComponent;
uic = uiComponentHash[(object)"MultiplayerTypeMenuHandOffButtonTexture"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.multiplayerHandOffButtonTexture);
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle))
{
this.PlayAudioClip(this.buttonPressClip);
this.PushFrontEndState(FrontEndStateEnum.MultiplayerTypeSelect);
this.gameMode = (int) 2;
this.levelSelectMode = (LevelSelectModeEnum) LevelSelectModeEnum.Game;
this.world = (int) 0;
this.SetLevel((int) 0);
this.levelPage = (int) 0;
this.horizScrollOffset = (int) 0;
this.desiredHorizScrollOffset = (int) 0;
this.SetFrontEndState(FrontEndStateEnum.MultiplayerModeSelect);
}


fullScreenButtonComponent = uiComponentHash[(object)"MultiplayerTypeMenuOnlineButton"] as UIComponent;
uic = uiComponentHash[(object)"MultiplayerTypeMenuOnlineButtonTexture"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.multiplayerOnlineButtonTexture);
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle))
{
this.PlayAudioClip(this.buttonPressClip);
this.PushFrontEndState(FrontEndStateEnum.MultiplayerTypeSelect);
// handShakeNumber = floor(Random.Range(0, 0.999) × 10000), an integer from 0 up to 9990. A random
// value of 0.4321 gives 4321.
this.handShakeNumber = (int) System.Math.Floor((double)(UnityEngine.Random.Range(0, 0.999f) * 10000));
UnityEngine.Debug.Log((object)"Showing matchmaker");
GameCenterMultiplayerBinding.showMatchmakerWithMinMaxPlayers((int) 2, (int) 2);
this.SetFrontEndState(FrontEndStateEnum.OnlineMatchmaking);
}


uic1 = uiComponentHash[(object)"ToolbarWindow"] as UIComponent;
UnityEngine.GUI.Window(0, uic1.rect, id => this.DoBackToolbarWindow(), "", this.toolbarWindowGUIStyle);
break;
case FrontEndStateEnum.MultiplayerModeSelect:
// Battle stores gameMode 2 and HORSE stores 4. Both reset world, level and scrolling and push this
// screen, so World Select's back returns here.
uic = uiComponentHash[(object)"FrontEndBackground"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.frontEndBackgroundTexture);
uic = uiComponentHash[(object)"MultiplayerModeLabel"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, "", this.gameModeLabelGUIStyle);
fullScreenButtonComponent = uiComponentHash[(object)"MultiplayerModeMenuBattleButton"] as UIComponent;
uic = uiComponentHash[(object)"MultiplayerModeMenuBattleButtonTexture"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.multiplayerBattleButtonTexture);
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle))
{
this.PlayAudioClip(this.buttonPressClip);
this.gameMode = (int) 2;
this.levelSelectMode = (LevelSelectModeEnum) LevelSelectModeEnum.Game;
this.world = (int) 0;
this.SetLevel((int) 0);
this.levelPage = (int) 0;
this.horizScrollOffset = (int) 0;
this.desiredHorizScrollOffset = (int) 0;
this.PushFrontEndState(FrontEndStateEnum.MultiplayerModeSelect);
this.SetFrontEndState(FrontEndStateEnum.WorldSelect);
}


fullScreenButtonComponent = uiComponentHash[(object)"MultiplayerModeMenuHorseButton"] as UIComponent;
uic = uiComponentHash[(object)"MultiplayerModeMenuHorseButtonTexture"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.multiplayerHorseButtonTexture);
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle))
{
this.PlayAudioClip(this.buttonPressClip);
this.gameMode = (int) 4;
this.levelSelectMode = (LevelSelectModeEnum) LevelSelectModeEnum.Game;
this.world = (int) 0;
this.SetLevel((int) 0);
this.levelPage = (int) 0;
this.horizScrollOffset = (int) 0;
this.desiredHorizScrollOffset = (int) 0;
this.PushFrontEndState(FrontEndStateEnum.MultiplayerModeSelect);
this.SetFrontEndState(FrontEndStateEnum.WorldSelect);
}


uic1 = uiComponentHash[(object)"ToolbarWindow"] as UIComponent;
UnityEngine.GUI.Window(0, uic1.rect, id => this.DoBackToolbarWindow(), "", this.toolbarWindowGUIStyle);
break;
case FrontEndStateEnum.WorldSelect:
// The worlds are laid out in one row. World i sits at world button 1's x plus i times the distance
// from button 1 to button 2, shifted by horizScrollOffset. Showing world w means bringing the
// offset to -w × that distance.
uic = uiComponentHash[(object)"FrontEndBackground"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.frontEndBackgroundTexture);
fullScreenButtonComponent = uiComponentHash[(object)"WorldMenuWorldButton1"] as UIComponent;
startPos = new UnityEngine.Vector2(fullScreenButtonComponent.rect.x, fullScreenButtonComponent.rect.y);
fullScreenButtonComponent = uiComponentHash[(object)"WorldMenuWorldButton2"] as UIComponent;
uic1 = uiComponentHash[(object)"WorldMenuWorldTexture2"] as UIComponent;
uic = uiComponentHash[(object)"WorldSelectLabel"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, "", this.chooseWorldLabelGUIStyle);
// Swipes are read only with fewer than two touches, so a second finger freezes the drag.
// Input.GetMouseButton(0) also reports a single touch while Unity's mouse simulation is on, which
// is its default.
if(UnityEngine.Input.touchCount < 2)
{
if(UnityEngine.Input.GetMouseButton((int) 0))
{
// On the press that starts a drag, the start position, the scroll offset at that moment and the
// time are stored. Later calls add the finger's x movement to that stored offset.
if(!this.horizScrolling)
{
this.horizScrolling = true;
this.horizScrollPosition = (UnityEngine.Vector2)UnityEngine.Input.mousePosition;
this.tapDownHorizScrollOffsetX = (int) this.horizScrollOffset;
this.tapDownTime = UnityEngine.Time.realtimeSinceStartup;
}


}
else
{
// On release, a flick shorter than 1 second that moved more than 10% of the screen width changes
// the world by one: a right swipe goes to the previous world, a left swipe to the next. A slower
// drag past that distance snaps to the nearest world, round(-offset / spacing). With a spacing of
// 300 and an offset of -420, round(1.4) = 1. Shorter moves keep the current world.
if(this.horizScrolling)
{
if(UnityEngine.Time.realtimeSinceStartup - this.tapDownTime < 1)
{
if(UnityEngine.Input.mousePosition.x - this.horizScrollPosition.x > this.screenSize.x * 0.1f)
{
this.PlayAudioClip(this.swipeClip);
this.world--;
}
else
{
if(UnityEngine.Input.mousePosition.x - this.horizScrollPosition.x < -this.screenSize.x * 0.1f)
{
this.PlayAudioClip(this.swipeClip);
this.world++;
}


}


}
else
{
if(System.Math.Abs(UnityEngine.Input.mousePosition.x - this.horizScrollPosition.x) > this.screenSize.x * 0.1f)
{
this.PlayAudioClip(this.swipeClip);
this.world = (int) (-System.Math.Round((double)(this.horizScrollOffset / (fullScreenButtonComponent.rect.x - startPos.x))));
}


}


// The world is clamped to the valid range, then desiredHorizScrollOffset is set to its row
// position. World 2 with a spacing of 300 gives -600.
this.world = (int) System.Math.Min(System.Math.Max((int) 0, this.world), VeldaTro.info.worldInfoArray.Length - 1);
this.desiredHorizScrollOffset = (int) (-this.world * (fullScreenButtonComponent.rect.x - startPos.x));
this.horizScrolling = false;
}


}


// While the finger is held, the offset follows it from the value at press time. Moving 50 pixels
// right from an offset of -300 gives -250.
if(this.horizScrolling && UnityEngine.Input.GetMouseButton((int) 0))
{
this.horizScrollOffset = (int) (this.tapDownHorizScrollOffsetX + (UnityEngine.Input.mousePosition.x - this.horizScrollPosition.x));
}


}


for (i = (int) 0; i < VeldaTro.info.worldInfoArray.Length; i++)
{
UnityEngine.Vector2 worldButtonPos = new UnityEngine.Vector2(startPos.x + i * (fullScreenButtonComponent.rect.x - startPos.x), startPos.y);
if(VeldaTro.status.worldStatusArray[(int) i].locked)
{
UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(worldButtonPos.x + this.horizScrollOffset, worldButtonPos.y, uic1.rect.width, uic1.rect.height), this.lockedWorldButtonTextureArray[i]);
}
else
{
UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(worldButtonPos.x + this.horizScrollOffset, worldButtonPos.y, uic1.rect.width, uic1.rect.height), this.worldButtonTextureArray[i]);
if(UnityEngine.GUI.Button(new UnityEngine.Rect(worldButtonPos.x + this.horizScrollOffset, worldButtonPos.y, fullScreenButtonComponent.rect.width, fullScreenButtonComponent.rect.height), "", this.transparentGUIStyle) && UnityEngine.Mathf.Abs(this.horizScrollOffset - this.desiredHorizScrollOffset) < this.screenSize.x * 0.01f)
{
// Tapping the current world pushes WorldSelect and opens its levels with scrolling reset. Tapping
// a neighbour instead scrolls one step toward it. From world 1, tapping world 2 lowers
// desiredHorizScrollOffset by one spacing and makes world 2 current.
if(this.world == i)
{
this.PlayAudioClip(this.buttonPressClip);
this.horizScrolling = false;
this.horizScrollOffset = (int) 0;
this.desiredHorizScrollOffset = (int) 0;
this.PushFrontEndState(FrontEndStateEnum.WorldSelect);
this.SetFrontEndState(FrontEndStateEnum.LevelSelect);
}
else
{
if(this.world == i + 1)
{
this.PlayAudioClip(this.swipeClip);
this.desiredHorizScrollOffset = (int) (this.desiredHorizScrollOffset + (fullScreenButtonComponent.rect.x - startPos.x));
this.world = (int) i;
}
else
{
if(this.world == i - 1)
{
this.PlayAudioClip(this.swipeClip);
this.desiredHorizScrollOffset = (int) (this.desiredHorizScrollOffset - (fullScreenButtonComponent.rect.x - startPos.x));
this.world = (int) i;
}


}


}


}


}


}


uic1 = uiComponentHash[(object)"ToolbarWindow"] as UIComponent;
UnityEngine.GUI.Window(0, uic1.rect, id => this.DoBackToolbarWindow(), "", this.toolbarWindowGUIStyle);
break;
case FrontEndStateEnum.LevelSelect:
// Level pages hold 15 levels in 5 columns by 3 rows. The last page index is (firstCustomLevel - 2)
// / 15. With firstCustomLevel 32, regular levels 0 to 30 fill pages 0, 1 and 2. Dragging is
// handled only when that index is above 0.
uic = uiComponentHash[(object)"FrontEndBackground"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.frontEndBackgroundTexture);
uic = uiComponentHash[(object)"LevelSelectLabel"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, "", this.chooseLevelLabelGUIStyle);
if((VeldaTro.info.worldInfoArray[(int) this.world].firstCustomLevel - 2) / 15 > 0)
{
fullScreenButtonComponent = uiComponentHash[(object)"LevelMenuLevelButtonRow1Col1"] as UIComponent;
startPos = new UnityEngine.Vector2(fullScreenButtonComponent.rect.x, fullScreenButtonComponent.rect.y);
// One page width is the distance from row 1 column 1 to row 1 column 6. The grid below uses the
// same distance to shift each later page.
fullScreenButtonComponent = uiComponentHash[(object)"LevelMenuLevelButtonRow1Col6"] as UIComponent;
if(UnityEngine.Input.touchCount < 2)
{
if(UnityEngine.Input.GetMouseButton((int) 0))
{
if(!this.horizScrolling)
{
// Unlike World Select, the swipe sound plays when the finger goes down, and again on release if
// the page changes.
this.PlayAudioClip(this.swipeClip);
this.horizScrolling = true;
this.horizScrollPosition = (UnityEngine.Vector2)UnityEngine.Input.mousePosition;
this.tapDownHorizScrollOffsetX = (int) this.horizScrollOffset;
this.tapDownTime = UnityEngine.Time.realtimeSinceStartup;
}


}
else
{
if(this.horizScrolling)
{
// Release rules match World Select: a quick flick past 10% of the width moves one page; a slow
// drag snaps to round(-offset / page width).
if(UnityEngine.Time.realtimeSinceStartup - this.tapDownTime < 1)
{
if(UnityEngine.Input.mousePosition.x - this.horizScrollPosition.x > this.screenSize.x * 0.1f)
{
this.PlayAudioClip(this.swipeClip);
this.levelPage--;
}
else
{
if(UnityEngine.Input.mousePosition.x - this.horizScrollPosition.x < -this.screenSize.x * 0.1f)
{
this.PlayAudioClip(this.swipeClip);
this.levelPage++;
}


}


}
else
{
if(System.Math.Abs(UnityEngine.Input.mousePosition.x - this.horizScrollPosition.x) > this.screenSize.x * 0.1f)
{
this.PlayAudioClip(this.swipeClip);
this.levelPage = (int) (-System.Math.Round((double)(this.horizScrollOffset / (fullScreenButtonComponent.rect.x - startPos.x))));
}


}


// The page is clamped to 0 through (firstCustomLevel - 2) / 15, and its target offset becomes
// -levelPage × page width.
this.levelPage = (int) System.Math.Min(System.Math.Max((int) 0, this.levelPage), (VeldaTro.info.worldInfoArray[(int) this.world].firstCustomLevel - 2) / 15);
this.desiredHorizScrollOffset = (int) (-this.levelPage * (fullScreenButtonComponent.rect.x - startPos.x));
this.horizScrolling = false;
}


}


if(this.horizScrolling && UnityEngine.Input.GetMouseButton((int) 0))
{
this.horizScrollOffset = (int) (this.tapDownHorizScrollOffsetX + (UnityEngine.Input.mousePosition.x - this.horizScrollPosition.x));
}


}


}


// fiveCounter, c and fifteenCounter track column, row and page as the loop runs, so fifteenCounter
// always equals i / 15. After level 14 it becomes 1, so level 15 starts page 1.
int fifteenCounter = (int) 0;
int c = (int) 0;
int fiveCounter = (int) 0;
int h = (int) 0;
int m = (int) 0;
// The ball, logo and number offsets are measured from the first slot's texture rect and reused for
// every slot. Ball offsets are added to each slot's texture rect; logo and number offsets to its
// button rect.
uic = uiComponentHash[(object)"LevelMenuLevelButtonTextureRow1Col1"] as UIComponent;
string levelButtonTextureName = (string)"LevelButtonBall1";
UIComponent levelButtonTextureComponent = uiComponentHash[(object)levelButtonTextureName] as UIComponent;
UnityEngine.Vector2 levelButtonBallOffset = new UnityEngine.Vector2(levelButtonTextureComponent.rect.x - uic.rect.x, levelButtonTextureComponent.rect.y - uic.rect.y);
levelButtonTextureName = (string)"LevelButtonBall2";
levelButtonTextureComponent = uiComponentHash[(object)levelButtonTextureName] as UIComponent;
UnityEngine.Vector2 levelButtonBallOffset2 = new UnityEngine.Vector2(levelButtonTextureComponent.rect.x - uic.rect.x, levelButtonTextureComponent.rect.y - uic.rect.y);
levelButtonTextureName = (string)"LevelButtonBall3";
levelButtonTextureComponent = uiComponentHash[(object)levelButtonTextureName] as UIComponent;
UnityEngine.Vector2 levelButtonBallOffset3 = new UnityEngine.Vector2(levelButtonTextureComponent.rect.x - uic.rect.x, levelButtonTextureComponent.rect.y - uic.rect.y);
// All three balls take their size from LevelButtonBall3.
UnityEngine.Vector2 levelButtonBallSize = new UnityEngine.Vector2(levelButtonTextureComponent.rect.width, levelButtonTextureComponent.rect.height);
levelButtonTextureName = (string)"LevelButtonDPLogo";
levelButtonTextureComponent = uiComponentHash[(object)levelButtonTextureName] as UIComponent;
UnityEngine.Vector2 levelButtonDPLogoOffset = new UnityEngine.Vector2(levelButtonTextureComponent.rect.x - uic.rect.x, levelButtonTextureComponent.rect.y - uic.rect.y);
UnityEngine.Vector2 levelButtonDPLogoSize = new UnityEngine.Vector2(levelButtonTextureComponent.rect.width, levelButtonTextureComponent.rect.height);
levelButtonTextureName = (string)"LevelButtonNumber";
levelButtonTextureComponent = uiComponentHash[(object)levelButtonTextureName] as UIComponent;
UnityEngine.Vector2 levelButtonNumberOffset = new UnityEngine.Vector2(levelButtonTextureComponent.rect.x - uic.rect.x, levelButtonTextureComponent.rect.y - uic.rect.y);
startScreenScoreFontComponent = uiComponentHash[(object)"FontDigit"] as UIComponent;
startScreenScoreFontSize = new UnityEngine.Vector2(startScreenScoreFontComponent.rect.width, startScreenScoreFontComponent.rect.height);
startScreenScoreFontTextComponent = uiComponentHash[(object)"FontDigitText"] as UIComponent;
startScreenScoreFontTextSize = new UnityEngine.Vector2(startScreenScoreFontTextComponent.rect.width, startScreenScoreFontTextComponent.rect.height);
UIComponent levelButtonPos1Component = uiComponentHash[(object)"LevelMenuLevelButtonRow1Col1"] as UIComponent;
UIComponent levelButtonPos2Component = uiComponentHash[(object)"LevelMenuLevelButtonRow1Col2"] as UIComponent;
UIComponent levelButtonPos3Component = uiComponentHash[(object)"LevelMenuLevelButtonRow2Col1"] as UIComponent;
UIComponent levelButtonPos4Component = uiComponentHash[(object)"LevelMenuLevelButtonRow1Col6"] as UIComponent;
UIComponent levelButtonUVPos1Component = uiComponentHash[(object)"LevelMenuLevelButtonTextureRow1Col1"] as UIComponent;
UIComponent levelButtonUVPos2Component = uiComponentHash[(object)"LevelMenuLevelButtonTextureRow1Col2"] as UIComponent;
UIComponent levelButtonUVPos3Component = uiComponentHash[(object)"LevelMenuLevelButtonTextureRow2Col1"] as UIComponent;
// deltaXPos and deltaYPos are the button column and row steps, deltaXPos2 is the page width, and
// deltaUVXPos and deltaUVYPos are the same column and row steps for the texture rects.
float deltaXPos = levelButtonPos2Component.rect.x - levelButtonPos1Component.rect.x;
float deltaXPos2 = levelButtonPos4Component.rect.x - levelButtonPos1Component.rect.x;
float deltaYPos = levelButtonPos3Component.rect.y - levelButtonPos1Component.rect.y;
float deltaUVXPos = levelButtonUVPos2Component.rect.x - levelButtonUVPos1Component.rect.x;
float deltaUVYPos = levelButtonUVPos3Component.rect.y - levelButtonUVPos1Component.rect.y;
UnityEngine.Rect levelButtonPosition = new UnityEngine.Rect();
UnityEngine.Rect levelButtonUVPos = new UnityEngine.Rect();
bool targetReached = (bool) false;
// Only regular levels are listed, indexes 0 to firstCustomLevel - 2. Custom levels start at
// firstCustomLevel - 1 and are picked on the CustomShot screen.
for (i = (int) 0; i < VeldaTro.info.worldInfoArray[(int) this.world].firstCustomLevel - 1; i++)
{
if(ReferenceEquals( VeldaTro.status.worldStatusArray, null ))
{
UnityEngine.Debug.Log((object)"WorldStatusArray is null");
}


if(ReferenceEquals( VeldaTro.status.worldStatusArray[(int) this.world], null ))
{
UnityEngine.Debug.Log((object)(string)("World " + +this.world + "is null"));
}
else
{
if(ReferenceEquals( VeldaTro.status.worldStatusArray[(int) this.world].levelStatusArray[(int) i], null ))
{
UnityEngine.Debug.Log((object)(string)("World " + +this.world + ", level " + +i + "is null"));
}


}


// The column is h = i % 5 and the row is m = (i / 5) % 3. Level 17 lands at column 2, row 0 of
// page 1: first x + one page width + two column steps + the scroll offset.
h = (int) i % 5;
m = (int) (i / 5 % 3);
levelButtonPosition = new UnityEngine.Rect(levelButtonPos1Component.rect.x + (float)(fifteenCounter * deltaXPos2) + (float)(h * deltaXPos) + this.horizScrollOffset, levelButtonPos1Component.rect.y + (float)(m * deltaYPos), levelButtonPos1Component.rect.width, levelButtonPos1Component.rect.height);
levelButtonUVPos = new UnityEngine.Rect(levelButtonUVPos1Component.rect.x + (float)(fifteenCounter * deltaXPos2) + (float)(h * deltaUVXPos) + this.horizScrollOffset, levelButtonUVPos1Component.rect.y + (float)(m * deltaUVYPos), levelButtonUVPos1Component.rect.width, levelButtonUVPos1Component.rect.height);
// A slot at or past the last index of the world's levelStatusArray is drawn locked and gets no
// button at all.
if(i >= VeldaTro.status.worldStatusArray[(int) this.world].levelStatusArray.Length - 1)
{
UnityEngine.GUI.DrawTexture(levelButtonUVPos, (UnityEngine.Texture)this.lockedLevelTexture);
}
else
{
// A locked level cannot be chosen. Once scrolling has settled, a tap on it only moves to its page
// (i / 15) when that page is not the current one.
if(VeldaTro.status.worldStatusArray[(int) this.world].levelStatusArray[(int) i].locked)
{
UnityEngine.GUI.DrawTexture(levelButtonUVPos, (UnityEngine.Texture)this.lockedLevelTexture);
if(VeldaTro.info.worldInfoArray[(int) this.world].levelInfoArray[(int) i].dpLevel == true)
{
UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((float)((UnityEngine.Rect)levelButtonPosition ).x + (float)((UnityEngine.Vector2)levelButtonDPLogoOffset ).x, (float)((UnityEngine.Rect)levelButtonPosition ).y + (float)((UnityEngine.Vector2)levelButtonDPLogoOffset ).y, (float)((UnityEngine.Vector2)levelButtonDPLogoSize ).x, (float)((UnityEngine.Vector2)levelButtonDPLogoSize ).y), (UnityEngine.Texture)this.levelButtonDPLogoTexture);
}


if(UnityEngine.GUI.Button(levelButtonPosition, (string)"", (UnityEngine.GUIStyle)this.transparentGUIStyle))
{
if(this.horizScrollOffset == this.desiredHorizScrollOffset && this.levelPage != i / 15)
{
this.levelPage = (int) (i / 15);
this.desiredHorizScrollOffset = (int) (0 - (float)(this.levelPage * deltaXPos2));
}


}


}
else
{
// An unlocked slot shows its background, an optional logo, three balls and its 1-based number. The
// balls light when highScore reaches targetScore[0], [1] and [2] in turn, so a high score between
// the first and second targets lights only the first ball.
UnityEngine.GUI.DrawTexture(levelButtonUVPos, (UnityEngine.Texture)this.levelButtonBackgroundTexture);
if(VeldaTro.info.worldInfoArray[(int) this.world].levelInfoArray[(int) i].dpLevel == true)
{
UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((float)((UnityEngine.Rect)levelButtonPosition ).x + (float)((UnityEngine.Vector2)levelButtonDPLogoOffset ).x, (float)((UnityEngine.Rect)levelButtonPosition ).y + (float)((UnityEngine.Vector2)levelButtonDPLogoOffset ).y, (float)((UnityEngine.Vector2)levelButtonDPLogoSize ).x, (float)((UnityEngine.Vector2)levelButtonDPLogoSize ).y), (UnityEngine.Texture)this.levelButtonDPLogoTexture);
}


targetReached = (bool) false;
targetReached = VeldaTro.status.worldStatusArray[(int) this.world].levelStatusArray[(int) i].highScore >= VeldaTro.info.worldInfoArray[(int) this.world].levelInfoArray[(int) i].targetScore[(int) 0];
UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((float)((UnityEngine.Rect)levelButtonUVPos ).x + (float)((UnityEngine.Vector2)levelButtonBallOffset ).x, (float)((UnityEngine.Rect)levelButtonUVPos ).y + (float)((UnityEngine.Vector2)levelButtonBallOffset ).y, (float)((UnityEngine.Vector2)levelButtonBallSize ).x, (float)((UnityEngine.Vector2)levelButtonBallSize ).y), !targetReached ? this.levelButtonUnlitBallTexture : this.levelButtonLitBallTexture);
targetReached = VeldaTro.status.worldStatusArray[(int) this.world].levelStatusArray[(int) i].highScore >= VeldaTro.info.worldInfoArray[(int) this.world].levelInfoArray[(int) i].targetScore[(int) 1];
UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((float)((UnityEngine.Rect)levelButtonUVPos ).x + (float)((UnityEngine.Vector2)levelButtonBallOffset2 ).x, (float)((UnityEngine.Rect)levelButtonUVPos ).y + (float)((UnityEngine.Vector2)levelButtonBallOffset2 ).y, (float)((UnityEngine.Vector2)levelButtonBallSize ).x, (float)((UnityEngine.Vector2)levelButtonBallSize ).y), !targetReached ? this.levelButtonUnlitBallTexture : this.levelButtonLitBallTexture);
targetReached = VeldaTro.status.worldStatusArray[(int) this.world].levelStatusArray[(int) i].highScore >= VeldaTro.info.worldInfoArray[(int) this.world].levelInfoArray[(int) i].targetScore[(int) 2];
UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((float)((UnityEngine.Rect)levelButtonUVPos ).x + (float)((UnityEngine.Vector2)levelButtonBallOffset3 ).x, (float)((UnityEngine.Rect)levelButtonUVPos ).y + (float)((UnityEngine.Vector2)levelButtonBallOffset3 ).y, (float)((UnityEngine.Vector2)levelButtonBallSize ).x, (float)((UnityEngine.Vector2)levelButtonBallSize ).y), !targetReached ? this.levelButtonUnlitBallTexture : this.levelButtonLitBallTexture);
Hud.DrawHudString((string)("" + (i + 1)), new UnityEngine.Vector2((float)((UnityEngine.Rect)levelButtonPosition ).x + (float)((UnityEngine.Vector2)levelButtonNumberOffset ).x, (float)((UnityEngine.Rect)levelButtonPosition ).y + (float)((UnityEngine.Vector2)levelButtonNumberOffset ).y), (UnityEngine.Vector2)startScreenScoreFontSize, (UnityEngine.Vector2)startScreenScoreFontTextSize, (UnityEngine.Texture[])this.fontTextureArray, (HudStringJustificationEnum)HudStringJustificationEnum.Centered, (bool)false, (bool)false);
// A tap is ignored until horizScrollOffset equals desiredHorizScrollOffset exactly. On another
// page it only scrolls there. On the current page it resets scrolling, stores the level with
// SetLevel and calls LevelSelected.
if(UnityEngine.GUI.Button(levelButtonPosition, (string)"", (UnityEngine.GUIStyle)this.transparentGUIStyle))
{
if(this.horizScrollOffset == this.desiredHorizScrollOffset)
{
if(this.levelPage != i / 15)
{
this.levelPage = (int) (i / 15);
this.desiredHorizScrollOffset = (int) (0 - (float)(this.levelPage * deltaXPos2));
}
else
{
this.PlayAudioClip(this.buttonPressClip);
this.horizScrolling = false;
this.horizScrollOffset = (int) 0;
this.desiredHorizScrollOffset = (int) 0;
this.SetLevel((int) i);
this.LevelSelected();
}


}


}


}


}


fiveCounter++;
if(fiveCounter > 4)
{
fiveCounter = (int) 0;
c++;
if(c > 2)
{
c = (int) 0;
fifteenCounter++;
}


}


}


uic1 = uiComponentHash[(object)"ToolbarWindow"] as UIComponent;
UnityEngine.GUI.Window(0, uic1.rect, id => this.DoBackToolbarWindow(), "", this.toolbarWindowGUIStyle);
break;
case FrontEndStateEnum.CharacterAndBallSelect:
// This screen has two rows, each scrolled on its own with 7 items per page. Characters use
// horizScrollOffset and characterTypePage; balls use horizScrollOffsetLower and ballTypePage.
uic = uiComponentHash[(object)"BallAndPlayerSelectLabel"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, "", this.ballAndPlayerLabelGUIStyle);
fullScreenButtonComponent = uiComponentHash[(object)"CharBallMenuCharButton1"] as UIComponent;
startPos = new UnityEngine.Vector2(fullScreenButtonComponent.rect.x, fullScreenButtonComponent.rect.y);
fullScreenButtonComponent = uiComponentHash[(object)"CharBallMenuCharButton6"] as UIComponent;
if(UnityEngine.Input.touchCount < 2)
{
if(UnityEngine.Input.GetMouseButton((int) 0))
{
if(!this.horizScrolling)
{
fullScreenButtonComponent = uiComponentHash[(object)"CharBallMenuCharButton1"] as UIComponent;
// On touch-down the row is chosen by height. GUI y grows downward while mouse y grows upward,
// hence Screen.height - mousePosition.y. The split is halfway between the bottom of character
// button 1 and the top of ball button 1: with 150 and 250 the split is 200, and a touch at GUI y
// 210 scrolls the ball row.
float minCharacterHeight = fullScreenButtonComponent.rect.y + fullScreenButtonComponent.rect.height;
fullScreenButtonComponent = uiComponentHash[(object)"CharBallMenuBallButton1"] as UIComponent;
minCharacterHeight = (float)(minCharacterHeight + ((fullScreenButtonComponent.rect.y - minCharacterHeight ) * 0.5));
this.lowerScrolling = !((float)(UnityEngine.Screen.height - UnityEngine.Input.mousePosition.y) < minCharacterHeight);
// A drag starts only if the touched row has more than one page, (count - 1) / 7 > 0. Eight balls
// give 1 and start a drag; seven give 0 and do not.
if(!this.lowerScrolling && (VeldaTro.info.characterInfoArray.Length - 1) / 7 > 0 || this.lowerScrolling && (VeldaTro.info.ballInfoArray.Length - 1) / 7 > 0)
{
this.PlayAudioClip(this.swipeClip);
this.horizScrolling = true;
this.horizScrollPosition = (UnityEngine.Vector2)UnityEngine.Input.mousePosition;
this.tapDownHorizScrollOffsetX = (int) (this.lowerScrolling ? this.horizScrollOffsetLower : this.horizScrollOffset);
this.tapDownTime = UnityEngine.Time.realtimeSinceStartup;
}


}


}
else
{
if(this.horizScrolling)
{
// Release works as in World Select, applied to the touched row's page and offset. Afterwards both
// pages are clamped and both target offsets recomputed.
if(UnityEngine.Time.realtimeSinceStartup - this.tapDownTime < 1)
{
if(UnityEngine.Input.mousePosition.x - this.horizScrollPosition.x > this.screenSize.x * 0.1)
{
this.PlayAudioClip(this.swipeClip);
if(this.lowerScrolling)
{
this.ballTypePage--;
}
else
{
this.characterTypePage--;
}


}
else
{
if(UnityEngine.Input.mousePosition.x - this.horizScrollPosition.x < this.screenSize.x * -0.1)
{
this.PlayAudioClip(this.swipeClip);
if(this.lowerScrolling)
{
this.ballTypePage++;
}
else
{
this.characterTypePage++;
}


}


}


}
else
{
if(System.Math.Abs((UnityEngine.Input.mousePosition.x - this.horizScrollPosition.x)) > this.screenSize.x * 0.1)
{
this.PlayAudioClip(this.swipeClip);
if(this.lowerScrolling)
{
this.ballTypePage = (int) (-System.Math.Round((double)(this.horizScrollOffsetLower / (fullScreenButtonComponent.rect.x - startPos.x))));
}
else
{
this.characterTypePage = (int) (-System.Math.Round((double)(this.horizScrollOffset / (fullScreenButtonComponent.rect.x - startPos.x))));
}


}


}


this.characterTypePage = (int) System.Math.Min((int) System.Math.Max((int) 0, (int) this.characterTypePage), (int) (VeldaTro.info.characterInfoArray.Length - 1) / 7);
this.ballTypePage = (int) System.Math.Min((int) System.Math.Max((int) 0, (int) this.ballTypePage), (int) (VeldaTro.info.ballInfoArray.Length - 1) / 7);
this.desiredHorizScrollOffset = (int) (-this.characterTypePage * (fullScreenButtonComponent.rect.x - startPos.x));
this.desiredHorizScrollOffsetLower = (int) (-this.ballTypePage * (fullScreenButtonComponent.rect.x - startPos.x));
this.horizScrolling = false;
}


// horizScrolling is cleared on every release, including presses that never started a drag.
this.horizScrolling = false;
}


if(this.horizScrolling && UnityEngine.Input.GetMouseButton((int) 0))
{
if(this.lowerScrolling)
{
this.horizScrollOffsetLower = (int) (this.tapDownHorizScrollOffsetX + (UnityEngine.Input.mousePosition.x - this.horizScrollPosition.x));
}
else
{
this.horizScrollOffset = (int) (this.tapDownHorizScrollOffsetX + (UnityEngine.Input.mousePosition.x - this.horizScrollPosition.x));
}


}


// Same online turn timeout as on the help screens; here it pops out of the selection screen.
if(ScoreKeeper.gameMode == GameModeEnum.OnlineMultiplayer || ScoreKeeper.gameMode == GameModeEnum.OnlineHorse)
{
int playerIndex_1 = (int) ScoreKeeper.currentPlayerIndex;
int shotPlayer_1;
if(this.localPlayerIsPlayer1)
{
shotPlayer_1 = (int) 0;
}
else
{
shotPlayer_1 = (int) 1;
}


if(playerIndex_1 == shotPlayer_1)
{
if(UnityEngine.Time.realtimeSinceStartup - VeldaTro.onlineTurnStartTime > VeldaTro.onlineMaxTurnTime)
{
this.SetFrontEndState(this.PopFrontEndState());
}


}


}


}


// The character row eases toward its target by screenSize.x × 12 / 480 pixels per call and stops
// exactly on it: 12 pixels on a 480-wide screen, 24 on a 960-wide one. Because OnGUI runs several
// times per frame, each frame moves a multiple of that.
if(this.horizScrollOffset > this.desiredHorizScrollOffset)
{
this.horizScrollOffset = (int) System.Math.Max((int) (this.horizScrollOffset - this.screenSize.x * 12 / 480), (int) this.desiredHorizScrollOffset);
}
else
{
if(this.horizScrollOffset < this.desiredHorizScrollOffset)
{
this.horizScrollOffset = (int) System.Math.Min((int) (this.horizScrollOffset + this.screenSize.x * 12 / 480), (int) this.desiredHorizScrollOffset);
}


}


// A character slot's x is button 1's x + (i % 7) × the step from button 1 to 2 + (i / 7) × the
// distance from button 1 to 7, plus scroll. Character 9 sits in column 2 of page 1. The ball row
// uses the same rule with its own buttons.
UIComponent characterButtonPos1Component = uiComponentHash[(object)"CharBallMenuCharButton1"] as UIComponent;
UIComponent characterButtonPos2Component = uiComponentHash[(object)"CharBallMenuCharButton2"] as UIComponent;
UIComponent characterButtonPos3Component = uiComponentHash[(object)"CharBallMenuCharButton7"] as UIComponent;
UIComponent characterButtonUVPos1Component = uiComponentHash[(object)"CharBallMenuCharButtonTexture1"] as UIComponent;
float deltaCharXPos = characterButtonPos3Component.rect.x - characterButtonPos1Component.rect.x;
float deltaUVCharXPos = characterButtonPos2Component.rect.x - characterButtonPos1Component.rect.x;
UIComponent ballButtonPos1Component = uiComponentHash[(object)"CharBallMenuBallButton1"] as UIComponent;
UIComponent ballButtonPos2Component = uiComponentHash[(object)"CharBallMenuBallButton2"] as UIComponent;
UIComponent ballButtonPos3Component = uiComponentHash[(object)"CharBallMenuBallButton7"] as UIComponent;
UIComponent ballButtonUVPos1Component = uiComponentHash[(object)"CharBallMenuBallButtonTexture1"] as UIComponent;
float deltaBallXPos = ballButtonPos3Component.rect.x - ballButtonPos1Component.rect.x;
float deltaUVBallXPos = ballButtonPos2Component.rect.x - ballButtonPos1Component.rect.x;
UnityEngine.Rect characterButtonPosition = new UnityEngine.Rect();
UnityEngine.Rect characterButtonUVPosition = new UnityEngine.Rect();
for (i = (int) 0; i < VeldaTro.info.characterInfoArray.Length; i++)
{
// Character 6 is not placed by that rule: it goes five steps along, at the ball row's y.
if(i == (int) 6)
{
characterButtonPosition = new UnityEngine.Rect(characterButtonPos1Component.rect.x + (float)(5 * deltaUVCharXPos) + this.horizScrollOffset, ballButtonPos1Component.rect.y, characterButtonPos1Component.rect.width, characterButtonPos1Component.rect.height);
characterButtonUVPosition = new UnityEngine.Rect(characterButtonUVPos1Component.rect.x + (float)(5 * deltaUVCharXPos) + this.horizScrollOffset, ballButtonUVPos1Component.rect.y, characterButtonUVPos1Component.rect.width, characterButtonUVPos1Component.rect.height);
}
else
{
characterButtonPosition = new UnityEngine.Rect(characterButtonPos1Component.rect.x + (float)(i % 7 * deltaUVCharXPos) + (float)(i / 7 * deltaCharXPos) + this.horizScrollOffset, characterButtonPos1Component.rect.y, characterButtonPos1Component.rect.width, characterButtonPos1Component.rect.height);
characterButtonUVPosition = new UnityEngine.Rect(characterButtonUVPos1Component.rect.x + (float)(i % 7 * deltaUVCharXPos) + (float)(i / 7 * deltaCharXPos) + this.horizScrollOffset, characterButtonUVPos1Component.rect.y, characterButtonUVPos1Component.rect.width, characterButtonUVPos1Component.rect.height);
}


// The selection highlight is drawn first, with the background and art on top.
if(this.characterType == i)
{
UnityEngine.GUI.DrawTexture(characterButtonUVPosition, (UnityEngine.Texture)this.ballAndCharacterSelectTexture);
}


if(!VeldaTro.status.characterStatusArray[(int) i].locked)
{
UnityEngine.GUI.DrawTexture(characterButtonUVPosition, this.ballAndCharacterBackgroundTexture);
UnityEngine.GUI.DrawTexture(characterButtonUVPosition, this.charButtonTextureArray[(int) i]);
if(UnityEngine.GUI.Button(characterButtonPosition, (string)"", (UnityEngine.GUIStyle)this.transparentGUIStyle))
{
// Taps act only when the row has settled. On another page a tap scrolls there. On the current page
// it picks the character and passes the current player's character and ball to
// SetPlayerCharacterAndBallTypes. In HORSE modes during Copy the choice is refused, so the copying
// player keeps the same setup.
if(this.horizScrollOffset == this.desiredHorizScrollOffset)
{
if(this.characterTypePage != i / 7)
{
this.characterTypePage = (int) (i / 7);
this.desiredHorizScrollOffset = (int) (0 - (float)this.characterTypePage * deltaCharXPos);
}
else
{
if(this.characterType != i)
{
if(ScoreKeeper.gameMode != GameModeEnum.MultiplayerHorse && ScoreKeeper.gameMode != GameModeEnum.OnlineHorse || ScoreKeeper.horseState != HorseStateEnum.Copy)
{
this.PlayAudioClip(this.buttonPressClip);
this.characterType = (int) i;
this.SetPlayerCharacterAndBallTypes((int) ScoreKeeper.currentPlayerIndex, (int) this.characterType, (int) this.ballType);
}


}


}


}


}


}
else
{
UnityEngine.GUI.DrawTexture(characterButtonUVPosition, (UnityEngine.Texture)this.ballAndCharacterGrayBackgroundTexture);
if(this.charButtonTextureArray[(int) i] != null)
{
UnityEngine.GUI.DrawTexture(characterButtonUVPosition, this.charButtonLockedTextureArray[(int) i]);
}


// A locked character on the current page opens the store only for characters 5 and 6, at items 0
// and 1 (i - 5). This happens only outside online modes and in the full build. InGamePaused is
// pushed so the store's back button lands on the pause screen.
if(UnityEngine.GUI.Button(characterButtonPosition, (string)"", (UnityEngine.GUIStyle)this.transparentGUIStyle) && this.horizScrollOffset == this.desiredHorizScrollOffset)
{
if(this.characterTypePage != i / 7)
{
this.characterTypePage = (int) (i / 7);
this.desiredHorizScrollOffset = (int) (0 - (float)this.characterTypePage * deltaCharXPos);
}
else
{
if(i == (int) 5 || i == (int) 6)
{
if(ScoreKeeper.gameMode != GameModeEnum.OnlineMultiplayer && ScoreKeeper.gameMode != GameModeEnum.OnlineHorse && VeldaTro.isLiteVersion == (bool) false)
{
this.PushFrontEndState(FrontEndStateEnum.InGamePaused);
this.selectedStoreItemIndex = (int) (i - 5);
this.SetFrontEndState(FrontEndStateEnum.Store);
}


}


}


}


}


}


// The ball row eases at screenSize.x × 7 / 480 pixels per call, slower than the character row.
if(this.horizScrollOffsetLower > this.desiredHorizScrollOffsetLower)
{
this.horizScrollOffsetLower = (int) System.Math.Max((int) (this.horizScrollOffsetLower - this.screenSize.x * 7 / 480), (int) this.desiredHorizScrollOffsetLower);
}
else
{
if(this.horizScrollOffsetLower < this.desiredHorizScrollOffsetLower)
{
this.horizScrollOffsetLower = (int) System.Math.Min((int) (this.horizScrollOffsetLower + this.screenSize.x * 7 / 480), (int) this.desiredHorizScrollOffsetLower);
}


}


for (i = (int) 0; i < VeldaTro.info.ballInfoArray.Length; i++)
{
characterButtonPosition = new UnityEngine.Rect(ballButtonPos1Component.rect.x + (float)(i % 7 * deltaUVBallXPos) + (float)(i / 7 * deltaBallXPos) + this.horizScrollOffsetLower, ballButtonPos1Component.rect.y, ballButtonPos1Component.rect.width, ballButtonPos1Component.rect.height);
characterButtonUVPosition = new UnityEngine.Rect(ballButtonUVPos1Component.rect.x + (float)(i % 7 * deltaUVBallXPos) + (float)(i / 7 * deltaBallXPos) + this.horizScrollOffsetLower, ballButtonUVPos1Component.rect.y, ballButtonUVPos1Component.rect.width, ballButtonUVPos1Component.rect.height);
if(this.ballType == i)
{
UnityEngine.GUI.DrawTexture(characterButtonUVPosition, (UnityEngine.Texture)this.ballAndCharacterSelectTexture);
}


if(!VeldaTro.status.ballStatusArray[(int) i].locked)
{
UnityEngine.GUI.DrawTexture(characterButtonUVPosition, this.ballAndCharacterBackgroundTexture);
UnityEngine.GUI.DrawTexture(characterButtonUVPosition, this.ballButtonTextureArray[(int) i]);
if(UnityEngine.GUI.Button(characterButtonPosition, (string)"", (UnityEngine.GUIStyle)this.transparentGUIStyle))
{
// A ball's page is i / 7, the page it is drawn on.
if(this.ballTypePage != i / 7)
{
this.ballTypePage = (int) (i / 7);
this.desiredHorizScrollOffsetLower = (int) (0 - (float)this.ballTypePage * deltaBallXPos);
}
else
{
if(this.ballType != i)
{
if(ScoreKeeper.gameMode != GameModeEnum.MultiplayerHorse && ScoreKeeper.gameMode != GameModeEnum.OnlineHorse || ScoreKeeper.horseState != HorseStateEnum.Copy)
{
this.PlayAudioClip(this.buttonPressClip);
this.ballType = (int) i;
this.SetPlayerCharacterAndBallTypes((int) ScoreKeeper.currentPlayerIndex, (int) this.characterType, (int) this.ballType);
}


}


}


}


}
else
{
UnityEngine.GUI.DrawTexture(characterButtonUVPosition, (UnityEngine.Texture)this.ballAndCharacterGrayBackgroundTexture);
if(this.ballButtonTextureArray[(int) i] != null)
{
UnityEngine.GUI.DrawTexture(characterButtonUVPosition, this.ballButtonLockedTextureArray[(int) i]);
}


// Locked balls can only scroll their row; they never open the store.
if(UnityEngine.GUI.Button(characterButtonPosition, (string)"", (UnityEngine.GUIStyle)this.transparentGUIStyle))
{
if(this.ballTypePage != i / 7)
{
this.ballTypePage = (int) (i / 7);
this.desiredHorizScrollOffsetLower = (int) (0 - (float)this.ballTypePage * deltaBallXPos);
}


}


}


}


uic1 = uiComponentHash[(object)"ToolbarWindow"] as UIComponent;
UnityEngine.GUI.Window(0, uic1.rect, id => this.DoBackToolbarWindow(), "", this.toolbarWindowGUIStyle);
break;
case FrontEndStateEnum.InGameSinglePlayerPlaying:
// A PreNotification is turned into the notification screen exactly once. This state is pushed so
// the notice can pop back here, and the perfect-ball state moves on to PostNotification.
if(this.perfectBallState == PerfectBallStateEnum.PreNotification)
{
this.PushFrontEndState(FrontEndStateEnum.InGameSinglePlayerPlaying);
this.SetFrontEndState(FrontEndStateEnum.PerfectBallNotification);
this.SetPerfectBallState(PerfectBallStateEnum.PostNotification);
}


if(!ScoreKeeper.shotStarted || ScoreKeeper.shotInProgress)
{
// Pause is offered before the shot starts or while it is in flight. It disables input, stops
// scaled time with timeScale 0, and pushes this state so resume can pop back to it.
fullScreenButtonComponent = uiComponentHash[(object)"PauseButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(fullScreenButtonComponent.rect, this.pauseButtonTexture);
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle) || this.IsBackDown() || this.IsMenuDown())
{
ScoreKeeper.SetInputEnabled((bool)false);
this.PlayAudioClip(this.buttonPressClip);
UnityEngine.Time.timeScale = (float)0;
this.PushFrontEndState(this.frontEndState);
this.SetFrontEndState(FrontEndStateEnum.InGamePaused);
}


}


basketball = VeldaTro.basketball.GetComponent(typeof(Basketball)) as Basketball;
// A shot counts as over once it has started and either it is no longer in progress, the ball has
// been idle over 0.2, or the shot timer is past 45.
if(ScoreKeeper.shotStarted)
{
if(!ScoreKeeper.shotInProgress || (float)basketball .GetIdleTimer() > 0.2 || (float)basketball .GetShotTimer() > 45)
{
// A made basket takes two passes. The first logs the score unless cheated, plays a success clip,
// starts shotOverDelayTimer (2 longer when shots remain) and stops the ball. Later passes wait
// until that timer and both bonus timers reach zero.
if(ScoreKeeper.madeBasket)
{
if(!this.bIsShotOverDelay)
{
if(!ScoreKeeper.cheated)
{
this.LogScore((int) this.world, (int) this.level, (int) ScoreKeeper.shotTotal);
}


// The clip index is floor(Random.Range(0, 0.999) × Length), which stays in 0 to Length - 1. With 4
// clips the largest is floor(3.996) = 3.
this.PlayAudioClip(this.randomSuccessClips[(int) System.Math.Floor((double)(UnityEngine.Random.Range(0, 0.999f) * randomSuccessClips.Length))]);
if(ScoreKeeper.shotsRemaining > 0)
{
this.shotOverDelayTimer = this.shotOverDelayTime + 2;
}
else
{
this.shotOverDelayTimer = this.shotOverDelayTime;
}


brb = VeldaTro.basketball  . GetComponent(typeof(UnityEngine.Rigidbody)) as UnityEngine.Rigidbody;
// This cancels the ball's velocity: a force of -velocity / fixedDeltaTime × mass, applied over one
// physics step, changes velocity by -velocity. With mass 0.6, velocity (0, -5, 0) and a step of
// 0.02, the force is (0, 150, 0).
brb .AddForce(-brb .velocity / UnityEngine.Time.fixedDeltaTime * brb .mass);
this.bIsShotOverDelay = (bool) true;
}
else
{
if(!(this.shotOverDelayTimer > 0) && !(ScoreKeeper.ballBonusTimer > 0) && !(ScoreKeeper.greatShotTimer > 0))
{
// After the delay the made shot is stored: shotsMade is counted and saved. A new high score is
// saved with the current time, marked not yet posted, and reloaded, and updatedRealRewards and
// updatedGameCenterScores are cleared.
VeldaTro.status.worldStatusArray[(int) this.world].levelStatusArray[(int) this.level].shotsMade++;
VeldaTro.SaveLevelShotsMade((int) this.world, (int) this.level);
if(ScoreKeeper.shotTotal > VeldaTro.status.worldStatusArray[(int) this.world].levelStatusArray[(int) this.level].highScore)
{
VeldaTro.status.worldStatusArray[(int) this.world].levelStatusArray[(int) this.level].highScore = (int) ScoreKeeper.shotTotal;
VeldaTro.status.worldStatusArray[(int) this.world].levelStatusArray[(int) this.level].highScoreDate = (System.DateTime)System.DateTime.Now;
VeldaTro.status.worldStatusArray[(int) this.world].levelStatusArray[(int) this.level].highScorePosted = (bool) false;
VeldaTro.SaveLevelHighscore((int) this.world, (int) this.level);
VeldaTro.LoadLevelHighscore((int) this.world, (int) this.level);
VeldaTro.updatedRealRewards = (bool) false;
this.updatedGameCenterScores = (bool) false;
// Unlocking needs a new high score that reaches targetScore[0] on a regular level. The last
// regular level is firstCustomLevel - 2; with 32, beating level 30 opens the next world and its
// first level. Earlier levels open level + 1. In the lite build, any world after the first opens
// the next world instead.
if(!VeldaTro.info.worldInfoArray[(int) this.world].levelInfoArray[(int) this.level].custom && ScoreKeeper.shotTotal >= VeldaTro.info.worldInfoArray[(int) this.world].levelInfoArray[(int) this.level].targetScore[(int) 0])
{
bool unlockNextWorld = (bool) false;
UnityEngine.Debug.Log((object)(string)("Level=" + +this.level + " length=" + VeldaTro.info.worldInfoArray[(int) this.world].levelInfoArray.Length + " world=" + +this.world + " alllevels=" + VeldaTro.status.allLevelsUnlocked + " lite=" + VeldaTro.isLiteVersion));
if(this.level + 1 > VeldaTro.info.worldInfoArray[(int) this.world].firstCustomLevel - 2)
{
unlockNextWorld = (bool) true;
}
else
{
if(this.world > 0 && VeldaTro.isLiteVersion)
{
unlockNextWorld = (bool) true;
}


}


if(unlockNextWorld)
{
// On the last world, or when the next world is already open, nothing changes.
if(this.world < VeldaTro.info.worldInfoArray.Length - 1 && VeldaTro.status.worldStatusArray[(int) this.world + 1].locked)
{
VeldaTro.status.worldStatusArray[(int) this.world + 1].locked = (bool) false;
VeldaTro.SaveWorldLockedState((int) this.world + 1);
VeldaTro.status.worldStatusArray[(int) this.world + 1].levelStatusArray[(int) 0].locked = (bool) false;
VeldaTro.SaveLevelLockedState((int) this.world + 1, (int) 0);
}


}
else
{
if(this.level + 1 < VeldaTro.info.worldInfoArray[(int) this.world].firstCustomLevel - 1 && VeldaTro.status.worldStatusArray[(int) this.world].levelStatusArray[(int) this.level + 1].locked)
{
VeldaTro.status.worldStatusArray[(int) this.world].levelStatusArray[(int) this.level + 1].locked = (bool) false;
VeldaTro.SaveLevelLockedState((int) this.world, (int) this.level + 1);
}


}


// Reaching targetScore[2] reruns CalculateWorldCompletion for this world.
if(ScoreKeeper.shotTotal >= VeldaTro.info.worldInfoArray[(int) this.world].levelInfoArray[(int) this.level].targetScore[(int) 2])
{
VeldaTro.status.worldStatusArray[(int) this.world].completed = (bool) VeldaTro.CalculateWorldCompletion((int) this.world);
}


}


}


// madeBasket is set and saved for player 0's character only the first time that character scores.
p = ((object)ScoreKeeper.playerScoreArray[(int) 0]) as Player;
if(!VeldaTro.status.characterStatusArray[(int) p.characterType].madeBasket)
{
VeldaTro.status.characterStatusArray[(int) p.characterType].madeBasket = (bool) true;
VeldaTro.SaveCharacterMadeBasket((int) p.characterType);
}


VeldaTro.DetectAchievementOnBasket();
this.updatedGameCenterAchievements = (bool) false;
this.SetBallActive((bool) false);
ScoreKeeper.OnShotEnded();
this.SaveLevelReplay();
// With a perfect-ball shot under way (PostNotification), PerfectBallSuccessful is shown first and
// later pops to InGameSinglePlayerStart. Otherwise the HUD and front end go straight to the
// start/results screen.
if(this.perfectBallState == PerfectBallStateEnum.PostNotification)
{
this.SetPerfectBallState(PerfectBallStateEnum.PostResults);
this.PushFrontEndState(FrontEndStateEnum.InGameSinglePlayerStart);
this.SetFrontEndState(FrontEndStateEnum.PerfectBallSuccessful);
}
else
{
this.hud.SetHudState(HudStateEnum.SinglePlayerStart);
this.SetFrontEndState(FrontEndStateEnum.InGameSinglePlayerStart);
}


this.bIsShotOverDelay = (bool) false;
}


}


}
else
{
// A miss plays a fail clip unless the state is Idle and shotsRemaining equals 3 -
// GetPerfectBallIndex().
if(this.perfectBallState != PerfectBallStateEnum.Idle || ScoreKeeper.shotsRemaining != 3 - ScoreKeeper.GetPerfectBallIndex())
{
this.PlayAudioClip(this.randomFailClips[(int) System.Math.Floor((double)(UnityEngine.Random.Range(0, 0.999f) * randomFailClips.Length))]);
}


// With no shots left the run ends: delay and timeScale are reset, and the results (or the
// perfect-ball screen first) follow. With shots left, the score and shot are reset for another
// attempt in this same state.
if(ScoreKeeper.shotsRemaining == 0)
{
ScoreKeeper.OnShotEnded();
this.bIsShotOverDelay = (bool) false;
this.shotOverDelayTimer = (int) 0;
UnityEngine.Time.timeScale = (float)1;
this.ResetShot();
ScoreKeeper.shotsRemaining = (int) 0;
if(this.perfectBallState == PerfectBallStateEnum.PostNotification)
{
this.SetPerfectBallState(PerfectBallStateEnum.PostResults);
this.PushFrontEndState(FrontEndStateEnum.InGameSinglePlayerStart);
this.SetFrontEndState(FrontEndStateEnum.PerfectBallSuccessful);
}
else
{
this.SetFrontEndState(FrontEndStateEnum.InGameSinglePlayerStart);
}


}
else
{
ScoreKeeper.ResetScore();
ScoreKeeper.OnShotEnded();
this.ResetShot();
this.bIsShotOverDelay = (bool) false;
}


}


}


}


break;
case FrontEndStateEnum.InGamePaused:
// The pause menu lives in window 2. Resume is an invisible area from the retry button's right edge
// to the screen's right edge, from the top down to the toolbar's top. With retry at x 60 and width
// 40, a 480-wide screen and the toolbar at y 280, the area is (100, 0, 380, 280). The menu key
// also resumes.
uic1 = uiComponentHash[(object)"ToolbarWindow"] as UIComponent;
UnityEngine.GUI.Window(2, uic1.rect, id => this.DoPauseWindow(), "", this.toolbarWindowGUIStyle);
fullScreenButtonComponent = uiComponentHash[(object)"PauseWindowPlayButton"] as UIComponent;
UIComponent retryButtonComponent = uiComponentHash[(object)"RetryButton"] as UIComponent;
if(UnityEngine.GUI.Button(new UnityEngine.Rect(retryButtonComponent.rect.x + retryButtonComponent.rect.width, 0, this.screenSize.x - retryButtonComponent.rect.x - retryButtonComponent.rect.width, uic1.rect.y), "", this.transparentGUIStyle) || this.IsMenuDown())
{
this.PlayAudioClip(this.buttonPressClip);
UnityEngine.Time.timeScale = (float)1;
ScoreKeeper.SetInputEnabled((bool)true);
this.SetFrontEndState(this.PopFrontEndState());
}


// Retry appears in single player and local HORSE while shots remain. It pops and discards the
// state pushed at pause, then sets the next state itself and resets the shot.
if(ScoreKeeper.gameMode == GameModeEnum.SinglePlayer && ScoreKeeper.shotsRemaining > 0)
{
fullScreenButtonComponent = uiComponentHash[(object)"RetryButton"] as UIComponent;
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle))
{
ScoreKeeper.SetInputEnabled((bool)true);
ScoreKeeper.OnShotEnded();
this.PlayAudioClip(this.buttonPressClip);
this.bIsShotOverDelay = (bool) false;
this.shotOverDelayTimer = (int) 0;
UnityEngine.Time.timeScale = (float)1;
this.PopFrontEndState();
if(this.perfectBallState == PerfectBallStateEnum.PostNotification)
{
this.SetPerfectBallState(PerfectBallStateEnum.PostResults);
this.PushFrontEndState(FrontEndStateEnum.InGameSinglePlayerPlaying);
this.SetFrontEndState(FrontEndStateEnum.PerfectBallFailed);
}
else
{
this.SetFrontEndState(FrontEndStateEnum.InGameSinglePlayerPlaying);
}


this.ResetShot();
}


}


if(ScoreKeeper.gameMode == GameModeEnum.MultiplayerHorse && ScoreKeeper.shotsRemaining > 0)
{
fullScreenButtonComponent = uiComponentHash[(object)"RetryButton"] as UIComponent;
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle))
{
ScoreKeeper.SetInputEnabled((bool)true);
ScoreKeeper.OnShotEnded();
this.PlayAudioClip(this.buttonPressClip);
this.bIsShotOverDelay = (bool) false;
this.shotOverDelayTimer = (int) 0;
UnityEngine.Time.timeScale = (float)1;
this.PopFrontEndState();
this.ResetShot();
this.SetFrontEndState(FrontEndStateEnum.InGameMultiplayerHorsePlaying);
}


}


// Reset zeroes shotsRemaining and goes through InGameSinglePlayerRelaunching, which counts a play
// and restarts the level. If a perfect-ball shot was under way, PerfectBallFailed is shown first.
if(ScoreKeeper.gameMode == GameModeEnum.SinglePlayer)
{
fullScreenButtonComponent = uiComponentHash[(object)"ResetButton"] as UIComponent;
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle))
{
this.PlayAudioClip(this.buttonPressClip);
ScoreKeeper.OnShotEnded();
this.bIsShotOverDelay = (bool) false;
this.shotOverDelayTimer = (int) 0;
UnityEngine.Time.timeScale = (float)1;
this.PopFrontEndState();
ScoreKeeper.shotsRemaining = (int) 0;
ScoreKeeper.SetInputEnabled((bool)false);
if(this.perfectBallState == PerfectBallStateEnum.PostNotification)
{
this.SetPerfectBallState(PerfectBallStateEnum.PostResults);
this.PushFrontEndState(FrontEndStateEnum.InGameSinglePlayerRelaunching);
this.SetFrontEndState(FrontEndStateEnum.PerfectBallFailed);
}
else
{
this.SetPerfectBallState(PerfectBallStateEnum.Idle);
this.SetFrontEndState(FrontEndStateEnum.InGameSinglePlayerRelaunching);
}


}


}


// End turn also responds to the back key. Single player and Test end the run with zero shots.
// Local and online battle store the trajectory arrow, call OnShotStarted if no shot has started,
// return to the playing state and clear shotInProgress, which that state's end-of-shot check
// reads. HORSE modes zero shotsRemaining and pop, so the playing state's miss path ends the turn.
switch (ScoreKeeper.gameMode)
{
case GameModeEnum.Test:
case GameModeEnum.SinglePlayer:
fullScreenButtonComponent = uiComponentHash[(object)"SinglePlayerEndTurnButton"] as UIComponent;
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle) || this.IsBackDown())
{
ScoreKeeper.SetInputEnabled((bool)true);
ScoreKeeper.OnShotEnded();
this.PlayAudioClip(this.buttonPressClip);
this.bIsShotOverDelay = (bool) false;
this.shotOverDelayTimer = (int) 0;
UnityEngine.Time.timeScale = (float)1;
this.PopFrontEndState();
if(this.perfectBallState == PerfectBallStateEnum.PostNotification)
{
this.SetPerfectBallState(PerfectBallStateEnum.PostResults);
this.PushFrontEndState(FrontEndStateEnum.InGameSinglePlayerStart);
this.SetFrontEndState(FrontEndStateEnum.PerfectBallFailed);
}
else
{
this.SetFrontEndState(FrontEndStateEnum.InGameSinglePlayerStart);
}


ScoreKeeper.shotsRemaining = (int) 0;
this.ResetShot();
}


break;
case GameModeEnum.Multiplayer:
case GameModeEnum.OnlineMultiplayer:
fullScreenButtonComponent = uiComponentHash[(object)"MultiplayerEndTurnButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(fullScreenButtonComponent.rect, this.endTurnButtonTexture);
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle) || this.IsBackDown())
{
this.hud.StorePlayerTrajectoryArrow();
ScoreKeeper.SetInputEnabled((bool)true);
if(!ScoreKeeper.shotStarted)
{
ScoreKeeper.OnShotStarted();
}


this.PlayAudioClip(this.buttonPressClip);
UnityEngine.Time.timeScale = (float)1;
this.bIsShotOverDelay = (bool) false;
this.shotOverDelayTimer = (int) 0;
this.SetFrontEndState(this.PopFrontEndState());
ScoreKeeper.shotInProgress = (bool) false;
this.SetBallActive((bool) false);
UnityEngine.Debug.Log((object)"RESETTING ONLINE TURN START TIME -1-");
// The online turn clock restarts here, so the turn timeout measures from this moment.
VeldaTro.onlineTurnStartTime = (float)UnityEngine.Time.realtimeSinceStartup;
}


break;
case GameModeEnum.MultiplayerHorse:
case GameModeEnum.OnlineHorse:
fullScreenButtonComponent = uiComponentHash[(object)"SinglePlayerEndTurnButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(fullScreenButtonComponent.rect, this.endTurnButtonTexture);
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle) || this.IsBackDown())
{
this.PlayAudioClip(this.buttonPressClip);
ScoreKeeper.SetInputEnabled((bool)true);
ScoreKeeper.shotsRemaining = (int) 0;
UnityEngine.Time.timeScale = (float)1;
this.bIsShotOverDelay = (bool) false;
this.shotOverDelayTimer = (int) 0;
UnityEngine.Debug.Log((object)"END TURN");
this.SetFrontEndState(this.PopFrontEndState());
ScoreKeeper.shotInProgress = (bool) false;
}


break;
}
// This default-skin button spans the strip above the toolbar, 4 pixels past each edge. The retry,
// end-turn and reset textures after it are drawn later in the same pass, so they appear over it.
UnityEngine.GUI.Button(new UnityEngine.Rect(-4, -4, (float)(this.screenSize.x + 8), uic1.rect.y + 4), "");
if(ScoreKeeper.gameMode == GameModeEnum.SinglePlayer && ScoreKeeper.shotsRemaining > 0)
{
fullScreenButtonComponent = uiComponentHash[(object)"RetryButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(fullScreenButtonComponent.rect, this.retryButtonTexture);
}


if(ScoreKeeper.gameMode == GameModeEnum.MultiplayerHorse && ScoreKeeper.shotsRemaining > 0)
{
fullScreenButtonComponent = uiComponentHash[(object)"RetryButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(fullScreenButtonComponent.rect, this.retryButtonTexture);
}


if(ScoreKeeper.gameMode == GameModeEnum.Multiplayer || ScoreKeeper.gameMode == GameModeEnum.OnlineMultiplayer)
{
fullScreenButtonComponent = uiComponentHash[(object)"MultiplayerEndTurnButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(fullScreenButtonComponent.rect, this.endTurnButtonTexture);
}


if(ScoreKeeper.gameMode == GameModeEnum.SinglePlayer)
{
fullScreenButtonComponent = uiComponentHash[(object)"SinglePlayerEndTurnButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(fullScreenButtonComponent.rect, this.endTurnButtonTexture);
fullScreenButtonComponent = uiComponentHash[(object)"ResetButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(fullScreenButtonComponent.rect, this.restartButtonTexture);
}


// On the local player's online turn, a timeout re-enables input and pops out of the pause.
if(ScoreKeeper.gameMode == GameModeEnum.OnlineMultiplayer || ScoreKeeper.gameMode == GameModeEnum.OnlineHorse)
{
int playerIndex_2 = (int) ScoreKeeper.currentPlayerIndex;
int shotPlayer_2;
if(this.localPlayerIsPlayer1)
{
shotPlayer_2 = (int) 0;
}
else
{
shotPlayer_2 = (int) 1;
}


if(playerIndex_2 == shotPlayer_2)
{
if(UnityEngine.Time.realtimeSinceStartup - VeldaTro.onlineTurnStartTime > VeldaTro.onlineMaxTurnTime)
{
ScoreKeeper.SetInputEnabled((bool)true);
this.SetFrontEndState(this.PopFrontEndState());
}


}


}


break;
case FrontEndStateEnum.InGameSinglePlayerStart:
// Single-player start and results screen. With an achievement queued, it shows the first queued
// notification with share buttons. Otherwise it shows this level's scores, stars and messages,
// with share buttons only after a finished run (not on the first attempt).
uic1 = uiComponentHash[(object)"ToolbarWindow"] as UIComponent;
AchievementNotification currAchievementNotification = (AchievementNotification) null;
AchievementInfo achievementInfoMatch = (AchievementInfo) null;
AchievementInfo achievementInfoCandidate = (AchievementInfo) null;
AchievementInfo achievementInfo = (AchievementInfo) null;
DescriptionLine currDescriptionLine = (DescriptionLine) null;
string message = (string) null;
string description = (string) null;
string caption = (string) null;
string pictureURL = (string) null;
string message_1 = (string) null;
bool facebookLoginValid = (bool) false;
// The info whose name matches the head of the queue is found. With no match, achievementInfoMatch
// stays null and nothing of the achievement is drawn or shared.
if(VeldaTro.achievementNotificationQueue.length > 0)
{
currAchievementNotification = VeldaTro.achievementNotificationQueue[(int) 0] as AchievementNotification;
for (i = (int) 0; i < VeldaTro.info.achievementInfoArray.Length; i++)
{
achievementInfoCandidate = ((object)VeldaTro.info.achievementInfoArray[(int) i]) as AchievementInfo;
if(achievementInfoCandidate .name == currAchievementNotification .name)
{
achievementInfoMatch = (AchievementInfo)achievementInfoCandidate ;
break;
}


}


if(!ReferenceEquals( achievementInfoMatch, null ))
{
// Twitter builds a fixed prefix, the achievement name, every description line and a link, and
// pushes it on twitterMessageQueue. The post is requested only if the Twitter state is Idle.
fullScreenButtonComponent = uiComponentHash[(object)"SinglePlayerResultsScreenTwitterButton"] as UIComponent;
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle))
{
UnityEngine.Debug.Log((object)"Twitter");
currAchievementNotification = (AchievementNotification) (((object)VeldaTro.achievementNotificationQueue[(int) 0])as AchievementNotification  ) ;
achievementInfo = (AchievementInfo)VeldaTro.GetAchievementInfoByName((string)currAchievementNotification .name ) ;
message = (string) ("#BriteTraGame: " + currAchievementNotification .name + "- ");
if(achievementInfo != null)
{
for (i = (int) 0; i < achievementInfo .descriptionLineArray.Length; i++)
{
currDescriptionLine = (DescriptionLine) (((object)achievementInfo.descriptionLineArray[(int) i])as DescriptionLine  ) ;
message = (string) (message + currDescriptionLine .line);
}


message = (string) (message + " http://link.example/app");
VeldaTro.twitterMessageQueue.push(new TwitterMessage(message));
UnityEngine.Debug.Log((object)((string)("TWITTER: Adding Message:" + currAchievementNotification .name )));
if(VeldaTro.GetTwitterState() == TwitterStateEnum.Idle)
{
VeldaTro.SetTwitterState(TwitterStateEnum.AskingForAchievementPost);
}


}


}


fullScreenButtonComponent = uiComponentHash[(object)"SinglePlayerResultsScreenFacebookButton"] as UIComponent;
// Facebook presses are limited by facebookCooldown. The queue is cleared first, so this is the
// only post pending. A valid session goes straight to SendingMessage, otherwise to LoggingIn.
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle))
{
if(!(this.facebookCooldown > 0))
{
UnityEngine.Debug.Log((object)"FACEBOOK");
this.facebookCooldown = (int) 3;
currAchievementNotification = (AchievementNotification) (((object)VeldaTro.achievementNotificationQueue[(int) 0])as AchievementNotification  ) ;
achievementInfo = (AchievementInfo)VeldaTro.GetAchievementInfoByName((string)currAchievementNotification .name ) ;
description = (string) null;
caption = (string) null;
pictureURL = (string) null;
message_1 = (string) null;
for (i = (int) 0; i < achievementInfo .descriptionLineArray.Length; i++)
{
currDescriptionLine = (DescriptionLine) (((object)achievementInfo.descriptionLineArray[(int) i])as DescriptionLine  ) ;
message_1 = (string) (message_1 + currDescriptionLine .line);
}


description = (string) "https://market.android.com/details?id=com.selterio.test.britetra";
caption = (string) ("BriteTra - " + currAchievementNotification .name);
pictureURL = (string) "http://www.rewards.example/images/app_icons/dp_app_icon_72.png";
((System.Collections.CollectionBase)VeldaTro.facebookMessageQueue ).Clear();
VeldaTro.facebookMessageQueue.push(new FacebookMessage(string.Empty, description, caption, pictureURL, message_1));
facebookLoginValid = (bool)FacebookAndroid.isSessionValid() ;
if(!facebookLoginValid)
{
VeldaTro.SetFacebookState(FacebookStateEnum.LoggingIn);
}
else
{
VeldaTro.SetFacebookState(FacebookStateEnum.SendingMessage);
}


}


}


}


}
else
{
if(!this.firstAttemptSinceLoad)
{
fullScreenButtonComponent = uiComponentHash[(object)"SinglePlayerResultsScreenTwitterButton"] as UIComponent;
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle))
{
UnityEngine.Debug.Log((object)"Twitter");
// The high-score tweet holds shotTotal, the world's displayName and the 1-based level number.
VeldaTro.twitterMessageQueue.push(new TwitterMessage((string)("#BriteTraGame:High Score- " + ScoreKeeper.shotTotal + " points on " + VeldaTro.info.worldInfoArray[(int) this.world].displayName + " Level " + (this.level + 1) + "! http://link.example/app")));
if(VeldaTro.GetTwitterState() == TwitterStateEnum.Idle)
{
VeldaTro.SetTwitterState(TwitterStateEnum.AskingForHighScorePost);
}


}


fullScreenButtonComponent = uiComponentHash[(object)"SinglePlayerResultsScreenFacebookButton"] as UIComponent;
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle) && !(this.facebookCooldown > 0))
{
UnityEngine.Debug.Log((object)"Facebook");
this.facebookCooldown = (int) 3;
// The Facebook high-score text uses the saved highScore, not this run's shotTotal.
message_1 = (string) (VeldaTro.info.worldInfoArray[(int) this.world].displayName + " Level " + (this.level + 1) + " - " + VeldaTro.status.worldStatusArray[(int) this.world].levelStatusArray[(int) this.level].highScore);
description = (string) "https://market.android.com/details?id=com.selterio.test.britetra";
caption = (string) "BriteTra - High Score!";
pictureURL = (string) "http://www.rewards.example/images/app_icons/dp_app_icon_72.png";
((System.Collections.CollectionBase)VeldaTro.facebookMessageQueue ).Clear();
VeldaTro.facebookMessageQueue.push(new FacebookMessage(string.Empty, description, caption, pictureURL, message_1));
facebookLoginValid = (bool)FacebookAndroid.isSessionValid() ;
if(!facebookLoginValid)
{
VeldaTro.SetFacebookState(FacebookStateEnum.LoggingIn);
}
else
{
VeldaTro.SetFacebookState(FacebookStateEnum.SendingMessage);
}


}


}


}


uic1 = uiComponentHash[(object)"ToolbarWindow"] as UIComponent;
if(UnityEngine.GUI.Button(new UnityEngine.Rect(-4, -4, (float)(this.screenSize.x + 8), uic1.rect.y + 4), ""))
{
}


uic1 = uiComponentHash[(object)"SinglePlayerStartWindow"] as UIComponent;
uic = uiComponentHash[(object)"SinglePlayerStartWindow"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic1.rect, this.backgroundPanelTexture);
if(VeldaTro.achievementNotificationQueue.length > 0)
{
if(!ReferenceEquals( achievementInfoMatch, null ))
{
uic = uiComponentHash[(object)"AchievementHeader"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.achievementHeaderTexture);
// At 480x320 the small styles are used and up to three description lines shown; other resolutions
// show up to two.
if(VeldaTro.GetCurrentResolution() == ResolutionsEnum.e480x320)
{
uic = uiComponentHash[(object)"AchievementName"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, achievementInfoMatch.name, this.headerTextGUIStyleSmall);
uic = uiComponentHash[(object)"AchievementDescriptionLine1"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, achievementInfoMatch.descriptionLineArray[0].line, this.textGUIStyleSmall);
if(achievementInfoMatch .descriptionLineArray.Length > 1)
{
uic = uiComponentHash[(object)"AchievementDescriptionLine2"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, achievementInfoMatch.descriptionLineArray[1].line, this.textGUIStyleSmall);
if(achievementInfoMatch .descriptionLineArray.Length > 2)
{
uic = uiComponentHash[(object)"AchievementDescriptionLine3"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, achievementInfoMatch.descriptionLineArray[2].line, this.textGUIStyleSmall);
}


}


}
else
{
uic = uiComponentHash[(object)"AchievementName"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, achievementInfoMatch.name, this.headerTextGUIStyle);
uic = uiComponentHash[(object)"AchievementDescriptionLine1"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, achievementInfoMatch.descriptionLineArray[0].line, this.textGUIStyle);
if(achievementInfoMatch .descriptionLineArray.Length > 1)
{
uic = uiComponentHash[(object)"AchievementDescriptionLine2"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, achievementInfoMatch.descriptionLineArray[1].line, this.textGUIStyle);
}


}


uic = uiComponentHash[(object)"SinglePlayerResultsScreenTwitterButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.twitterButtonTexture);
uic = uiComponentHash[(object)"SinglePlayerResultsScreenFacebookButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.facebookButtonTexture);
}


}
else
{
if(!this.firstAttemptSinceLoad)
{
uic = uiComponentHash[(object)"ResultsHeaderLabel"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, "", this.resultsLabelGUIStyle);
}


startScreenScoreFontComponent = uiComponentHash[(object)"FontDigit"] as UIComponent;
startScreenScoreFontSize = new UnityEngine.Vector2(startScreenScoreFontComponent.rect.width, startScreenScoreFontComponent.rect.height);
yourScoreFontComponent = uiComponentHash[(object)"FontDigitText"] as UIComponent;
startScreenScoreFontTextSize = new UnityEngine.Vector2(yourScoreFontComponent.rect.width, yourScoreFontComponent.rect.height);
startScreenScoreFontComponent = uiComponentHash[(object)"StartScreenScore"] as UIComponent;
// The old-high-score look is used on the first attempt or when this run fell short of
// oldHighScore, the high score captured at relaunch. A tie counts as new and uses
// fontTextureArray2. Both print the saved highScore.
if(this.firstAttemptSinceLoad || this.oldHighScore > ScoreKeeper.shotTotal)
{
uic = uiComponentHash[(object)"HighScoreLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.startScreenOldHighScoreTexture);
Hud.DrawHudString("" + VeldaTro.status.worldStatusArray[this.world].levelStatusArray[this.level].highScore, new UnityEngine.Vector2(startScreenScoreFontComponent.rect.x, uic.rect.y), startScreenScoreFontSize, startScreenScoreFontTextSize, this.hud.fontTextureArray, HudStringJustificationEnum.Right, false, true);
}
else
{
uic = uiComponentHash[(object)"NewHighScoreLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.startScreenNewHighScoreTexture);
Hud.DrawHudString("" + VeldaTro.status.worldStatusArray[this.world].levelStatusArray[this.level].highScore, new UnityEngine.Vector2(startScreenScoreFontComponent.rect.x, uic.rect.y), startScreenScoreFontSize, startScreenScoreFontTextSize, this.hud.fontTextureArray2, HudStringJustificationEnum.Right, false, true);
}


if(!this.firstAttemptSinceLoad)
{
uic = uiComponentHash[(object)"YourScoreLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.startScreenScoreTexture);
Hud.DrawHudString("" + ScoreKeeper.shotTotal, new UnityEngine.Vector2(startScreenScoreFontComponent.rect.x, uic.rect.y), startScreenScoreFontSize, startScreenScoreFontTextSize, this.hud.fontTextureArray, HudStringJustificationEnum.Right, false, true);
}


if(!this.firstAttemptSinceLoad && !VeldaTro.currentLevelInfo.custom)
{
// Star1 compares shotTotal with targetScore[2], Star2 with [1], Star3 with [0]. With targets 100,
// 200 and 300 and a score of 250, Star2 and Star3 light and Star1 stays unlit.
uic = uiComponentHash[(object)"StartScreenStar1"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, ScoreKeeper.shotTotal < VeldaTro.info.worldInfoArray[this.world].levelInfoArray[this.level].targetScore[2] ? this.startScreenUnlitStarTexture : this.startScreenLitStarTexture);
uic = uiComponentHash[(object)"StartScreenStar2"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, ScoreKeeper.shotTotal < VeldaTro.info.worldInfoArray[this.world].levelInfoArray[this.level].targetScore[1] ? this.startScreenUnlitStarTexture : this.startScreenLitStarTexture);
uic = uiComponentHash[(object)"StartScreenStar3"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, ScoreKeeper.shotTotal < VeldaTro.info.worldInfoArray[this.world].levelInfoArray[this.level].targetScore[0] ? this.startScreenUnlitStarTexture : this.startScreenLitStarTexture);
}


// Message choice: good luck on the first attempt, try again below targetScore[0], congrats on the
// last regular level of the last world, great shot otherwise. Custom levels skip the target-based
// messages.
if(this.firstAttemptSinceLoad)
{
uic = uiComponentHash[(object)"SinglePlayerStartScreenGoodLuckMessage"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.goodLuckMessageTexture);
}
else
{
if(!VeldaTro.currentLevelInfo.custom && ScoreKeeper.shotTotal < VeldaTro.info.worldInfoArray[(int) this.world].levelInfoArray[(int) this.level].targetScore[(int) 0])
{
uic = uiComponentHash[(object)"SinglePlayerResultsScreenTryAgainMessage"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.tryAgainMessageTexture);
}
else
{
if(!VeldaTro.currentLevelInfo.custom && this.world == VeldaTro.info.worldInfoArray.Length - 1 && this.level == VeldaTro.info.worldInfoArray[(int) this.world].firstCustomLevel - 2)
{
uic = uiComponentHash[(object)"SinglePlayerResultsScreenCongratsMessage"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.congratsMessageTexture);
}
else
{
uic = uiComponentHash[(object)"SinglePlayerResultsScreenGreatShotMessage"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.greatShotMessageTexture);
}


}


}


// On regular levels, below targetScore[0] (or on the first attempt) the target to beat is shown in
// the start or results layout. After beating it, the next level's first target is shown when a
// next regular level exists and the build allows it (full build, or world 0 in lite). Otherwise a
// closing message appears, except in lite on the last world.
if(!VeldaTro.currentLevelInfo.custom)
{
if(this.firstAttemptSinceLoad || ScoreKeeper.shotTotal < VeldaTro.info.worldInfoArray[(int) this.world].levelInfoArray[(int) this.level].targetScore[(int) 0])
{
if(this.firstAttemptSinceLoad)
{
uic = uiComponentHash[(object)"SinglePlayerStartScreenTargetLabel"] as UIComponent;
startScreenScoreFontComponent = uiComponentHash[(object)"SinglePlayerStartScreenTargetScore"] as UIComponent;
}
else
{
uic = uiComponentHash[(object)"SinglePlayerResultsScreenTargetLabel"] as UIComponent;
startScreenScoreFontComponent = uiComponentHash[(object)"SinglePlayerResultsScreenTargetScore"] as UIComponent;
}


UnityEngine.GUI.DrawTexture(uic.rect, this.targetScoreTexture);
Hud.DrawHudString("" + VeldaTro.info.worldInfoArray[this.world].levelInfoArray[this.level].targetScore[0], new UnityEngine.Vector2(startScreenScoreFontComponent.rect.x, uic.rect.y), startScreenScoreFontSize, startScreenScoreFontTextSize, this.hud.fontTextureArray, HudStringJustificationEnum.Right, false, true);
}
else
{
if(this.level < VeldaTro.info.worldInfoArray[(int) this.world].firstCustomLevel - 2 && (!VeldaTro.isLiteVersion || this.world == (int) 0))
{
uic = uiComponentHash[(object)"SinglePlayerResultsScreenNextTargetLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.nextTargetScoreTexture);
startScreenScoreFontComponent = uiComponentHash[(object)"SinglePlayerResultsScreenNextTargetScore"] as UIComponent;
Hud.DrawHudString("" + VeldaTro.info.worldInfoArray[this.world].levelInfoArray[this.level + 1].targetScore[0], new UnityEngine.Vector2(startScreenScoreFontComponent.rect.x, uic.rect.y), startScreenScoreFontSize, startScreenScoreFontTextSize, this.hud.fontTextureArray, HudStringJustificationEnum.Right, false, true);
}
else
{
if(!(VeldaTro.isLiteVersion && this.world == VeldaTro.info.worldInfoArray.Length - 1))
{
if(this.world == VeldaTro.info.worldInfoArray.Length - 1 && this.level == VeldaTro.info.worldInfoArray[(int) this.world].firstCustomLevel - 2)
{
uic = uiComponentHash[(object)"SinglePlayerResultsScreenBeatYourHighScoreMessage"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.beatYourHighScoreMessageTexture);
}
else
{
uic = uiComponentHash[(object)"SinglePlayerResultsScreenOnToTheNextMessage"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.onToTheNextWorldTexture);
}


}


}


}


}


if(!this.firstAttemptSinceLoad)
{
uic = uiComponentHash[(object)"SinglePlayerResultsScreenTwitterButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.twitterButtonTexture);
uic = uiComponentHash[(object)"SinglePlayerResultsScreenFacebookButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.facebookButtonTexture);
}


}


uic1 = uiComponentHash[(object)"ToolbarWindow"] as UIComponent;
UnityEngine.GUI.Window(0, uic1.rect, id => this.DoSinglePlayerStartToolbarWindow(), "", this.toolbarWindowGUIStyle);
break;
case FrontEndStateEnum.InGameMultiplayerStart:
// Hand-off battle start. Tapping the strip above the toolbar starts the current player's turn
// while shots remain. With none left it starts a new game and records a fresh run, marking the
// next turn as the first attempt so the level is not relaunched twice.
p = ((object)ScoreKeeper.playerScoreArray[(int) 0]) as Player;
pOne = ((object)ScoreKeeper.playerScoreArray[(int) 1]) as Player;
uic1 = uiComponentHash[(object)"ToolbarWindow"] as UIComponent;
if(UnityEngine.GUI.Button(new UnityEngine.Rect(-4, -4, (float)(this.screenSize.x + 8), uic1.rect.y + 4), ""))
{
this.PlayAudioClip(this.buttonPressClip);
if(ScoreKeeper.shotsRemaining > 0)
{
if(!this.firstAttemptSinceLoad)
{
// The level is relaunched in record mode before every turn except the first after a load.
this.RelaunchLevel(VCRINITMODE.RECORD);
}


if(ScoreKeeper.viewingInstantReplay)
{
ScoreKeeper.viewingInstantReplay = (bool) false;
}


ScoreKeeper.instantReplayAvailable = (bool) false;
this.firstAttemptSinceLoad = (bool) false;
ScoreKeeper.SetInputEnabled((bool)true);
this.SetFrontEndState(FrontEndStateEnum.InGameMultiplayerPlaying);
}
else
{
ScoreKeeper.instantReplayAvailable = (bool) false;
ScoreKeeper.StartGame(GameModeEnum.Multiplayer);
this.RelaunchLevel(VCRINITMODE.RECORD);
this.firstAttemptSinceLoad = (bool) true;
}


}


uic1 = uiComponentHash[(object)"MultiplayerStartWindow"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic1.rect, this.backgroundPanelTexture);
if(ScoreKeeper.shotsRemaining == 0)
{
uic = uiComponentHash[(object)"ResultsHeaderLabel"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, "", this.resultsLabelGUIStyle);
}
else
{
if(ScoreKeeper.currentPlayerIndex == 0)
{
uic = uiComponentHash[(object)"MultiplayerPlayer1HeaderLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player1HeaderTexture);
}
else
{
uic = uiComponentHash[(object)"MultiplayerPlayer2HeaderLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player2HeaderTexture);
}


}


startScreenScoreFontComponent = uiComponentHash[(object)"FontDigit"] as UIComponent;
startScreenScoreFontSize = new UnityEngine.Vector2(startScreenScoreFontComponent.rect.width, startScreenScoreFontComponent.rect.height);
yourScoreFontComponent = uiComponentHash[(object)"FontDigitText"] as UIComponent;
startScreenScoreFontTextSize = new UnityEngine.Vector2(yourScoreFontComponent.rect.width, yourScoreFontComponent.rect.height);
startScreenScoreFontComponent = uiComponentHash[(object)"MultiplayerStartScreenScore"] as UIComponent;
uic = uiComponentHash[(object)"MultiplayerPlayer1ScoreLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player1Texture);
Hud.DrawHudString("" + p.totalScore, new UnityEngine.Vector2(startScreenScoreFontComponent.rect.x, uic.rect.y), startScreenScoreFontSize, startScreenScoreFontTextSize, this.hud.fontTextureArray, HudStringJustificationEnum.Right, false, true);
uic = uiComponentHash[(object)"MultiplayerPlayer1ShotsLeftLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.shotsRemainingTexture);
// shotsRemaining is shared by both players, and the code shows player 1 one fewer while player 2
// is up. With shotsRemaining 2 on player 2's turn, player 1 shows one lit ball and player 2 shows
// two.
int playerPing = (int) (ScoreKeeper.currentPlayerIndex != 0 ? ScoreKeeper.shotsRemaining - 1 : ScoreKeeper.shotsRemaining);
for (i = (int) 0; i < 3; i++)
{
uic = uiComponentHash[(object)("MultiplayerPlayer1Ball" + (i + 1))] as UIComponent;
if(i < playerPing)
{
UnityEngine.GUI.DrawTexture(uic.rect, this.startScreenBallTexture);
}
else
{
UnityEngine.GUI.DrawTexture(uic.rect, this.startScreenGrayBallTexture);
}


}


uic = uiComponentHash[(object)"MultiplayerPlayer2ScoreLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player2Texture);
Hud.DrawHudString("" + pOne.totalScore, new UnityEngine.Vector2(startScreenScoreFontComponent.rect.x, uic.rect.y), startScreenScoreFontSize, startScreenScoreFontTextSize, this.hud.fontTextureArray, HudStringJustificationEnum.Right, false, true);
uic = uiComponentHash[(object)"MultiplayerPlayer2ShotsLeftLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.shotsRemainingTexture);
for (i = (int) 0; i < 3; i++)
{
uic = uiComponentHash[(object)("MultiplayerPlayer2Ball" + (i + 1))] as UIComponent;
if(i < ScoreKeeper.shotsRemaining)
{
UnityEngine.GUI.DrawTexture(uic.rect, this.startScreenBallTexture);
}
else
{
UnityEngine.GUI.DrawTexture(uic.rect, this.startScreenGrayBallTexture);
}


}


startScreenScoreFontComponent = uiComponentHash[(object)"FontDigit"] as UIComponent;
startScreenScoreFontSize = new UnityEngine.Vector2(startScreenScoreFontComponent.rect.width, startScreenScoreFontComponent.rect.height);
yourScoreFontComponent = uiComponentHash[(object)"FontDigitText"] as UIComponent;
startScreenScoreFontTextSize = new UnityEngine.Vector2(yourScoreFontComponent.rect.width, yourScoreFontComponent.rect.height);
startScreenScoreFontComponent = uiComponentHash[(object)"MultiplayerStartScreenScore"] as UIComponent;
uic1 = uiComponentHash[(object)"MultiplayerStartWindow"] as UIComponent;
// With no shots left the higher totalScore wins and equal scores show a tie. Otherwise the current
// player's shot label is shown.
if(ScoreKeeper.shotsRemaining == 0)
{
if(p.totalScore > pOne.totalScore)
{
uic = uiComponentHash[(object)"Player1WinsLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player1WinsTexture);
}
else
{
if(pOne.totalScore > p.totalScore)
{
uic = uiComponentHash[(object)"Player2WinsLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player2WinsTexture);
}
else
{
uic = uiComponentHash[(object)"TieLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.tieTexture);
}


}


}
else
{
if(ScoreKeeper.currentPlayerIndex == 0)
{
uic = uiComponentHash[(object)"MultiplayerPlayer1Shot"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player1ShotTexture);
}
else
{
uic = uiComponentHash[(object)"MultiplayerPlayer2Shot"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player2ShotTexture);
}


}


uic1 = uiComponentHash[(object)"ToolbarWindow"] as UIComponent;
UnityEngine.GUI.Window(0, uic1.rect, id => this.DoMultiplayerStartToolbarWindow(), "", this.toolbarWindowGUIStyle);
break;
case FrontEndStateEnum.InGameMultiplayerPlaying:
// Hand-off play uses the same end-of-shot test. A make clears the shooter's stored arrow, waits
// for the delay and bonus timers, and then returns to the start screen. A miss stores the arrow
// and returns at once. Both paths disable input and reset the score.
if(!ScoreKeeper.shotStarted || ScoreKeeper.shotInProgress)
{
fullScreenButtonComponent = uiComponentHash[(object)"PauseButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(fullScreenButtonComponent.rect, this.pauseButtonTexture);
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle) || this.IsBackDown() || this.IsMenuDown())
{
ScoreKeeper.SetInputEnabled((bool)false);
this.PlayAudioClip(this.buttonPressClip);
UnityEngine.Time.timeScale = (float)0;
this.PushFrontEndState(this.frontEndState);
this.SetFrontEndState(FrontEndStateEnum.InGamePaused);
}


}


basketball = VeldaTro.basketball.GetComponent(typeof(Basketball)) as Basketball;
if(ScoreKeeper.shotStarted)
{
if(!ScoreKeeper.shotInProgress || (float)basketball .GetIdleTimer() > 0.2 || (float)basketball .GetShotTimer() > 45)
{
p = ((object)ScoreKeeper.playerScoreArray[(int) ScoreKeeper.currentPlayerIndex]) as Player;
if(ScoreKeeper.madeBasket)
{
if(!this.bIsShotOverDelay)
{
p .prevArrowHeadScale = UnityEngine.Vector3.zero;
p .prevArrowHeadRotation = UnityEngine.Quaternion.identity;
p .prevArrowShaftScale = UnityEngine.Vector3.zero;
p .prevArrowShaftRotation = UnityEngine.Quaternion.identity;
this.PlayAudioClip(this.randomSuccessClips[(int) System.Math.Floor((double)(UnityEngine.Random.Range(0, 0.999f) * randomSuccessClips.Length))]);
this.shotOverDelayTimer = this.shotOverDelayTime;
brb = VeldaTro.basketball  . GetComponent(typeof(UnityEngine.Rigidbody)) as UnityEngine.Rigidbody;
brb .AddForce(-brb .velocity / UnityEngine.Time.fixedDeltaTime * brb .mass);
this.bIsShotOverDelay = (bool) true;
}
else
{
if(!(this.shotOverDelayTimer > 0) && !(ScoreKeeper.ballBonusTimer > 0) && !(ScoreKeeper.greatShotTimer > 0))
{
this.SetBallActive((bool) false);
ScoreKeeper.OnShotEnded();
ScoreKeeper.SetInputEnabled((bool)false);
ScoreKeeper.ResetScore();
this.SetFrontEndState(FrontEndStateEnum.InGameMultiplayerStart);
this.bIsShotOverDelay = (bool) false;
}


}


}
else
{
this.PlayAudioClip(this.randomFailClips[(int) System.Math.Floor((double)(UnityEngine.Random.Range(0, 0.999f) * randomFailClips.Length))]);
this.hud.StorePlayerTrajectoryArrow();
this.SetBallActive((bool) false);
ScoreKeeper.OnShotEnded();
ScoreKeeper.SetInputEnabled((bool)false);
ScoreKeeper.ResetScore();
this.SetFrontEndState(FrontEndStateEnum.InGameMultiplayerStart);
}


}


}


break;
case FrontEndStateEnum.InGameMultiplayerHorseStart:
// Local HORSE start. If a replay is owed (horseReplayRequired), the tap plays the recorded shot in
// InGameInstantReplay, which later pops back here. Otherwise the turn starts while both players
// have fewer than 4 letters; once either has 4, a tap starts a new game.
p = ((object)ScoreKeeper.playerScoreArray[(int) 0]) as Player;
pOne = ((object)ScoreKeeper.playerScoreArray[(int) 1]) as Player;
uic1 = uiComponentHash[(object)"ToolbarWindow"] as UIComponent;
if(UnityEngine.GUI.Button(new UnityEngine.Rect(-4, -4, (float)(this.screenSize.x + 8), uic1.rect.y + 4), ""))
{
this.PlayAudioClip(this.buttonPressClip);
if(ScoreKeeper.horseReplayRequired)
{
ScoreKeeper.horseReplayRequired = (bool) false;
ScoreKeeper.viewingInstantReplay = (bool) true;
ScoreKeeper.SetInputEnabled((bool)false);
ScoreKeeper.ResetScore();
this.RelaunchLevel(VCRINITMODE.PLAY);
this.PushFrontEndState(this.frontEndState);
this.SetFrontEndState(FrontEndStateEnum.InGameInstantReplay);
}
else
{
if(p.horseLetters < 4 && pOne.horseLetters < 4)
{
this.PlayAudioClip(this.buttonPressClip);
if(!this.firstAttemptSinceLoad)
{
if(ScoreKeeper.horseState == HorseStateEnum.Copy)
{
// In Copy the level is relaunched in PAUSE mode and the replay stays available. Any other state
// records a fresh shot and drops the replay.
this.RelaunchLevel(VCRINITMODE.PAUSE);
}
else
{
this.RelaunchLevel(VCRINITMODE.RECORD);
}


}


if(ScoreKeeper.viewingInstantReplay)
{
ScoreKeeper.viewingInstantReplay = (bool) false;
}


if(ScoreKeeper.horseState != HorseStateEnum.Copy)
{
UnityEngine.Debug.Log((object)"NO Instant Replay Available");
ScoreKeeper.instantReplayAvailable = (bool) false;
}


this.firstAttemptSinceLoad = (bool) false;
ScoreKeeper.SetInputEnabled((bool)true);
ScoreKeeper.StartMultiplayerHorseTurn();
this.SetFrontEndState(FrontEndStateEnum.InGameMultiplayerHorsePlaying);
}
else
{
ScoreKeeper.instantReplayAvailable = (bool) false;
// A new game stays on this screen with input off, so the next tap starts its first turn.
ScoreKeeper.StartGame(GameModeEnum.MultiplayerHorse);
this.RelaunchLevel(VCRINITMODE.RECORD);
ScoreKeeper.SetInputEnabled((bool)false);
this.SetFrontEndState(FrontEndStateEnum.InGameMultiplayerHorseStart);
}


}


}


uic1 = uiComponentHash[(object)"MultiplayerHorseStartWindow"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic1.rect, this.backgroundPanelTexture);
if(p.horseLetters >= 4 || pOne.horseLetters >= 4)
{
uic = uiComponentHash[(object)"ResultsHeaderLabel"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, "", this.resultsLabelGUIStyle);
}
else
{
if(ScoreKeeper.currentPlayerIndex == 0)
{
uic = uiComponentHash[(object)"MultiplayerPlayer1HeaderLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player1HeaderTexture);
}
else
{
uic = uiComponentHash[(object)"MultiplayerPlayer2HeaderLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player2HeaderTexture);
}


}


p = ((object)ScoreKeeper.playerScoreArray[(int) 0]) as Player;
pOne = ((object)ScoreKeeper.playerScoreArray[(int) 1]) as Player;
// Reaching 4 letters loses: player 1 at 4 or more shows Player 2 wins, and the reverse.
if(p.horseLetters >= 4)
{
uic = uiComponentHash[(object)"Player2WinsLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player2WinsTexture);
}
else
{
if(pOne.horseLetters >= 4)
{
uic = uiComponentHash[(object)"Player1WinsLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player1WinsTexture);
}
else
{
// Free asks for any shot. In Copy, player index 0 copies player 2's shot and index 1 copies player
// 1's.
switch (ScoreKeeper.horseState) {
case HorseStateEnum.Free:
uic = uiComponentHash[(object)"MakeAnyShotLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.makeAnyShotTexture);
break;
case HorseStateEnum.Copy:
if(ScoreKeeper.currentPlayerIndex == 0)
{
uic = uiComponentHash[(object)"CopyPlayer2ShotLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.copyPlayer2ShotTexture);
}
else
{
uic = uiComponentHash[(object)"CopyPlayer1ShotLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.copyPlayer1ShotTexture);
}


break;
}
}


}


startScreenScoreFontComponent = uiComponentHash[(object)"FontDigit"] as UIComponent;
startScreenScoreFontSize = new UnityEngine.Vector2(startScreenScoreFontComponent.rect.width, startScreenScoreFontComponent.rect.height);
yourScoreFontComponent = uiComponentHash[(object)"HorseFontDigitText"] as UIComponent;
startScreenScoreFontTextSize = new UnityEngine.Vector2(yourScoreFontComponent.rect.width, yourScoreFontComponent.rect.height);
startScreenScoreFontComponent = uiComponentHash[(object)"MultiplayerHorseStartScreenScore"] as UIComponent;
uic = uiComponentHash[(object)"MultiplayerHorsePlayer1ScoreLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player1Texture);
Hud.DrawHudString(this.CreateHorseLettersString(0), new UnityEngine.Vector2(startScreenScoreFontComponent.rect.x, uic.rect.y), startScreenScoreFontSize, startScreenScoreFontTextSize, this.hud.fontTextureArray, HudStringJustificationEnum.Right, true, true);
uic = uiComponentHash[(object)"MultiplayerHorsePlayer2ScoreLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player2Texture);
Hud.DrawHudString(this.CreateHorseLettersString(1), new UnityEngine.Vector2(startScreenScoreFontComponent.rect.x, uic.rect.y), startScreenScoreFontSize, startScreenScoreFontTextSize, this.hud.fontTextureArray, HudStringJustificationEnum.Right, true, true);
uic1 = uiComponentHash[(object)"ToolbarWindow"] as UIComponent;
UnityEngine.GUI.Window(0, uic1.rect, id => this.DoMultiplayerHorseStartToolbarWindow(), "", this.toolbarWindowGUIStyle);
break;
case FrontEndStateEnum.InGameMultiplayerHorsePlaying:
// Local HORSE play has no back or menu shortcut for pause. A make clears the arrow and, after the
// delay, returns to the start screen. A miss with no shots left returns at once; with shots left
// it resets for another attempt here.
fullScreenButtonComponent = uiComponentHash[(object)"PauseButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(fullScreenButtonComponent.rect, this.pauseButtonTexture);
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle))
{
this.PlayAudioClip(this.buttonPressClip);
UnityEngine.Time.timeScale = (float)0;
this.PushFrontEndState(this.frontEndState);
ScoreKeeper.SetInputEnabled((bool)false);
this.SetFrontEndState(FrontEndStateEnum.InGamePaused);
}


basketball = VeldaTro.basketball.GetComponent(typeof(Basketball)) as Basketball;
if(ScoreKeeper.shotStarted)
{
if(!ScoreKeeper.shotInProgress || (float)basketball .GetIdleTimer() > 0.2 || (float)basketball .GetShotTimer() > 45)
{
p = ((object)ScoreKeeper.playerScoreArray[(int) ScoreKeeper.currentPlayerIndex]) as Player;
if(ScoreKeeper.madeBasket)
{
if(!this.bIsShotOverDelay)
{
p .prevArrowHeadScale = UnityEngine.Vector3.zero;
p .prevArrowHeadRotation = UnityEngine.Quaternion.identity;
p .prevArrowShaftScale = UnityEngine.Vector3.zero;
p .prevArrowShaftRotation = UnityEngine.Quaternion.identity;
this.shotOverDelayTimer = this.shotOverDelayTime;
brb = VeldaTro.basketball  . GetComponent(typeof(UnityEngine.Rigidbody)) as UnityEngine.Rigidbody;
brb .AddForce(-brb .velocity / UnityEngine.Time.fixedDeltaTime * brb .mass);
this.bIsShotOverDelay = (bool) true;
}
else
{
if(!(this.shotOverDelayTimer > 0) && !(ScoreKeeper.ballBonusTimer > 0) && !(ScoreKeeper.greatShotTimer > 0))
{
this.SetBallActive((bool) false);
ScoreKeeper.OnShotEnded();
ScoreKeeper.ResetScore();
ScoreKeeper.SetInputEnabled((bool)false);
this.SetFrontEndState(FrontEndStateEnum.InGameMultiplayerHorseStart);
this.bIsShotOverDelay = (bool) false;
}


}


}
else
{
this.PlayAudioClip(this.randomFailClips[(int) System.Math.Floor((double)(UnityEngine.Random.Range(0, 0.999f) * randomFailClips.Length))]);
if(ScoreKeeper.shotsRemaining == 0)
{
this.hud.StorePlayerTrajectoryArrow();
this.SetBallActive((bool) false);
ScoreKeeper.OnShotEnded();
ScoreKeeper.ResetScore();
this.bIsShotOverDelay = (bool) false;
this.shotOverDelayTimer = (int) 0;
this.ResetShot();
ScoreKeeper.shotsRemaining = (int) 0;
this.SetFrontEndState(FrontEndStateEnum.InGameMultiplayerHorseStart);
}
else
{
ScoreKeeper.OnShotEnded();
ScoreKeeper.ResetScore();
this.ResetShot();
this.bIsShotOverDelay = (bool) false;
}


}


}


}


break;
case FrontEndStateEnum.OnlineHorseLocalPlayerStart:
// Online HORSE start. The tap acts only on the local player's turn; on the opponent's turn the
// screen just reports their progress.
p = ((object)ScoreKeeper.playerScoreArray[(int) 0]) as Player;
pOne = ((object)ScoreKeeper.playerScoreArray[(int) 1]) as Player;
uic1 = uiComponentHash[(object)"ToolbarWindow"] as UIComponent;
int playerIndex_3 = (int) ScoreKeeper.currentPlayerIndex;
int shotPlayer_3;
if(this.localPlayerIsPlayer1)
{
shotPlayer_3 = (int) 0;
}
else
{
shotPlayer_3 = (int) 1;
}


if(playerIndex_3 == shotPlayer_3)
{
if(UnityEngine.GUI.Button(new UnityEngine.Rect(-4, -4, (float)(this.screenSize.x + 8), uic1.rect.y + 4), ""))
{
this.PlayAudioClip(this.buttonPressClip);
if(ScoreKeeper.horseReplayRequired)
{
ScoreKeeper.horseReplayRequired = (bool) false;
ScoreKeeper.viewingInstantReplay = (bool) true;
ScoreKeeper.SetInputEnabled((bool)false);
ScoreKeeper.ResetScore();
this.RelaunchLevel(VCRINITMODE.PLAY);
this.PushFrontEndState(this.frontEndState);
this.SetFrontEndState(FrontEndStateEnum.InGameInstantReplay);
}
else
{
if(p.horseLetters < 4 && pOne.horseLetters < 4)
{
this.PlayAudioClip(this.buttonPressClip);
ScoreKeeper.ResetScore();
if(!this.firstAttemptSinceLoad)
{
if(ScoreKeeper.horseState == HorseStateEnum.Copy)
{
this.RelaunchLevel(VCRINITMODE.PAUSE);
}
else
{
this.RelaunchLevel(VCRINITMODE.RECORD);
}


}


if(ScoreKeeper.viewingInstantReplay)
{
ScoreKeeper.viewingInstantReplay = (bool) false;
}


if(ScoreKeeper.horseState != HorseStateEnum.Copy)
{
UnityEngine.Debug.Log((object)"NO Instant Replay Available");
ScoreKeeper.instantReplayAvailable = (bool) false;
}


this.firstAttemptSinceLoad = (bool) false;
ScoreKeeper.SetInputEnabled((bool)true);
this.SetFrontEndState(FrontEndStateEnum.OnlineHorseLocalPlayerPlaying);
}
else
{
ScoreKeeper.instantReplayAvailable = (bool) false;
ScoreKeeper.StartGame(GameModeEnum.OnlineHorse);
this.RelaunchLevel(VCRINITMODE.RECORD);
ScoreKeeper.SetInputEnabled((bool)false);
this.SetFrontEndState(FrontEndStateEnum.OnlineHorseLocalPlayerStart);
}


}


}


}


uic1 = uiComponentHash[(object)"MultiplayerHorseStartWindow"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic1.rect, this.backgroundPanelTexture);
// The first turn after a load tells the player which side they are. Later turns show the results
// header or the current player's header.
if(this.firstAttemptSinceLoad)
{
if(this.localPlayerIsPlayer1)
{
uic = uiComponentHash[(object)"YouArePlayer1Header"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.onlineYouArePlayer1Texture);
}
else
{
uic1 = uiComponentHash[(object)"YouArePlayer2Header"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic1.rect, this.onlineYouArePlayer2Texture);
}


}
else
{
if(p.horseLetters >= 4 || pOne.horseLetters >= 4)
{
uic = uiComponentHash[(object)"ResultsHeaderLabel"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, "", this.resultsLabelGUIStyle);
}
else
{
if(ScoreKeeper.currentPlayerIndex == 0)
{
uic = uiComponentHash[(object)"MultiplayerPlayer1HeaderLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player1HeaderTexture);
}
else
{
uic = uiComponentHash[(object)"MultiplayerPlayer2HeaderLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player2HeaderTexture);
}


}


}


p = ((object)ScoreKeeper.playerScoreArray[(int) 0]) as Player;
pOne = ((object)ScoreKeeper.playerScoreArray[(int) 1]) as Player;
// A pending quit confirmation replaces the win and turn messages.
if(this.confirmingQuit)
{
uic = uiComponentHash[(object)"OnlineQuitConfirmationLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.onlineQuitConfirmationTexture);
}
else
{
if(p.horseLetters >= 4)
{
uic = uiComponentHash[(object)"Player2WinsLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player2WinsTexture);
}
else
{
if(pOne.horseLetters >= 4)
{
uic = uiComponentHash[(object)"Player1WinsLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player1WinsTexture);
}
else
{
playerIndex_3 = (int) ScoreKeeper.currentPlayerIndex;
if(this.localPlayerIsPlayer1)
{
shotPlayer_3 = (int) 0;
}
else
{
shotPlayer_3 = (int) 1;
}


if(playerIndex_3 == shotPlayer_3)
{
switch (ScoreKeeper.horseState) {
case HorseStateEnum.Free:
uic = uiComponentHash[(object)"MakeAnyShotLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.makeAnyShotTexture);
break;
case HorseStateEnum.Copy:
if(ScoreKeeper.currentPlayerIndex == 0)
{
uic = uiComponentHash[(object)"CopyPlayer2ShotLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.copyPlayer2ShotTexture);
}
else
{
uic = uiComponentHash[(object)"CopyPlayer1ShotLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.copyPlayer1ShotTexture);
}


break;
}
}
else
{
// On the opponent's turn the message follows remotePlayerShotState: waiting, in the air, missed,
// made or disconnected. The player 1 or player 2 texture is chosen by which side is remote.
switch (this.remotePlayerShotState) {
case ShotStateEnum.Aiming:
uic = uiComponentHash[(object)"OnlineMessageLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, !this.localPlayerIsPlayer1 ? this.onlineWaitingForPlayer1Texture : this.onlineWaitingForPlayer2Texture);
break;
case ShotStateEnum.Airborne:
uic = uiComponentHash[(object)"OnlineMessageLabel"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, this.onlineBallInAirTexture);
break;
case ShotStateEnum.Missed:
uic = uiComponentHash[(object)"OnlineMessageLabel"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, !this.localPlayerIsPlayer1 ? this.onlinePlayer1MissedShotTexture : this.onlinePlayer2MissedShotTexture);
break;
case ShotStateEnum.Made:
uic = uiComponentHash[(object)"OnlineMessageLabel"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, !this.localPlayerIsPlayer1 ? this.onlinePlayer1MadeShotTexture : this.onlinePlayer2MadeShotTexture);
break;
case ShotStateEnum.Disconnected:
uic = uiComponentHash[(object)"OnlineMessageLabel"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, !this.localPlayerIsPlayer1 ? this.onlinePlayer1DisconnectedTexture : this.onlinePlayer2DisconnectedTexture);
break;
}
}


}


}


}


startScreenScoreFontComponent = uiComponentHash[(object)"FontDigit"] as UIComponent;
startScreenScoreFontSize = new UnityEngine.Vector2(startScreenScoreFontComponent.rect.width, startScreenScoreFontComponent.rect.height);
yourScoreFontComponent = uiComponentHash[(object)"HorseFontDigitText"] as UIComponent;
startScreenScoreFontTextSize = new UnityEngine.Vector2(yourScoreFontComponent.rect.width, yourScoreFontComponent.rect.height);
startScreenScoreFontComponent = uiComponentHash[(object)"MultiplayerHorseStartScreenScore"] as UIComponent;
uic = uiComponentHash[(object)"MultiplayerHorsePlayer1ScoreLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player1Texture);
Hud.DrawHudString(this.CreateHorseLettersString(0), new UnityEngine.Vector2(startScreenScoreFontComponent.rect.x, uic.rect.y), startScreenScoreFontSize, startScreenScoreFontTextSize, this.hud.fontTextureArray, HudStringJustificationEnum.Right, true, true);
uic = uiComponentHash[(object)"MultiplayerHorsePlayer2ScoreLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player2Texture);
Hud.DrawHudString(this.CreateHorseLettersString(1), new UnityEngine.Vector2(startScreenScoreFontComponent.rect.x, uic.rect.y), startScreenScoreFontSize, startScreenScoreFontTextSize, this.hud.fontTextureArray, HudStringJustificationEnum.Right, true, true);
uic1 = uiComponentHash[(object)"ToolbarWindow"] as UIComponent;
UnityEngine.GUI.Window(0, uic1.rect, id => this.DoOnlineHorseStartToolbarWindow(), "", this.toolbarWindowGUIStyle);
break;
case FrontEndStateEnum.OnlineHorseLocalPlayerPlaying:
// Online HORSE play mirrors local HORSE play, but the shot state is broadcast and the end-of-turn
// result is sent to the peer.
fullScreenButtonComponent = uiComponentHash[(object)"PauseButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(fullScreenButtonComponent.rect, this.pauseButtonTexture);
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle))
{
this.PlayAudioClip(this.buttonPressClip);
UnityEngine.Time.timeScale = (float)0;
this.PushFrontEndState(this.frontEndState);
ScoreKeeper.SetInputEnabled((bool)false);
this.SetFrontEndState(FrontEndStateEnum.InGamePaused);
}


if(!this.remotePlayerConnected)
{
ScoreKeeper.shotState = (ShotStateEnum) ShotStateEnum.Disconnected;
}


// shotState is rebuilt on every call from the shot flags: Aiming before the shot, Airborne while
// in progress with horseCurrentCollisionStep not -1, then Made or Missed.
if(!ScoreKeeper.shotStarted)
{
ScoreKeeper.shotState = (ShotStateEnum) ShotStateEnum.Aiming;
}
else
{
if(ScoreKeeper.shotInProgress == (bool) true && ScoreKeeper.horseCurrentCollisionStep != -1)
{
ScoreKeeper.shotState = (ShotStateEnum) ShotStateEnum.Airborne;
}
else
{
if(ScoreKeeper.madeBasket == (bool) true)
{
ScoreKeeper.shotState = (ShotStateEnum) ShotStateEnum.Made;
}
else
{
ScoreKeeper.shotState = (ShotStateEnum) ShotStateEnum.Missed;
}


}


}


// Only changes are sent, as a string, with "FrontEnd" and "OnlineHandleShotStateUpdateMessage" as
// target and method. oldShotState remembers the last sent value, so repeated calls send nothing.
if(ScoreKeeper.shotState != this.oldShotState)
{
GameCenterMultiplayerBinding.sendMessageToAllPeers((string)"FrontEnd", (string)"OnlineHandleShotStateUpdateMessage", (string)("" + ScoreKeeper.shotState), (bool)true);
this.oldShotState = (ShotStateEnum) ScoreKeeper.shotState;
}


playerIndex_3 = (int) ScoreKeeper.currentPlayerIndex;
if(this.localPlayerIsPlayer1)
{
shotPlayer_3 = (int) 0;
}
else
{
shotPlayer_3 = (int) 1;
}


if(playerIndex_3 == shotPlayer_3)
{
// On timeout the local shot is marked started and ended by force. The end-of-shot check below then
// sends the result.
if(UnityEngine.Time.realtimeSinceStartup - VeldaTro.onlineTurnStartTime > VeldaTro.onlineMaxTurnTime)
{
this.bIsShotOverDelay = (bool) false;
this.shotOverDelayTimer = (int) 0;
ScoreKeeper.shotStarted = (bool) true;
ScoreKeeper.shotInProgress = (bool) false;
this.SetBallActive((bool) false);
UnityEngine.Debug.Log((object)"ONLINE TIMEOUT");
}


}


basketball = VeldaTro.basketball.GetComponent(typeof(Basketball)) as Basketball;
if(ScoreKeeper.shotStarted)
{
if(!ScoreKeeper.shotInProgress || (float)basketball .GetIdleTimer() > 0.2 || (float)basketball .GetShotTimer() > 45)
{
UnityEngine.Debug.Log((object)"SHOT ENDED");
UnityEngine.Debug.Log((object)"RESETTING ONLINE TURN START TIME -2-");
// The turn clock is refreshed on every call while the end condition holds, including the delay
// after a make.
VeldaTro.onlineTurnStartTime = (float)UnityEngine.Time.realtimeSinceStartup;
p = ((object)ScoreKeeper.playerScoreArray[(int) ScoreKeeper.currentPlayerIndex]) as Player;
HorseShotResults shotResults = (HorseShotResults) null;
string message_2 = (string) null;
if(ScoreKeeper.madeBasket)
{
if(!this.bIsShotOverDelay)
{
p .prevArrowHeadScale = UnityEngine.Vector3.zero;
p .prevArrowHeadRotation = UnityEngine.Quaternion.identity;
p .prevArrowShaftScale = UnityEngine.Vector3.zero;
p .prevArrowShaftRotation = UnityEngine.Quaternion.identity;
this.shotOverDelayTimer = this.shotOverDelayTime;
brb = VeldaTro.basketball  . GetComponent(typeof(UnityEngine.Rigidbody)) as UnityEngine.Rigidbody;
brb .AddForce(-brb .velocity / UnityEngine.Time.fixedDeltaTime * brb .mass);
this.bIsShotOverDelay = (bool) true;
}
else
{
if(!(this.shotOverDelayTimer > 0) && !(ScoreKeeper.ballBonusTimer > 0) && !(ScoreKeeper.greatShotTimer > 0))
{
this.SetBallActive((bool) false);
ScoreKeeper.OnShotEnded();
ScoreKeeper.ResetScore();
this.oldShotState = (ShotStateEnum) ShotStateEnum.Aiming;
ScoreKeeper.SetInputEnabled((bool)false);
// The end-of-turn packet is a HorseShotResults with shotMade, the breadcrumb and collision lists
// converted to arrays, and in Copy the local player's character and ball. It is serialized with
// BLEEDXML.SerializeObject and sent to OnlineHorseHandleEndTurnMessage. oldShotState was set back
// to Aiming, so the next Aiming state is not sent as a change.
shotResults = new HorseShotResults();
shotResults .shotMade = (bool) true;
if(ScoreKeeper.horseState == HorseStateEnum.Copy)
{
p = ((object)ScoreKeeper.playerScoreArray[(int) (this.localPlayerIsPlayer1 ? 0 : 1)]) as Player;
shotResults .characterType = (int) p .characterType;
shotResults .ballType = (int) p .ballType;
}


shotResults .horseBreadcrumbArray = ((object)ScoreKeeper.horseBreadcrumbArray.ToBuiltin(typeof( HorseBreadcrumb)))as HorseBreadcrumb[];
shotResults .horseCollisionArray = ((object)ScoreKeeper.horseCollisionArray.ToBuiltin(typeof( HorseCollision)))as HorseCollision[];
message_2 = (string) BLEEDXML.SerializeObject(shotResults);
GameCenterMultiplayerBinding.sendMessageToAllPeers((string)"FrontEnd", (string)"OnlineHorseHandleEndTurnMessage", (string)message_2, (bool)true);
this.SetFrontEndState(FrontEndStateEnum.OnlineHorseLocalPlayerStart);
this.bIsShotOverDelay = (bool) false;
}


}


}
else
{
this.PlayAudioClip(this.randomFailClips[(int) System.Math.Floor((double)(UnityEngine.Random.Range(0, 0.999f) * randomFailClips.Length))]);
this.hud.StorePlayerTrajectoryArrow();
this.SetBallActive((bool) false);
ScoreKeeper.OnShotEnded();
ScoreKeeper.ResetScore();
this.oldShotState = (ShotStateEnum) ShotStateEnum.Aiming;
ScoreKeeper.SetInputEnabled((bool)false);
// A miss sends the same packet with shotMade false and without the character and ball.
shotResults = new HorseShotResults();
shotResults .shotMade = (bool) false;
shotResults .horseBreadcrumbArray = ((object)ScoreKeeper.horseBreadcrumbArray.ToBuiltin(typeof( HorseBreadcrumb)))as HorseBreadcrumb[];
shotResults .horseCollisionArray = ((object)ScoreKeeper.horseCollisionArray.ToBuiltin(typeof( HorseCollision)))as HorseCollision[];
message_2 = (string) BLEEDXML.SerializeObject(shotResults);
GameCenterMultiplayerBinding.sendMessageToAllPeers((string)"FrontEnd", (string)"OnlineHorseHandleEndTurnMessage", (string)message_2, (bool)true);
this.SetFrontEndState(FrontEndStateEnum.OnlineHorseLocalPlayerStart);
}


}


}


break;
case FrontEndStateEnum.OnlineLocalPlayerStart:
// Online battle start. The tap starts a turn only for the local player with shots left.
p = ((object)ScoreKeeper.playerScoreArray[(int) 0]) as Player;
pOne = ((object)ScoreKeeper.playerScoreArray[(int) 1]) as Player;
uic1 = uiComponentHash[(object)"ToolbarWindow"] as UIComponent;
if(UnityEngine.GUI.Button(new UnityEngine.Rect(-4, -4, (float)(this.screenSize.x + 8), uic1.rect.y + 4), ""))
{
playerIndex_3 = (int) ScoreKeeper.currentPlayerIndex;
if(this.localPlayerIsPlayer1)
{
shotPlayer_3 = (int) 0;
}
else
{
shotPlayer_3 = (int) 1;
}


if(playerIndex_3 == shotPlayer_3 && ScoreKeeper.shotsRemaining > 0)
{
this.PlayAudioClip(this.buttonPressClip);
if(!this.firstAttemptSinceLoad)
{
this.RelaunchLevel(VCRINITMODE.RECORD);
}


if(ScoreKeeper.viewingInstantReplay)
{
ScoreKeeper.viewingInstantReplay = (bool) false;
}


ScoreKeeper.instantReplayAvailable = (bool) false;
this.firstAttemptSinceLoad = (bool) false;
ScoreKeeper.SetInputEnabled((bool)true);
this.SetFrontEndState(FrontEndStateEnum.OnlineLocalPlayerPlaying);
}


}


uic1 = uiComponentHash[(object)"MultiplayerStartWindow"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic1.rect, this.backgroundPanelTexture);
if(this.firstAttemptSinceLoad)
{
if(this.localPlayerIsPlayer1)
{
uic = uiComponentHash[(object)"YouArePlayer1Header"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.onlineYouArePlayer1Texture);
}
else
{
uic1 = uiComponentHash[(object)"YouArePlayer2Header"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic1.rect, this.onlineYouArePlayer2Texture);
}


}
else
{
if(ScoreKeeper.shotsRemaining == 0)
{
uic = uiComponentHash[(object)"ResultsHeaderLabel"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, "", this.resultsLabelGUIStyle);
}
else
{
if(ScoreKeeper.currentPlayerIndex == 0)
{
uic = uiComponentHash[(object)"MultiplayerPlayer1HeaderLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player1HeaderTexture);
}
else
{
uic = uiComponentHash[(object)"MultiplayerPlayer2HeaderLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player2HeaderTexture);
}


}


}


startScreenScoreFontComponent = uiComponentHash[(object)"FontDigit"] as UIComponent;
startScreenScoreFontSize = new UnityEngine.Vector2(startScreenScoreFontComponent.rect.width, startScreenScoreFontComponent.rect.height);
yourScoreFontComponent = uiComponentHash[(object)"FontDigitText"] as UIComponent;
startScreenScoreFontTextSize = new UnityEngine.Vector2(yourScoreFontComponent.rect.width, yourScoreFontComponent.rect.height);
startScreenScoreFontComponent = uiComponentHash[(object)"MultiplayerStartScreenScore"] as UIComponent;
uic = uiComponentHash[(object)"MultiplayerPlayer1ScoreLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player1Texture);
Hud.DrawHudString("" + p.totalScore, new UnityEngine.Vector2(startScreenScoreFontComponent.rect.x, uic.rect.y), startScreenScoreFontSize, startScreenScoreFontTextSize, this.hud.fontTextureArray, HudStringJustificationEnum.Right, false, true);
uic = uiComponentHash[(object)"MultiplayerPlayer1ShotsLeftLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.shotsRemainingTexture);
playerPing = (int) (ScoreKeeper.currentPlayerIndex != 0 ? ScoreKeeper.shotsRemaining - 1 : ScoreKeeper.shotsRemaining);
// Unlike the hand-off screen, only remaining balls are drawn, with no gray placeholders.
for (i = (int) 0; i < playerPing; i++)
{
uic = uiComponentHash[(object)("MultiplayerPlayer1Ball" + (i + 1))] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.startScreenBallTexture);
}


uic = uiComponentHash[(object)"MultiplayerPlayer2ScoreLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player2Texture);
Hud.DrawHudString("" + pOne.totalScore, new UnityEngine.Vector2(startScreenScoreFontComponent.rect.x, uic.rect.y), startScreenScoreFontSize, startScreenScoreFontTextSize, this.hud.fontTextureArray, HudStringJustificationEnum.Right, false, true);
uic = uiComponentHash[(object)"MultiplayerPlayer2ShotsLeftLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.shotsRemainingTexture);
for (i = (int) 0; i < ScoreKeeper.shotsRemaining; i++)
{
uic = uiComponentHash[(object)("MultiplayerPlayer2Ball" + (i + 1))] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.startScreenBallTexture);
}


startScreenScoreFontComponent = uiComponentHash[(object)"FontDigit"] as UIComponent;
startScreenScoreFontSize = new UnityEngine.Vector2(startScreenScoreFontComponent.rect.width, startScreenScoreFontComponent.rect.height);
yourScoreFontComponent = uiComponentHash[(object)"FontDigitText"] as UIComponent;
startScreenScoreFontTextSize = new UnityEngine.Vector2(yourScoreFontComponent.rect.width, yourScoreFontComponent.rect.height);
startScreenScoreFontComponent = uiComponentHash[(object)"MultiplayerStartScreenScore"] as UIComponent;
uic1 = uiComponentHash[(object)"MultiplayerStartWindow"] as UIComponent;
if(this.confirmingQuit)
{
uic = uiComponentHash[(object)"OnlineQuitConfirmationLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.onlineQuitConfirmationTexture);
}
else
{
if(ScoreKeeper.shotsRemaining == 0)
{
if(p.totalScore > pOne.totalScore)
{
uic = uiComponentHash[(object)"Player1WinsLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player1WinsTexture);
}
else
{
if(pOne.totalScore > p.totalScore)
{
uic = uiComponentHash[(object)"Player2WinsLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player2WinsTexture);
}
else
{
uic = uiComponentHash[(object)"TieLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.tieTexture);
}


}


}
else
{
playerIndex_3 = (int) ScoreKeeper.currentPlayerIndex;
if(this.localPlayerIsPlayer1)
{
shotPlayer_3 = (int) 0;
}
else
{
shotPlayer_3 = (int) 1;
}


if(playerIndex_3 == shotPlayer_3)
{
if(ScoreKeeper.currentPlayerIndex == 0)
{
uic = uiComponentHash[(object)"MultiplayerPlayer1Shot"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player1ShotTexture);
}
else
{
uic = uiComponentHash[(object)"MultiplayerPlayer2Shot"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.player2ShotTexture);
}


}
else
{
switch (this.remotePlayerShotState) {
case ShotStateEnum.Aiming:
uic = uiComponentHash[(object)"OnlineMessageLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, !this.localPlayerIsPlayer1 ? this.onlineWaitingForPlayer1Texture : this.onlineWaitingForPlayer2Texture);
break;
case ShotStateEnum.Airborne:
uic = uiComponentHash[(object)"OnlineMessageLabel"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, this.onlineBallInAirTexture);
break;
case ShotStateEnum.Missed:
uic = uiComponentHash[(object)"OnlineMessageLabel"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, !this.localPlayerIsPlayer1 ? this.onlinePlayer1MissedShotTexture : this.onlinePlayer2MissedShotTexture);
break;
case ShotStateEnum.Made:
uic = uiComponentHash[(object)"OnlineMessageLabel"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, !this.localPlayerIsPlayer1 ? this.onlinePlayer1MadeShotTexture : this.onlinePlayer2MadeShotTexture);
break;
case ShotStateEnum.Disconnected:
uic = uiComponentHash[(object)"OnlineMessageLabel"] as UIComponent;
UnityEngine.GUI.Label(uic.rect, !this.localPlayerIsPlayer1 ? this.onlinePlayer1DisconnectedTexture : this.onlinePlayer2DisconnectedTexture);
break;
}
}


}


}


uic1 = uiComponentHash[(object)"ToolbarWindow"] as UIComponent;
UnityEngine.GUI.Window(0, uic1.rect, id => this.DoOnlineMultiplayerStartToolbarWindow(), "", this.toolbarWindowGUIStyle);
playerIndex_3 = (int) ScoreKeeper.currentPlayerIndex;
if(this.localPlayerIsPlayer1)
{
shotPlayer_3 = (int) 0;
}
else
{
shotPlayer_3 = (int) 1;
}


// When the local player's turn times out on this screen, play begins without a tap and without
// relaunching the level.
if(playerIndex_3 == shotPlayer_3 && ScoreKeeper.shotsRemaining > 0)
{
if(UnityEngine.Time.realtimeSinceStartup - VeldaTro.onlineTurnStartTime > VeldaTro.onlineMaxTurnTime)
{
this.firstAttemptSinceLoad = (bool) false;
this.SetFrontEndState(FrontEndStateEnum.OnlineLocalPlayerPlaying);
}


}


break;
case FrontEndStateEnum.OnlineLocalPlayerPlaying:
// Online battle play mirrors online HORSE play: the shot state is broadcast and a timeout forces
// the shot to end.
fullScreenButtonComponent = uiComponentHash[(object)"PauseButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(fullScreenButtonComponent.rect, this.pauseButtonTexture);
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle))
{
this.PlayAudioClip(this.buttonPressClip);
UnityEngine.Time.timeScale = (float)0;
this.PushFrontEndState(this.frontEndState);
ScoreKeeper.SetInputEnabled((bool)false);
this.SetFrontEndState(FrontEndStateEnum.InGamePaused);
}


if(!this.remotePlayerConnected)
{
ScoreKeeper.shotState = (ShotStateEnum) ShotStateEnum.Disconnected;
}


if(!ScoreKeeper.shotStarted)
{
ScoreKeeper.shotState = (ShotStateEnum) ShotStateEnum.Aiming;
}
else
{
if(ScoreKeeper.shotInProgress == (bool) true && ScoreKeeper.horseCurrentCollisionStep != -1)
{
ScoreKeeper.shotState = (ShotStateEnum) ShotStateEnum.Airborne;
}
else
{
if(ScoreKeeper.madeBasket == (bool) true)
{
ScoreKeeper.shotState = (ShotStateEnum) ShotStateEnum.Made;
}
else
{
ScoreKeeper.shotState = (ShotStateEnum) ShotStateEnum.Missed;
}


}


}


if(ScoreKeeper.shotState != this.oldShotState)
{
GameCenterMultiplayerBinding.sendMessageToAllPeers((string)"FrontEnd", (string)"OnlineHandleShotStateUpdateMessage", (string)("" + ScoreKeeper.shotState), (bool)true);
this.oldShotState = (ShotStateEnum) ScoreKeeper.shotState;
}


playerIndex_3 = (int) ScoreKeeper.currentPlayerIndex;
if(this.localPlayerIsPlayer1)
{
shotPlayer_3 = (int) 0;
}
else
{
shotPlayer_3 = (int) 1;
}


if(playerIndex_3 == shotPlayer_3)
{
if(UnityEngine.Time.realtimeSinceStartup - VeldaTro.onlineTurnStartTime > VeldaTro.onlineMaxTurnTime)
{
// On timeout the shot is marked started and not in progress, so the end-of-shot check below sends
// the result.
this.bIsShotOverDelay = (bool) false;
this.shotOverDelayTimer = (int) 0;
ScoreKeeper.shotStarted = (bool) true;
ScoreKeeper.shotInProgress = (bool) false;
this.SetBallActive((bool) false);
UnityEngine.Debug.Log((object)"ONLINE TIMEOUT");
}


}


basketball = VeldaTro.basketball.GetComponent(typeof(Basketball)) as Basketball;
ShotResults shotResults_1 = (ShotResults) null;
string message_3 = (string) null;
if(ScoreKeeper.shotStarted)
{
if(!ScoreKeeper.shotInProgress || (float)basketball .GetIdleTimer() > 0.2 || (float)basketball .GetShotTimer() > 45)
{
UnityEngine.Debug.Log((object)"RESETTING ONLINE TURN START TIME -3-");
VeldaTro.onlineTurnStartTime = (float)UnityEngine.Time.realtimeSinceStartup;
p = ((object)ScoreKeeper.playerScoreArray[(int) ScoreKeeper.currentPlayerIndex]) as Player;
if(ScoreKeeper.madeBasket)
{
if(!this.bIsShotOverDelay)
{
p .prevArrowHeadScale = UnityEngine.Vector3.zero;
p .prevArrowHeadRotation = UnityEngine.Quaternion.identity;
p .prevArrowShaftScale = UnityEngine.Vector3.zero;
p .prevArrowShaftRotation = UnityEngine.Quaternion.identity;
this.PlayAudioClip(this.randomSuccessClips[(int) System.Math.Floor((double)(UnityEngine.Random.Range(0, 0.999f) * randomSuccessClips.Length))]);
this.shotOverDelayTimer = this.shotOverDelayTime;
brb = VeldaTro.basketball  . GetComponent(typeof(UnityEngine.Rigidbody)) as UnityEngine.Rigidbody;
brb .AddForce(-brb .velocity / UnityEngine.Time.fixedDeltaTime * brb .mass);
this.bIsShotOverDelay = (bool) true;
}
else
{
if(!(this.shotOverDelayTimer > 0) && !(ScoreKeeper.ballBonusTimer > 0) && !(ScoreKeeper.greatShotTimer > 0))
{
// On a make the packet carries shotMade, the shooter's totalScore, and the local player's
// character and ball; p is switched only after the score is read. It is sent to
// OnlineHandleEndTurnMessage before input is disabled and the score reset.
shotResults_1 = new ShotResults();
shotResults_1 .shotMade = (bool) true;
shotResults_1 .totalScore = (int) p .totalScore;
p = ((object)ScoreKeeper.playerScoreArray[(int) (this.localPlayerIsPlayer1 ? 0 : 1)]) as Player;
shotResults_1 .characterType = (int) p .characterType;
shotResults_1 .ballType = (int) p .ballType;
message_3 = (string) BLEEDXML.SerializeObject(shotResults_1);
GameCenterMultiplayerBinding.sendMessageToAllPeers((string)"FrontEnd", (string)"OnlineHandleEndTurnMessage", (string)message_3, (bool)true);
this.SetBallActive((bool) false);
ScoreKeeper.OnShotEnded();
ScoreKeeper.SetInputEnabled((bool)false);
ScoreKeeper.ResetScore();
this.SetFrontEndState(FrontEndStateEnum.OnlineLocalPlayerStart);
this.bIsShotOverDelay = (bool) false;
}


}


}
else
{
this.PlayAudioClip(this.randomFailClips[(int) System.Math.Floor((double)(UnityEngine.Random.Range(0, 0.999f) * randomFailClips.Length))]);
this.hud.StorePlayerTrajectoryArrow();
this.SetBallActive((bool) false);
ScoreKeeper.OnShotEnded();
ScoreKeeper.SetInputEnabled((bool)false);
// A miss sends only shotMade false.
shotResults_1 = new ShotResults();
shotResults_1 .shotMade = (bool) false;
message_3 = (string) BLEEDXML.SerializeObject(shotResults_1);
GameCenterMultiplayerBinding.sendMessageToAllPeers((string)"FrontEnd", (string)"OnlineHandleEndTurnMessage", (string)message_3, (bool)true);
ScoreKeeper.ResetScore();
this.SetFrontEndState(FrontEndStateEnum.OnlineLocalPlayerStart);
}


}


}


break;
case FrontEndStateEnum.LevelLeaderboard:
// The leaderboard rects are fixed for a 480-wide screen. The toggle flips leaderboardView between
// All and FriendsOnly. Back goes to the main menu directly rather than popping.
if(this.leaderboardView == LeaderboardViewEnum.All)
{
if(UnityEngine.GUI.Button(new UnityEngine.Rect((float)0, (float)160, (float)480, (float)80), (string)"Show Friends Only"))
{
this.leaderboardView = (LeaderboardViewEnum) LeaderboardViewEnum.FriendsOnly;
}


}
else
{
if(UnityEngine.GUI.Button(new UnityEngine.Rect((float)0, (float)160, (float)480, (float)80), (string)"Show All"))
{
this.leaderboardView = (LeaderboardViewEnum) LeaderboardViewEnum.All;
}


}


if(UnityEngine.GUI.Button(new UnityEngine.Rect((float)0, (float)240, (float)480, (float)80), (string)"Back"))
{
this.SetFrontEndState(FrontEndStateEnum.MainMenu);
}


break;
case FrontEndStateEnum.InGameInstantReplay:
// A tap, the back key or the menu key stops VCRManager and pops to the screen that started the
// replay. On the local player's online turn a timeout does the same.
fullScreenButtonComponent = uiComponentHash[(object)"FullScreenButton"] as UIComponent;
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle) || this.IsBackDown() || this.IsMenuDown())
{
this.PlayAudioClip(this.buttonPressClip);
VCRManager.VCR_Stop();
this.SetFrontEndState(this.PopFrontEndState());
}


uic = uiComponentHash[(object)"ReplayActiveIcon"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.replayActiveTexture);
if(ScoreKeeper.gameMode == GameModeEnum.OnlineMultiplayer || ScoreKeeper.gameMode == GameModeEnum.OnlineHorse)
{
int playerIndex_5 = (int) ScoreKeeper.currentPlayerIndex;
int shotPlayer_5;
if(this.localPlayerIsPlayer1)
{
shotPlayer_5 = (int) 0;
}
else
{
shotPlayer_5 = (int) 1;
}


if(playerIndex_5 == shotPlayer_5)
{
if(UnityEngine.Time.realtimeSinceStartup - VeldaTro.onlineTurnStartTime > VeldaTro.onlineMaxTurnTime)
{
VCRManager.VCR_Stop();
this.SetFrontEndState(this.PopFrontEndState());
}


}


}


break;
case FrontEndStateEnum.ScoreMetricsView:
// Score metrics use window 1 with the default style and a back toolbar in window 0.
uic = uiComponentHash[(object)"FrontEndBackground"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.frontEndBackgroundTexture);
uic1 = uiComponentHash[(object)"ScoreMetricsWindow"] as UIComponent;
UnityEngine.GUI.Window(1, uic1.rect, id => this.DoScoreMetricsWindow(), "");
uic1 = uiComponentHash[(object)"ToolbarWindow"] as UIComponent;
UnityEngine.GUI.Window(0, uic1.rect, id => this.DoBackToolbarWindow(), "", this.toolbarWindowGUIStyle);
break;
case FrontEndStateEnum.OnlineHandShaking:
// The handshaking and matchmaking screens only draw art and take no input here.
uic = uiComponentHash[(object)"FrontEndBackground"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.frontEndBackgroundTexture);
uic = uiComponentHash[(object)"OnlineHeader"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.onlineHeaderTexture);
uic = uiComponentHash[(object)"OnlineConnectingMessage"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.onlineConnectingMessageTexture);
break;
case FrontEndStateEnum.OnlineMatchmaking:
uic = uiComponentHash[(object)"FrontEndBackground"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.frontEndBackgroundTexture);
uic = uiComponentHash[(object)"OnlineHeader"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.onlineHeaderTexture);
break;
case FrontEndStateEnum.MainAd1:
// The ad's link area is a fixed rect per resolution: one for 1024x768, one for 960x640, and half
// the 960x640 values for anything else. A tap builds a profile-check URL from realRewardsUUID,
// uniqueDeviceID and realRewardsHashPassword and opens it in a web view when the network is
// reachable. Otherwise WebViewB shows its cannot-open message.
uic = uiComponentHash[(object)"AdScreen"] as UIComponent;
if(VeldaTro.GetCurrentResolution() == ResolutionsEnum.e1024x768)
{
if(this.adTexture2IPad)
{
UnityEngine.GUI.DrawTexture(uic.rect, this.adTexture2IPad);
}


}
else
{
if(this.adTexture2IPhone)
{
UnityEngine.GUI.DrawTexture(uic.rect, this.adTexture2IPhone);
}


}


WebLinkData wld = new WebLinkData();
if(VeldaTro.GetCurrentResolution() == ResolutionsEnum.e1024x768)
{
wld .rect = new UnityEngine.Rect(649, 585, 278, 127);
}
else
{
if(VeldaTro.GetCurrentResolution() == ResolutionsEnum.e960x640)
{
wld .rect = new UnityEngine.Rect(610, 514, 266, 104);
}
else
{
wld .rect = new UnityEngine.Rect(305, 257, 133, 52);
}


}


if(UnityEngine.GUI.Button(((WebLinkData)wld ).rect, "", (UnityEngine.GUIStyle)this.transparentGUIStyle))
{
string url_1 = (string)("https://www.rewards.example/register/profilecheck.ashx?vars=/uuid/" + VeldaTro.realRewardsUUID + "/udid/" + VeldaTro.uniqueDeviceID + "/hash/" + VeldaTro.realRewardsHashPassword + "/channel_id/CHANNEL_ID_PLACEHOLDER");
if(UnityEngine.iPhoneSettings.internetReachability != UnityEngine.iPhoneNetworkReachability.NotReachable)
{
this.LaunchWebView((string)url_1);
}
else
{
WebViewB.showCannotOpenWebPage();
}


}


uic = uiComponentHash[(object)"AdContinueButton"] as UIComponent;
if(UnityEngine.GUI.Button(uic.rect, "", this.transparentGUIStyle))
{
this.PlayAudioClip(this.buttonPressClip);
this.SetFrontEndState(FrontEndStateEnum.TitleScreen);
}


break;
case FrontEndStateEnum.MainAd2:
uic = uiComponentHash[(object)"AdScreen"] as UIComponent;
if(VeldaTro.GetCurrentResolution() == ResolutionsEnum.e1024x768)
{
UnityEngine.GUI.DrawTexture(uic.rect, this.adTexture2IPad);
}
else
{
UnityEngine.GUI.DrawTexture(uic.rect, this.adTexture2IPhone);
}


uic = uiComponentHash[(object)"AdContinueButton"] as UIComponent;
if(UnityEngine.GUI.Button(uic.rect, "", this.transparentGUIStyle))
{
this.PlayAudioClip(this.buttonPressClip);
this.SetFrontEndState(FrontEndStateEnum.TitleScreen);
}


break;
case FrontEndStateEnum.PostWorldSelectAd:
// This ad screen shows only the loading art, chosen by resolution, and takes no input.
uic = uiComponentHash[(object)"AdScreen"] as UIComponent;
if(VeldaTro.GetCurrentResolution() == ResolutionsEnum.e1024x768)
{
UnityEngine.GUI.DrawTexture(uic.rect, this.loadingScreenIPadTexture);
}
else
{
UnityEngine.GUI.DrawTexture(uic.rect, this.loadingScreenIPhoneTexture);
}


break;
case FrontEndStateEnum.PerfectBallNotification:
// Any tap pops back to the state pushed before the notification. Both places in this method that
// open it push InGameSinglePlayerPlaying.
uic1 = uiComponentHash[(object)"SinglePlayerStartWindow"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic1.rect, this.backgroundPanelTexture);
uic = uiComponentHash[(object)"PerfectBallScreenReceivedMessage"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.perfectBallScreenReceivedTexture);
uic = uiComponentHash[(object)"PerfectBallScreenInstructionMessage"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.perfectBallScreenInstructionsTexture);
uic = uiComponentHash[(object)"PerfectBallScreenAdBorder"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.perfectBallAdBorderTexture);
uic = uiComponentHash[(object)"PerfectBallScreenAd"] as UIComponent;
if(VeldaTro.GetCurrentResolution() == ResolutionsEnum.e1024x768)
{
UnityEngine.GUI.DrawTexture(uic.rect, this.perfectBallAdTextureIPad);
}
else
{
UnityEngine.GUI.DrawTexture(uic.rect, this.perfectBallAdTextureIPhone);
}


uic = uiComponentHash[(object)"PerfectBallScreenBall"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.perfectBallScreenBallTexture);
uic = uiComponentHash[(object)"PerfectBallScreenNextButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.continueButtonTexture);
uic = uiComponentHash[(object)"PerfectBallScreenCongratsMessage"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.perfectBallScreenCongratsTexture);
uic = uiComponentHash[(object)"PerfectBallScreenHeader"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.perfectBallHeaderTexture);
fullScreenButtonComponent = uiComponentHash[(object)"FullScreenButton"] as UIComponent;
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle))
{
this.SetFrontEndState(this.PopFrontEndState());
}


break;
case FrontEndStateEnum.PerfectBallSuccessful:
uic1 = uiComponentHash[(object)"SinglePlayerStartWindow"] as UIComponent;
uic = uiComponentHash[(object)"SinglePlayerStartWindow"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic1.rect, this.backgroundPanelTexture);
uic = uiComponentHash[(object)"PerfectBallScreenLoginMessage"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.perfectBallLogInTexture);
uic = uiComponentHash[(object)"PerfectBallScreenOutstandingShotMessage"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.perfectBallOutstandingTexture);
uic = uiComponentHash[(object)"PerfectBallScreenHeader"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.perfectBallHeaderTexture);
uic = uiComponentHash[(object)"PerfectBallLoginButton"] as UIComponent;
uic1 = uiComponentHash[(object)"PerfectBallLoginButtonTexture"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic1.rect, this.perfectBallLoginButtonTexture);
// Only the part of the URL before "/hash/" is appended to globalErrorString. The full URL opens in
// a web view and the screen pops. Cancel just pops.
if(UnityEngine.GUI.Button(uic.rect, "", this.transparentGUIStyle))
{
string url_2 = (string)("https://www.rewards.example/register/profilecheck.ashx?vars=/uuid/" + VeldaTro.realRewardsUUID + "/udid/" + VeldaTro.uniqueDeviceID + "/hash/" + VeldaTro.realRewardsHashPassword + "/channel_id/CHANNEL_ID_PLACEHOLDER");
VeldaTro.globalErrorString = (string)(VeldaTro.globalErrorString + "Login URL:" + url_2.Substring(0, url_2.IndexOf("/hash/")));
this.LaunchWebView((string)url_2);
this.SetFrontEndState(this.PopFrontEndState());
}


uic = uiComponentHash[(object)"PerfectBallCancelButton"] as UIComponent;
uic1 = uiComponentHash[(object)"PerfectBallCancelButtonTexture"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic1.rect, this.perfectBallCancelButtonTexture);
if(UnityEngine.GUI.Button(uic.rect, "", this.transparentGUIStyle))
{
this.SetFrontEndState(this.PopFrontEndState());
}


break;
case FrontEndStateEnum.PerfectBallFailed:
// A tap sets PostResults and pops to the state pushed by whoever opened this screen: the start
// screen, play, or relaunching.
uic1 = uiComponentHash[(object)"SinglePlayerStartWindow"] as UIComponent;
uic = uiComponentHash[(object)"SinglePlayerStartWindow"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic1.rect, this.backgroundPanelTexture);
uic = uiComponentHash[(object)"PerfectBallScreenNiceTryMessage"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.perfectBallNiceTryTexture);
uic = uiComponentHash[(object)"PerfectBallScreenBetterLuckMessage"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.perfectBallBetterLuckTexture);
uic = uiComponentHash[(object)"PerfectBallScreenNextButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.continueButtonTexture);
uic = uiComponentHash[(object)"PerfectBallScreenHeader"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.perfectBallHeaderTexture);
fullScreenButtonComponent = uiComponentHash[(object)"FullScreenButton"] as UIComponent;
if(UnityEngine.GUI.Button(fullScreenButtonComponent.rect, "", this.transparentGUIStyle))
{
this.SetPerfectBallState(PerfectBallStateEnum.PostResults);
this.SetFrontEndState(this.PopFrontEndState());
}


break;
// These three states draw nothing here.
case FrontEndStateEnum.RealRewardsChooseID:
return;
case FrontEndStateEnum.RealRewardsRequestLogin:
return;
case FrontEndStateEnum.FacebookPostRequest:
return;
case FrontEndStateEnum.InGameSinglePlayerRelaunching:
// Relaunching does its work once and leaves the state within the same call. It counts a play. At
// exactly the 15th play, with highScore still under targetScore[0] and not all levels unlocked, it
// shows the pay-to-unlock offer, so the offer appears at most once per level.
VeldaTro.status.worldStatusArray[(int) this.world].levelStatusArray[(int) this.level].playCount++;
if(VeldaTro.status.worldStatusArray[(int) this.world].levelStatusArray[(int) this.level].playCount == 15 && VeldaTro.status.worldStatusArray[(int) this.world].levelStatusArray[(int) this.level].highScore < VeldaTro.info.worldInfoArray[(int) this.world].levelInfoArray[(int) this.level].targetScore[(int) 0] && !VeldaTro.status.allLevelsUnlocked)
{
WebViewB.showPayToUnlock();
}


VeldaTro.SaveLevelPlayedState((int) this.world, (int) this.level);
VeldaTro.DetectAchievementOnRetry((int) this.world, (int) this.level);
this.updatedGameCenterAchievements = (bool) false;
ScoreKeeper.instantReplayAvailable = (bool) false;
if(ScoreKeeper.viewingInstantReplay)
{
this.RelaunchLevel(VCRINITMODE.RECORD);
ScoreKeeper.viewingInstantReplay = (bool) false;
}
else
{
this.RelaunchLevel(VCRINITMODE.RECORD);
ScoreKeeper.ResetScore();
}


// The perfect ball is chosen again for this run before StartGame. oldHighScore is taken now,
// before the run, so the results screen can tell whether the run beat it.
this.SetPerfectBallState(PerfectBallStateEnum.Idle);
this.DeterminePerfectBall();
ScoreKeeper.StartGame(GameModeEnum.SinglePlayer);
this.oldHighScore = (int) VeldaTro.status.worldStatusArray[(int) this.world].levelStatusArray[(int) this.level].highScore;
// With GetPerfectBallIndex() at 0, the notice shows before play starts and the perfect-ball state
// goes straight to PostNotification.
if(ScoreKeeper.GetPerfectBallIndex() == 0)
{
this.SetPerfectBallState(PerfectBallStateEnum.PostNotification);
this.PushFrontEndState(FrontEndStateEnum.InGameSinglePlayerPlaying);
this.SetFrontEndState(FrontEndStateEnum.PerfectBallNotification);
}
else
{
this.SetFrontEndState(FrontEndStateEnum.InGameSinglePlayerPlaying);
}


break;
case FrontEndStateEnum.LiteVersionEndGameSellScreen:
// Lite end-of-game screen. Buy opens VeldaTro.iTunesURL. Continue clears the whole state stack
// before opening the main menu, so no earlier screen can be popped back to.
uic1 = uiComponentHash[(object)"FrontEndBackground"] as UIComponent;
if(this.frontEndBackgroundTexture)
{
UnityEngine.GUI.DrawTexture(uic1.rect, this.frontEndBackgroundTexture);
}


uic1 = uiComponentHash[(object)"SinglePlayerStartWindow"] as UIComponent;
if(this.backgroundPanelTexture)
{
UnityEngine.GUI.DrawTexture(uic1.rect, this.backgroundPanelTexture);
}


uic = uiComponentHash[(object)"SellScreenBuyButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.purchaseFullVersionButtonTexture);
if(UnityEngine.GUI.Button(uic.rect, "", this.transparentGUIStyle))
{
UnityEngine.Application.OpenURL((string)VeldaTro.iTunesURL);
}


uic = uiComponentHash[(object)"SellScreenCancelButton"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.continueButtonTexture);
if(UnityEngine.GUI.Button(uic.rect, "", this.transparentGUIStyle))
{
((System.Collections.CollectionBase)frontEndStateStack ).Clear();
this.SetFrontEndState(FrontEndStateEnum.MainMenu);
}


uic = uiComponentHash[(object)"SellScreenEndGameText"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.sellScreenEndGameText);
uic = uiComponentHash[(object)"SellScreenRanchTexture"] as UIComponent;
// The three world thumbnails reuse world button textures 2, 1 and 3.
UnityEngine.GUI.DrawTexture(uic.rect, this.worldButtonTextureArray[2]);
uic = uiComponentHash[(object)"SellScreenBackyardTexture"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.worldButtonTextureArray[1]);
uic = uiComponentHash[(object)"SellScreenCampTexture"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.worldButtonTextureArray[3]);
break;
case FrontEndStateEnum.CustomShot:
// The custom shot grid always has 15 slots on one page, laid out like the level grid. Slot i
// selects level firstCustomLevel - 1 + i; with 32, slot 0 is level 31. Choosing one pushes this
// screen and opens InGameEditor.
uic = uiComponentHash[(object)"FrontEndBackground"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.frontEndBackgroundTexture);
uic = uiComponentHash[(object)"CustomShotLabel"] as UIComponent;
UnityEngine.GUI.DrawTexture(uic.rect, this.customShotHeaderTexture);
// These counters and layout values are the LevelSelect case's locals, reassigned here because the
// whole switch shares one scope.
fifteenCounter = (int) 0;
c = (int) 0;
fiveCounter = (int) 0;
h = (int) 0;
m = (int) 0;
uic = uiComponentHash[(object)"LevelMenuLevelButtonTextureRow1Col1"] as UIComponent;
levelButtonTextureName = (string)"LevelButtonNumber";
levelButtonTextureComponent = uiComponentHash[(object)levelButtonTextureName] as UIComponent;
levelButtonNumberOffset = new UnityEngine.Vector2(levelButtonTextureComponent.rect.x - uic.rect.x, levelButtonTextureComponent.rect.y - uic.rect.y);
startScreenScoreFontComponent = uiComponentHash[(object)"FontDigit"] as UIComponent;
startScreenScoreFontSize = new UnityEngine.Vector2(startScreenScoreFontComponent.rect.width, startScreenScoreFontComponent.rect.height);
startScreenScoreFontTextComponent = uiComponentHash[(object)"FontDigitText"] as UIComponent;
startScreenScoreFontTextSize = new UnityEngine.Vector2(startScreenScoreFontTextComponent.rect.width, startScreenScoreFontTextComponent.rect.height);
levelButtonPos1Component = uiComponentHash[(object)"LevelMenuLevelButtonRow1Col1"] as UIComponent;
levelButtonPos2Component = uiComponentHash[(object)"LevelMenuLevelButtonRow1Col2"] as UIComponent;
levelButtonPos3Component = uiComponentHash[(object)"LevelMenuLevelButtonRow2Col1"] as UIComponent;
levelButtonPos4Component = uiComponentHash[(object)"LevelMenuLevelButtonRow1Col6"] as UIComponent;
levelButtonUVPos1Component = uiComponentHash[(object)"LevelMenuLevelButtonTextureRow1Col1"] as UIComponent;
levelButtonUVPos2Component = uiComponentHash[(object)"LevelMenuLevelButtonTextureRow1Col2"] as UIComponent;
levelButtonUVPos3Component = uiComponentHash[(object)"LevelMenuLevelButtonTextureRow2Col1"] as UIComponent;
deltaXPos = levelButtonPos2Component.rect.x - levelButtonPos1Component.rect.x;
deltaXPos2 = levelButtonPos4Component.rect.x - levelButtonPos1Component.rect.x;
deltaYPos = levelButtonPos3Component.rect.y - levelButtonPos1Component.rect.y;
deltaUVXPos = levelButtonUVPos2Component.rect.x - levelButtonUVPos1Component.rect.x;
deltaUVYPos = levelButtonUVPos3Component.rect.y - levelButtonUVPos1Component.rect.y;
for (i = (int) 0; i < 15; i++)
{
h = (int) (i % 5);
m = (int) (i / 5 % 3);
levelButtonPosition = new UnityEngine.Rect(levelButtonPos1Component.rect.x + (float)(fifteenCounter * deltaXPos2) + (float)(h * deltaXPos) + this.horizScrollOffset, levelButtonPos1Component.rect.y + (float)(m * deltaYPos), levelButtonPos1Component.rect.width, levelButtonPos1Component.rect.height);
levelButtonUVPos = new UnityEngine.Rect(levelButtonUVPos1Component.rect.x + (float)(fifteenCounter * deltaXPos2) + (float)(h * deltaUVXPos) + this.horizScrollOffset, levelButtonUVPos1Component.rect.y + (float)(m * deltaUVYPos), levelButtonUVPos1Component.rect.width, levelButtonUVPos1Component.rect.height);
UnityEngine.GUI.DrawTexture(levelButtonUVPos, (UnityEngine.Texture)this.levelButtonBackgroundTexture);
Hud.DrawHudString((string)("" + (i + 1)), new UnityEngine.Vector2((float)((UnityEngine.Rect)levelButtonPosition ).x + (float)((UnityEngine.Vector2)levelButtonNumberOffset ).x, (float)((UnityEngine.Rect)levelButtonPosition ).y + (float)((UnityEngine.Vector2)levelButtonNumberOffset ).y), (UnityEngine.Vector2)startScreenScoreFontSize, (UnityEngine.Vector2)startScreenScoreFontTextSize, (UnityEngine.Texture[])this.fontTextureArray, (HudStringJustificationEnum)HudStringJustificationEnum.Centered, (bool)false, (bool)false);
if(UnityEngine.GUI.Button(levelButtonPosition, (string)"", (UnityEngine.GUIStyle)this.transparentGUIStyle))
{
this.PlayAudioClip(this.buttonPressClip);
this.SetLevel((int) (VeldaTro.info.worldInfoArray[(int) this.world].firstCustomLevel - 1 + i));
UnityEngine.Debug.Log((object)(string)("Selected level=" + +this.level));
this.PushFrontEndState(this.frontEndState);
this.SetFrontEndState(FrontEndStateEnum.InGameEditor);
}


fiveCounter++;
if(fiveCounter > 4)
{
fiveCounter = (int) 0;
c++;
if(c > 2)
{
c = (int) 0;
fifteenCounter++;
}


}


}


uic1 = uiComponentHash[(object)"ToolbarWindow"] as UIComponent;
UnityEngine.GUI.Window(0, uic1.rect, id => this.DoBackToolbarWindow(), "", this.toolbarWindowGUIStyle);
break;
}
}
}
