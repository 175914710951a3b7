using UnityEngine;

/// <summary>
/// The dark layer behind a menu or popup. It fades in when it starts, and fades out and destroys
/// itself once asked.
/// </summary>
public class clFadeShadow : MonoBehaviour
{
	public SpriteRenderer pSprite;
	public float pAlpha = 0.6f;
	public float pSpeed = 3.0f;
	public bool pFadingOut = false;
	
	private float pCurrent = 0.0f;
	
	public void RequestfadeOut()
	{
		pFadingOut = true;
	}
	
	void Update()
	{
		float lTime = Time.timeScale == 0 ? 0.016f : Time.deltaTime;
		pCurrent = Mathf.MoveTowards(pCurrent, pFadingOut ? 0.0f : pAlpha, pSpeed * lTime);
		pSprite.color = new Color(0, 0, 0, pCurrent);
		if (pFadingOut && pCurrent <= 0.0f)
			Destroy(gameObject);
	}
}
