/*
 * Runs the ball shop submenu. On Start it builds 21 product blocks inside the swipe control,
 * selects and snaps to the saved ball, and can travel to the first locked ball from block 2
 * onward. Touch, unlock, no-ads, restore and share buttons arrive as notifications registered in
 * RegisterObservers. Token purchases edit the profile's shop data, save it and move the selection.
 * Update drives the Facebook unlock one step per frame through the static
 * executeFacebookUnlockRequest counter, and also selects any purchased block that becomes active.
 * The willExit flag, set by the back button, stops touch, unlock and Update handling.
 */
using UnityEngine;
using System;

public class clSubShop : clSubMenu
{
	public const string 	cPREFAB_PLAYERS_PATH		= "Game/Shop/";
	/// <summary>
	/// Token price for both the random unlock and a direct token purchase of a touched block; both
	/// paths compare the balance against it before subtracting.
	/// </summary>
	public const int		cRANDOM_BALL_COST			= 100;
	
	public clMenuPositionComponent					pMainPivot;
	public clMenuPositionComponent					pPivotL;
	public clMenuPositionComponent					pPivotR;
	public GameObject								NoAdsPivot;
	public GameObject								RestorePivot;
	public TextMesh									txtCurrency;
	public clSwipeControl							swipeControl;							//reference to the swipeControl that contains the products as blocks
	public GameObject								productPrefab;							//reference to the block model prefab
	public Color									colorDefaultCover;
	public Color									colorSelectedCover;
	public SpriteRenderer							topCover;
	public SpriteRenderer							bottomCover;
	public Color									colorUnlockDisabled;

	/// <summary>
	/// Set in Awake, so GetInstance returns the shop that most recently awoke.
	/// </summary>
	private static clSubShop						instance;
	/// <summary>
	/// Becomes true once the back button is handled. Further back, touch, unlock and Update calls
	/// then return early, so the menu change is requested only once.
	/// </summary>
	private bool 									willExit;
	
	private clSWBStoreProduct[] 					productsArray;							//backing list for products
	public int										lastValidProductID = -1;				//keeps track of last ball player touched
	public float									facebookUnlockElapsedTime;				//for detecting elapsed time waiting for facebook iteractions and later comming back to the app
	/// <summary>
	/// Static state for the Facebook unlock in Update. -1 is idle. A touch on locked product 1 sets
	/// 0. Steps 1 to 3 advance one per frame, with step 3 waiting for a second. Step 4 unlocks
	/// product 1 and sets it back to -1.
	/// </summary>
	public static int								executeFacebookUnlockRequest = -1;		//when the input a facebook unlock is request, this value gets set to 0. if -1 then user has not clicked unlock on fb yet.
	/// <summary>
	/// Static, so it can be set before the shop exists; AddProducts reads it and clears it.
	/// </summary>
	public static bool								seekBallToUnlock;						//when returning from playing with a ball locked - led to the shop automatically
	/// <summary>
	/// Compared with the swipe control's active index on every Update to detect a block change. It
	/// is seeded with the snapped index so that start-up does not count as a change.
	/// </summary>
	public int										lastSwipeControlIndex = -1;				//active index last time we checked	
	/// <summary>
	/// Id returned by the please-wait spinner request in Update step 0; step 3 uses it to dismiss
	/// that same popup.
	/// </summary>
	private int										popupPleaseWaitID;						//popup id
	public int										soundSwipeIndex = -1;					//for swiping sound, when it changes, sound is played
	
	private void Awake()
	{
		instance = this;
	}
	
	public static clSubShop GetInstance()
	{
		return instance;
	}

	/// <summary>
	/// Products must exist first, because SetSelectedProduct and the swipe snap index into
	/// swipeControl.blocks. The restore button is moved into the no-ads slot when no-ads is already
	/// owned, and it is then hidden either way.
	/// </summary>
	private void Start()
	{
		AddProducts ();
		UpdatePlayerCurrency ();
		willExit 	= false;
		
		SetupIAP 	();
		
		// player already bought no ads? take allign the restore button with no Ads
		if (clGameRefs.pProfileManager.mGetNoAds())
		{
			RestorePivot.transform.position = NoAdsPivot.transform.position;
		}
		RestorePivot.SetActive (false);
	}
	
