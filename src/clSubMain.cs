/*
 * Drives the main menu screen. On Start it sets the sound button icon and starts menu music. It
 * also highlights the shop when the player's tokens and the store allow a purchase, places the
 * chosen shop character on its pivot and starts the road scrolling. The base-class overrides show
 * or hide the menu's pivots and subscribe or unsubscribe its button notifications. Each button
 * handler passes the action on to the sound, profile, game or menu managers. The
 * ballAvailableToUnlock flag, set once in Start, ties the reward check to the later shop button
 * press.
 */
using UnityEngine;

public class clSubMain : clSubMenu
{
	public clMenuPositionComponent pMainPivot;
	public clMenuPositionComponent pTopPivot;
	public clMenuPositionComponent pTopLeftPivot;
	public clMenuPositionComponent pTowerPivot;
	public clMenuPositionComponent pRightPivot;

	public GameObject		NoAdsPivot;
	
	public Texture2D gameIconShare;
	public Sprite[] soundFxSprites;
	
	public clMenuScaler missionsScaler;
	
	public GameObject	missionCounterPivot;
	public TextMesh		txtMissionCounter;
	
	public SpriteRenderer[]		themedSprites;
	public clMenuColorFader		tapToPlayFader;
	
	public SpriteRenderer soundButtonSprite;
	public SpriteRenderer logoSprite;
	
	public clMenuScaler shopScaler;
	
	public Material stepsDefaultMaterial;
	
	/// <summary>
	/// Set in Start when VerifyBallsCanBePurchasedNow passes, and read by NTF_BTN_SHOP to tell the
	/// shop to look for that ball.
	/// </summary>
	bool ballAvailableToUnlock = false;
	public GameObject menuPlayerPivot;
	
	/// <summary>
	/// Counts sound button presses, going back to 0 on the tenth, so it stays within 0 to 9.
	/// </summary>
	int pCheatCount;
	/// <summary>
	/// Static, so other classes can read it. It is true while this menu's components are sprung in
	/// and false after they spring out.
	/// </summary>
	public static bool canPlayFakePlayerSound = false;
	
	public void SetStepsDefaultColor()
	{
	}
	
	public void ApplyTheme()
	{
	}

	// Use this for initialization
	private void Start ()
	{
		//Load base materials
		SetStepsDefaultColor();
		
		if(pMainPivot == null)
		{
			Debug.Log("ERROR: Main Pivot is null");
		}
		
		// Sets the sound icon before the music call so the icon matches the saved sound setting
		// from the first frame.
		SetSfxState();
		
		clSubGameOver.PlayMusicMenu();
		
		//Check if there is a unlockable asset
		if(VerifyBallsCanBePurchasedNow())
		{
			mFireParticle("MenuRewardCollect", Vector3.zero, shopScaler.gameObject.transform);
			shopScaler.ScaleIn(false);
			ballAvailableToUnlock = true;
		}
		
		CreateMenuChar();
		
		clRoadManager.GetInstance().StartScrolling();
	}
	
	public void CreateMenuChar()
	{
		int place = clGameRefs.pProfileManager.mGetShopIndex();
		// Indexes below 10 get a leading zero, so 7 loads "Game/Shop/Player_07" and 12 loads
		// "Game/Shop/Player_12".
		string filePath = "Game/Shop/Player_" + ((place<10) ? "0" : string.Empty) + place;
		Object target = Resources.Load(filePath);
		
		// If the indexed prefab is missing, it falls back to Player_00 rather than leaving the
		// menu without a character.
		if(!target)
		{
			Debug.Log("ERROR: Unable to Player with index: " + place + ". Loading default player");
			filePath = "Game/Shop/Player_00";
			target = Resources.Load(filePath); 
		}

        // The pivot is reset before parenting so the new character's local rotation equals its
        // prefab rotation. The 180 degree turn at the end then rotates pivot and character
        // together around Y.
        menuPlayerPivot.transform.localRotation = Quaternion.identity;


		GameObject player = Instantiate(target) as GameObject;
		player.transform.position = menuPlayerPivot.transform.position;
		player.transform.parent = menuPlayerPivot.transform;
		clPlayerShop clps = player.GetComponent<clPlayerShop>();
		if(!clps)
		{
			Debug.Log("ERROR: No clPlayerShop script attached to player with index: " + place);
		}
		clps.mAnimCrossArms();

        menuPlayerPivot.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
	}
	
