/*
 * Tutorial submenu: on the go-game notification it freezes the tutorial animation, clears the
 * engine's tutorial mode and starts a game.
 */
using UnityEngine;

public class clSubTutorial : clSubMenu
{
	public clMenuPositionComponent				pMainPivot;
	public Animator 							tutorialAnimator;
	
	/// <summary>
	/// Guards NTF_GO_GAME_BTN so each instance starts the game at most once; Start resets it.
	/// </summary>
	private bool 								isDone;
	
	private void Start()
	{
		isDone = false;
	}
	
	public override void SpringInComponents()
	{
		pMainPivot.SpringToShowingPosition 		();
	}
	
	public override void SpringOutComponents()
	{
		// Snaps out instantly, while SpringInComponents springs in.
		pMainPivot.SnapToHiddenPosition();
	}
	
	public override void RegisterObservers()
	{
		base.RegisterObservers();
		clNotificationCenter.AddObserver(this, "NTF_GO_GAME_BTN");
	}
	
	public override void UnRegisterObservers()
	{
		base.UnRegisterObservers();
		clNotificationCenter.RemoveObserver(this, "NTF_GO_GAME_BTN");
	}
	
	public void NTF_GO_GAME_BTN()
	{
		if(isDone)
			return;
		isDone = true;
		// A speed of 0 holds the Animator on its current frame.
		tutorialAnimator.speed 				= 0;
		clEngine.tutorialModeActive			= false;
		clGameRefs.pGameManager.mEventBtPlayAgain();
	}
}
