using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Owns every open popup: loads its prefab, places it in front of the popups already shown, and
/// turns a button press into one result notification to the caller before destroying the popup.
/// </summary>
public class clPopupManager : MonoBehaviour {
    // Popup types/configs properties, actions and methods =========
    // Prefab access path
	public const string cPREFAB_POPUP_PATH = @"Menus/Popups/";
    /// <summary>
    /// Negative values lie nearer the camera here, so each new popup takes a lower z than the
    /// existing ones to stay in front.
    /// </summary>
    private const float POPUP_DEFAULT_START_Z_ORDER = -5f;
    // All configs/prefabs names are provided externally:
    // This transform is populated with the clPopupManager prior to instantiation to provide correct indexing order...
    public string[] pPopupDefinitions;
    // Events
    public const string HASH_RESULT = "result";
    /// <summary>
    /// These strings must match the handler method names below, because the manager registers
    /// itself as observer under these exact names.
    /// </summary>
    private const string NTF_BTN_CANCEL = "NTF_POPUP_BTN_PRESSED_SELF_CANCEL";
    private const string NTF_BTN_A = "NTF_POPUP_BTN_PRESSED_A";
    private const string NTF_BTN_B = "NTF_POPUP_BTN_PRESSED_B";
    private const string NTF_BTN_C = "NTF_POPUP_BTN_PRESSED_C";
    private const string NTF_BTN_D = "NTF_POPUP_BTN_PRESSED_D";
    public clFadeShadow pShadowPrefab;

    //=============================================================
    // Currently available (index in order in this script is used to select popup in pPopupManager
    public const int POPUP_ID_OK_A = 0;
    /// <summary>
    /// Each ID is an index into pPopupDefinitions, so the inspector array has to list the prefab
    /// names in this same order.
    /// </summary>
    public const int POPUP_ID_YES_NO_A = 1;
    public const int POPUP_ID_YES_NO_CANCEL_A = 2;
    public const int POPUP_ID_NO_BUTTONS = 3;
    public const int POPUP_ID_OK_PITCH = 4;
    public const int POPUP_ID_NO_BUTTONS_SPINNER = 5;
    public const int POPUP_ID_UNLOCK_CHAR = 6;
    public const int POPUP_ID_EARNED_STARS = 7;
    public const int POPUP_ID_JUST_SPINNER = 8;
    public const int POPUP_ID_SOCIAL_SHARE = 9;
    public const int POPUP_ID_NEWSFEED = 10;
    public const int POPUP_ID_HINT = 11;
    public const int POPUP_ID_MISSION_REWARD = 12;
    public const int POPUP_ID_DEBUG_FEATURES = 13;
    // Results already hashed and add to the clNotification that is passed back
    // Popup result types
    public const int RESULT_BTN_SELF_CANCEL = 333;
    /// <summary>
    /// A to D map to button order; self cancel uses 333 so it cannot collide with a button index.
    /// </summary>
    public const int RESULT_BTN_A = 0;
    public const int RESULT_BTN_B = 1;
    public const int RESULT_BTN_C = 2;
    public const int RESULT_BTN_D = 3;
    //=============================================================

    private List<clPopup> popupList;
    /// <summary>
    /// Incremented before every request and never reset except by Initialize, so a failed request
    /// still uses up an ID and returned IDs start at 1.
    /// </summary>
    private int popupGUID_Generator;

    // Initialization methods:

    // Use this for initialization
    public void Initialize() {
        // Calling Initialize again resets the ID counter and drops the list without destroying
        // popups already shown, which are then no longer tracked.
        popupGUID_Generator = 0;
        popupList = new List<clPopup>();
        // Preload and validate all popped up types ==================================
        for(int i = 0; i < pPopupDefinitions.Length; i++) {
			   // Only logged; a null entry still fails later when that type is requested, because
			   // the path lookup then finds no prefab.
			   if(pPopupDefinitions[i] == null) {
                Debug.Log("ERROR: Null PopUp Definition found on clPopupManager at index: " + i);
            }
        }

        // Let this component himself listen for popup results...
        clNotificationCenter.AddObserver(this, NTF_BTN_CANCEL);
        // Button presses come back through the notification center rather than direct calls, so
        // these registrations must happen before any popup is requested.
        clNotificationCenter.AddObserver(this, NTF_BTN_A);
        clNotificationCenter.AddObserver(this, NTF_BTN_B);
        clNotificationCenter.AddObserver(this, NTF_BTN_C);
        clNotificationCenter.AddObserver(this, NTF_BTN_D);
    }