	public bool VerifyBallsCanBePurchasedNow()
	{
		 bool constCanPurchase = true;
		 bool haveEnoughChangeToPurchase = clGameRefs.pProfileManager.mGetShopTokens() >= 100;
		 bool canStoreProcessProductsNow = clGameRefs.pProfileManager.mGetProductsAvailableForPurchase();
		 // Because && binds looser than ==, this reads as "enough tokens and store can process".
		 // With 150 tokens and products available it returns true; with 99 tokens it returns
		 // false.
		 return haveEnoughChangeToPurchase && canStoreProcessProductsNow == constCanPurchase;
	}
	
	// Awake is called once when the script instance is being loaded.
	private void Awake( ) 
	{

	}

	// Update is called once per frame
	public void Update ()
	{
	}
	
	public override void SpringInComponents() 
	{
		// The main and top-left pivots start 0.2 seconds later than the others.
		pMainPivot.SpringToShowingPosition(0.2f);
		pTopPivot.SpringToShowingPosition(0);
		pTopLeftPivot.SpringToShowingPosition(0.2f);
		pTowerPivot.SpringToShowingPosition(0);
		pRightPivot.SpringToShowingPosition(0);

		canPlayFakePlayerSound = true;
	}

	public override void SpringOutComponents() 
	{
		pMainPivot.SpringToHiddenPosition(0);
		pTopPivot.SpringToHiddenPosition(0);
		pTopLeftPivot.SpringToHiddenPosition(0);
		pTowerPivot.SpringToHiddenPosition(0);
		pRightPivot.SpringToHiddenPosition(0);

		canPlayFakePlayerSound = false;
	}
	
	/// <summary>
	/// Every name added here is removed in UnRegisterObservers, so both lists must be changed
	/// together.
	/// </summary>
	public override void RegisterObservers() 
	{
		base.RegisterObservers();		
		clNotificationCenter.AddObserver(this, "NTF_BTN_PLAY"); //LETS GO MAIN MENU
		clNotificationCenter.AddObserver(this, "NTF_BTN_LIKE"); //SHARE
		clNotificationCenter.AddObserver(this, "NTF_BTN_TUTORIAL"); //TUTORIAL
		clNotificationCenter.AddObserver(this, "NTF_BTN_RATE_APP"); //RATE
		clNotificationCenter.AddObserver(this, "NTF_BTN_SHOP");
		clNotificationCenter.AddObserver(this, "NTF_BTN_GAME_CENTER");
		clNotificationCenter.AddObserver(this, "NTF_BTN_SOUND");
		clNotificationCenter.AddObserver(this, "NTF_SUB_MAIN_STATS");
		clNotificationCenter.AddObserver(this, "NTF_PUSH_NOTIFICATION_POPUP");
		clNotificationCenter.AddObserver(this, "NTF_DBG_HEYZAP_SUITE");
		clNotificationCenter.AddObserver(this, "NTF_DBG_PUSH_NOTIFICATION");
	}
	
	public override void UnRegisterObservers()  
	{
		base.UnRegisterObservers();
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_PLAY");
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_LIKE");
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_TUTORIAL");
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_RATE_APP");
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_SHOP");
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_GAME_CENTER");
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_SOUND");
		clNotificationCenter.RemoveObserver(this, "NTF_SUB_MAIN_STATS");
		clNotificationCenter.RemoveObserver(this, "NTF_PUSH_NOTIFICATION_POPUP");
		clNotificationCenter.RemoveObserver(this, "NTF_DBG_HEYZAP_SUITE");
		clNotificationCenter.RemoveObserver(this, "NTF_DBG_PUSH_NOTIFICATION");
	}

	#region IMPLEMENT
	public void NTF_DBG_HEYZAP_SUITE()
	{
	}
	
	public void NTF_BTN_SOUND()
	{
		pCheatCount++;
		if(pCheatCount >= 10)
		{
			pCheatCount= 0;
		}
		mChangeAudioSetting();
	}
	
	public void SetSfxState()
	{
		bool soundCapabilities = clGameRefs.pSoundManager.mGetSoundCapabilities();
		if(soundCapabilities)
		{
			// Index 0 is the enabled icon and index 1 the disabled one, so soundFxSprites needs at
			// least two entries.
			soundButtonSprite.sprite = soundFxSprites[0];
		}
		else
		{
			soundButtonSprite.sprite = soundFxSprites[1];
		}
	}
	
