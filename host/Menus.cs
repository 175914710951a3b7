// The sub-menu prefabs (Menus/...), listed by clMenuManager.MenuIndexes. The view is about 10 by 16
// units around the middle; hidden pivots rest outside it.
using UnityEngine;
using static Make;

/// <summary>
/// Builds each sub-menu as a tree of objects and wires its script's fields to the parts it will
/// move, fade or read.
/// </summary>
static class Menus
{
	/// <summary>
	/// Entries are read by position, so inserting one shifts every later index. Slot 4 is an empty
	/// string, and Register makes no prefab for it.
	/// </summary>
	public static readonly string[] Names = { "SubMain", "SubGameOver", "SubPause", "SubTutorial", "", "SubShop" };

	/// <summary>
	/// Each builder runs once, so each "Menus/..." path holds a single tree. The five names here
	/// match the five non-empty entries of Names.
	/// </summary>
	public static void Register()
	{
		Resources.Register("Menus/SubMain", MainMenu());
		Resources.Register("Menus/SubGameOver", GameOver());
		Resources.Register("Menus/SubPause", Pause());
		Resources.Register("Menus/SubTutorial", Tutorial());
		Resources.Register("Menus/SubShop", Shop());
	}

	static GameObject MainMenu()
	{
		GameObject root = Obj("SubMain");
		clSubMain m = root.AddComponent<clSubMain>();
		Transform t = root.transform;
		// Make.Pivot places the object at its hidden spot first. Here it shows at (0, 0) and waits
		// at (0, -20), well below the half-height of about 8 units.
		m.pMainPivot = Pivot("MainPivot", t, 0, 0, 0, -20);
		Button("PlayButton", m.pMainPivot.transform, 0, -2, "NTF_BTN_PLAY");
		// The first entry of the localized "tap to" array is joined with a newline and "play".
		// Program.Show prints that newline as a literal \n.
		m.tapToPlayFader = Text("TapToPlay", m.pMainPivot.transform, 0, -3, clLocStrings.cLST_SUB_MAIN_TAP_TO[0] + "\nplay").gameObject.AddComponent<clMenuColorFader>();
		m.menuPlayerPivot = Obj("MenuPlayer", m.pMainPivot.transform, 0, 1);
		// The top pivot shows at y 6 and hides at y 20, above the view. The main pivot hides
		// below.
		m.pTopPivot = Pivot("TopPivot", t, 0, 6, 0, 20);
		m.logoSprite = Add<SpriteRenderer>("Logo", m.pTopPivot.transform);
		// Only y changes between shown and hidden (7 to 20); x stays at -4.
		m.pTopLeftPivot = Pivot("TopLeftPivot", t, -4, 7, -4, 20);
		m.soundButtonSprite = Button("SoundButton", m.pTopLeftPivot.transform, 0, 0, "NTF_BTN_SOUND").gameObject.AddComponent<SpriteRenderer>();
		m.soundFxSprites = new[] { new Sprite(), new Sprite() };
		m.pTowerPivot = Pivot("TowerPivot", t, 0, -6, 0, -20);
		m.shopScaler = Button("ShopButton", m.pTowerPivot.transform, 0, 0, "NTF_BTN_SHOP").gameObject.AddComponent<clMenuScaler>();
		Button("TutorialButton", m.pTowerPivot.transform, -3, 0, "NTF_BTN_TUTORIAL");
		Button("LeaderboardButton", m.pTowerPivot.transform, 3, 0, "NTF_BTN_GAME_CENTER");
		// This pivot hides sideways (x 20) instead of up or down, so it slides in from the right.
		m.pRightPivot = Pivot("RightPivot", t, 4, 0, 20, 0);
		Button("LikeButton", m.pRightPivot.transform, 0, 1, "NTF_BTN_LIKE");
		Button("RateButton", m.pRightPivot.transform, 0, -1, "NTF_BTN_RATE_APP");
		// The no-ads pivot and the mission counter are created inactive.
		m.NoAdsPivot = Obj("NoAdsPivot", t);
		m.NoAdsPivot.SetActive(false);
		m.missionCounterPivot = Obj("MissionCounter", t);
		m.missionCounterPivot.SetActive(false);
		m.txtMissionCounter = Text("MissionCount", m.missionCounterPivot.transform, 0, 0, "0");
		m.missionsScaler = m.missionCounterPivot.AddComponent<clMenuScaler>();
		// An empty array, so any loop the script runs over themed sprites has nothing to recolor.
		m.themedSprites = new SpriteRenderer[0];
		m.stepsDefaultMaterial = new Material();
		return root;
	}