    /// <summary>
    /// Returns the lowest z among open popups, or -5 when none is below it. Example: popups at -6
    /// and -8 give -8, so the next one is placed at -9.
    /// </summary>
    float GetNewPopupZOrder() {
        float zOrder = POPUP_DEFAULT_START_Z_ORDER;
        // Find popup with lower z-order below default start for this family
        foreach(clPopup thePopup in popupList) {
            // Only the last match is kept, so this yields the minimum only while the list is in z
            // order, which holds because each new popup is appended with a lower z.
            if(thePopup.zOrder < POPUP_DEFAULT_START_Z_ORDER)
                zOrder = thePopup.zOrder;
        }
        return zOrder;
    }

    // Method to instantiate all instances..
    private bool InstantiatePopupPrefab(int typeID, ref clPopup popupScript) {
        // Instantiate prefab object directly from path...
        string fullPath = cPREFAB_POPUP_PATH + pPopupDefinitions[typeID];
        // An unknown name makes Resources.Load return null; the instance is then null and the
        // request fails with -1.
        Object popPrefab = Resources.Load(fullPath);
        GameObject popInstance = (popPrefab == null) ? null : Instantiate(popPrefab) as GameObject;
	    	
        // Validation of instance creation
		if(popInstance == null) {
        		Debug.Log("ERROR: Unable to instantiate requested popup of type index: " + typeID);
		} else {
            // Called before the component check, so the menu camera is enabled even when the
            // prefab turns out to have no clPopup.
            clMenuManager.GetInstance().RequestEnableMenuCamera();
	    	// We don't want this object to be destroyed on scene transition, so we are attaching it to this one
       		popInstance.transform.parent = this.gameObject.transform;
        
       		// We also want to control some popup parameters for animation, so attach/collect component script...
       		popupScript = popInstance.GetComponent<clPopup>();
       		// On this path the instantiated object stays in the scene but is never added to the
       		// list, so nothing will remove it.
       		if(popupScript == null) {
            	Debug.Log("ERROR: Unable to get popup component out of prefab instance: " + popInstance);
            } else {
                // We need to assign a Z-order to this popup instance so that touch screens aren't crossed as they appear over themselves
                // we should provide the last popup first position z-order - this is because we will be fading in the background 3 shadows
                // that have a correct z-order of existing popups but will have to overlap for the current one
                // that way, our default z order will be an offset behind the minimum z-order of all existing popups to make sure the new one
                // is always in the front (no touch crossing...)
                float zOrder = GetNewPopupZOrder() - 1f;
                // The result of GetNewPopupZOrder minus 1 places it one unit in front of the
                // frontmost open popup, so touches land on the newest one.
                popupScript.SetZorder(zOrder);
            	return true;
            }
        }    
        return false;
    }
	    
    // RemovePopUpInstance: helper to remove desired instance and call events/cleanup...
    private bool RemovePopupInstance(clPopup instance) {
        // Removal from the list comes first so that a second press or dismiss for the same popup
        // finds nothing and does not clean it up twice.
        bool wasRemoved = popupList.Remove(instance);
        if(wasRemoved) {
            instance.Cleanup();
            // Need to remove parentage before destroying... as the destroy will be called on the next frame...
            // This way, the first menu can be instantiated at the same frame the last prefab is destroyed
            instance.gameObject.transform.parent = null;
            // Destroy is deferred to the end of the frame; unparenting first means the manager's
            // children already exclude it during this frame.
            DestroyObject(instance.gameObject);
        } else {
            Debug.Log("WARNING: popup was not found in popup list! Instance not destroyed...");
        }
        return wasRemoved;
    }
    // Helper to get menu instance
    private bool RemovePopupByID(int targetID) {
        clPopup theInstance = GetPopupInstanceByID(targetID);
        if(theInstance != null) {
            return RemovePopupInstance(theInstance);
        }
        return false;
    }

