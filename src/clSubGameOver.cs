/*
 * Runs the game-over screen. Once the main pivot stops moving, it counts the round score, the best
 * score and the star total up toward their targets, one field at a time. After that it turns on
 * its buttons, but only once the menu is idle and no press or touch is being held. Start saves the
 * profile, loads the scores into the target and buffer arrays, and picks which offer to show: a
 * random unlock, a timed free gift or a video reward. Button presses arrive as notifications that
 * call the public methods of the same name, and most of them first call CutTheCrap to jump the
 * counters to their final values. Static fields keep the gift timer and the gift rotation between
 * instances of the screen.
 */
using UnityEngine;

public class clSubGameOver : clSubMenu {

	/// <summary>
	/// Indexed by the DV_ constants, so both arrays need at least DATA_FIELD_COUNT entries.
	/// </summary>
	public TextMesh[] pDataDesc;
	public TextMesh[] pDataValues;

	/// <summary>
	/// STATE_WAIT_STOP_MOVING moves on with currentState++, so STATE_SETUP_NEXT_BANG_FIELD must
	/// stay exactly one above it; the other states are assigned directly.
	/// </summary>
	const int STATE_WAIT_STOP_MOVING = 0;
	const int STATE_SETUP_NEXT_BANG_FIELD = 1;
	const int STATE_BANG_FIELD = 2;
	const int STATE_BANG_OVER = 30;
	const int STATE_IDLE = 40;
	
	/// <summary>
	/// Shared indices into pDataDesc, pDataValues, dataTargetValues and dataBufferValues.
	/// </summary>
	public const int DV_LEVEL_SCORE = 0;
	public const int DV_TOTAL_SCORE = 1;
	public const int DV_TOTAL_STARS = 2;

	public const int DATA_FIELD_COUNT = 3;

	/// <summary>
	/// Filled by mGetScore in Start; pCurrent and pBest are also passed to the share pivot in
	/// FinishScreenShareCapture.
	/// </summary>
	stScore pScore = new stScore();

	struct stScore{
		public int pPrevious;			// Previous score
		public int pCurrent;			// Current score
		public int pBest;				// Best score
		public bool pNewBest;		// New best score
	}
	
	/// <summary>
	/// Starting value of the star counter, so the star field climbs from this number to the current
	/// token count.
	/// </summary>
	public static int oldStarCount;

	/// <summary>
	/// Setting this to 0 makes the first gameover into a FREE STARS gameover
	/// </summary>
	public static int freeGiftOnFirstGameOverState = -1;
	/// <summary>
	/// If it becomes true, will not change if -- game is restarted
	/// </summary>
	public static bool hasInitializedGiftTimeInFirstRun = false;
	/// <summary>
	/// Both arrays are read with currentFreeGiftTurn, so they must keep the same length. The
	/// interval at a turn is the wait before the gift that pays the amount at that same turn.
	/// Traced from Start and ExecuteGift: wait 300 s for 25, then 600 s for 20, then 1200 s for 5,
	/// then three rounds of 1800 s for 5. After the last turn the index wraps to 0, so the next
	/// wait is 300 s again.
	/// </summary>
	public static int[] cFREE_GIFT_INTERVALS = new int[] { 300, 600, 1200, 1800, 1800, 1800};
	public static int[] cFREE_GIFT_STAR_AMOUNT = new int[] { 25,  20,    5,    5,    5,    5};
	public static int currentFreeGiftTurn = 0;

	/// <summary>
	/// Public, but Start resets it, and Update drives it through the STATE_ constants.
	/// </summary>
	public int currentState = STATE_WAIT_STOP_MOVING;
	public int currentFieldIndex = 0;

	/// <summary>
	/// A field adds a fifth of its target per step, at most one step per frame. Each step needs
	/// more than 0.016 s to pass, and the timer then resets to zero.
	/// </summary>
	const int INCREMENT_STEPS_PER_FIELD = 5;
	const float INCREMENT_DELAY_PER_STEP = 0.016f;

	/// <summary>
	/// Targets are the final values; buffers are the values shown while counting.
	/// </summary>
	int[] dataTargetValues;
	int[] dataBufferValues;

	/// <summary>
	/// Never below 1, so a small target such as 3 still climbs one unit per step.
	/// </summary>
	int currentFieldIncrementAmmount = 0;
	
	float incrementElapsedTime = 0.0f;		// This is how much time passed since the last atomic increment
	bool soundCounterFlipState = false;		// This is to tell the game whether the counter sound should play low or high chime
	float elapsedTime = 0.0f;

	public clMenuPositionComponent pMainPivot;
	
	public Texture2D gameIconShare;
	public SpriteRenderer shareFrame;
	public SpriteRenderer sharePicture;
	public clMenuTouchComponent shareCamButton;

    public Transform dataPivotTransform;
    public Transform currencyPivot;
	
	public SpriteRenderer currencySprite;

