/*
 * Shows one sub-menu at a time. RequestMenuIndex first sends the current menu out. It then loads
 * from Resources the prefab named "Menus/" plus the entry at that index, parents it here,
 * registers its observers and springs it in. Menus sent out wait in pLeavingMenus, and Update
 * destroys each one once every clMenuPositionComponent under it is idle. IsMenuIdle is true only
 * when nothing, leaving or current, is still moving.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps one sub-menu at a time, instantiated from the prefab named for its index. A menu that
/// leaves springs out and is destroyed once its pivots are idle.
/// </summary>
public class clMenuManager : MonoBehaviour
{
	public enum MenuIndexes
	{
		MI_MAIN = 0,
		MI_GAME_OVER = 1,
		MI_PAUSE = 2,
		MI_TUTORIAL = 3,
		/// <summary>
		/// These values index pMenuDefinitions, so MI_SHOP needs at least six entries there. No
		/// value here uses index 4.
		/// </summary>
		MI_SHOP = 5
	}
	
	public const string cPREFAB_MENU_PATH = "Menus/";
	// Prefab names, indexed by MenuIndexes.
	public string[] pMenuDefinitions;
	public clFadeShadow SubMenuShadowPrefab;
	public clPopupManager pPopupManager;
	
	private static clMenuManager instance = null;
	private clSubMenu pCurrentMenu;
	private List<clSubMenu> pLeavingMenus = new List<clSubMenu>();
	
	void Awake()
	{
		instance = this;
		GameObject lManager = gameObject;
		clGameRefs.pMenuManager = new clGenericHolder<clMenuManager>();
		clGameRefs.pMenuManager.mAssign(ref lManager);
		pPopupManager.Initialize();
	}
	
	public static clMenuManager GetInstance()
	{
		return instance;
	}
	
	public void RequestMenuIndex(int aIndex)
	{
		RequestClearMenu();
		
		GameObject lMenu = Instantiate(Resources.Load(cPREFAB_MENU_PATH + pMenuDefinitions[aIndex])) as GameObject;
		lMenu.transform.parent = transform;
		pCurrentMenu = lMenu.GetComponent<clSubMenu>();
		pCurrentMenu.RegisterObservers();
		pCurrentMenu.SpringInComponents();
	}
	
	public void RequestClearMenu()
	{
		if (pCurrentMenu == null)
			return;
		
		pCurrentMenu.UnRegisterObservers();
		pCurrentMenu.SpringOutComponents();
		pLeavingMenus.Add(pCurrentMenu);
		pCurrentMenu = null;
	}
	
	public bool IsMenuIdle()
	{
		foreach (clSubMenu lMenu in pLeavingMenus)
			if (!mIsIdle(lMenu))
				return false;
		return pCurrentMenu == null || mIsIdle(pCurrentMenu);
	}
	
	public void RequestEnableMenuCamera()
	{
		clGameRefs.pMenuCamera.pScript.pCamera.enabled = true;
	}
	
	private bool mIsIdle(clSubMenu aMenu)
	{
		foreach (clMenuPositionComponent lPivot in aMenu.GetComponentsInChildren<clMenuPositionComponent>())
			if (!lPivot.IsIdle())
				return false;
		return true;
	}
	
	void Update()
	{
		// Walking backwards lets RemoveAt drop an entry without skipping the one after it.
		for (int i = pLeavingMenus.Count - 1; i >= 0; i--)
		{
			if (mIsIdle(pLeavingMenus[i]))
			{
				Destroy(pLeavingMenus[i].gameObject);
				pLeavingMenus.RemoveAt(i);
			}
		}
	}
}