    // Notification events

    public void NTF_POPUP_BTN_PRESSED_SELF_CANCEL(clNotification notification) {
        // The popup ID travels as the touch hash string set in SetButtonXNotification and is
        // parsed back to int here; a non-numeric value throws.
        int popupID = System.Convert.ToInt32(notification.pData[clMenuTouchComponent.HASHTABLE_STR]);
        clPopup thePopup = GetPopupInstanceByID(popupID);
        if(thePopup == null) {
            Debug.Log("WARNING: Notification for btn SELF CANCEL press on popup that was not found. id = " + popupID);
        } else {
            // Build notification and post
            Hashtable hashTable = new Hashtable();
            // The result notification is posted before the popup is removed, so observers can
            // still look the popup up by ID while handling it.
            hashTable.Add(HASH_RESULT, RESULT_BTN_SELF_CANCEL);
            // A null or empty name means the caller wants no result, but the popup is still
            // dismissed.
            if(string.IsNullOrEmpty(thePopup.resultNotificationName) == false) {
                clNotificationCenter.PostNotification(this, thePopup.resultNotificationName, hashTable); // popup.resultNotificationName
            }
            RemovePopupInstance(thePopup);
        }
    }

    public void NTF_POPUP_BTN_PRESSED_A(clNotification notification) {
        int popupID = System.Convert.ToInt32(notification.pData[clMenuTouchComponent.HASHTABLE_STR]);
        clPopup thePopup = GetPopupInstanceByID(popupID);
        if(thePopup == null) {
            Debug.Log("WARNING: Notification for btn A press on popup that was not found. id = " + popupID);
        } else {
            // Build notification and post
            Hashtable hashTable = new Hashtable();
            hashTable.Add(HASH_RESULT, RESULT_BTN_A);
            if(string.IsNullOrEmpty(thePopup.resultNotificationName) == false) {
                clNotificationCenter.PostNotification(this, thePopup.resultNotificationName, hashTable); // popup.resultNotificationName
            }
            RemovePopupInstance(thePopup);
        }
    }

    public void NTF_POPUP_BTN_PRESSED_B(clNotification notification) {
        int popupID = System.Convert.ToInt32(notification.pData[clMenuTouchComponent.HASHTABLE_STR]);
        clPopup thePopup = GetPopupInstanceByID(popupID);
        if(thePopup == null) {
            Debug.Log("WARNING: Notification for btn B press on popup that was not found. id = " + popupID);
        } else {
            // Build notification and post
            Hashtable hashTable = new Hashtable();
            hashTable.Add(HASH_RESULT, RESULT_BTN_B);
            if(string.IsNullOrEmpty(thePopup.resultNotificationName) == false) {
                clNotificationCenter.PostNotification(this, thePopup.resultNotificationName, hashTable); // popup.resultNotificationName
            }
            RemovePopupInstance(thePopup);
        }
    }

    public void NTF_POPUP_BTN_PRESSED_C(clNotification notification) {
        int popupID = System.Convert.ToInt32(notification.pData[clMenuTouchComponent.HASHTABLE_STR]);
        clPopup thePopup = GetPopupInstanceByID(popupID);
        if(thePopup == null) {
            Debug.Log("WARNING: Notification for btn C press on popup that was not found. id = " + popupID);
        } else {
            // Build notification and post
            Hashtable hashTable = new Hashtable();
            hashTable.Add(HASH_RESULT, RESULT_BTN_C);
            if(string.IsNullOrEmpty(thePopup.resultNotificationName) == false) {
                clNotificationCenter.PostNotification(this, thePopup.resultNotificationName, hashTable); // popup.resultNotificationName
            }
            RemovePopupInstance(thePopup);
        }
    }

