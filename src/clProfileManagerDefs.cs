/*
 * Defines the profile's data layout and the default values that clProfileManager loads, saves and
 * edits.
 */
using UnityEngine;

public class clProfileManagerDefs
{

    public const int cDATA_VERSION = 2;
    public const string cDATA_FILENAME = "profiles.dat";
	/// <summary>
	/// Product index left out of the manager's availability check and random product pick.
	/// </summary>
	public const int cFACEBOOK_UNLOCKABLE_PRODUCT_ID = 1;
	
    /// <summary>
    /// A new clData is a fresh profile: version cDATA_VERSION, tutorial on, only product 0 owned,
    /// rating enabled and active, high quality on. Loading overwrites every field except pNewBest
    /// and pActive.
    /// </summary>
    [System.Serializable]
    public class clData
    {
        public int pVersion;
		public bool pTutorial;
		public clProfileManagerDefs.stPrefs pPrefs;
		public clProfileManagerDefs.stLevel pLevel;
		public clProfileManagerDefs.stScore pScore;
		public clProfileManagerDefs.stShop pShop;
		public clProfileManagerDefs.stRate pRate;
		public bool pHiQuality;
        public clProfileManagerDefs.stStore pStore;

        public clData()
        {
            pVersion = cDATA_VERSION;
			
			// Tutorial
			pTutorial = true;
			
			// Preferences
			pPrefs.pLanguage = 0;
			
			// Score
			pScore.pPrevious = 0; 
			pScore.pCurrent = 0; 
			pScore.pBest = 0;
			pScore.pNewBest = false;
			
			// Level
			pLevel.pNumber = 0;
			
			// Shop
			pShop.pTokens = 0;
			pShop.pIndex = 0;
			pShop.pProduct = new bool[(int)clShopDefs.enDefs.COUNT];
            pShop.pProduct[0] = true;
            
            // Store
            pStore.pNoAds = false; 
			
			// Rate
			pRate.pEnabled = true;
			pRate.pActive = true;
			pRate.pReview = false;
			pRate.pCount = 0;
			
			pHiQuality = true;
			
        }
    }

    [System.Serializable]
    public struct stLevel
    {
		public int pNumber;
	}
	
    [System.Serializable]
    public struct stPrefs
    {
		public int pLanguage;
	}
	
    [System.Serializable]
    public struct stRate
    {
		public bool pEnabled;
		public bool pActive;
		public bool pReview;
		public int pCount;
	}
	
    [System.Serializable]
    public struct stScore
    {
		public int pPrevious;
		public int pCurrent;
		public int pBest;
		public bool pNewBest;
	}
	
    [System.Serializable]
    public struct stShop
    {
		public int pTokens;
		public int pIndex;
		/// <summary>
		/// Sized to clShopDefs.enDefs.COUNT by the clData constructor, and the manager reads and
		/// writes that many entries.
		/// </summary>
		public bool[] pProduct;
	}
    
    [System.Serializable]
    public struct stStore
    {
		public bool pNoAds;
	}
}
