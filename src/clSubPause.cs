/*
 * Drives the pause menu. Spring-in shows its pivot and adds a fading shadow, and spring-out hides
 * the pivot and fades the shadow. Each of its three buttons clears the menu first, then hands the
 * menu, retry or continue action to the game manager.
 */
using UnityEngine;

public class clSubPause : clSubMenu
{
	public clMenuPositionComponent pMainPivot;

    public override void SpringInComponents() 
    {
		pMainPivot.SpringToShowingPosition(0);
		// Each spring-in should be paired with a spring-out. A second AttachShadow replaces the
		// stored reference, so only the newest shadow would be faded.
		AttachShadow();

	}

    public override void SpringOutComponents() 
    {
		pMainPivot.SpringToHiddenPosition(0);
		RemoveShadow();
	}
	
	public override void RegisterObservers() 
	{
		base.RegisterObservers();		
		clNotificationCenter.AddObserver(this, "NTF_GO_MENU_BTN");
		clNotificationCenter.AddObserver(this, "NTF_RETRY_BTN");
		clNotificationCenter.AddObserver(this, "NTF_CONTINUE_BTN");
	}
	
	public override void UnRegisterObservers()  
	{
		base.UnRegisterObservers();
		clNotificationCenter.RemoveObserver(this, "NTF_GO_MENU_BTN");
		clNotificationCenter.RemoveObserver(this, "NTF_RETRY_BTN");
		clNotificationCenter.RemoveObserver(this, "NTF_CONTINUE_BTN");
	}

	#region IMPLEMENT
	public void NTF_GO_MENU_BTN()
    {
		clGameRefs.pMenuManager.pScript.RequestClearMenu();
        clGameRefs.pGameManager.mEventBtMenu();
	}
	
	public void NTF_RETRY_BTN()
    {
		clGameRefs.pMenuManager.pScript.RequestClearMenu();
        clGameRefs.pGameManager.mEventBtRetry();
	}
	
	public void NTF_CONTINUE_BTN()
    {
		clGameRefs.pMenuManager.pScript.RequestClearMenu();
        clGameRefs.pGameManager.mEventBtContinue();
	}
	#endregion
}