	public GameObject pFreeCoinsPivot;
	bool freeCoinsButtonIsActive = false;
    /// <summary>
    /// Holds the id returned when the spinner popup opens. It stays 0 until the video button is
    /// used, which makes NTF_INCENTIVISED_REWARD_SHOWN return early.
    /// </summary>
    int popupIncentivised_ID = 0;
    
	public clMenuTouchComponent pVideoRewardTouchComponent;
	public const int cVIDEO_REWARD_STAR_AMOUNT = 20;		// This is how much stars you get from the incentivised reward
    public TextMesh txtVideoRewardAmount;
	
	public GameObject pUnlockRandomPivot;
	public Color colorUnlockDisabled;

	public GameObject pGiftPivot;
	public clMenuTouchComponent pFreeGiftTouchComponent;

	public const int cGIFT_INTERVAL_IN_SECONDS = 4 * 60;		// 4 minutes
	/// <summary>
	/// Compared with Time.time, so it is in seconds since startup; being static, it survives
	/// reloads of this screen.
	/// </summary>
	public static double nextGiftTime;
	const int cMINUTE = 60;
	/// <summary>
	/// Serves both as the price of a random unlock and as the reward of the first free gift.
	/// </summary>
	public const int cFREE_GIFT_FIRST_REWARD_HARDCODED_AMMOUNT = 100;

	public clMenuColorFader tapToRestartFader;
	public clMenuColorFader baseColorFader;
	
	/// <summary>
	/// Stay disabled from Start until the one-time enabling block at the end of Update.
	/// </summary>
	public clMenuTouchComponent[] buttonsToActivateArray;
	public bool hasEnabledButton;
	
	/// <summary>
	/// Set by the Evaluate methods and ShowFreeCoinsVideoAd, and read when Update enables input.
	/// </summary>
	public bool willActivateUnlockRandomBall;
	public bool willActivateVideoReward;
	public bool willActivateFreeGift;

	/// <summary>
	/// -1 means idle. NTF_FACEBOOK_RANT sets it to 2, Update counts it down once per frame, and
	/// when it reaches zero Update calls FinishScreenShareCapture, giving the screen grab time to
	/// finish.
	/// </summary>
	public int waitFramesForCamGrabCounter = -1;
	
	void Start(){
		PlayMusicMenu();

		// The static flag makes the gift timer start only once per run, not every time this screen
		// opens.
		if (!hasInitializedGiftTimeInFirstRun)
        {
            hasInitializedGiftTimeInFirstRun = true;

			// This happens on the first game play
			if (freeGiftOnFirstGameOverState == 0)
            {
				// Will set Free Stars to be active NOW
				nextGiftTime = Time.time;

            } else { 

				// Turn 0 waits cFREE_GIFT_INTERVALS[0], which is 300 s from now.
				currentFreeGiftTurn = 0;
	            nextGiftTime = Time.time + cFREE_GIFT_INTERVALS[currentFreeGiftTurn];

			}
		}

		// Every button starts without input, so a tap carried over from gameplay cannot press
		// anything.
		hasEnabledButton = false;
		for (int i = 0; i < buttonsToActivateArray.Length; i++)
        {
			buttonsToActivateArray[i].SetInputEnabled(false);
		}

		pFreeGiftTouchComponent.SetInputEnabled(false);
		pVideoRewardTouchComponent.SetInputEnabled(false);
		
		pDataDesc[DV_LEVEL_SCORE].text = clLocStrings.cLST_SUB_GAME_OVER_DESC_SCORE[clGameData.pLocalization.pLanguageIdx];
		pDataDesc[DV_TOTAL_SCORE].text = clLocStrings.cLST_SUB_GAME_OVER_DESC_BEST[clGameData.pLocalization.pLanguageIdx];
		pFreeCoinsPivot.SetActive(false);
		freeCoinsButtonIsActive = false;

		pUnlockRandomPivot.SetActive(false);
		pGiftPivot.SetActive (false);

		elapsedTime = 0.0f;

		dataTargetValues = new int[DATA_FIELD_COUNT];
		dataBufferValues = new int[DATA_FIELD_COUNT];
		
		// The profile is saved before the scores are read back, so the values shown match what was
		// stored.
		clGameRefs.pProfileManager.mSaveData();
		clGameRefs.pProfileManager.mGetScore( ref pScore.pPrevious, ref pScore.pCurrent, ref pScore.pBest, ref pScore.pNewBest);

		dataTargetValues[DV_LEVEL_SCORE] = pScore.pCurrent;
		dataTargetValues[DV_TOTAL_SCORE] = pScore.pBest;
		dataTargetValues[DV_TOTAL_STARS] = clGameRefs.pProfileManager.mGetShopTokens();

		// Zeroes every buffer and label; the best-score and star fields are then moved to their
		// starting values below.
		ResetValueFields();
		
		// With a new best, the best counter starts from the previous best. The step size is a
		// fifth of the target, not of the gap: from 800 to a best of 1000 the step is 200, so it
		// finishes in one step. Without a new best it starts at the target and finishes on its
		// first step.
		if(pScore.pNewBest){
			dataBufferValues[DV_TOTAL_SCORE] = pScore.pPrevious;
			pDataValues[DV_TOTAL_SCORE].text = clAuxFunctions.mFormatValue( pScore.pPrevious );
		}else{
			dataBufferValues[DV_TOTAL_SCORE] = pScore.pBest;
			pDataValues[DV_TOTAL_SCORE].text = clAuxFunctions.mFormatValue( pScore.pBest );
		}

		dataBufferValues[DV_TOTAL_STARS] = oldStarCount;
		pDataValues[DV_TOTAL_STARS].text = clAuxFunctions.mFormatValue( oldStarCount ) + string.Empty;

		currentState = STATE_WAIT_STOP_MOVING;

		txtVideoRewardAmount.text = cVIDEO_REWARD_STAR_AMOUNT.ToString();
		// Decides which offer pivot to show and which of the will-activate flags to set.
		EvaluateFreeCoinsOpportunity();

		shareFrame.gameObject.SetActive(false);
	}

