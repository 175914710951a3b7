// Stand-in for the leaderboard service: showing the leaderboard prints a line.
using UnityEngine;

public class clGameCenterWrapper
{
	public static clGameCenterWrapper pInstance = new clGameCenterWrapper();
	
	public void mShowLeaderboard()
	{
		Debug.Log("Leaderboard shown");
	}
}