	/// <summary>
	/// Builds blocks for product ids 0 to 20 in order, with only id 20 flagged as the last product,
	/// then restores the saved selection. Later lookups go through GetSwipeBlockIndexForProductID
	/// rather than assuming that a product id equals its block index.
	/// </summary>
	private void AddProducts ()
	{
		//hard coded for now.
		//add first 20 balls
		productsArray = new clSWBStoreProduct[21];
		for(int i = 0; i != 20; i ++)
		{
			productsArray[i] 						= AddProduct (0, i, false) as clSWBStoreProduct;
		}
		//now we add something special
		productsArray[20] 							= AddProduct (0, 20, true) as clSWBStoreProduct;
		//now hand over the control of the swipequeue to the individual blocks, otherwise they won't register touch
		for(int i = 0; i != 21; i ++)
		{
			productsArray[i].parentSwipeControl 	= swipeControl;
		}
		
		int currentProductIndex						= clGameRefs.pProfileManager.mGetShopIndex();
		// Passes the saved index itself, so SetSelectedProduct finds the last and new ids equal
		// and skips its deselect step.
		SetSelectedProduct(currentProductIndex, true);
		int swipeBlockIndex							= GetSwipeBlockIndexForProductID (currentProductIndex, 0);
		swipeControl.SnapToBlockIndex 				(swipeBlockIndex);
		lastSwipeControlIndex 						= swipeBlockIndex;
		lastValidProductID 							= currentProductIndex;
		soundSwipeIndex 							= lastSwipeControlIndex;
		
		if(seekBallToUnlock)
		{
			seekBallToUnlock 						= false;	//reset
			//search for the first locked item
			for(int i = 2; i != productsArray.Length; i ++)
			{
				//is this item locked?
				if(!productsArray[i].blockItem.purchased)
				{
					swipeControl.TravelToBlockIndex (i);
					break;
				}
			}
		}
	}

	/// <summary>
	/// The main pivot springs at once and the side pivots follow after a 0.2 delay. On the way out
	/// the order is reversed, with the main pivot delayed by 0.1.
	/// </summary>
	public override void SpringInComponents()
	{
		pMainPivot.SpringToShowingPosition 		();
		pPivotL.SpringToShowingPosition 		(0.2f);
		pPivotR.SpringToShowingPosition 		(0.2f);
	}
	
	public override void SpringOutComponents()
	{
		pMainPivot.SpringToHiddenPosition		(0.1f);
		pPivotL.SpringToHiddenPosition			();
		pPivotR.SpringToHiddenPosition			();
	}
	
	/// <summary>
	/// Instant hide, used while the congratulation popup is up; that popup names
	/// NTF_RESTORE_SHOP_PIVOTS, which snaps the pivots back.
	/// </summary>
	public void SnapPivotsToHiddenPosition()
	{
		pMainPivot.SnapToHiddenPosition();
		pPivotL.SnapToHiddenPosition();
		pPivotR.SnapToHiddenPosition();
	}

	/// <summary>
	/// Reached by name as a notification: it is registered in RegisterObservers and passed to the
	/// unlock popup requests.
	/// </summary>
	public void NTF_RESTORE_SHOP_PIVOTS()
	{
		pMainPivot.SnapToShowingPosition();
		pPivotL.SnapToShowingPosition();
		pPivotR.SnapToShowingPosition();
	}