	public static void PlayMusicMenu(){
	}

	public static void PlayMusicGame(){
	}
	
	/// <summary>
	/// Sets all buffers to zero and shows "0" in each value label.
	/// </summary>
	void ResetValueFields(){
		for(int i = 0; i < DATA_FIELD_COUNT; i++){
			dataBufferValues[i] = 0;
			pDataValues[i].text = dataBufferValues[i].ToString();
		}
	}

	/// <summary>
	/// Runs every frame in three parts: the share-capture countdown, the counter state machine,
	/// then the one-time button enabling.
	/// </summary>
	new void Update () {

		// Wait a few frames for screen cap
		if (waitFramesForCamGrabCounter > 0)
		{
			waitFramesForCamGrabCounter--;
			if (waitFramesForCamGrabCounter <= 0)
			{
				waitFramesForCamGrabCounter = -1;
				FinishScreenShareCapture();
			}
		}

	switch(currentState){
	
	case STATE_WAIT_STOP_MOVING:
		// Counting waits for the slide-in to settle. Index -1 lets the pre-increment in the next
		// state start at field 0.
		if(pMainPivot.IsIdle()){
			
			currentFieldIndex = -1;
			currentState++;
		}
		break;
		
	case STATE_SETUP_NEXT_BANG_FIELD:
		currentFieldIndex++;

		// Skips fields whose target is zero; those labels keep whatever the buffer shows. The
		// counter stops the loop after 500 passes.
		int overflowCounter = 0;
		while(true){
			
			overflowCounter++;
			
			if(currentFieldIndex >= DATA_FIELD_COUNT){
				break;
			}


			if (dataTargetValues[currentFieldIndex] != 0)
            {
				break;	
			
			} else {

				currentFieldIndex++;
				
				if(overflowCounter > 500){
					Debug.Log("WARNING: Loop prevent trigger! Something is wrong...");
					break;
				}
			}
		}

		// A field with something to count scales its label and value in, then gets its step size.
		if(currentFieldIndex < DATA_FIELD_COUNT){

			if (pDataDesc[currentFieldIndex] != null) {
			
				clMenuScaler scaler = pDataDesc[currentFieldIndex].gameObject.GetComponent<clMenuScaler>();
				if (scaler != null) {
				
					scaler.ScaleIn(false);
				}
			}

			if (pDataValues[currentFieldIndex] != null) {
			
				clMenuScaler scaler = pDataValues[currentFieldIndex].gameObject.GetComponent<clMenuScaler>();
				if (scaler != null) {
				
					scaler.ScaleIn(false);
				}
			}


			
			// Example: a target of 1234 gives a step of 246. The buffer goes 0, 246, 492, 738,
			// 984, 1230, then 1476, which is clamped to 1234, so that field takes six steps.
			currentFieldIncrementAmmount = (dataTargetValues[currentFieldIndex]/INCREMENT_STEPS_PER_FIELD);
			if(currentFieldIncrementAmmount <= 0){
				currentFieldIncrementAmmount = 1;
			}
			incrementElapsedTime = 0.0f;
			currentState = STATE_BANG_FIELD;
			
		}else{
			// All three fields have been counted.
			currentState = STATE_BANG_OVER;
		}

		break;
	case STATE_BANG_FIELD:

		incrementElapsedTime += Time.deltaTime;
		// Strictly greater than 0.016 s, after which the timer goes back to zero, so there is at
		// most one step per frame.
		if(incrementElapsedTime > INCREMENT_DELAY_PER_STEP){
			soundCounterFlipState = !soundCounterFlipState;
			
			incrementElapsedTime = 0.0f;
			
			dataBufferValues[currentFieldIndex] += currentFieldIncrementAmmount;
		
			// Overshoot is clamped to the target, the labels scale out, and the machine returns to
			// set up the next field.
			if(dataBufferValues[currentFieldIndex] >= dataTargetValues[currentFieldIndex]){
				
				dataBufferValues[currentFieldIndex] = dataTargetValues[currentFieldIndex];

				if (pDataDesc[currentFieldIndex] != null) {
				
					clMenuScaler scaler = pDataDesc[currentFieldIndex].gameObject.GetComponent<clMenuScaler>();
					if (scaler != null) {
				
						scaler.ScaleOut(false);
					}
				}
				
				if (pDataValues[currentFieldIndex] != null) {
				
					clMenuScaler scaler = pDataValues[currentFieldIndex].gameObject.GetComponent<clMenuScaler>();
					if (scaler != null) {
				
						scaler.SetScaledOut();
					}
				}

				currentState = STATE_SETUP_NEXT_BANG_FIELD;
			}
			
			// Each step, the running buffer value is written to the field's label.
			if (currentFieldIndex == DV_TOTAL_STARS) {
				pDataValues[currentFieldIndex].text = clAuxFunctions.mFormatValue( dataBufferValues[currentFieldIndex] ) + string.Empty;
		    } else {
				pDataValues[currentFieldIndex].text = clAuxFunctions.mFormatValue( dataBufferValues[currentFieldIndex] );
			}

		}

		break;
		
		
	// Goes straight to idle.
	case STATE_BANG_OVER:
		currentState = STATE_IDLE;
		break;		
	
	
	case STATE_IDLE:
		break;

	}


	// This is for final entry activation
	if (!hasEnabledButton)
    {
		
		// Checked every frame until it succeeds. It will not enable anything while the desktop
		// primary button is held or any touch is down, so a press that closed another menu does
		// not also hit a button here.
		if (clGameRefs.pMenuManager.pScript.IsMenuIdle()) {
				
				bool blockProceed = false;

				if ((SystemInfo.deviceType == DeviceType.Desktop) && (Input.GetButton ("Fire1") == true)) {

					/// THIS IS TO PREVENT THE ACTION WHEN TAPPING TO GO BACK AFTER ANOTHER MENU
						blockProceed = true;
					
			
				}
					
				if (Input.touchCount > 0)
            {
						blockProceed = true;
				}
			
				
			if (blockProceed == false)
            {
				// The gift and video buttons only get input if EvaluateFreeCoinsOpportunity chose
				// them; the buttons in buttonsToActivateArray always do.
				if (willActivateFreeGift) 
                {
					pFreeGiftTouchComponent.SetInputEnabled(true);
				}
				
				if (willActivateVideoReward) 
                {
					pVideoRewardTouchComponent.SetInputEnabled(true);
				}

				for (int i = 0; i < buttonsToActivateArray.Length; i++) 
                {
					buttonsToActivateArray[i].SetInputEnabled(true);
				}

				hasEnabledButton = true;
			}

        }

		
	}


}
	/// <summary>
	/// This slide-in is what Update's first state waits on through pMainPivot.IsIdle.
	/// </summary>
	public override void SpringInComponents(){
		pMainPivot.SpringToShowingPosition(0.0f);
	}
	