    public void NTF_POPUP_BTN_PRESSED_D(clNotification notification) {
        int popupID = System.Convert.ToInt32(notification.pData[clMenuTouchComponent.HASHTABLE_STR]);
        clPopup thePopup = GetPopupInstanceByID(popupID);
        if(thePopup == null) {
            Debug.Log("WARNING: Notification for btn D press on popup that was not found. id = " + popupID);
        } else {
            // Build notification and post
            Hashtable hashTable = new Hashtable();
            hashTable.Add(HASH_RESULT, RESULT_BTN_D);
            if(string.IsNullOrEmpty(thePopup.resultNotificationName) == false) {
                clNotificationCenter.PostNotification(this, thePopup.resultNotificationName, hashTable); // popup.resultNotificationName
            }
            RemovePopupInstance(thePopup);
        }
    }

    // Possible Public API ->    
    public clPopup GetPopupInstanceByID(int id) {
        // Linear search; the list holds only the few popups open at once.
        foreach(clPopup popup in popupList) {
            if(popup.popupID == id)
                return popup;
        }
        return null;
    }

    // Popup control requesters (API for creation and screen control):

    public int RequestPopupOK(int typeID, string caption, string message, string btnText, string resultNotification, bool withShadow = true) {
        // The ID must be assigned before the button setters run, since they copy popupID into the
        // touch hash.
        popupGUID_Generator++; // New instance count
        
        clPopup popInstance = null; // Instantiate first the generic prefab and get onto the instance variable
        // Returns -1 on failure; callers must check for it before treating the result as an ID.
        if(!InstantiatePopupPrefab(typeID, ref popInstance))
            return -1;
        
        // Setup general instance parameters
        popInstance.managerRef = this;
        popInstance.popupType = typeID;
        // Must be set before SetButtonANotification, which reads popupID.
        popInstance.popupID = popupGUID_Generator;
        popInstance.resultNotificationName = resultNotification; // No notification if null
        popInstance.autoDismiss = false;
        popInstance.autoDismissTime = 0f;
        popInstance.autoDismissElapsedTime = 0f;

        // Setup popup especific parameters
        popInstance.SetCaption(caption);
        popInstance.SetMessage(message);
		popInstance.SetButtonAText(btnText);
        popInstance.SetButtonANotification(NTF_BTN_A);
        if(withShadow) 
            popInstance.AttachShadow();
		// Added only after full setup, so GetNewPopupZOrder for a popup created later sees this
		// one's z.
		popupList.Add(popInstance); // Add to the control list...

		return popupGUID_Generator;
        
    }

    public int RequestPopupYesNo(int typeID, string caption, string message, string btnAText, string btnBText, string resultNotification, bool withShadow = true) {
        popupGUID_Generator++; // New instance count
        
        clPopup popInstance = null; // Instantiate first the generic prefab and get onto the instance variable
        if(!InstantiatePopupPrefab(typeID, ref popInstance))
            return -1;
        
        // Setup general instance parameters
        popInstance.managerRef = this;
        popInstance.popupType = typeID;
        popInstance.popupID = popupGUID_Generator;
        popInstance.resultNotificationName = resultNotification; // No notification if null
        popInstance.autoDismiss = false;
        popInstance.autoDismissTime = 0f;
        popInstance.autoDismissElapsedTime = 0f;

        // Setup popup especific parameters
        popInstance.SetCaption(caption);
        popInstance.SetMessage(message);
        popInstance.SetButtonAText(btnAText);
        popInstance.SetButtonANotification(NTF_BTN_A);
        popInstance.SetButtonBText(btnBText);
        popInstance.SetButtonBNotification(NTF_BTN_B);
        if(withShadow) 
            popInstance.AttachShadow();
        popupList.Add(popInstance); // Add to the control list...

		return popupGUID_Generator;
        
	}

