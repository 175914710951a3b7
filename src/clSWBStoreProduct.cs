using UnityEngine;

/// <summary>
/// One shop slot showing a purchasable character, with its locked, purchased, selected and share
/// states.
/// </summary>
public class clSWBStoreProduct : clSwipeControlBlock {
    public bool isSingle;
    public bool isLastProduct;
    
    // Required objects on prefab
    [System.Serializable]
    public class clBlockItem {
		public int swipeBlockIndex; // index within this swipe item pool...
        public int productID;
        public bool purchased;
        public bool selected;
        public TextMesh txtCost;
        public SpriteRenderer cover;
        public SpriteRenderer ballTexture;
		public GameObject playerPivot;
		public GameObject theMesh;
		public GameObject notPurchasedPivot;
		public GameObject purchasedPivot;	
		public clMenuTouchComponent touchComponent;
		public SpriteRenderer facebookUnlock;
		public GameObject sharePivot;
		public clMenuScaler shareScaler;
		public clPlayerShop playerShopScript;
	}
    public clBlockItem blockItem;
    public clMenuColorFader fbUnlockFader;
    public clSwipeControl parentSwipeControl;
	public bool isInitialized;
	public float poolAnimationElapsedTime;

    // Store product prefab Setters/Initialization methods:
    public void SetParameters(int aSwipeblockIndex, int aProductID_0, bool aIsLastProduct) {
        SetBlockParameters(aSwipeblockIndex, aProductID_0);
		isLastProduct = aIsLastProduct;
    }
    
	private void SetBlockParameters(int aSwipeblockIndex, int aProductID) {
        blockItem.swipeBlockIndex = aSwipeblockIndex;
        blockItem.productID = aProductID;
        blockItem.purchased = clGameRefs.pProfileManager.mGetShopPurchaseState(aProductID);
        blockItem.selected = false;
        // Setup touch component to relay information to main shop screen
        blockItem.touchComponent.touchNotificationHash = aProductID.ToString();
        blockItem.touchComponent.touchNotificationHash2 = aSwipeblockIndex.ToString();
        // Only product 1 has the unlock icon; every other product hides it here.
        if(aProductID != 1) blockItem.facebookUnlock.gameObject.SetActive(false);//Set FALSE if not ID1
        if(blockItem.purchased) {
            SetPurchased(true, false, false);
        } else {
            SetPurchased(false, false, false);
            // On Product ID #1, activate facebook icon...
            if(aProductID == 1) {
                blockItem.facebookUnlock.gameObject.SetActive(true);
                // For unpurchased product 1 the icon replaces the not-purchased view that
                // SetPurchased just turned on, so this must run after that call.
                blockItem.notPurchasedPivot.SetActive(false);
            }
        }
        // Allow touch events for this player...
        blockItem.touchComponent.SetInputEnabled(true);
    }

    public void OnEnable() {

    }

	void OnApplicationPause(bool pauseStatus) {
	}


	private void LoadBallTextureIntoProduct(bool disabled) {
    	int productID = blockItem.productID; 
    	// The character is loaded only once per slot; later state changes reuse the mesh.
    	if(blockItem.theMesh == null) {
			// Load Texture 2Ds - create materials for player...
			int aPlayerIDX = blockItem.productID; 
			// IDs below 10 get a leading zero. Example: 7 gives Player_07 and 12 gives Player_12.
			string lPlayerPath = "Game/Shop/Player_" + (aPlayerIDX < 10 ? "0" : string.Empty) + aPlayerIDX.ToString();
			Object lPlayerPrefab = Resources.Load(lPlayerPath);
			if(lPlayerPrefab == null) {
				Debug.Log("ERROR: Unable to Player with index: " + aPlayerIDX + ". Loading default player");
				// Falls back to Player_00 when the ID has no prefab, so the slot still shows a
				// character.
				lPlayerPath = "Game/Shop/Player_00";
				lPlayerPrefab = Resources.Load(lPlayerPath);
			}
			// Instantiate Prefab player game object
			GameObject instance = Instantiate(lPlayerPrefab) as GameObject;
			
			// Change position and parentage of this instance to match placeholder object appropriately
			instance.transform.position = blockItem.playerPivot.gameObject.transform.position;
			instance.transform.parent = blockItem.playerPivot.gameObject.transform;
			// Rotating 180 degrees around Y axis so the player is seen from the front
			blockItem.playerPivot.gameObject.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
			blockItem.theMesh = instance;

			// Changing layer so the menu camera renders it
			int aLayerID = LayerMask.NameToLayer("MenuCamera");
        	// Only the root object's layer changes; child renderers keep their prefab layer.
        	instance.layer = aLayerID;
			
			// Get playerShop script on instance of prefab
			blockItem.playerShopScript = instance.GetComponent<clPlayerShop>();
			if(blockItem.playerShopScript != null) {
				// A new character starts locked when not purchased; SetPurchased(true) unlocks it
				// afterwards.
				if(blockItem.purchased == false) { // Lock instance at this point!
					blockItem.playerShopScript.mSetLocked();
				}
			} else {
				Debug.Log("ERROR: No clPlayerShop script attached to player with index: " + aPlayerIDX);
			}

			// Set only after loading, so Update never animates an empty slot.
			isInitialized = true;
		}
    	clSubShop shopInstance = clSubShop.GetInstance();
    }

    // Methods for working the swipe items (selected, locked, facebook, etc)

    // - Methods to handle states properly
    public void SetSelected(bool state) {
        blockItem.selected = state;
        if(state) {
            blockItem.cover.color = clSubShop.GetInstance().colorSelectedCover;
			// Depends on playerShopScript, which is null when the prefab lacks clPlayerShop.
			blockItem.playerShopScript.mAnimCrossArms();
        } else {
            blockItem.cover.color = clSubShop.GetInstance().colorDefaultCover;
			blockItem.playerShopScript.mAnimIdle();
        }
    }

	public void Update() {
		if(isInitialized) {
			poolAnimationElapsedTime -= Time.deltaTime;
			// Restarts idle every 0.5 seconds on unselected slots; selected ones keep the
			// cross-arms animation.
			if(poolAnimationElapsedTime < 0f) {
				poolAnimationElapsedTime = 0.5f;
				if(blockItem.selected == false)
					blockItem.playerShopScript.mAnimIdle();
			}
		}
	}

	// Business logic
    public void SetPurchased(bool state, bool bypassLoadTexture, bool restoreOriginalTexture) {
		if(state) {
			blockItem.purchasedPivot.SetActive(true);
			blockItem.notPurchasedPivot.SetActive(false);
    	    blockItem.purchased = true;
			blockItem.facebookUnlock.gameObject.SetActive(false);
			// Product 0 never shows the share control, even when purchased.
			blockItem.sharePivot.SetActive(blockItem.productID == 0 ? false : true);
			// Loading happens before mSetUnlocked so the character exists when unlocked; the
			// bypass and restore flags are not used here.
			LoadBallTextureIntoProduct(false);
			blockItem.playerShopScript.mSetUnlocked();
		} else {
			blockItem.purchasedPivot.SetActive(false);
			blockItem.notPurchasedPivot.SetActive(true);
			blockItem.purchased = false;
			blockItem.sharePivot.SetActive(false);
			LoadBallTextureIntoProduct(true);
		}
    }

    public void SimulateShareTouch() {
		clGameRefs.pSoundManager.mPlaySound(cSoundNames.BUTTON_TAP, false);
		blockItem.shareScaler.ScaleIn(false);
	}
}
