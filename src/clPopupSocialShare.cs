/*
 * Shows share options and handles their touches itself. Start subscribes this popup to five share
 * notifications, each handled by a method of the same name, and WillCleanup unsubscribes them.
 * Only button A is wired back to the manager.
 */
using UnityEngine;

public class clPopupSocialShare : clPopup {
  
    public clMenuTouchComponent buttonA;
    public Texture2D shareImage;
    // Use this for initialization
    void Start () {
        // Only the pivot is checked because this prefab has no text fields.
        if(pivot == null) {
            Debug.Log("ERROR: Null components found on popup: " + this.gameObject.name);
        }

        //Add notification for freegames button
        clNotificationCenter.AddObserver(this,"NTF_POP_SHARE_FREE_GAMES");
        clNotificationCenter.AddObserver(this,"NTF_POP_SHARE_GOOGLE_PLUS");
        clNotificationCenter.AddObserver(this,"NTF_POP_SHARE_FACEBOOK");
        clNotificationCenter.AddObserver(this,"NTF_POP_SHARE_TWITTER");
        clNotificationCenter.AddObserver(this,"NTF_POP_SHARE_FRIENDS");
    }

    /// <summary>
    /// Mirrors the five registrations in Start, so any name added there needs a matching removal
    /// here.
    /// </summary>
    public override void WillCleanup() {
        clNotificationCenter.RemoveObserver(this,"NTF_POP_SHARE_FREE_GAMES");
        clNotificationCenter.RemoveObserver(this,"NTF_POP_SHARE_GOOGLE_PLUS");
        clNotificationCenter.RemoveObserver(this,"NTF_POP_SHARE_FACEBOOK");
        clNotificationCenter.RemoveObserver(this,"NTF_POP_SHARE_TWITTER");
        clNotificationCenter.RemoveObserver(this,"NTF_POP_SHARE_FRIENDS");
    }
    
    // Overriden setter and getter methods...

    public override void SetCaption(string captionString) {
        // No caption on this pop up...
    }
    
    public override void SetMessage(string textString) {
        // No message on this pop up...
    }
    
    public override void SetButtonAText(string textString) {
        // No Button A text... 
    }
    
    /// <summary>
    /// The hash is popupID as text, which the manager's handlers read back to find this popup.
    /// </summary>
    public override void SetButtonANotification(string notificationName) {
        buttonA.touchUpNotification = notificationName;
        buttonA.touchNotificationHash = popupID.ToString();
    }

    /// <summary>
    /// Each share handler opens a link or calls a platform helper and leaves the popup open.
    /// Closing goes through button A and the manager.
    /// </summary>
    public void NTF_POP_SHARE_FREE_GAMES() {
        Debug.Log("FREE GAMES");
        Application.OpenURL("http://www.calvora.example");
    }

    public void NTF_POP_SHARE_GOOGLE_PLUS() {
        Debug.Log("G+") ;
        Application.OpenURL("https://plus.google.com/000000000000000000000/posts");
    }

    public void NTF_POP_SHARE_FACEBOOK() {
        Debug.Log("FACEBOOK");
        clAndroidTools.mCallFacebook();
    }
    
    public void NTF_POP_SHARE_TWITTER() {
        Debug.Log("TWITTER");
        Application.OpenURL("https://twitter.com/Calvora");
    }
    
    public void NTF_POP_SHARE_FRIENDS() {
        Debug.Log("SHARE");
        // Joins the localized prefix, the current score and the localized suffix, all picked by
        // the same language index. A score of 120 sits between the two phrases.
        string shareMessage = clLocStrings.cLST_SHARE_CAN_YOU_BEAT_MY_SCORE[clGameData.pLocalization.pLanguageIdx] + clGameRefs.pProfileManager.mGetScore() + clLocStrings.cLST_SHARE_ON_GAME_NAME[clGameData.pLocalization.pLanguageIdx];
        clAndroidTools.ShareScreenshot(shareImage, shareMessage, "Check out The Floor is Lava!");
                
    }
    
}
