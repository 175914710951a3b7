/*
 * Moves a menu pivot's local position toward showingPosition or hiddenPosition, after an optional
 * delay, and reports idle once it arrives. The Spring calls start the motion. The Snap calls jump
 * to the position and stop at once. Each frame Update closes springSpeed times the frame time of
 * the remaining distance.
 */
using UnityEngine;

/// <summary>
/// A menu pivot that springs between its showing and hidden local positions. It starts hidden.
/// </summary>
public class clMenuPositionComponent : MonoBehaviour
{
	public Vector3 showingPosition;
	public Vector3 hiddenPosition;
	public float springSpeed = 10.0f;
	
	private Vector3 pTarget;
	private float pDelay;
	private bool pMoving = false;
	
	void Awake()
	{
		transform.localPosition = hiddenPosition;
		pTarget = hiddenPosition;
	}
	
	public void SpringToShowingPosition(float aDelay = 0.0f)
	{
		mSpringTo(showingPosition, aDelay);
	}
	
	public void SpringToHiddenPosition(float aDelay = 0.0f)
	{
		mSpringTo(hiddenPosition, aDelay);
	}
	
	public void SnapToShowingPosition()
	{
		mSnapTo(showingPosition);
	}
	
	public void SnapToHiddenPosition()
	{
		mSnapTo(hiddenPosition);
	}
	
	public bool IsIdle()
	{
		return !pMoving;
	}
	
	private void mSpringTo(Vector3 aTarget, float aDelay)
	{
		pTarget = aTarget;
		pDelay = aDelay;
		pMoving = true;
	}
	
	private void mSnapTo(Vector3 aTarget)
	{
		pTarget = aTarget;
		pMoving = false;
		transform.localPosition = aTarget;
	}
	
	void Update()
	{
		if (!pMoving)
			return;
		
		// Menus keep moving while the game is paused.
		float lTime = Time.timeScale == 0 ? 0.016f : Time.deltaTime;
		if (pDelay > 0.0f)
		{
			pDelay -= lTime;
			return;
		}
		
		transform.localPosition = Vector3.Lerp(transform.localPosition, pTarget, springSpeed * lTime);
		// Lerp never lands exactly, so the move ends within 0.01 units. At springSpeed 10 and a
		// 0.016 s frame, each frame closes 16% of the gap.
		if (Vector3.Distance(transform.localPosition, pTarget) < 0.01f)
			mSnapTo(pTarget);
	}
}
