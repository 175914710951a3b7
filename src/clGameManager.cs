using UnityEngine;

/// <summary>
/// Opens the scene's first screen and answers the menus' buttons. Every new run and every return
/// to the main menu from a run loads the scene again; pStartWith says what the new scene opens.
/// </summary>
public class clGameManager : MonoBehaviour
{
	public const string cSCENE_NAME = "Game";
	
	private enum enStartWith { MENU, RUN, SHOP }
	private static enStartWith pStartWith = enStartWith.MENU;
	
	private bool pTutorialRun = false;
	
	void Awake()
	{
		clGameRefs.pGameManager = this;
	}
	
	void Start()
	{
		clGameData.pLocalization.pLanguageIdx = clGameRefs.pProfileManager.mGetPrefsLanguage();
		clNotificationCenter.AddObserver(this, "NTF_BTN_PAUSE");
		
		switch (pStartWith)
		{
			case enStartWith.RUN:
				mStartRun();
				break;
			case enStartWith.SHOP:
				clGameRefs.pMenuManager.pScript.RequestMenuIndex((int)clMenuManager.MenuIndexes.MI_SHOP);
				break;
			default:
				clGameRefs.pMenuManager.pScript.RequestMenuIndex((int)clMenuManager.MenuIndexes.MI_MAIN);
				break;
		}
		pStartWith = enStartWith.MENU;
	}
	
	private void mLoadScene(enStartWith aStartWith)
	{
		Time.timeScale = 1.0f;
		clGameData.pPaused = false;
		pStartWith = aStartWith;
		Application.LoadLevel(cSCENE_NAME);
	}
	
	private void mStartRun()
	{
		// A profile whose tutorial flag is set plays the tutorial.
		clEngine.tutorialModeActive = clGameRefs.pProfileManager.mGetTutorial();
		pTutorialRun = clEngine.tutorialModeActive;
		
		clGameRefs.pMenuManager.pScript.RequestClearMenu();
		clGameData.pProperties.pScore = 0;
		clGameRefs.pHUD.pScript.mEnabled(true);
		clGameRefs.pHUD.pScript.mUpdateValues();
		clSubGameOver.PlayMusicGame();
		clGameRefs.pEngine.pScript.mStartGame();
	}
	
	/// <summary>
	/// The run is over: the score goes to the profile and onto the star balance, then the
	/// game-over screen opens, or the tutorial screen after a tutorial run.
	/// </summary>
	public void mEventGameOver()
	{
		int lScore = clGameData.pProperties.pScore;
		clGameRefs.pProfileManager.mSetScore(lScore);
		clSubGameOver.oldStarCount = clGameRefs.pProfileManager.mGetShopTokens();
		clGameRefs.pProfileManager.mAddShopTokens(lScore);
		if (pTutorialRun)
			clGameRefs.pProfileManager.mSetTutorial(false);
		clGameRefs.pProfileManager.mSaveData();
		
		clGameRefs.pHUD.pScript.mEnabled(false);
		clGameRefs.pMenuManager.pScript.RequestMenuIndex((int)(pTutorialRun ? clMenuManager.MenuIndexes.MI_TUTORIAL : clMenuManager.MenuIndexes.MI_GAME_OVER));
	}
	
	public void NTF_BTN_PAUSE()
	{
		if (clGameData.pPaused)
			return;
		Time.timeScale = 0.0f;
		clGameData.pPaused = true;
		clNotificationCenter.PostNotification(this, "NTF_GLB_PAUSE_ANIMATIONS");
		clGameRefs.pMenuManager.pScript.RequestMenuIndex((int)clMenuManager.MenuIndexes.MI_PAUSE);
	}
	
	public void mMenuPlay()
	{
		mLoadScene(enStartWith.RUN);
	}
	
	public void mEventBtMenu()
	{
		mLoadScene(enStartWith.MENU);
	}
	
	public void mEventBtRetry()
	{
		mLoadScene(enStartWith.RUN);
	}
	
	public void mEventBtPlayAgain()
	{
		mLoadScene(enStartWith.RUN);
	}
	
	public void mEventBtShop()
	{
		mLoadScene(enStartWith.SHOP);
	}
	
	public void mEventBtContinue()
	{
		Time.timeScale = 1.0f;
		clGameData.pPaused = false;
		clNotificationCenter.PostNotification(this, "NTF_GLB_UNPAUSE_ANIMATIONS");
	}
}