	/// <summary>
	/// Wires four buttons and self cancel but sets no texts, so the prefab has to carry its own
	/// labels; the shadow is always attached.
	/// </summary>
	public int RequestPopupCoinPacks(int typeID, string resultNotification) {
		popupGUID_Generator++; // New instance count
		
		clPopup popInstance = null; // Instantiate first the generic prefab and get onto the instance variable
		if(!InstantiatePopupPrefab(typeID, ref popInstance))
			return -1;
		
		// Setup general instance parameters
		popInstance.managerRef = this;
		popInstance.popupType = typeID;
		popInstance.popupID = popupGUID_Generator;
		popInstance.resultNotificationName = resultNotification; // No notification if null
		popInstance.autoDismiss = false;
		popInstance.autoDismissTime = 0f;
		popInstance.autoDismissElapsedTime = 0f;

		// Setup popup especific parameters
		popInstance.SetButtonANotification(NTF_BTN_A);
		popInstance.SetButtonBNotification(NTF_BTN_B);
		popInstance.SetButtonCNotification(NTF_BTN_C);
		popInstance.SetButtonDNotification(NTF_BTN_D);
		// Only this request wires self cancel, so RESULT_BTN_SELF_CANCEL comes only from popups
		// made here.
		popInstance.SetButtonSelfCancelNotification(NTF_BTN_CANCEL);

		popInstance.AttachShadow();
		popupList.Add(popInstance); // Add to the control list...

		return popupGUID_Generator;
	}

	public int RequestPopupYesNoCancel(int typeID, string caption, string message, string btnAText, string btnBText, string btnCText, string resultNotification) {
		popupGUID_Generator++; // New instance count
		
		clPopup popInstance = null; // Instantiate first the generic prefab and get onto the instance variable
		if(!InstantiatePopupPrefab(typeID, ref popInstance))
			return -1;
		
		// Setup general instance parameters
		popInstance.managerRef = this;
		popInstance.popupType = typeID;
		popInstance.popupID = popupGUID_Generator;
		popInstance.resultNotificationName = resultNotification; // No notification if null
		popInstance.autoDismiss = false;
		popInstance.autoDismissTime = 0f;
		popInstance.autoDismissElapsedTime = 0f;

		// Setup popup especific parameters
		popInstance.SetCaption(caption);
		popInstance.SetMessage(message);
		popInstance.SetButtonAText(btnAText);
		popInstance.SetButtonANotification(NTF_BTN_A);
		popInstance.SetButtonBText(btnBText);
		popInstance.SetButtonBNotification(NTF_BTN_B);
		popInstance.SetButtonCText(btnCText);
		popInstance.SetButtonCNotification(NTF_BTN_C);
		popInstance.AttachShadow();
		popupList.Add(popInstance); // Add to the control list...

		return popupGUID_Generator;
        
	}

	/// <summary>
	/// Auto dismiss settings are only stored here; the countdown itself runs in clPopup, and a zero
	/// time with autoDismiss true depends on how that handles zero.
	/// </summary>
	public int RequestPopupNoButtons(int typeID, string caption, string message, string resultNotification, bool autoDismiss = false, float autoDismissAfterElapsedTime = 0f) {
		popupGUID_Generator++; // New instance count
		
		clPopup popInstance = null; // Instantiate first the generic prefab and get onto the instance variable
		if(!InstantiatePopupPrefab(typeID, ref popInstance))
			return -1;
		
		// Setup general instance parameters
		popInstance.managerRef = this;
		popInstance.popupType = typeID;
		popInstance.popupID = popupGUID_Generator;
		popInstance.resultNotificationName = resultNotification; // No notification if null
		popInstance.autoDismiss = autoDismiss;
		popInstance.autoDismissTime = autoDismissAfterElapsedTime;
		popInstance.autoDismissElapsedTime = 0f;

		// Setup popup especific parameters
		popInstance.SetCaption(caption);
		popInstance.SetMessage(message);
		popInstance.AttachShadow();
		popupList.Add(popInstance); // Add to theme control list...

		return popupGUID_Generator;
        
	}

    // Methods for programatically removing from outside:
    public bool RequestDismissPopUp(int theID) {
        clPopup popToRemove = GetPopupInstanceByID(theID);
        if(popToRemove == null) {
            Debug.Log("WARNING: Attempt to dismiss inexistent popup with id: " + theID);
            return false;
        }
        return RemovePopupInstance(popToRemove);
    }

}
