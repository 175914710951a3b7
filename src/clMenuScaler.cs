using UnityEngine;

/// <summary>
/// Pops an object up to scaleIn times its size (ScaleIn) and back to its own size (ScaleOut).
/// </summary>
public class clMenuScaler : MonoBehaviour
{
	public float scaleIn = 1.3f;
	public float speed = 4.0f;
	
	private Vector3 pDefaultScale;
	private float pCurrent = 1.0f;
	private float pTarget = 1.0f;
	
	void Awake()
	{
		pDefaultScale = transform.localScale;
	}
	
	public void ScaleIn(bool aInstant)
	{
		pTarget = scaleIn;
		if (aInstant)
			mApply(pTarget);
	}
	
	public void ScaleOut(bool aInstant)
	{
		pTarget = 1.0f;
		if (aInstant)
			mApply(pTarget);
	}
	
	public void SetScaledOut()
	{
		ScaleOut(true);
	}
	
	private void mApply(float aValue)
	{
		pCurrent = aValue;
		transform.localScale = pDefaultScale * aValue;
	}
	
	void Update()
	{
		if (pCurrent != pTarget)
		{
			float lTime = Time.timeScale == 0 ? 0.016f : Time.deltaTime;
			mApply(Mathf.MoveTowards(pCurrent, pTarget, speed * lTime));
		}
	}
}
