using UnityEngine;

/// <summary>
/// The in-run display: the score and the pause button, under pPivot.
/// </summary>
public class clHUD : MonoBehaviour
{
	public GameObject pPivot;
	public TextMesh txtScore;
	
	void Awake()
	{
		GameObject lHUD = gameObject;
		clGameRefs.pHUD = new clGenericHolder<clHUD>();
		clGameRefs.pHUD.mAssign(ref lHUD);
	}
	
	public void mEnabled(bool aEnabled)
	{
		pPivot.SetActive(aEnabled);
	}
	
	public void mUpdateValues()
	{
		txtScore.text = clAuxFunctions.mFormatValue(clGameData.pProperties.pScore);
	}
}
