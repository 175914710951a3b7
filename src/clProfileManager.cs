/*
 * Keeps the player's profile in one clData object owned by a scene component, which registers
 * itself in clGameRefs on Awake and then loads the binary profile file, or writes the defaults
 * when no file exists. Getters and setters work on the in-memory data. Only the language, rating
 * and quality setters save at once, so other changes reach disk on the next mSaveData call.
 * mLoadData and mSaveData must keep the same field order, because the file holds values in
 * sequence with no names.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class clProfileManager : MonoBehaviour
{
	private const int cRATE_AT_RUN_A = 10;
	private const int cRATE_AT_RUN_B = 20;
	
	private string pFilePath;
	private clProfileManagerDefs.clData pData;	
	[HideInInspector] public bool pDataExists;
	
	void Awake()
	{
		clGameRefs.pProfileManager = this;
		pData = new clProfileManagerDefs.clData();
		pFilePath = clAuxFunctions.mGetApplicationSavePath() + clProfileManagerDefs.cDATA_FILENAME;
		// pData must exist before mInitiate, because loading writes into it and a first save
		// writes its defaults.
		mInitiate();
	}
	
	private void mInitiate()
	{
		pDataExists = File.Exists(pFilePath);
		
		if (pDataExists)
			mLoadData();
		else
        {
            clSubGameOver.freeGiftOnFirstGameOverState = 0;
		    mSaveData();
        }
	}
    
    /// <summary>
    /// Reads the fields in the order mSaveData writes them and returns true only if every read
    /// succeeds. On an exception it logs and returns false, and fields read before the failure keep
    /// their new values. pNewBest and pActive are not stored, so they keep their constructor
    /// defaults.
    /// </summary>
    public bool mLoadData()
    {
        bool r = false;
        FileStream f = null;

        try
        {
			f = new FileStream(pFilePath, FileMode.Open);
            BinaryReader b = new BinaryReader(f);
            if (b != null)
            {
                pData.pVersion = b.ReadInt32();                
				pData.pTutorial = b.ReadBoolean();
				pData.pPrefs.pLanguage = b.ReadInt32(); 
				pData.pScore.pPrevious = b.ReadInt32();
				pData.pScore.pCurrent = b.ReadInt32();
				pData.pScore.pBest = b.ReadInt32();											  
				pData.pLevel.pNumber = b.ReadInt32();
				pData.pShop.pTokens = b.ReadInt32();
				pData.pShop.pIndex = b.ReadInt32();

                // A version 1 file holds 16 product flags. The version becomes 2 in memory only,
                // so the next save rewrites the file in the new layout.
                if (pData.pVersion == 1)
                {
                    for (int i = 0; i < 16; ++i)
                    {
                        if (i < 16)
                            pData.pShop.pProduct[i] = b.ReadBoolean();
                        else
                            pData.pShop.pProduct[i] = false;	
                    }

                    pData.pVersion = 2;
                    
                    Debug.Log("Upgraded profiles from V1 to V2");
                }
                else
                {
                    // Other versions are read with one flag per shop product, the same count
                    // mSaveData writes.
                    for (int i = 0; i < (int)clShopDefs.enDefs.COUNT; ++i)
					    pData.pShop.pProduct[i] = b.ReadBoolean();
                }
                
                pData.pStore.pNoAds = b.ReadBoolean();
                
                pData.pRate.pEnabled = b.ReadBoolean();
				pData.pRate.pReview = b.ReadBoolean();
				pData.pRate.pCount = b.ReadInt32();

 				pData.pHiQuality = b.ReadBoolean();

                r = true;
            }
            b.Close();
            f.Close();
        }
        catch (System.Exception e)
        {
			Debug.Log("clSoundManager::mLoadData -> Exception: " + e);
        }
        finally
        {
            // Closes the file also when a read failed part-way.
            if (f != null)
                f.Close();
        }

        return r;
    }

	/// <summary>
	/// FileMode.Create replaces any existing file, so the whole profile is rewritten on each call.
	/// Returns false if any step throws.
	/// </summary>
	public bool mSaveData()
	{
		bool r = false;
		FileStream f = null;

		try
		{
			f = new FileStream(pFilePath, FileMode.Create);
			BinaryWriter b = new BinaryWriter(f);

			b.Write(pData.pVersion);			
			b.Write(pData.pTutorial);
			b.Write(pData.pPrefs.pLanguage);
			b.Write(pData.pScore.pPrevious);
			b.Write(pData.pScore.pCurrent);
			b.Write(pData.pScore.pBest);
			b.Write(pData.pLevel.pNumber);
			b.Write(pData.pShop.pTokens);
			b.Write(pData.pShop.pIndex);
			
			for (int i = 0; i < (int)clShopDefs.enDefs.COUNT; ++i)
				b.Write(pData.pShop.pProduct[i]);
            
            b.Write(pData.pStore.pNoAds);
            
			b.Write(pData.pRate.pEnabled);
			b.Write(pData.pRate.pReview);
			b.Write(pData.pRate.pCount);
			
			b.Write(pData.pHiQuality);
			
			b.Close();
			f.Close();

			r = true;
		}
		catch (System.Exception e)
		{
            Debug.Log("clProfiles::mSaveData -> Exception: " + e);
		}
		finally
		{
			// Closes the file also when a write failed part-way.
			if (f != null)
				f.Close();
		}

		return r;
	}
	
	public void mSetTutorial(bool aEnabled)
	{
		pData.pTutorial = aEnabled;
	}

	public bool mGetTutorial()
	{
		return pData.pTutorial;
	}

	public void mSetPrefsLanguage(int aIdx)
	{
		pData.pPrefs.pLanguage = aIdx;
		mSaveData();
	}

	public int mGetPrefsLanguage()
	{
		return pData.pPrefs.pLanguage;
	}
	
	public void mGetScore(ref int aPrevious, ref int aCurrent, ref int aBest, ref bool aNewBest)
	{
		aPrevious = pData.pScore.pPrevious;
		aCurrent = pData.pScore.pCurrent;
		aBest = pData.pScore.pBest;
		aNewBest = pData.pScore.pNewBest;
	}
	
	public int mGetScore()
	{
		return pData.pScore.pCurrent;
	}

	public int mGetBestScore()
	{
		return pData.pScore.pBest;
	}

	/// <summary>
	/// Example: with best 50, mSetScore(70) gives current 70, previous 50, best 70 and pNewBest
	/// true. A later mSetScore(60) sets current to 60 and clears pNewBest, and leaves previous and
	/// best alone.
	/// </summary>
	public void mSetScore(int aValue)
	{
		pData.pScore.pNewBest = false;
		
		pData.pScore.pCurrent = aValue;
		if (aValue > pData.pScore.pBest) 
		{
			pData.pScore.pPrevious = pData.pScore.pBest;
			pData.pScore.pBest = aValue;
			pData.pScore.pNewBest= true;
		}
	}
	
	/// <summary>
	/// Returns 1 for a level number of 0 or below, otherwise twice the level number; level 3 gives
	/// 6.
	/// </summary>
	public int mGetLevelJumps()
	{
		int r = 1;
		if (pData.pLevel.pNumber > 0)
		{
			r = 0;
			for (int i = 0; i < pData.pLevel.pNumber; ++i)
				r += 2;
		}
		return r;
	}
	
	public void mSetLevelNumber(int aLevel)
	{
		pData.pLevel.pNumber = aLevel;
	}

	public int mGetLevelNumber()
	{
		return pData.pLevel.pNumber;
	}

	/// <summary>
	/// The level rises by one only when aJumps is 0 or negative.
	/// </summary>
	public void mIncLevelNumber(int aJumps)
	{
		if (aJumps <= 0)
			pData.pLevel.pNumber += 1;
	}
	
	/// <summary>
	/// Returns a copy of the struct, but pProduct is the same array object, so changing flags
	/// through the result changes the profile.
	/// </summary>
	public clProfileManagerDefs.stShop mGetShopData()
	{
		return pData.pShop;
	}
	
	public bool mGetProductsAvailableForPurchase()
	{
		for (int i = 0; i < (int)clShopDefs.enDefs.COUNT; ++i)
			if (pData.pShop.pProduct[i] == false && i != clProfileManagerDefs.cFACEBOOK_UNLOCKABLE_PRODUCT_ID)
				return true;

		return false;
	}
	
	/// <summary>
	/// Collects the unowned products other than cFACEBOOK_UNLOCKABLE_PRODUCT_ID and picks one.
	/// Integer Random.Range excludes its upper bound, so it stays inside the list. With none left
	/// it returns 0.
	/// </summary>
	public int mGetRandomProductForPurchase()
	{
		List<int> idxs = new List<int>();
		
		for (int i = 0; i < (int)clShopDefs.enDefs.COUNT; ++i)
		{
			if (pData.pShop.pProduct[i] == false && i != clProfileManagerDefs.cFACEBOOK_UNLOCKABLE_PRODUCT_ID)
				idxs.Add(i);
		}
		
		if (idxs.Count <= 0)
		{
			Debug.Log("ERROR: There are no more products available for unlock!");
			return 0;
		}
		
		int idx = idxs[Random.Range(0, idxs.Count)];
	
		idxs = null;
		
		return idx;
	}
	
	/// <summary>
	/// Copies the flags one by one, so aData.pProduct needs at least COUNT entries.
	/// </summary>
	public void mSetShopData(clProfileManagerDefs.stShop aData)
	{
		pData.pShop.pTokens = aData.pTokens;
		pData.pShop.pIndex = aData.pIndex;
		
		for (int i = 0; i < (int)clShopDefs.enDefs.COUNT; ++i)
			pData.pShop.pProduct[i] = aData.pProduct[i];
	}
	
	public bool mGetShopPurchaseState(int aID)
	{
		return pData.pShop.pProduct[aID];
	}
	
	public int mGetShopIndex()
	{
		return pData.pShop.pIndex;
	}
	
	public void mSetShopIndex(int aValue)
	{
		pData.pShop.pIndex = aValue;
	}

	public int mGetShopTokens()
	{
		return pData.pShop.pTokens;
	}
	
	public void mAddShopTokens(int aValue)
	{
		pData.pShop.pTokens += aValue;
	}

	public void mSetShopTokens(int aValue)
	{
		pData.pShop.pTokens = aValue;
	}

	public void mDecShopTokens(int aValue)
	{
		pData.pShop.pTokens -= aValue;
		if (pData.pShop.pTokens < 0)
			pData.pShop.pTokens = 0;
	}

	/// <summary>
	/// Action 1 stops rating prompts and marks a review, and 2 only stops them. Any other value
	/// changes nothing but still saves.
	/// </summary>
	public void mSetRate(int aAction)
	{
		switch(aAction)
		{
			case 0: 												break;
			case 1: pData.pRate.pEnabled = false; pData.pRate.pReview = true; 			break;
			case 2: pData.pRate.pEnabled = false; 							break;
		}
		
		mSaveData();
	}
	
	public bool mGetRateEnabled()
	{
		return pData.pRate.pEnabled;
	}

	/// <summary>
	/// Each call while rating is enabled and active adds one to the saved count. Example: count 9
	/// becomes 10, pActive is cleared and the call returns true, which stops counting for this
	/// session. pActive is not saved, so the next launch counts again and 20 returns true once
	/// more. Passing 20 turns rating off.
	/// </summary>
	public bool mGetRate()
	{
		if (pData.pRate.pEnabled == true)
		{
			if (pData.pRate.pActive == true)
			{
				pData.pRate.pCount += 1;
				mSaveData();

				if (pData.pRate.pCount == cRATE_AT_RUN_A || pData.pRate.pCount == cRATE_AT_RUN_B)
				{
					pData.pRate.pActive = false;
					return true;
				}
				else if (pData.pRate.pCount > cRATE_AT_RUN_B)
				{
					pData.pRate.pEnabled = false;
					mSaveData();
				}
			}
		}
					
		return false;
	}
	
	public bool mGetRateReview()
	{
		return pData.pRate.pReview;
	}
	
	public void mSetNoAds()
	{
		pData.pStore.pNoAds = true;
	}
	
	public bool mGetNoAds()
	{
		return pData.pStore.pNoAds;
	}

	public bool mGetHighQuality()
	{
		return pData.pHiQuality;
	}
	public void mSetHighQuality(bool v)
	{
		pData.pHiQuality = v;
		mSaveData();
	}
}
