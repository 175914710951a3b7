using UnityEngine;

/// <summary>
/// One step of the maestro's ladder, holding its nodes.
/// </summary>
public class clStep : MonoBehaviour
{
	public enum eStepState
	{
		IDLE
	}
	
	public int id;
	public int currentIndex;
	public eStepState currentState;
	public clNode[] nodeArray;
	
	public void Process()
	{
		for (int i = 0; i < nodeArray.Length; i++)
		{
			nodeArray[i].Process();
		}
	}
}
