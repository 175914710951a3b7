using UnityEngine;

public class clShopDefs
{
	/// <summary>
	/// The shop's characters, one for each prefab Game/Shop/Player_00 to Player_20.
	/// </summary>
	public enum enDefs
	{
		Player_00, Player_01, Player_02, Player_03, Player_04, Player_05, Player_06,
		Player_07, Player_08, Player_09, Player_10, Player_11, Player_12, Player_13,
		Player_14, Player_15, Player_16, Player_17, Player_18, Player_19, Player_20,
		COUNT
	}
}
