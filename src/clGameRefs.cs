using UnityEngine;

/// <summary>
/// Shared references to the scene's managers. Each manager puts itself here in its Awake, so they
/// point at the current scene's objects after every scene load.
/// </summary>
public class clGameRefs
{
	public static clGenericHolder<clEngine>			pEngine;
	public static clGenericHolder<clHUD>			pHUD;
	public static clGenericHolder<clMenuManager>	pMenuManager;
	public static clGenericHolder<clMainCamera>		pMainCamera;
	public static clGenericHolder<clMenuCamera>		pMenuCamera;
	
	public static clGameManager		pGameManager;
	public static clProfileManager	pProfileManager;
	public static clSoundManager	pSoundManager;
	public static clAdManager		pAdManager;
	public static clIAPManager		pIAPManager;
	public static clNewsManager		pNewsManager;
}
