using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A horizontal row of blocks that the finger drags; on release it settles on a block. A drag
/// that does not reach the next block still moves one block in its direction.
/// </summary>
public class clSwipeControl : MonoBehaviour
{
	public Transform pivot;							// the blocks are children of this
	public float blockWidth = 4.0f;
	public float travelSpeed = 10.0f;
	public List<clSwipeControlBlock> blocks = new List<clSwipeControlBlock>();
	
	private bool pDragging = false;
	private float pLastX;
	private int pDragStartIndex;
	private bool pTravelling = false;
	private int pTargetIndex;
	
	public void AppendCustomBlock(GameObject aBlock)
	{
		clSwipeControlBlock lBlock = aBlock.GetComponent<clSwipeControlBlock>();
		lBlock.index = blocks.Count;
		aBlock.transform.parent = pivot;
		aBlock.transform.localPosition = new Vector3(blockWidth * lBlock.index, 0, 0);
		blocks.Add(lBlock);
	}
	
	public void SnapToBlockIndex(int aIndex)
	{
		pTravelling = false;
		pTargetIndex = mClampIndex(aIndex);
		mSetOffset(-blockWidth * pTargetIndex);
	}
	
	public void TravelToBlockIndex(int aIndex)
	{
		pTargetIndex = mClampIndex(aIndex);
		pTravelling = true;
	}
	
	/// <summary>
	/// The block nearest the middle of the row's view.
	/// </summary>
	public int GetActiveIndex()
	{
		return mClampIndex(Mathf.RoundToInt(-pivot.localPosition.x / blockWidth));
	}
	
	private int mClampIndex(int aIndex)
	{
		return Mathf.Clamp(aIndex, 0, blocks.Count - 1);
	}
	
	private void mSetOffset(float aX)
	{
		pivot.localPosition = new Vector3(aX, pivot.localPosition.y, pivot.localPosition.z);
	}
	
	void Update()
	{
		if (Input.GetMouseButton(0))
		{
			if (!pDragging)
			{
				pDragging = true;
				pTravelling = false;
				pLastX = Input.mousePosition.x;
				pDragStartIndex = GetActiveIndex();
			}
			// Pixels become world units through the menu camera's view width.
			float lUnitsPerPixel = clGameRefs.pMenuCamera.pScript.pViewSize.pWidth / Screen.width;
			mSetOffset(pivot.localPosition.x + (Input.mousePosition.x - pLastX) * lUnitsPerPixel);
			pLastX = Input.mousePosition.x;
		}
		else if (pDragging)
		{
			pDragging = false;
			float lMoved = -pivot.localPosition.x - blockWidth * pDragStartIndex;
			int lIndex = GetActiveIndex();
			if (lIndex == pDragStartIndex && Mathf.Abs(lMoved) > blockWidth * 0.1f)
				lIndex += lMoved > 0 ? 1 : -1;
			TravelToBlockIndex(lIndex);
		}
		
		if (pTravelling)
		{
			float lTime = Time.timeScale == 0 ? 0.016f : Time.deltaTime;
			float lTarget = -blockWidth * pTargetIndex;
			mSetOffset(Mathf.MoveTowards(pivot.localPosition.x, lTarget, travelSpeed * lTime));
			if (pivot.localPosition.x == lTarget)
				pTravelling = false;
		}
	}
}