	public override void SpringOutComponents(){
		pMainPivot.SpringToHiddenPosition(0.0f);
	}

	/// <summary>
	/// Each notification name matches a public method of this class. UnRegisterObservers must
	/// remove the same names.
	/// </summary>
	public override void RegisterObservers(){
		base.RegisterObservers();
		clNotificationCenter.AddObserver(this, "NTF_GO_MENU_BTN");
		clNotificationCenter.AddObserver(this, "NTF_TRY_AGAIN_BTN");
		clNotificationCenter.AddObserver(this, "NTF_GAME_CENTER");
		clNotificationCenter.AddObserver(this, "NTF_FACEBOOK_RANT");
		
		clNotificationCenter.AddObserver(this, "NTF_GAMEOVER_SHARE_GRAB_COMPLETED");
		clNotificationCenter.AddObserver(this, "NTF_EXECUTE_SHARE");

		clNotificationCenter.AddObserver(this, "NTF_GO_SHOP_BTN");
		
		clNotificationCenter.AddObserver(this, "NTF_FREE_COINS_BTN");
		clNotificationCenter.AddObserver(this, "NTF_INCENTIVISED_REWARD_SHOWN");
		clNotificationCenter.AddObserver(this, "NTF_INCENTIVISED_REWARD_COMPLETE");

		clNotificationCenter.AddObserver(this, "NTF_UNLOCK_BTN");
		clNotificationCenter.AddObserver(this, "NTF_GIFT_BTN");

		clNotificationCenter.AddObserver(this, "NTF_RESTOREDATAPIVOTS");

		clNotificationCenter.AddObserver(this, "NTF_FACE_LIKE");
		clNotificationCenter.AddObserver(this, "NTF_BTN_RATE_APP");

		clNotificationCenter.AddObserver(this, "NTF_BTN_STATS");

		clNotificationCenter.AddObserver(this, "NTF_REEVALUATE_CHAR_UNLOCK");

	}

