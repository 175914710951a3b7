/*
 * Moves the alpha of the object's TextMesh and SpriteRenderer toward 1 or 0 at speed per second,
 * or sets it at once when asked. Either component may be missing.
 */
using UnityEngine;

/// <summary>
/// Fades the alpha of the text and the sprite on its object in (to 1) and out (to 0).
/// </summary>
public class clMenuColorFader : MonoBehaviour
{
	public float speed = 4.0f;
	
	private float pAlpha = 1.0f;
	private float pTarget = 1.0f;
	
	public void FadeIn(bool aInstant)
	{
		pTarget = 1.0f;
		if (aInstant)
			mApply(pTarget);
	}
	
	public void FadeOut(bool aInstant)
	{
		pTarget = 0.0f;
		if (aInstant)
			mApply(pTarget);
	}
	
	public void SetFadedOut()
	{
		FadeOut(true);
	}
	
	private void mApply(float aAlpha)
	{
		pAlpha = aAlpha;
		TextMesh lText = GetComponent<TextMesh>();
		if (lText != null)
			lText.color = new Color(lText.color.r, lText.color.g, lText.color.b, aAlpha);
		SpriteRenderer lSprite = GetComponent<SpriteRenderer>();
		if (lSprite != null)
			lSprite.color = new Color(lSprite.color.r, lSprite.color.g, lSprite.color.b, aAlpha);
	}
	
	void Update()
	{
		// Update works only while pAlpha differs from pTarget. MoveTowards lands exactly on the
		// target, so the fade then stops. With timeScale 0 it uses a fixed 0.016 s step, so fades
		// still run during a pause. At speed 4 a full fade takes a quarter of a second.
		if (pAlpha != pTarget)
		{
			float lTime = Time.timeScale == 0 ? 0.016f : Time.deltaTime;
			mApply(Mathf.MoveTowards(pAlpha, pTarget, speed * lTime));
		}
	}
}
