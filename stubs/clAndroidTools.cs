// Stand-in for the device's tools: the network state (set by the host's online/offline), the
// Facebook page and the share sheet. No device is here, so the page's address and each share are
// printed instead.
using UnityEngine;

public class clAndroidTools
{
	public const string cFACEBOOK_PAGE_URL = "https://www.facebook.com/calvora.example";
	
	public static bool pConnected = true;
	
	public static bool mIsConnected()
	{
		return pConnected;
	}
	
	public static void mCallFacebook()
	{
		Application.OpenURL(cFACEBOOK_PAGE_URL);
	}
	
	public static void ShareScreenshot(Texture2D aImage, string aMessage, string aSubject)
	{
		string lImage = aImage == null ? "no image" : aImage.width + "x" + aImage.height + " image";
		Debug.Log("Share sheet: \"" + aMessage + "\" with " + lImage + (string.IsNullOrEmpty(aSubject) ? string.Empty : ", subject \"" + aSubject + "\""));
	}
}