	public override void UnRegisterObservers(){
		base.UnRegisterObservers();
		clNotificationCenter.RemoveObserver(this, "NTF_GO_MENU_BTN");
		clNotificationCenter.RemoveObserver(this, "NTF_TRY_AGAIN_BTN");
		clNotificationCenter.RemoveObserver(this, "NTF_GAME_CENTER");
		clNotificationCenter.RemoveObserver(this, "NTF_FACEBOOK_RANT");
		clNotificationCenter.RemoveObserver(this, "NTF_GAMEOVER_SHARE_GRAB_COMPLETED");
		clNotificationCenter.RemoveObserver(this, "NTF_EXECUTE_SHARE");
		clNotificationCenter.RemoveObserver(this, "NTF_GO_SHOP_BTN");
		
		clNotificationCenter.RemoveObserver(this, "NTF_FREE_COINS_BTN");
		clNotificationCenter.RemoveObserver(this, "NTF_INCENTIVISED_REWARD_SHOWN");
		clNotificationCenter.RemoveObserver(this, "NTF_INCENTIVISED_REWARD_COMPLETE");
		
		clNotificationCenter.RemoveObserver(this, "NTF_UNLOCK_BTN");
		clNotificationCenter.RemoveObserver(this, "NTF_GIFT_BTN");
		
		clNotificationCenter.RemoveObserver(this, "NTF_RESTOREDATAPIVOTS");
		clNotificationCenter.RemoveObserver(this, "NTF_FACE_LIKE");
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_RATE_APP");
		clNotificationCenter.RemoveObserver(this, "NTF_BTN_STATS");
		clNotificationCenter.RemoveObserver(this, "NTF_REEVALUATE_CHAR_UNLOCK");
	}




