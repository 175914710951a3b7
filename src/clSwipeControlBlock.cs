using UnityEngine;

/// <summary>
/// One block of a clSwipeControl row; index is its place in the row.
/// </summary>
public class clSwipeControlBlock : MonoBehaviour
{
	public int index;
}