	static GameObject GameOver()
	{
		GameObject root = Obj("SubGameOver");
		clSubGameOver g = root.AddComponent<clSubGameOver>();
		// The game-over pivot waits above the view (y 20) and drops to the middle when shown.
		g.pMainPivot = Pivot("MainPivot", root.transform, 0, 0, 0, 20);
		Transform p = g.pMainPivot.transform;
		g.baseColorFader = Text("Title", p, 0, 7, clLocStrings.cLST_SUB_GAME_OVER_TITLE[0]).gameObject.AddComponent<clMenuColorFader>();
		g.dataPivotTransform = Obj("DataPivot", p, 0, 4).transform;
		g.currencyPivot = Obj("CurrencyPivot", p, 0, 2).transform;
		g.currencySprite = g.currencyPivot.gameObject.AddComponent<SpriteRenderer>();
		// Labels and values are paired by index: 0 is score, 1 is best, 2 is stars. The first two
		// sit under the data pivot at local y 1 and 0 (world y 5 and 4). The stars pair sits under
		// the currency pivot at y 2. Labels are at x -2, values at x 2.
		g.pDataDesc = new[] { Text("ScoreLabel", g.dataPivotTransform, -2, 1, ""), Text("BestLabel", g.dataPivotTransform, -2, 0, ""), Text("StarsLabel", g.currencyPivot, -2, 0, "stars") };
		g.pDataValues = new[] { Text("Score", g.dataPivotTransform, 2, 1, ""), Text("Best", g.dataPivotTransform, 2, 0, ""), Text("Stars", g.currencyPivot, 2, 0, "") };
		// Every label and value gets its own scaler.
		foreach (TextMesh field in g.pDataDesc) field.gameObject.AddComponent<clMenuScaler>();
		foreach (TextMesh field in g.pDataValues) field.gameObject.AddComponent<clMenuScaler>();
		g.pUnlockRandomPivot = Obj("UnlockPivot", p, 0, 0);
		g.pGiftPivot = Obj("GiftPivot", p, 2, 0);
		g.pFreeGiftTouchComponent = Button("GiftButton", g.pGiftPivot.transform, 0, 0, "NTF_GIFT_BTN");
		Text("FreeLabel", g.pGiftPivot.transform, 0, -1, clLocStrings.cLST_SUB_GAME_OVER_FREE[0]);
		g.pFreeCoinsPivot = Obj("VideoPivot", p, -2, 0);
		g.pVideoRewardTouchComponent = Button("VideoButton", g.pFreeCoinsPivot.transform, 0, 0, "NTF_FREE_COINS_BTN");
		g.txtVideoRewardAmount = Text("VideoAmount", g.pFreeCoinsPivot.transform, 0, -1, "");
		// The share frame sits at z -1, nearer the camera than its siblings. The picture renderer
		// and the share button are attached to the frame.
		g.shareFrame = Add<SpriteRenderer>("ShareFrame", p, 0, 4, -1);
		g.sharePicture = g.shareFrame.gameObject.AddComponent<SpriteRenderer>();
		g.shareCamButton = Button("SharePicture", g.shareFrame.transform, 0, 0, "NTF_EXECUTE_SHARE");
		g.tapToRestartFader = Text("TapToRestart", p, 0, -3, "").gameObject.AddComponent<clMenuColorFader>();
		// Eight buttons are collected in this order. The last one lives under the unlock pivot,
		// not directly under the main pivot.
		g.buttonsToActivateArray = new[] {
			Button("TryAgainButton", p, 0, -2, "NTF_TRY_AGAIN_BTN"), Button("MenuButton", p, -3, -4, "NTF_GO_MENU_BTN"),
			Button("ShopButton", p, 3, -4, "NTF_GO_SHOP_BTN"), Button("CameraButton", p, -4, -6, "NTF_FACEBOOK_RANT"),
			Button("LikeButton", p, -1.5f, -6, "NTF_FACE_LIKE"), Button("RateButton", p, 1.5f, -6, "NTF_BTN_RATE_APP"),
			Button("LeaderboardButton", p, 4, -6, "NTF_GAME_CENTER"), Button("UnlockButton", g.pUnlockRandomPivot.transform, 0, 0, "NTF_UNLOCK_BTN") };
		return root;
	}