	private void mChangeAudioSetting()
	{
		// Each press turns sound and music together on or off.
		clGameRefs.pSoundManager.mSetSoundCapabilities(!clGameRefs.pSoundManager.mGetSoundCapabilities());
		// Music copies the new sound state read back from the manager, so the two can't drift
		// apart.
		clGameRefs.pSoundManager.mSetMusicCapabilities(clGameRefs.pSoundManager.mGetSoundCapabilities());
		SetSfxState();
		if(clGameRefs.pSoundManager.mGetSoundCapabilities())
		{
			clGameRefs.pSoundManager.mPlaySound(clSoundManager.enSounds.Button_tap);
		}
		else
		{
			clGameRefs.pSoundManager.mStopSound();
		}
		
		if(clGameRefs.pSoundManager.mGetMusicCapabilities())
		{
			clSubGameOver.PlayMusicMenu();
		}
		else
		{
			clGameRefs.pSoundManager.mStopMusic();
		}
	}

	public void NTF_BTN_GAME_CENTER()
    {
		clGameCenterWrapper.pInstance.mShowLeaderboard();
	}
		
    public void NTF_BTN_PLAY()
    {
        clGameRefs.pGameManager.mMenuPlay();
	}
	
	public void NTF_BTN_LIKE()
    {
        // With no connection it shows a localized error popup and returns before the share call,
        // so no unlock is granted.
        if(!clAndroidTools.mIsConnected())
        {
            clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clPopupManager.POPUP_ID_OK_A,
            clLocStrings.cLST_POPUP_TITLE_ERROR[clGameData.pLocalization.pLanguageIdx], 
            clLocStrings.cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER[clGameData.pLocalization.pLanguageIdx],
            clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx], string.Empty, true);
            return;
        }
        
        clAndroidTools.mCallFacebook();
        
        // Only unlocks the product if it isn't already purchased, so repeated shares grant it
        // once.
        if(!clGameRefs.pProfileManager.mGetShopPurchaseState(clProfileManagerDefs.cFACEBOOK_UNLOCKABLE_PRODUCT_ID))
        {
            clSubShop.UnlockSpecificBallSilent(clProfileManagerDefs.cFACEBOOK_UNLOCKABLE_PRODUCT_ID);
        }
    }
	
	public static void ExecuteRateApp()
	{
        Application.OpenURL("market://details?id=com.calvora.thefloorislava");
        // Stores 1 as the rate value right after the store page is opened.
        clGameRefs.pProfileManager.mSetRate(1);
	}
	
	public void NTF_BTN_RATE_APP()
    {
        ExecuteRateApp();
	}
	
	public void NTF_BTN_SHOP()
    {
		if(ballAvailableToUnlock)
		{
			// Only raises the shop flag when Start found a purchasable ball. The menu switch
			// happens either way.
			clSubShop.seekBallToUnlock = true;
		}
		
        clGameRefs.pMenuManager.pScript.RequestMenuIndex((int)clMenuManager.MenuIndexes.MI_SHOP);  
    }
	
	public void NTF_BTN_TUTORIAL()
    {
        // Saves the tutorial flag before play starts, and sets tutorialModeActive before
        // NTF_BTN_PLAY so the run begins in tutorial mode.
        clGameRefs.pProfileManager.mSetTutorial(true);
        clGameRefs.pProfileManager.mSaveData();
        
        
        clEngine.tutorialModeActive = true;
        NTF_BTN_PLAY();
    }
	
	protected void mFireParticle(string aParticle, Vector3 aPosition, Transform theParent)
	{
		// An empty name spawns nothing. "MenuRewardCollect" loads
		// "Particles/PAR_MenuRewardCollect", is renamed to the short name and is placed at
		// aPosition local to theParent.
		if(aParticle.Length > 0)
		{
      		string filePath = "Particles/PAR_" + aParticle;

			GameObject particle = Instantiate(Resources.Load(filePath)) as GameObject;
			if(particle != null)
			{
				particle.name = aParticle;
				particle.transform.parent = theParent;
				particle.transform.localPosition = aPosition;		
			}
		}
	}
	
	public void NTF_SUB_MAIN_STATS()
	{
	}
	#endregion
	
	
}
