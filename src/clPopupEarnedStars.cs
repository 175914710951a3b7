using UnityEngine;

/// <summary>
/// The earned-stars popup: an OK popup that shows the amount earned.
/// </summary>
public class clPopupEarnedStars : clPopupOk
{
	// Set by the caller before the popup is requested.
	public static int rewardAmount;
	
	public TextMesh txtAmount;
	
	void Start()
	{
		txtAmount.text = clAuxFunctions.mFormatValue(rewardAmount);
	}
}
