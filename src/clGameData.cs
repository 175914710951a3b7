using UnityEngine;

/// <summary>
/// Game-wide state that outlives scene loads: the run's score, the pause flag, the quality, the
/// language and the selected player.
/// </summary>
public class clGameData
{
	public enum enGameQuality { Low, High }
	
	public class clProperties
	{
		public int pScore;
	}
	
	public class clLocalizationData
	{
		// Index into the clLocStrings arrays.
		public int pLanguageIdx;
	}
	
	public class clPlayerData
	{
		public int pID;
	}
	
	public static clProperties			pProperties = new clProperties();
	public static clLocalizationData	pLocalization = new clLocalizationData();
	public static clPlayerData			pPlayer = new clPlayerData();
	public static bool					pPaused = false;
	public static enGameQuality			pQuality = enGameQuality.High;
}
