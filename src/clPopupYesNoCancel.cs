/*
 * A three-button popup that sets a caption, a message and three button labels, and points each
 * button at a manager notification tagged with this popup's ID.
 */
using UnityEngine;

public class clPopupYesNoCancel : clPopup {
    public TextMesh caption;
    public TextMesh message;
    public clMenuTouchComponent buttonA;
    public TextMesh buttonAText;
    public clMenuTouchComponent buttonB;
    public TextMesh buttonBText;
    public clMenuTouchComponent buttonC;
    public TextMesh buttonCText;
    // Use this for initialization
    void Start () {
        // Logs any unassigned field but does not stop. The manager's setter calls happen before
        // Start, so those fail first.
        if(pivot == null || caption == null || message == null || buttonA == null || buttonAText == null || buttonB == null || buttonBText == null || buttonC == null || buttonCText == null) {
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
    /// The manager sets popupID before it wires the buttons, so the hash holds the right ID.
    /// </summary>
    public override void SetButtonANotification(string notificationName) {
        buttonA.touchUpNotification = notificationName;
        buttonA.touchNotificationHash = popupID.ToString();
    }
    
    public override void SetButtonBText(string textString) {
        buttonBText.text = textString;
    }
    
    public override void SetButtonBNotification(string notificationName) {
        buttonB.touchUpNotification = notificationName;
        buttonB.touchNotificationHash = popupID.ToString();
    }

    public override void SetButtonCText(string textString) {
        buttonCText.text = textString;
    }

    /// <summary>
    /// Carries the same ID as A and B. The manager picks result 2 from the C notification name and
    /// then removes the popup.
    /// </summary>
    public override void SetButtonCNotification(string notificationName) {
        buttonC.touchUpNotification = notificationName;
        buttonC.touchNotificationHash = popupID.ToString();
    }
}
