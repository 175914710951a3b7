/*
 * Setup methods switch on one of two layouts: the score and best, or a character prefab loaded
 * from the shop's player path. RequestGrabScreen only arms a flag. In the next OnPostRender, the
 * pixels from (0,0) to (512,512) of the current render target go into shareImage and canShareImage
 * is set. The layouts are then hidden unless asked to stay, and the caller's notification is
 * posted.
 */
using UnityEngine;

/// <summary>
/// Lays out an image to share (the score, or a character) in front of its own camera, and grabs
/// it into shareImage after that camera's next frame; then it posts the caller's notification.
/// </summary>
public class clShareBuffer : MonoBehaviour
{
	public static clShareBuffer instance;
	
	public const int cSHARE_IMAGE_SIZE = 512;
	
	public GameObject pScorePivot;
	public TextMesh txtScore;
	public TextMesh txtBest;
	public Transform pCharacterPivot;
	
	public Texture2D shareImage;
	public bool canShareImage = false;
	
	private bool pGrab = false;
	private bool pKeepLayout;
	private string pNotification;
	
	void Awake()
	{
		instance = this;
		shareImage = new Texture2D(cSHARE_IMAGE_SIZE, cSHARE_IMAGE_SIZE, TextureFormat.RGB24, false);
		mHideLayouts();
	}
	
	private void mHideLayouts()
	{
		pScorePivot.SetActive(false);
		pCharacterPivot.gameObject.SetActive(false);
	}
	
	public void SetupPivot_ScoreShare(int aScore, int aBest)
	{
		mHideLayouts();
		pScorePivot.SetActive(true);
		txtScore.text = clAuxFunctions.mFormatValue(aScore);
		txtBest.text = clAuxFunctions.mFormatValue(aBest);
	}
	
	public void SetupPivot_CharacterShare(int aIndex)
	{
		mHideLayouts();
		pCharacterPivot.gameObject.SetActive(true);
		foreach (Transform lOld in pCharacterPivot)
			Destroy(lOld.gameObject);
		
		// Indexes below 10 get a leading zero: 7 gives Player_07 and 12 gives Player_12.
		string lPath = clSubShop.cPREFAB_PLAYERS_PATH + "Player_" + ((aIndex < 10) ? "0" : string.Empty) + aIndex;
		GameObject lPlayer = Instantiate(Resources.Load(lPath)) as GameObject;
		lPlayer.transform.position = pCharacterPivot.position;
		lPlayer.transform.parent = pCharacterPivot;
	}
	
	public void RequestGrabScreen(bool aKeepLayout, string aNotification)
	{
		// canShareImage stays false until the next grab finishes, so a reader checking it does not
		// take the previous image.
		canShareImage = false;
		pKeepLayout = aKeepLayout;
		pNotification = aNotification;
		pGrab = true;
	}
	
	void OnPostRender()
	{
		if (!pGrab)
			return;
		
		pGrab = false;
		shareImage.ReadPixels(new Rect(0, 0, cSHARE_IMAGE_SIZE, cSHARE_IMAGE_SIZE), 0, 0, false);
		shareImage.Apply();
		canShareImage = true;
		if (!pKeepLayout)
			mHideLayouts();
		clNotificationCenter.PostNotification(this, pNotification);
	}
}
