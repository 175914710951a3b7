/*
 * A two-button popup with a caption, a message and two labelled buttons, each routed to the
 * manager with this popup's ID.
 */
using UnityEngine;

public class clPopupYesNo : clPopup {

    public TextMesh caption;
    public TextMesh message;
    public clMenuTouchComponent buttonA;
    public TextMesh buttonAText;
    public clMenuTouchComponent buttonB;
    public TextMesh buttonBText;
    // Use this for initialization
    void Start () {
        // This only logs. The setters run before Start, so a null field throws in them first.
        if(pivot == null || caption == null || message == null || buttonA == null || buttonAText == null || buttonB == null || buttonBText == null) {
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
    /// popupID must already be set, as the manager does before making this call.
    /// </summary>
    public override void SetButtonANotification(string notificationName) {
        buttonA.touchUpNotification = notificationName;
        buttonA.touchNotificationHash = popupID.ToString();
    }
    
    public override void SetButtonBText(string textString) {
        buttonBText.text = textString;
    }
    
    /// <summary>
    /// Both buttons carry the same ID. The manager tells them apart by notification name, A or B,
    /// and posts result 0 or 1.
    /// </summary>
    public override void SetButtonBNotification(string notificationName) {
        buttonB.touchUpNotification = notificationName;
        buttonB.touchNotificationHash = popupID.ToString();
    }

}
