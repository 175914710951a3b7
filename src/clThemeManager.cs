using UnityEngine;

/// <summary>
/// Holds the theme's colours; index 0 of cSTEPS_COLOR is the floor's default colour and 1 its lava
/// colour.
/// </summary>
public class clThemeManager : MonoBehaviour
{
	public Color[] cSTEPS_COLOR;
	
	private static clThemeManager instance = null;
	
	void Awake()
	{
		instance = this;
	}
	
	public static clThemeManager GetInstance()
	{
		return instance;
	}
}
