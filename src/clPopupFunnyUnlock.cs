using UnityEngine;

/// <summary>
/// The unlock popup: an OK popup that shows the character just unlocked.
/// </summary>
public class clPopupFunnyUnlock : clPopupOk
{
	// Set by the caller before the popup is requested.
	public static int BallToBeUnlockedIndex;
	
	public Transform pPlayerPivot;
	
	void Start()
	{
		string lPath = clSubShop.cPREFAB_PLAYERS_PATH + "Player_" + ((BallToBeUnlockedIndex < 10) ? "0" : string.Empty) + BallToBeUnlockedIndex;
		GameObject lPlayer = Instantiate(Resources.Load(lPath)) as GameObject;
		lPlayer.transform.position = pPlayerPivot.position;
		lPlayer.transform.parent = pPlayerPivot;
		lPlayer.GetComponent<clPlayerShop>().mAnimCrossArms();
	}
}
