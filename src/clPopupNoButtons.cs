/*
 * Fills in a caption and a message on a popup that has no buttons.
 */
using UnityEngine;

public class clPopupNoButtons : clPopup {

    public TextMesh caption;
    public TextMesh message;
    // Use this for initialization
    void Start () {
        // This only logs. The manager calls the setters before Start runs, so a missing field
        // fails there first.
        if(pivot == null || caption == null || message == null) {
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
}
