/*
 * A one-button popup that shows a caption, a message and a button label, and routes its single
 * button's touch back to the manager.
 */
using UnityEngine;

public class clPopupOk : clPopup {

    public TextMesh caption;
    public TextMesh message;
    public clMenuTouchComponent buttonA;
    public TextMesh buttonAText;
    // Use this for initialization
    void Start () {
        // Validate Components
        if(pivot == null || caption == null || message == null || buttonA == null || buttonAText == null) {
            Debug.Log("ERROR: Null components found on popup: " + this.gameObject.name);
        }
    }
    
    // Overriden setter and getter methods...
    public override void SetCaption(string captionString) {
        caption.text = captionString;
    }
    
    public override void SetMessage(string textString) {
        message.text = textString;
    }
    
    public override void SetButtonAText(string textString) {
        buttonAText.text = textString;
    }
    
    /// <summary>
    /// Uses popupID as the hash, and the manager sets popupID before making this call.
    /// </summary>
    public override void SetButtonANotification(string notificationName) {
        buttonA.touchUpNotification = notificationName;
        buttonA.touchNotificationHash = popupID.ToString();
    }
}
