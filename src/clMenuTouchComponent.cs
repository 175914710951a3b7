using UnityEngine;
using System.Collections;

/// <summary>
/// A button: when a finger is lifted on it with its input on, it posts touchUpNotification with
/// its two hash strings.
/// </summary>
public class clMenuTouchComponent : MonoBehaviour
{
	public const string HASHTABLE_STR = "hash";
	public const string HASHTABLE_STR2 = "hash2";
	
	public string touchUpNotification;
	public string touchNotificationHash;
	public string touchNotificationHash2;
	public bool pInputEnabled = true;
	
	public void SetInputEnabled(bool aEnabled)
	{
		pInputEnabled = aEnabled;
	}
	
	// Sent by the engine when a finger is lifted on this object.
	void OnMouseUpAsButton()
	{
		if (!pInputEnabled)
			return;
		
		Hashtable lData = new Hashtable();
		lData.Add(HASHTABLE_STR, touchNotificationHash);
		lData.Add(HASHTABLE_STR2, touchNotificationHash2);
		clNotificationCenter.PostNotification(this, touchUpNotification, lData);
	}
}