	public override void RegisterObservers()
	{
		// Each notification name below matches a public method of this class, and
		// UnRegisterObservers removes the same nine.
		base.RegisterObservers();
		clNotificationCenter.AddObserver(this, "NTF_BACK_BTN_PRESSED");
		clNotificationCenter.AddObserver(this, "NTF_BLOCK_ITEM_TOUCH");
		clNotificationCenter.AddObserver(this, "NTF_UNLOCK_BTN");
		clNotificationCenter.AddObserver(this, "NTF_BTN_NO_ADS");
		clNotificationCenter.AddObserver(this, "NTF_REMOVE_ADS_BUTTON");
		clNotificationCenter.AddObserver(this, "NTF_BTN_RESTORE_IAP");
		clNotificationCenter.AddObserver(this, "NTF_RESTORE_SHOP_PIVOTS");
		clNotificationCenter.AddObserver(this, "NTF_SUB_SHOP_SHARE");
		clNotificationCenter.AddObserver(this, "NTF_SHOP_CHAR_SHARE_GRAB_DONE");
	}
	
	public override void UnRegisterObservers()
	{
		base.UnRegisterObservers();
		clNotificationCenter.RemoveObserver(this, "NTF_BACK_BTN_PRESSED");
		clNotificationCenter.RemoveObserver(this, "NTF_BLOCK_ITEM_TOUCH");
		clNotificationCenter.RemoveObserver(this, "NTF_UNLOCK_BTN");
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_NO_ADS");
		clNotificationCenter.RemoveObserver(this, "NTF_REMOVE_ADS_BUTTON");
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_RESTORE_IAP");
		clNotificationCenter.RemoveObserver(this, "NTF_RESTORE_SHOP_PIVOTS");
		clNotificationCenter.RemoveObserver(this, "NTF_SUB_SHOP_SHARE");
		clNotificationCenter.RemoveObserver(this, "NTF_SHOP_CHAR_SHARE_GRAB_DONE");
	}
	
	public void UpdatePlayerCurrency()
	{
		// Shows the token count held by the profile, so it must run after each save that changes
		// tokens.
		txtCurrency.text = clAuxFunctions.mFormatValue (clGameRefs.pProfileManager.mGetShopTokens());
	}
	
	/// <summary>
	/// With forceSpecificBallID false it charges cRANDOM_BALL_COST and asks the profile manager for
	/// a random ball. With true it unlocks forcedBallIndex for free and shows no popup. Either way
	/// the ball is marked owned, made current and saved, and its block is marked purchased,
	/// selected and snapped to. For example, a balance of 250 becomes 150.
	/// </summary>
	private void UnlockRandomBall(bool forceSpecificBallID, int forcedBallIndex)
	{
		// Read before pIndex is overwritten, so the previous ball can still be deselected further
		// down.
		int currentBallIndex 						= clGameRefs.pProfileManager.mGetShopIndex();
		
		//player pays
		clProfileManagerDefs.stShop theShop 		= clGameRefs.pProfileManager.mGetShopData();
		int newBallIndex							= 0;
		
		if(!forceSpecificBallID)
		{
			// Checked before any change, so a short balance leaves tokens and ownership untouched.
			if(theShop.pTokens < cRANDOM_BALL_COST)
			{
				clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clPopupManager.POPUP_ID_OK_A, 
				                                                             string.Empty,
				                                                             "not enough money!",
				                                                             "ok", string.Empty);
				return;
			}
			theShop.pTokens 						= theShop.pTokens - cRANDOM_BALL_COST;
			//choose a random ball
			newBallIndex							= clGameRefs.pProfileManager.mGetRandomProductForPurchase();
		}
		else
		{
			newBallIndex							= forcedBallIndex;
		}
		theShop.pProduct[newBallIndex] 				= true;
		theShop.pIndex 								= newBallIndex;
		
		// Published on a static field of clPopupFunnyUnlock before the popup request below.
		clPopupFunnyUnlock.BallToBeUnlockedIndex 	= newBallIndex;
		
		// Writes the edited shop data back to the profile, then persists it.
		clGameRefs.pProfileManager.mSetShopData(theShop);
		clGameRefs.pProfileManager.mSaveData ();
		UpdatePlayerCurrency ();
		
