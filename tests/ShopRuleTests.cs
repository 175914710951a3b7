/*
 * Opens the shop on a written profile and inspects its objects directly instead of reading a text
 * log. OpenShop starts the game from a new folder with the given stars, selected character and
 * owned list. It runs one frame, requests the shop menu index, lets 90 frames pass and returns the
 * clSubShop it finds. The other tests read the swipe row, the product blocks and the popups. Some
 * first set static flags such as clIAPManager.pTestPaid or clAndroidTools.pConnected, then call
 * the shop's button handlers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The shop's rules: the swipe row, the products' states, the store's answers, the selected character.</summary>
public class ShopRuleTests
{
	static clSubShop OpenShop(int stars, int selected = 0, params int[] owned)
	{
		Game.Start(Profile.Write(Profile.NewFolder(), stars, selected: selected, owned: owned));
		Engine.RunFrame();
		clGameRefs.pMenuManager.pScript.RequestMenuIndex((int)clMenuManager.MenuIndexes.MI_SHOP);
		Game.Do("frames 90");
		return Game.Find<clSubShop>();
	}

	/// <summary>
	/// The cast throws if block i is not a store product.
	/// </summary>
	static clSWBStoreProduct Block(clSubShop shop, int i) { return (clSWBStoreProduct)shop.swipeControl.blocks[i]; }

	[Fact]
	public void SwipeRowSettlesOnABlockAndStopsAtItsEnds()
	{
		clSwipeControl row = OpenShop(0).swipeControl;
		// Traced here: a -20 drag snaps back to 0, -200 moves one block, and -620 reaches block 4
		// with the pivot at x -16. A 2000 drag stops at the first block, and travelling to 99
		// stops at the last, 20.
		Assert.Equal(21, row.blocks.Count);
		Game.Do("drag -20;frames 60");
		Assert.Equal(0, row.GetActiveIndex());
		Game.Do("drag -200;frames 60");
		Assert.Equal(1, row.GetActiveIndex());
		Game.Do("drag -620;frames 90");
		Assert.Equal(4, row.GetActiveIndex());
		Assert.Equal(-16f, row.pivot.localPosition.x);
		Game.Do("drag 2000;frames 200");
		Assert.Equal(0, row.GetActiveIndex());
		row.TravelToBlockIndex(99);
		Game.Do("frames 600");
		Assert.Equal(20, row.GetActiveIndex());
	}

	[Fact]
	public void ProductsShowOwnedLockedFacebookAndSelectedStates()
	{
		// With 0 stars, selected 3 and owned {3}, block 3 is owned and selected, 2 is locked, 1 is
		// the Facebook one and 0 is owned by default.
		clSubShop shop = OpenShop(0, 3, 3);
		clSWBStoreProduct owned = Block(shop, 3), locked = Block(shop, 2), facebook = Block(shop, 1), first = Block(shop, 0);
		Assert.True(owned.blockItem.purchasedPivot.activeSelf && owned.blockItem.sharePivot.activeSelf && !owned.blockItem.notPurchasedPivot.activeSelf);
		Assert.True(!locked.blockItem.purchasedPivot.activeSelf && locked.blockItem.notPurchasedPivot.activeSelf && !locked.blockItem.sharePivot.activeSelf);
		Assert.True(facebook.blockItem.facebookUnlock.gameObject.activeSelf && !facebook.blockItem.notPurchasedPivot.activeSelf);
		Assert.True(first.blockItem.purchased && !first.blockItem.sharePivot.activeSelf);
		Assert.True(owned.blockItem.selected && owned.blockItem.cover.color == shop.colorSelectedCover);
		Assert.Equal(shop.colorDefaultCover, first.blockItem.cover.color);
		// Assert.Same requires the renderer to hold the very same material object, not an equal
		// copy.
		Assert.Same(owned.blockItem.playerShopScript.pMaterial.Color, owned.blockItem.playerShopScript.pRenderer.material);
		Assert.Same(locked.blockItem.playerShopScript.pMaterial.Greyscale, locked.blockItem.playerShopScript.pRenderer.material);
		Assert.Equal(3, shop.swipeControl.GetActiveIndex());
		// Every one of the 21 blocks must have a mesh.
		Assert.Equal(21, shop.swipeControl.blocks.Count(b => ((clSWBStoreProduct)b).blockItem.theMesh != null));
	}

	[Fact]
	public void PaidNoAdsIsSavedAndItsButtonGoes()
	{
		clSubShop shop = OpenShop(0);
		clIAPManager.pTestPaid = true;
		shop.NTF_BTN_NO_ADS();
		Assert.True(clGameRefs.pProfileManager.mGetNoAds());
		Assert.False(shop.NoAdsPivot.activeSelf);
		// Starting again from persistentDataPath reloads the profile, so the second check proves
		// the flag was saved.
		Game.Start(Application.persistentDataPath);
		Assert.True(clGameRefs.pProfileManager.mGetNoAds());
	}

	[Fact]
	public void RestorePurchasesShowsTheStoresAnswer()
	{
		clSubShop shop = OpenShop(0);
		string[] messages = new string[3];
		for (int i = 0; i < 3; i++)
		{
			// Each pass tries one case: i=0 is offline, i=1 is online but unpaid, and i=2 is
			// online and paid. The expected messages follow in that order.
			clAndroidTools.pConnected = i != 0;
			clIAPManager.pTestPaid = i == 2;
			shop.NTF_BTN_RESTORE_IAP();
			Engine.RunFrame();
			// The last popup found is taken as the one just opened.
			clPopupOk popup = Object.FindObjectsOfType<clPopupOk>().Last();
			messages[i] = popup.message.text;
			// Clicking button A closes the popup before the next case.
			popup.buttonA.gameObject.SendMessage("OnMouseUpAsButton");
			Engine.RunFrame();
		}
		Assert.Equal(new[] { clLocStrings.cLST_POPUP_MSG_PLEASE_TRY_AGAIN_LATER[0], clLocStrings.cLST_POPUP_MSG_TRANSACTION_FAILED[0], clLocStrings.cLST_POPUP_MSG_TRANSACTIONS_HAVE_BEEN_RESTORED[0] }, messages);
	}

	[Fact]
	public void TheSelectedCharacterIsTheMainMenusAndTheNextRunsCharacter()
	{
		// The saved selection 7 must show both as the menu model Player_07 and as the run's
		// PlayerChar07.
		Game.Start(Profile.Write(Profile.NewFolder(), 0, selected: 7, owned: 7));
		Game.Do("frames 60");
		Assert.Equal("Player_07(Clone)", Game.Find<clSubMain>().menuPlayerPivot.transform.GetChild(0).name);
		Game.Do("touch PlayButton;frames 2");
		Assert.Equal("PlayerChar07(Clone)", clGameRefs.pEngine.pScript.jumper.playerAnimator.name);
	}
}