	/// <summary>
	/// Reads the shop data, takes 100 tokens, marks a random product as bought and selected, then
	/// writes the data back and saves. The score and currency pivots are hidden behind the unlock
	/// popup; its OK posts NTF_RESTOREDATAPIVOTS to show them again. EvaluateCanUnlockCharacter
	/// only shows the button again if there are still at least 100 tokens: 250 tokens leaves 150
	/// and the button returns, 150 leaves 50 and it stays hidden.
	/// </summary>
	void UnlockRandomBall(){

		clProfileManagerDefs.stShop data = clGameRefs.pProfileManager.mGetShopData();
		data.pTokens -= cFREE_GIFT_FIRST_REWARD_HARDCODED_AMMOUNT;
		int randomProdutcAvailableIndex = clGameRefs.pProfileManager.mGetRandomProductForPurchase();
		data.pProduct[randomProdutcAvailableIndex] = true;
		data.pIndex = randomProdutcAvailableIndex;
		
		clPopupFunnyUnlock.BallToBeUnlockedIndex = randomProdutcAvailableIndex;
		
		clGameRefs.pProfileManager.mSetShopData(data);
		clGameRefs.pProfileManager.mSaveData();

		UpdatePlayerCurrency();
		
		// Show after reward particle greets player
		clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clPopupManager.POPUP_ID_UNLOCK_CHAR, clLocStrings.cLST_POPUP_TITLE_CONGRATULATIONS[clGameData.pLocalization.pLanguageIdx], string.Empty, clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx], "NTF_RESTOREDATAPIVOTS", false);
		
		// Kill currency
		currencyPivot.gameObject.SetActive(false);
		// Kill score pivot because of funny unlock swag;;;
		dataPivotTransform.gameObject.SetActive(false);
		
		// Hide throphy pivot
		pMainPivot.SnapToHiddenPosition();
		
		EvaluateCanUnlockCharacter();

	}



	/// <summary>
	/// Undoes the hiding done in UnlockRandomBall once the unlock popup is confirmed.
	/// </summary>
	public void NTF_RESTOREDATAPIVOTS(){
		
		currencyPivot.gameObject.SetActive(true);
		dataPivotTransform.gameObject.SetActive(true);
		pMainPivot.SnapToShowingPosition();
		
	}

	/// <summary>
	/// The reward is read at the current turn before the turn advances. The first gift of a run
	/// (state 0) pays 100 instead, clears the state to -1, and restarts the rotation at turn 0 with
	/// a 300 s wait. The popup's OK posts NTF_REEVALUATE_CHAR_UNLOCK, so the unlock button can
	/// appear if the reward lifted the tokens to 100 or more.
	/// </summary>
	void ExecuteGift(){
		
		int rewardAmmount = cFREE_GIFT_STAR_AMOUNT[currentFreeGiftTurn];
		
		if (freeGiftOnFirstGameOverState == 0)
        {
			// HARD CODED FREE STARS ON FIRST TIME
			rewardAmmount = clSubGameOver.cFREE_GIFT_FIRST_REWARD_HARDCODED_AMMOUNT;
		
			freeGiftOnFirstGameOverState = -1;
            currentFreeGiftTurn = 0;
            
			nextGiftTime = Time.time + cFREE_GIFT_INTERVALS[currentFreeGiftTurn];

        } else {
			
			if (currentFreeGiftTurn < cFREE_GIFT_STAR_AMOUNT.Length - 1)
            {
				currentFreeGiftTurn++;
			} else {
				currentFreeGiftTurn = 0;
			}
			
			nextGiftTime = Time.time + cFREE_GIFT_INTERVALS[currentFreeGiftTurn];

		}
		
		clPopupEarnedStars.rewardAmount = rewardAmmount;
		clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clPopupManager.POPUP_ID_EARNED_STARS, clLocStrings.cLST_POPUP_TITLE_CONGRATULATIONS[clGameData.pLocalization.pLanguageIdx], clLocStrings.cLST_POPUP_MSG_YOU_EARNED[clGameData.pLocalization.pLanguageIdx], clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx], "NTF_REEVALUATE_CHAR_UNLOCK", true);
		
		clGameRefs.pProfileManager.mAddShopTokens(rewardAmmount);
		
		clGameRefs.pProfileManager.mSaveData();
		
		UpdatePlayerCurrency();

	}
	
	/// <summary>
	/// Jumps the counters to their end: sets the state to idle, scales every field out and writes
	/// each target to its label. The buffers are left as they were. Once the state is idle it does
	/// nothing.
	/// </summary>
	void CutTheCrap(){
		
		if(currentState != STATE_IDLE){
			
			currentState = STATE_IDLE;
			
			for(int i = 0; i < DATA_FIELD_COUNT; i++){


				if (pDataDesc[i] != null) {
				
					clMenuScaler scaler = pDataDesc[i].gameObject.GetComponent<clMenuScaler>();
					if (scaler != null) {
				
						scaler.ScaleOut(false);
					}
				}
				
				if (pDataValues[i] != null) {
				
					clMenuScaler scaler = pDataValues[i].gameObject.GetComponent<clMenuScaler>();
					if (scaler != null) {
				
						scaler.SetScaledOut();
					}
				}

				pDataValues[i].text = clAuxFunctions.mFormatValue(dataTargetValues[i]);
			}
			
		}
	}

	void SetDataPivotCenterScreen(){
		
		dataPivotTransform.localPosition = new Vector3(dataPivotTransform.localPosition.x, 1.14f, dataPivotTransform.localPosition.z);
	}

	/// <summary>
	/// Shows the stored token count directly in the star field, with no counting.
	/// </summary>
	void UpdatePlayerCurrency(){
		
		pDataValues[DV_TOTAL_STARS].text = clAuxFunctions.mFormatValue( clGameRefs.pProfileManager.mGetShopTokens() );
	}





	/// <summary>
	/// Checks the offers in priority order. The random unlock comes first, needing at least 100
	/// tokens, a product left to buy, and not being on the first-gift state. Next comes the free
	/// gift, when its time has passed or the first-gift state is 0. Last is the video reward, when
	/// one was requested and is loaded. Example: on the first-gift state with 150 tokens, the gift
	/// is shown rather than the unlock.
	/// </summary>
	void EvaluateFreeCoinsOpportunity(){

				bool isTimeForBasket = clGameRefs.pProfileManager.mGetShopTokens() >= cFREE_GIFT_FIRST_REWARD_HARDCODED_AMMOUNT;
				bool productsAvailable = clGameRefs.pProfileManager.mGetProductsAvailableForPurchase();
				
				if (isTimeForBasket && productsAvailable && freeGiftOnFirstGameOverState != 0)
				{
			
					pUnlockRandomPivot.SetActive(true);
					willActivateUnlockRandomBall = true;
					
				} else { 
					
					// When nothing is left to buy, the unlock pivot is hidden before the gift and
					// video checks.
					if (!productsAvailable)
				{
						pUnlockRandomPivot.SetActive(false);
				}
				
				bool isTimeForFreeStars = false;
				if (Time.time > nextGiftTime || freeGiftOnFirstGameOverState == 0)
				{
					isTimeForFreeStars = true;
				}
				
				if (isTimeForFreeStars)
				{
					pUnlockRandomPivot.SetActive(false);
					pGiftPivot.SetActive ( true );
			
					willActivateFreeGift = true;
					
				} else if (clGameRefs.pAdManager.pRequest.pVideoReward){ 
						
						if (clGameRefs.pAdManager.mIsVideoRewardLoaded() == true) {
							
							pUnlockRandomPivot.SetActive(false);
							ShowFreeCoinsVideoAd();
						}
				}
			
				}


	}
	
	/// <summary>
	/// Only ever shows the unlock button; it never hides it.
	/// </summary>
	void EvaluateCanUnlockCharacter(){

		bool isTimeForBasket = clGameRefs.pProfileManager.mGetShopTokens() >= cFREE_GIFT_FIRST_REWARD_HARDCODED_AMMOUNT;
		bool productsAvailable = clGameRefs.pProfileManager.mGetProductsAvailableForPurchase();

		if (isTimeForBasket && productsAvailable)
        {
			
			willActivateUnlockRandomBall = true;
			pUnlockRandomPivot.SetActive(true);
		}
	}

	/// <summary>
	/// Shows the video-reward pivot and flags its button for enabling in Update.
	/// </summary>
	void ShowFreeCoinsVideoAd(){
		
		freeCoinsButtonIsActive = true;
		pFreeCoinsPivot.SetActive(true);
		
		willActivateVideoReward = true;

	}
	
	void HideFreeCoinsVideoAd(){
		freeCoinsButtonIsActive = false;
		pFreeCoinsPivot.SetActive(false);
	}

	/// <summary>
	/// When offline, shows an error popup and stops. Otherwise it finishes the counters, hides the
	/// button, opens a spinner popup and keeps its id, then starts the video.
	/// </summary>
	public void NTF_FREE_COINS_BTN(){
		
		if (clAndroidTools.mIsConnected() == false) {
			clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clPopupManager.POPUP_ID_OK_A, clLocStrings.cLST_POPUP_TITLE_ERROR[clGameData.pLocalization.pLanguageIdx], clLocStrings.cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER[clGameData.pLocalization.pLanguageIdx], clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx], string.Empty, true);
			return;
		}

		CutTheCrap();
		HideFreeCoinsVideoAd();
		
		popupIncentivised_ID = clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupNoButtons(clPopupManager.POPUP_ID_NO_BUTTONS_SPINNER, clLocStrings.cLST_POPUP_TITLE_FREE_STARS[clGameData.pLocalization.pLanguageIdx], clLocStrings.cLST_POPUP_MSG_PLEASE_WAIT[clGameData.pLocalization.pLanguageIdx], string.Empty, false, 0.0f);
		clGameRefs.pAdManager.mShowVideoReward();

	}
	
	public void KillIncentivisedPopup(){
		clGameRefs.pMenuManager.pScript.pPopupManager.RequestDismissPopUp(popupIncentivised_ID);
	}

	/// <summary>
	/// Closes the spinner once the video is shown, but only if a spinner id was stored.
	/// </summary>
	public void NTF_INCENTIVISED_REWARD_SHOWN(){

		if (popupIncentivised_ID < 1) {
			return;
		}
		
		KillIncentivisedPopup();

	}

	/// <summary>
	/// Adds 20 stars and saves. The popup's OK posts NTF_REEVALUATE_CHAR_UNLOCK so the unlock
	/// button can appear if the total reaches 100.
	/// </summary>
	public void NTF_INCENTIVISED_REWARD_COMPLETE(){
		
		int rewardAmmount = cVIDEO_REWARD_STAR_AMOUNT;  
		
		clPopupEarnedStars.rewardAmount = rewardAmmount;
		clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clPopupManager.POPUP_ID_EARNED_STARS, clLocStrings.cLST_POPUP_TITLE_CONGRATULATIONS[clGameData.pLocalization.pLanguageIdx], clLocStrings.cLST_POPUP_MSG_YOU_EARNED[clGameData.pLocalization.pLanguageIdx], clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx], "NTF_REEVALUATE_CHAR_UNLOCK", true);
		
		clGameRefs.pProfileManager.mAddShopTokens(rewardAmmount);
		
		clGameRefs.pProfileManager.mSaveData();
		
		pDataValues[DV_TOTAL_STARS].text = clGameRefs.pProfileManager.mGetShopTokens().ToString ();
		
		UpdatePlayerCurrency();
	}

	public void DisableButtons(){
		
		for (int i = 0; i < buttonsToActivateArray.Length; i++)
        {
			buttonsToActivateArray[i].SetInputEnabled(false);
		}
	}

	/// <summary>
	/// The menu, shop and try-again handlers share one order: finish the counters, hide ads, clear
	/// the menu, then pass control to the game manager.
	/// </summary>
	public void NTF_GO_MENU_BTN(){

		DisableButtons();
		CutTheCrap();
		clGameRefs.pAdManager.mCtrlShow(false);
		clGameRefs.pMenuManager.pScript.RequestClearMenu();
		clGameRefs.pGameManager.mEventBtMenu();
		
	}
	
	public void NTF_GO_SHOP_BTN(){
		CutTheCrap();
		clGameRefs.pAdManager.mCtrlShow(false);
		clGameRefs.pMenuManager.pScript.RequestClearMenu();
		clGameRefs.pGameManager.mEventBtShop();
	}
	
	public void NTF_TRY_AGAIN_BTN(){
		CutTheCrap();
		clGameRefs.pAdManager.mCtrlShow(false);
		clGameRefs.pMenuManager.pScript.RequestClearMenu();
		clGameRefs.pGameManager.mEventBtPlayAgain();
	}

	public void NTF_GAME_CENTER(){
		CutTheCrap();
		clGameCenterWrapper.pInstance.mShowLeaderboard();
	}

	/// <summary>
	/// Starts sharing: locks the camera button, asks the main camera to grab the screen, plays the
	/// flash particle and sound, then arms a two-frame wait before FinishScreenShareCapture.
	/// </summary>
	public void NTF_FACEBOOK_RANT(){
		
		shareCamButton.SetInputEnabled(false);
		CutTheCrap();
		clGameRefs.pMainCamera.pScript.RequestGrabScreen();

		mFireParticle("PhotoFlash", shareFrame.transform.position, null);
		clGameRefs.pSoundManager.mPlaySound(clSoundManager.enSounds.Photo_flash);

		waitFramesForCamGrabCounter = 2;

	}

	/// <summary>
	/// Lays out the share pivot with the round and best scores, then asks the share buffer for an
	/// image. NTF_GAMEOVER_SHARE_GRAB_COMPLETED is posted when the grab is done.
	/// </summary>
	public void FinishScreenShareCapture()
	{
		clShareBuffer.instance.SetupPivot_ScoreShare(pScore.pCurrent, pScore.pBest);
		clShareBuffer.instance.RequestGrabScreen(false, "NTF_GAMEOVER_SHARE_GRAB_COMPLETED");
	}

	/// <summary>
	/// Does nothing unless the share buffer reports an image. The 512 by 512 rect assumes the
	/// texture is at least that size. Only a created sprite shows the frame and unlocks the share
	/// button.
	/// </summary>
	public void NTF_GAMEOVER_SHARE_GRAB_COMPLETED()
    {
		if (!clShareBuffer.instance.canShareImage) {
		
			return;
		}

		gameIconShare = clShareBuffer.instance.shareImage;

		if( gameIconShare != null ) 
        {
			Sprite gameIconSprite = Sprite.Create(gameIconShare, new Rect(0,0,512,512), new Vector2(0.5f, 0.5f), 100);
			if (gameIconSprite != null) 
            {
				sharePicture.sprite = gameIconSprite;
				shareFrame.gameObject.SetActive(true);
				shareCamButton.SetInputEnabled(true);
			}
		}

	}
		   
	/// <summary>
	/// Shares the captured texture with a message built from the profile's score.
	/// </summary>
	public void NTF_EXECUTE_SHARE(){
		
		string message = "I just scored " + clGameRefs.pProfileManager.mGetScore() + " in #TheFloorIsLava !";
		clAndroidTools.ShareScreenshot(gameIconShare, message, string.Empty);
		Debug.Log("Shared: " + message);
	}

	/// <summary>
	/// When offline, shows an error popup and stops. After the social call, it quietly unlocks that
	/// call's product if it has not been bought yet.
	/// </summary>
	public void NTF_FACE_LIKE(){
		
		if (clAndroidTools.mIsConnected() == false) {
			clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clPopupManager.POPUP_ID_OK_A, clLocStrings.cLST_POPUP_TITLE_ERROR[clGameData.pLocalization.pLanguageIdx], clLocStrings.cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER[clGameData.pLocalization.pLanguageIdx], clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx], string.Empty, true);
			return;
		}
		
		clAndroidTools.mCallFacebook();
		
		if (clGameRefs.pProfileManager.mGetShopPurchaseState(clProfileManagerDefs.cFACEBOOK_UNLOCKABLE_PRODUCT_ID) == false) {
			clSubShop.UnlockSpecificBallSilent(clProfileManagerDefs.cFACEBOOK_UNLOCKABLE_PRODUCT_ID);
		}
	}

	/// <summary>
	/// Hides the unlock pivot before spending tokens, so the button can't be pressed twice.
	/// </summary>
	public void NTF_UNLOCK_BTN(){

		CutTheCrap();
		
		pUnlockRandomPivot.SetActive (false);
		UnlockRandomBall();
		
	}

	/// <summary>
	/// Hides the gift pivot before paying out; ExecuteGift then moves the timer forward.
	/// </summary>
	public void NTF_GIFT_BTN(){
		
		CutTheCrap();

		pGiftPivot.SetActive (false);
		ExecuteGift();
	}

	public void NTF_BTN_RATE_APP(){
		
		clSubMain.ExecuteRateApp();
	}
	
	public void NTF_BTN_STATS(){
	}

	public void NTF_REEVALUATE_CHAR_UNLOCK(){
		
		EvaluateCanUnlockCharacter();
	}

    /// <summary>
    /// Loads a prefab from Resources at "Particles/PAR_" plus the given name; an empty name does
    /// nothing. The position is applied as a local position, which equals the world position when
    /// the parent is null, as in the share flow.
    /// </summary>
    protected void mFireParticle(string aParticle, Vector3 aPosition, Transform theParent)
    {
        if (aParticle.Length > 0)
        {
            string fPath = "Particles/PAR_" + aParticle;
            GameObject fParticle = Instantiate(Resources.Load(fPath)) as GameObject;
            if (fParticle != null)
            {
                fParticle.name = aParticle;
                fParticle.transform.parent = theParent;
                fParticle.transform.localPosition = aPosition;
            }
        }

    }


}
