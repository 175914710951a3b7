/*
 * Base component for popups. The virtual setters are empty here and do nothing unless a popup type
 * overrides them. SetZorder places the popup at depth zOrder. AttachShadow puts a fade shadow from
 * the manager's prefab half a unit behind it. Cleanup runs WillCleanup and then has that shadow
 * fade out, which destroys it. With autoDismiss set, Update counts time, paused or not, and asks
 * the manager to dismiss popupID once autoDismissTime is reached.
 */
using UnityEngine;

/// <summary>
/// Base of every popup. clPopupManager fills the fields and calls the setters; each popup type
/// overrides the setters for the texts and buttons it has.
/// </summary>
public class clPopup : MonoBehaviour
{
	public int popupID;
	public int popupType;
	public clPopupManager managerRef;
	public string resultNotificationName;
	public bool autoDismiss;
	public float autoDismissTime;
	public float autoDismissElapsedTime;
	public float zOrder;
	public clMenuPositionComponent pivot;
	
	// Behind the popup, in front of everything older.
	private const float cSHADOW_Z_OFFSET = 0.5f;
	private clFadeShadow pShadow;
	
	public void SetZorder(float aZOrder)
	{
		zOrder = aZOrder;
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, aZOrder);
	}
	
	/// <summary>
	/// AttachShadow reads zOrder, so SetZorder must come first. The shadow is parented to the
	/// manager, not to the popup, so it does not move with the popup's pivot.
	/// </summary>
	public void AttachShadow()
	{
		pShadow = Instantiate(managerRef.pShadowPrefab);
		pShadow.transform.parent = managerRef.transform;
		pShadow.transform.localPosition = new Vector3(0, 0, zOrder + cSHADOW_Z_OFFSET);
	}
	
	public void Cleanup()
	{
		WillCleanup();
		if (pShadow != null)
			pShadow.RequestfadeOut();
	}
	
	public virtual void WillCleanup() { }
	
	public virtual void SetCaption(string captionString) { }
	public virtual void SetMessage(string textString) { }
	public virtual void SetButtonAText(string textString) { }
	public virtual void SetButtonBText(string textString) { }
	public virtual void SetButtonCText(string textString) { }
	public virtual void SetButtonDText(string textString) { }
	public virtual void SetButtonANotification(string notificationName) { }
	public virtual void SetButtonBNotification(string notificationName) { }
	public virtual void SetButtonCNotification(string notificationName) { }
	public virtual void SetButtonDNotification(string notificationName) { }
	public virtual void SetButtonSelfCancelNotification(string notificationName) { }
	
	void Update()
	{
		if (!autoDismiss)
			return;
		
		autoDismissElapsedTime += Time.timeScale == 0 ? 0.016f : Time.deltaTime;
		if (autoDismissElapsedTime >= autoDismissTime)
		{
			// Cleared first so the dismiss request is sent only once.
			autoDismiss = false;
			managerRef.RequestDismissPopUp(popupID);
		}
	}
}