		//get the swipe index for the ball selected
		int swipeBlockIndex 						= GetSwipeBlockIndexForProductID (newBallIndex, 0);
		clSWBStoreProduct storeProduct 				= swipeControl.blocks[swipeBlockIndex] as clSWBStoreProduct;
		storeProduct.SetPurchased (true, true, true);
		
		// Deselects using the index read at the start, because the profile's stored index may
		// already be the new ball by now.
		DeselectProduct (currentBallIndex);
		SetSelectedProduct (newBallIndex, true);
		swipeControl.SnapToBlockIndex (swipeBlockIndex);
		
		if(!forceSpecificBallID)
		{
			//compliment player
			clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clPopupManager.POPUP_ID_UNLOCK_CHAR, 
			                                                             clLocStrings.cLST_POPUP_TITLE_CONGRATULATIONS[clGameData.pLocalization.pLanguageIdx],
			                                                             string.Empty,
			                                                             clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
			                                                             "NTF_RESTORE_SHOP_PIVOTS",
			                                                             false);
			// The pivots hide behind the popup, and the popup's NTF_RESTORE_SHOP_PIVOTS shows them
			// again.
			SnapPivotsToHiddenPosition();
		}
	}
	
	/// <summary>
	/// Locked product 1 starts the Facebook flow, and any other locked product is bought directly
	/// for cRANDOM_BALL_COST tokens. An owned product other than 0 is shared, and owned product 0
	/// does nothing.
	/// </summary>
	private void HandleProductBlockTouch(int swipeBlockIndex, int productID)
	{
		//fetch shop data
		clProfileManagerDefs.stShop theShop 		= clGameRefs.pProfileManager.mGetShopData();

		//get the block and check if it was purchased
		clSWBStoreProduct storeProduct 				= swipeControl.blocks[swipeBlockIndex] as clSWBStoreProduct;
		if(!storeProduct.blockItem.purchased)
		{
			//if product is 1, we want to unlock w/ FB
			if(productID == 1)
			{
				//do not accept clicking unlock while we are scrolling, etc.
				if(swipeControl.GetActiveIndex() != swipeBlockIndex)
				{
					return;
				}
				
				//check connection
				if(!clAndroidTools.mIsConnected())
				{
					clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clPopupManager.POPUP_ID_OK_A, 
					                                                             clLocStrings.cLST_POPUP_TITLE_ERROR[clGameData.pLocalization.pLanguageIdx],
					                                                             clLocStrings.cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER[clGameData.pLocalization.pLanguageIdx],
					                                                             clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
					                                                             string.Empty);
					return;
				}
				
				// Only arms the state machine; Update shows the wait popup and opens Facebook on
				// the frames that follow.
				executeFacebookUnlockRequest 			= 0;
			}
			//otherwise, we want to buy w/ game currency
			else
			{
				//check funds
				int currentTokens						= clGameRefs.pProfileManager.mGetShopTokens();
				int ballCost							= cRANDOM_BALL_COST;
				if(currentTokens < ballCost)
				{
					clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clPopupManager.POPUP_ID_OK_A, 
					                                                             string.Empty,
					                                                             "not enough money!",
					                                                             "ok", string.Empty);
					return;
				}
				
				//had enough money, PROCEED WITH UNLOCK
				int currentBallIndex 					= clGameRefs.pProfileManager.mGetShopIndex();
				int newBallIndex						= productID;
				
				// Follows UnlockRandomBall's paid branch but unlocks the touched productID instead
				// of a random one.
				theShop.pTokens 						= theShop.pTokens - cRANDOM_BALL_COST;
				theShop.pProduct[newBallIndex] 			= true;
				theShop.pIndex 							= newBallIndex;
				
				clPopupFunnyUnlock.BallToBeUnlockedIndex = newBallIndex;
				
				clGameRefs.pProfileManager.mSetShopData(theShop);
				clGameRefs.pProfileManager.mSaveData ();
				UpdatePlayerCurrency ();
				
				//get the swipe index for the ball selected
				swipeBlockIndex 						= GetSwipeBlockIndexForProductID (newBallIndex, 0);
				storeProduct.SetPurchased (true, true, true);
				
				DeselectProduct (currentBallIndex);
				SetSelectedProduct (newBallIndex, true);
				swipeControl.SnapToBlockIndex (swipeBlockIndex);
				
				//compliment player
				clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clPopupManager.POPUP_ID_UNLOCK_CHAR, 
				                                                             clLocStrings.cLST_POPUP_TITLE_CONGRATULATIONS[clGameData.pLocalization.pLanguageIdx],
				                                                             string.Empty,
				                                                             clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
				                                                             "NTF_RESTORE_SHOP_PIVOTS",
				                                                             false);
				SnapPivotsToHiddenPosition();
				
				//PLAY SOUND
				clGameRefs.pSoundManager.mPlaySound(cSoundNames.BUTTON_TAP, false);
			}
		}
		else
		{
			if(productID == 0)
			{
				//disable the facebook action
				return;
			}
			
			//player has the ball, then he selects it by hitting share
			storeProduct.SimulateShareTouch();
			//then, share it to his ball
			NTF_SUB_SHOP_SHARE();
		}
	}
	
	/// <summary>
	/// Loads the prefab at Particles/PAR_ plus the name from Resources. The instance is named after
	/// the particle, parented under the shop and placed at aPosition. An empty name does nothing.
	/// </summary>
	protected void mFireParticle(string aParticle, Vector3 aPosition)
	{
		//Fire the specified particle
		if(aParticle.Length > 0)
		{
			string aPrefabPath				= "Particles/PAR_" + aParticle;
			GameObject theUIParticle		= Instantiate(Resources.Load(aPrefabPath)) as GameObject;	
			if(theUIParticle != null)
			{
				theUIParticle.name				= aParticle;
				theUIParticle.transform.parent 	= this.transform;
				theUIParticle.transform.position= aPosition;
			}
		}
	}

	/// <summary>
	/// Finds the block by product id, because block order belongs to the swipe control.
	/// </summary>
	private void DeselectProduct(int theProductID)
	{
		int productSwipeID 						= GetSwipeBlockIndexForProductID (theProductID, 0);
		clSWBStoreProduct product 				= swipeControl.blocks[productSwipeID] as clSWBStoreProduct;
		
		product.SetSelected(false);
	}

	/// <summary>
	/// Deselects the profile's current selection when it differs, selects the new block, and stores
	/// the id in clGameData.pPlayer and in the profile, saving at once. Update calls this on every
	/// change to an owned block, so each such swipe also saves.
	/// </summary>
	public void SetSelectedProduct(int theProductID, bool supressParticles)
	{
		int lastSelectedIndex 					= clGameRefs.pProfileManager.mGetShopIndex();
		if(lastSelectedIndex != theProductID)
		{
			DeselectProduct (lastSelectedIndex);
		}

		//try to find data for this product
		int productSwipeID 						= GetSwipeBlockIndexForProductID (theProductID, 0);
		clSWBStoreProduct product 				= swipeControl.blocks[productSwipeID] as clSWBStoreProduct;
		product.SetSelected(true);
 
		//refresh current player in the data
		clGameData.pPlayer.pID 		= theProductID;

		clGameRefs.pProfileManager.mSetShopIndex (theProductID);
		clGameRefs.pProfileManager.mSaveData ();
	}
	
	//MIGHT BE NULL - ALWAYS CHECK!!!!
	public clSwipeControlBlock AddProduct(int productCategory, int productID_0, bool isLastProduct)
	{
		// Instantiate and attach block to swipe control
		if(productPrefab == null){
			Debug.Log("ERROR: product model prefab is null! maybe its not assigned.");
			return null;
		}
		GameObject GO 								= Instantiate<GameObject>(productPrefab);
		
		//get block
		clSwipeControlBlock theBlock 				= GO.GetComponent<clSwipeControlBlock>();
		if(theBlock == null){
			Debug.Log("ERROR: Unable to get swipe control block script from provided product prefab");
			return null;
		}
		
		//attach the block container to the pivot
		swipeControl.AppendCustomBlock(GO);
		
		//get player item from block typecast
		clSWBStoreProduct theStoreProduct 			= theBlock as clSWBStoreProduct;
		if(theStoreProduct == null){
			Debug.Log("ERROR: unable to typecast swipe control block to store product block");
			return null;
		}
		
		theStoreProduct.SetParameters(theBlock.index, productID_0, isLastProduct);

		return theBlock;
	}
	
	/// <summary>
	/// Linear scan that returns the index of the first block whose productID matches. Returns -1
	/// with a log when none does; productCategory only appears in that message.
	/// </summary>
	public int GetSwipeBlockIndexForProductID(int productID, int productCategory)
	{
		// The foreach casts each block to clSWBStoreProduct, so every block in the swipe control
		// must be one, or the cast throws.
		foreach(clSWBStoreProduct product in swipeControl.blocks)
		{
		    if(product.blockItem.productID == productID)
		    {
		    	return product.index;
		    }
		}
		
		//NOT FOUND
		Debug.Log("ERROR: Requested product with ID:" + productID + " and Category: " + productCategory + " was not found in the swipe control!");
		return -1;
	}

	public void NTF_BACK_BTN_PRESSED()
	{
		if(willExit)
			return;
		willExit = true;
		// Returns to the main menu, and willExit keeps repeated presses from requesting it again.
		clMenuManager.GetInstance().RequestMenuIndex ((int) clMenuManager.MenuIndexes.MI_MAIN);	//back to pick game form here
	}
	
	/// <summary>
	/// The touch payload carries the product id and the block index as strings under two hashtable
	/// keys. Int32.Parse throws on a non-numeric value.
	/// </summary>
	public void NTF_BLOCK_ITEM_TOUCH(clNotification n)
	{
		if(willExit)
			return;
		//1. identify sender
		int productID 			= Int32.Parse((string)n.pData[clMenuTouchComponent.HASHTABLE_STR]);
		int swipeBlockIndex 	= Int32.Parse((string)n.pData[clMenuTouchComponent.HASHTABLE_STR2]);
		HandleProductBlockTouch (swipeBlockIndex, productID);
	}
	
	public void NTF_UNLOCK_BTN()
	{
		if(willExit)
			return;
		UnlockRandomBall (false, 0);
	}

	/// <summary>
	/// Static, so it works without a shop instance. It marks the ball owned and saves, leaving
	/// tokens, the current index and any shop blocks unchanged.
	/// </summary>
	public static void UnlockSpecificBallSilent(int newBallIndex)
	{
		//get shop data
		clProfileManagerDefs.stShop theShop 		= clGameRefs.pProfileManager.mGetShopData();
		
		//change data
		theShop.pProduct[newBallIndex] 				= true;
		
		//do not tell shop data
		
		//save data
		clGameRefs.pProfileManager.mSetShopData(theShop);
		clGameRefs.pProfileManager.mSaveData ();
	}
	
	//MANAGE FB UNLOCK ITERATION: POP TO FB -> WAIT FOR ANSWER -> DO SOMETHING WITH ANSWER
	public void Update()
	{
		if(willExit)
			return;
		// Example run: a touch sets 0. The next frame shows the spinner (to 1), the frame after
		// waits (to 2), and then Facebook opens (to 3). Elapsed deltaTime then accumulates until
		// it reaches 1, when the spinner is dismissed (to 4). The next frame unlocks ball 1 and
		// resets to -1.
		switch (executeFacebookUnlockRequest)
		{
			case 0:
				//reset timer and wait
				facebookUnlockElapsedTime 	= 0;
				//invoke please wait popup
				popupPleaseWaitID 				= clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupNoButtons(clPopupManager.POPUP_ID_NO_BUTTONS_SPINNER, 
				                                                                                          string.Empty,
				                                                                                          clLocStrings.cLST_POPUP_MSG_PLEASE_WAIT[clGameData.pLocalization.pLanguageIdx],
				                                                                                          string.Empty);
				executeFacebookUnlockRequest ++;
				break;
			case 1:
				//wait one frame
				executeFacebookUnlockRequest ++;
				break;
			case 2:
				//now show facebook page
				executeFacebookUnlockRequest ++;
				clAndroidTools.mCallFacebook();
				break;
			case 3:
				//now wait for answer, timer will be counting to try and detect when player comes back
				facebookUnlockElapsedTime 	+= Time.deltaTime;
				if(facebookUnlockElapsedTime >= 1)
				{
					//got back from facebook, now wait for player to click like?
					clGameRefs.pMenuManager.pScript.pPopupManager.RequestDismissPopUp (popupPleaseWaitID);
					//reward player
					executeFacebookUnlockRequest ++;
				}
				break;
			case 4:
				//now unlock
				UnlockRandomBall(true, 1);
				executeFacebookUnlockRequest = -1;
				break;
		}
		
		// Runs every frame after the Facebook step, whenever willExit is false.
		int currentActiveIndex 								= swipeControl.GetActiveIndex();
		//if we are still moving when we find different index, we are changing block currently
		if(currentActiveIndex != lastSwipeControlIndex)
		{
			clSWBStoreProduct theStoreProduct 						= swipeControl.blocks[currentActiveIndex] as clSWBStoreProduct;
			if(theStoreProduct.blockItem.purchased)
			{
				SetSelectedProduct(theStoreProduct.blockItem.productID, true);
			}
			lastSwipeControlIndex 									= currentActiveIndex;
		}
	}

	/// <summary>
	/// Hides the no-ads button when the profile already records no-ads.
	/// </summary>
	public void SetupIAP()
	{
		bool hasRestoredNoAds										= clGameRefs.pProfileManager.mGetNoAds();
		NoAdsPivot.gameObject.SetActive								(!hasRestoredNoAds);
	}

	/// <summary>
	/// The result arrives later through mBuyProductCallback.
	/// </summary>
	private void mBuyProduct(string aProduct)
	{
		//call iap library
		clGameRefs.pIAPManager.mPurchaseProduct(aProduct, mBuyProductCallback);
	}

	private void mBuyProductCallback(int aResult)
	{
		// 1 hides the banner, records and saves no-ads, moves the restore button into the no-ads
		// slot and posts NTF_REMOVE_ADS_BUTTON, which this shop also observes to hide its no-ads
		// button. 2 shows an error, and other values do nothing.
		switch(aResult)
		{
			case 1: //success
				clGameRefs.pAdManager.mHideBanner();
				clGameRefs.pProfileManager.mSetNoAds();
				clGameRefs.pProfileManager.mSaveData();
				RestorePivot.transform.position				= NoAdsPivot.transform.position;
				clNotificationCenter.PostNotification(this, "NTF_REMOVE_ADS_BUTTON");
				break;
			
			case 2: //failed
				clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clPopupManager.POPUP_ID_OK_A, 
				                                                             clLocStrings.cLST_POPUP_TITLE_ERROR[clGameData.pLocalization.pLanguageIdx],
				                                                             clLocStrings.cLST_POPUP_MSG_TRANSACTION_FAILED[clGameData.pLocalization.pLanguageIdx],
				                                                             clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
				                                                             string.Empty);
				break;
		}
	}

	/// <summary>
	/// Checks the connection before starting the purchase; when offline it shows an error popup and
	/// buys nothing.
	/// </summary>
	public void NTF_BTN_NO_ADS()
	{
		//try to see if user has connection
		if(!clAndroidTools.mIsConnected())
		{
			clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clPopupManager.POPUP_ID_OK_A, 
			                                                             clLocStrings.cLST_POPUP_TITLE_ERROR[clGameData.pLocalization.pLanguageIdx],
			                                                             clLocStrings.cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER[clGameData.pLocalization.pLanguageIdx],
			                                                             clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
			                                                             string.Empty);
			return;
		}
		mBuyProduct(clIAPManager.cPRODUCT_NOADS);
	}

	public void NTF_REMOVE_ADS_BUTTON()
	{
		NoAdsPivot.gameObject.SetActive(false);
	}

	public void NTF_BTN_RESTORE_IAP()
	{
		mRestorePurchases();
	}

	/// <summary>
	/// Same connection gate as the no-ads purchase; the result comes back through
	/// mRestorePurchasesCallback.
	/// </summary>
	private void mRestorePurchases()
	{
		if(!clAndroidTools.mIsConnected())
		{
			clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clPopupManager.POPUP_ID_OK_A, 
			                                                             clLocStrings.cLST_POPUP_TITLE_ERROR[clGameData.pLocalization.pLanguageIdx],
			                                                             clLocStrings.cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER[clGameData.pLocalization.pLanguageIdx],
			                                                             clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
			                                                             string.Empty);
			return;
		}
		clGameRefs.pIAPManager.mRestoreTransactions(mRestorePurchasesCallback);
	}

	private void mRestorePurchasesCallback(int aResult)
	{
		// 1 and 2 each show a popup, and any other result is silent. The success branch only shows
		// a message and does not set no-ads itself.
		switch(aResult)
		{
			case 1: //success
				clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clPopupManager.POPUP_ID_OK_A, 
				                                                             clLocStrings.cLST_POPUP_TITLE_ALERT[clGameData.pLocalization.pLanguageIdx],
				                                                             clLocStrings.cLST_POPUP_MSG_TRANSACTIONS_HAVE_BEEN_RESTORED[clGameData.pLocalization.pLanguageIdx],
				                                                             clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
				                                                             string.Empty);
				break;
			
			case 2: //failed
				clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clPopupManager.POPUP_ID_OK_A, 
				                                                             clLocStrings.cLST_POPUP_TITLE_ERROR[clGameData.pLocalization.pLanguageIdx],
				                                                             clLocStrings.cLST_POPUP_MSG_TRANSACTION_FAILED[clGameData.pLocalization.pLanguageIdx],
				                                                             clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
				                                                             string.Empty);
				break;
		}
	}
	
	private void OnDestroy()
	{
		// Forces a full garbage collection when the shop object is destroyed.
		GC.Collect ();
	}
	
	/// <summary>
	/// Skipped when the active block is 0. Otherwise it sets up the share pivot for the saved shop
	/// index, which can differ from the active block when that block is locked. It then requests a
	/// screen grab whose completion is posted as NTF_SHOP_CHAR_SHARE_GRAB_DONE.
	/// </summary>
	public void NTF_SUB_SHOP_SHARE()
	{
		//dont capture screen if we selected the main character
		int activeIndex							= swipeControl.GetActiveIndex();
		if(activeIndex == 0)
			return;
		
		int playerIndex							= clGameRefs.pProfileManager.mGetShopIndex();
		clShareBuffer.instance.SetupPivot_CharacterShare (playerIndex);
		clShareBuffer.instance.RequestGrabScreen (false, "NTF_SHOP_CHAR_SHARE_GRAB_DONE");
	}
	
	/// <summary>
	/// Shares the grabbed image with a fixed text when the share buffer reports that it can;
	/// otherwise it shows a try-again popup.
	/// </summary>
	public void NTF_SHOP_CHAR_SHARE_GRAB_DONE()
	{
		if(clShareBuffer.instance.canShareImage)
		{
			Texture2D imageToShare				= clShareBuffer.instance.shareImage;
			string textToShare					= "Check out what I've just unlocked in #TheFloorIsLava";
			clAndroidTools.ShareScreenshot(imageToShare, textToShare, string.Empty);
		}
		else
		{
			clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clPopupManager.POPUP_ID_OK_A, 
			                                                             clLocStrings.cLST_POPUP_TITLE_OOPS[clGameData.pLocalization.pLanguageIdx],
			                                                             clLocStrings.cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER[clGameData.pLocalization.pLanguageIdx],
			                                                             clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
			                                                             string.Empty);
		}
	}
}
