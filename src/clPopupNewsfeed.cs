/*
 * Shows a news image read from a file in the app's save folder and wires two buttons so that their
 * touches report this popup's ID to the manager. Start runs only after the manager has already
 * called the setters. The text setters do nothing because this prefab has no text fields.
 */
using UnityEngine;
using System.IO;

public class clPopupNewsfeed : clPopup {
    public SpriteRenderer newsFeedImage;
    public clMenuTouchComponent buttonA;
    public clMenuTouchComponent buttonB;
    /// <summary>
    /// This is only the starting width and height, because LoadImage resizes the texture to match
    /// the decoded file.
    /// </summary>
    private const int cPHOTO_SIZE = 512;
    // Use this for initialization
    void Start () {
        mApplyProfilePicture(ref newsFeedImage);
    }
    
    // Overriden setter and getter methods...
    public override void SetCaption(string captionString) {
        // No caption on this pop up...
    }
    
	public override void SetMessage(string textString) {
        // No message on this pop up...
	}
    
	public override void SetButtonAText(string textString) {
        // No Button A text on this pop up...
	}
    
	/// <summary>
	/// The manager sets popupID before calling this, and its button handlers convert the hash back
	/// to an int to find the popup. A popup ID of 7 becomes "7", then 7 again.
	/// </summary>
	public override void SetButtonANotification(string notificationName) {
        buttonA.touchUpNotification = notificationName;
        buttonA.touchNotificationHash = popupID.ToString();
	}
    
    public override void SetButtonBText(string textString) {
        // No Button B text on this pop up...
    }
    
    public override void SetButtonBNotification(string notificationName) {
        buttonB.touchUpNotification = notificationName;
        buttonB.touchNotificationHash = popupID.ToString();
    }

    public static void mApplyProfilePicture(ref Texture2D aTexture2D) {
        string lTexture_Path = clAuxFunctions.mGetApplicationSavePath()+"newsfeed.jpg";
        if(File.Exists(lTexture_Path)) {
            byte[] lSavedDataByte = File.ReadAllBytes(lTexture_Path);
            aTexture2D.LoadImage(lSavedDataByte);
        }
    }

    /// <summary>
    /// If the file is missing, the renderer keeps its prefab sprite.
    /// </summary>
    public static void mApplyProfilePicture(ref SpriteRenderer aSpriteRenderer) {
        string lTexture_Path = clAuxFunctions.mGetApplicationSavePath()+"newsfeed.jpg";
        if(File.Exists(lTexture_Path)) {
            byte[] lSavedDataByte = File.ReadAllBytes(lTexture_Path);
            Texture2D lNewTexture_2D = new Texture2D(cPHOTO_SIZE, cPHOTO_SIZE, TextureFormat.RGB565, false);
            lNewTexture_2D.LoadImage(lSavedDataByte);
            clAuxFunctions.mSetTextureOnSpriteRenderer(lNewTexture_2D, aSpriteRenderer);
        }
    }

    public void NTF_BTN_GET_NOW () {
        Application.OpenURL(clGameRefs.pNewsManager.pStoreURL);
    }
}