	static GameObject Pause()
	{
		GameObject root = Obj("SubPause");
		clSubPause m = root.AddComponent<clSubPause>();
		// Like game over, pause hides above the view at y 20.
		m.pMainPivot = Pivot("MainPivot", root.transform, 0, 0, 0, 20);
		Text("Title", m.pMainPivot.transform, 0, 4, clLocStrings.cLST_SUB_PAUSE_TITLE[0]);
		Button("ContinueButton", m.pMainPivot.transform, 0, 1, "NTF_CONTINUE_BTN");
		Button("RetryButton", m.pMainPivot.transform, 0, -1, "NTF_RETRY_BTN");
		Button("MenuButton", m.pMainPivot.transform, 0, -3, "NTF_GO_MENU_BTN");
		return root;
	}

	static GameObject Tutorial()
	{
		GameObject root = Obj("SubTutorial");
		clSubTutorial m = root.AddComponent<clSubTutorial>();
		m.pMainPivot = Pivot("MainPivot", root.transform, 0, 0, 0, 20);
		Text("Title", m.pMainPivot.transform, 0, 5, clLocStrings.cLST_POPUP_TITLE_TUTORIAL[0]);
		// The tutorial animation gets an Animator on its own child at (0, 1) under the main pivot.
		m.tutorialAnimator = Add<Animator>("TutorialAnimation", m.pMainPivot.transform, 0, 1);
		Button("GoButton", m.pMainPivot.transform, 0, -4, "NTF_GO_GAME_BTN");
		return root;
	}

	static GameObject Shop()
	{
		GameObject root = Obj("SubShop");
		clSubShop s = root.AddComponent<clSubShop>();
		// The shop's main pivot hides below the view (y -20).
		s.pMainPivot = Pivot("MainPivot", root.transform, 0, 0, 0, -20);
		s.swipeControl = Add<clSwipeControl>("Swipe", s.pMainPivot.transform);
		// The swipe control moves an empty "Row" child of its own object.
		s.swipeControl.pivot = Obj("Row", s.swipeControl.transform).transform;
		s.topCover = Add<SpriteRenderer>("TopCover", s.pMainPivot.transform, 0, 3);
		s.bottomCover = Add<SpriteRenderer>("BottomCover", s.pMainPivot.transform, 0, -3);
		// This pivot keeps y 6 in both states and hides at x -20, so it slides in from the left.
		// The bottom pivot mirrors it from the right at x 20.
		s.pPivotL = Pivot("TopPivot", root.transform, 0, 6, -20, 6);
		Text("Title", s.pPivotL.transform, 0, 1, clLocStrings.cLST_SUB_SHOP_TITLE[0]);
		Button("BackButton", s.pPivotL.transform, -4, 1, "NTF_BACK_BTN_PRESSED");
		s.txtCurrency = Text("Stars", s.pPivotL.transform, 3, 1, "");
		s.pPivotR = Pivot("BottomPivot", root.transform, 0, -6, 20, -6);
		Button("UnlockButton", s.pPivotR.transform, 0, 0, "NTF_UNLOCK_BTN");
		// The no-ads and restore groups each get their own pivot under the bottom pivot, at x 3
		// and x -3.
		s.NoAdsPivot = Obj("NoAdsPivot", s.pPivotR.transform, 3, 0);
		Button("NoAdsButton", s.NoAdsPivot.transform, 0, 0, "NTF_BTN_NO_ADS");
		s.RestorePivot = Obj("RestorePivot", s.pPivotR.transform, -3, 0);
		Button("RestoreButton", s.RestorePivot.transform, 0, 0, "NTF_BTN_RESTORE_IAP");
		// Prefabs.Register assigns Product before it calls Menus.Register, so this field is
		// already set here.
		s.productPrefab = Prefabs.Product;
		s.colorDefaultCover = Color.white;
		// The selected-cover color is an orange-yellow (1, 0.8, 0.2). Unselected covers are white.
		s.colorSelectedCover = new Color(1f, 0.8f, 0.2f);
		s.colorUnlockDisabled = Color.black;
		return root;
	}
}
