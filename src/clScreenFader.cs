/*
 * Draws full-screen colored fades with the legacy GUI through one component, which is found or
 * created on first use and persists across scene loads. Callers poll mFade each frame with a GUI
 * depth as the key. The first call adds a fade, Update moves its alpha over time, and later calls
 * report whether it is still running. When the list empties, the component destroys itself and the
 * next call creates a new one.
 */
using UnityEngine;
using System.Collections.Generic;

public class clScreenFader : MonoBehaviour
{
	// User defined constants. Pixel size
	private const int cTEXTURE_WIDTH = 128;
	private const int cTEXTURE_HEIGHT = 128;
	private const int cTEXTURE_SIZE = 16384; // width*height = 128*128
	
	public enum enFadeState {Null, Fading, Done};
		
	private bool pEnabled = false;
	private List<stFade> pFadeList = new List<stFade>();	
	private List<stTexture> pTextureList = new List<stTexture>();
	private static clScreenFader pInstance = null;

	public struct stFade
	{
		public bool pEnabled;
		public enFadeState pState;
		public float pDuration;
		public float pFrequency;
		public float pTime; 
		public Texture2D pTexture;
		public stFadeGUI pGUI; 
	}

	public struct stFadeGUI
	{
		public int pDepth;
		public stFadeGUIAlpha pAlpha;
	}

	public struct stFadeGUIAlpha
	{
		public float pBegin;
		public float pCurrent;
		public float pEnd;
	}

	public struct stTexture
	{
		public Color pColor;
		public Texture2D pT2D;
	}

	// Get da instance
	private static clScreenFader Instance
	{
		get
		{
			if (pInstance == null) 
			{
			    pInstance = FindObjectOfType(typeof(clScreenFader)) as clScreenFader;
				if (pInstance == null)
					pInstance = new GameObject("ScreenFader").AddComponent<clScreenFader>();
			}
			return pInstance;
		}
	}
	
	/// <summary>
	/// Caches one solid 128 by 128 texture per color, matched by exact Color equality, so fades of
	/// the same color share it.
	/// </summary>
	private Texture2D mGetTexture(Color aColor)
	{
		Texture2D r = null;
		
		foreach (stTexture s in Instance.pTextureList)
		{
			if (s.pColor == aColor)
			{
				r = s.pT2D;
				break;
			}
		}
		if (r == null)
		{
			stTexture s;
			s = new stTexture();
			s.pColor = aColor;
			s.pT2D = new Texture2D(cTEXTURE_WIDTH, cTEXTURE_HEIGHT, TextureFormat.ARGB32, false);
			Color32[] Z = new Color32[cTEXTURE_SIZE];
			for (int i = 0; i < cTEXTURE_SIZE; ++i)
				Z[i] = aColor;
			s.pT2D.SetPixels32(Z);
			s.pT2D.Apply();
			pTextureList.Add(s);
			r = s.pT2D;
		}
		
		return r;
	}

	private void mAddFade(int aGUIDepth, Color aColor, float aAlphaBegin, float aAlphaEnd, float aDuration)
	{
		stFade sF;
		sF = new stFade();
		sF.pEnabled = true;
		sF.pState = enFadeState.Fading;
		
		sF.pDuration = aDuration;
		// pFrequency is progress per second. A 0.5 s duration gives 2, so pTime reaches 1 after
		// 0.5 s. A zero duration gives infinity, and because Mathf.Lerp clamps its factor, alpha
		// jumps to the end on the first update.
		sF.pFrequency = 1.0f / aDuration;
		sF.pTime = 0.0f;
		
		sF.pTexture = Instance.mGetTexture(aColor);
				
		sF.pGUI = new stFadeGUI();
		sF.pGUI.pDepth = aGUIDepth;
		sF.pGUI.pAlpha.pBegin = aAlphaBegin;
		sF.pGUI.pAlpha.pCurrent = aAlphaBegin;
		sF.pGUI.pAlpha.pEnd = aAlphaEnd;
		
		Instance.pFadeList.Add(sF);
	}

	/// <summary>
	/// Restarts the timer with new alpha bounds and keeps the texture and depth.
	/// </summary>
	private void mUpdateFade(ref stFade aFade, float aAlphaBegin, float aAlphaEnd, float aDuration)
	{
		aFade.pEnabled = true;
		aFade.pState = enFadeState.Fading;
		
		aFade.pDuration = aDuration;
		aFade.pFrequency = 1.0f / aDuration;
		aFade.pTime = 0.0f;

		aFade.pGUI.pAlpha.pBegin = aAlphaBegin; 
		aFade.pGUI.pAlpha.pEnd = aAlphaEnd; 
	}

	/// <summary>
	/// Removes only one fade, the last one in the list with that depth.
	/// </summary>
	private void mDelFade(int aGUIDepth)
	{
		for (int i = Instance.pFadeList.Count - 1; i >= 0; --i)
		{
			stFade sF = Instance.pFadeList[i];
			if (sF.pGUI.pDepth == aGUIDepth)
			{
				Instance.pFadeList.Remove(Instance.pFadeList[i]);
				break;
			}
		}
	}
	public static void mFadeKill(int aGUIDepth)
	{
		Instance.mDelFade(aGUIDepth);
	}
	
	/// <summary>
	/// Returns true while the fade for aGUIDepth runs or was just added, and false once it is done.
	/// An existing fade restarts only if the begin or end alpha differs, so a change of color or
	/// duration alone is ignored. A done fade stays drawn at its end alpha unless aKillWhenDone
	/// removes it.
	/// </summary>
	public static bool mFade(int aGUIDepth, Color aColor, float aAlphaBegin, float aAlphaEnd, float aDuration, bool aKillWhenDone)
	{
		for (int i = 0; i < Instance.pFadeList.Count; ++i)
		{
			stFade sF = Instance.pFadeList[i];
			if (sF.pGUI.pDepth == aGUIDepth)
			{
				if (sF.pGUI.pAlpha.pBegin != aAlphaBegin || sF.pGUI.pAlpha.pEnd != aAlphaEnd)
				{
					Instance.mUpdateFade(ref sF, aAlphaBegin, aAlphaEnd, aDuration);
					Instance.pFadeList[i] = sF; // Apply update
				}
			
				switch(sF.pState)
				{
					case enFadeState.Done:		
						if (aKillWhenDone == true)
							Instance.mDelFade(aGUIDepth);							
						break;
					case enFadeState.Fading:	return true;
				}
				
				return false;
			}
		}
		
		// If we are here an instance that match with aGuideDepth was not found, so a new instanced is added
		Instance.mAddFade(aGUIDepth, aColor, aAlphaBegin, aAlphaEnd, aDuration);
		
		return true;
	}
 	
	// Initialization and update below this line ##############################################
	
	void Awake()
	{
		// Only the first component becomes the singleton and survives scene loads. Later ones
		// leave pInstance unchanged.
		if (pInstance == null)
		{
			pInstance = this;
			DontDestroyOnLoad(gameObject);
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		pEnabled = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (pEnabled == true)
		{
			for (int i = 0; i < Instance.pFadeList.Count; ++i)
			{
				stFade sF = Instance.pFadeList[i]; // Get one

				if (sF.pEnabled == true)
				{
					bool lDone = false;

		            // At time scale 0 a fixed 0.016 s step is used, so fades still advance while
		            // paused.
		            float lTime = Time.timeScale == 0 ? 0.016f : Time.deltaTime;

					sF.pTime += sF.pFrequency * lTime;
					sF.pGUI.pAlpha.pCurrent = Mathf.Lerp(sF.pGUI.pAlpha.pBegin, sF.pGUI.pAlpha.pEnd, sF.pTime);
				
					// If begin equals end, the fade holds its alpha until its time runs out.
					if (sF.pGUI.pAlpha.pBegin == sF.pGUI.pAlpha.pEnd && sF.pTime >= 1.0f)
						lDone = true;
					if (sF.pGUI.pAlpha.pBegin < sF.pGUI.pAlpha.pEnd)
					{
						if (sF.pGUI.pAlpha.pCurrent >= sF.pGUI.pAlpha.pEnd)
							lDone = true;
					}
					if (sF.pGUI.pAlpha.pBegin > sF.pGUI.pAlpha.pEnd)
					{
						if (sF.pGUI.pAlpha.pCurrent <= sF.pGUI.pAlpha.pEnd)
							lDone = true;
					}

					// A done fade snaps to its end alpha and stops updating, but it stays in the
					// list.
					if (lDone == true)
					{
						sF.pGUI.pAlpha.pCurrent = sF.pGUI.pAlpha.pEnd;
						sF.pEnabled = false;
						sF.pState = enFadeState.Done;
					}
					
					Instance.pFadeList[i] = sF; // Apply update
				}
			}
		
			// Clearing pInstance before Destroy makes the next Instance access create a fresh
			// component.
			if (Instance.pFadeList.Count == 0)
			{
				pInstance = null;
				Destroy(gameObject);
			}
		}
	}

	void OnGUI()
	{
		foreach (stFade sF in Instance.pFadeList)
		{
			if (sF.pGUI.pAlpha.pCurrent > 0.0f)
			{
				GUI.depth = sF.pGUI.pDepth;			
				GUI.color = new Color(1.0f,1.0f,1.0f,sF.pGUI.pAlpha.pCurrent);
				GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), sF.pTexture);
				// Resets GUI.color to opaque white so later GUI drawing is not tinted.
				GUI.color = new Color(1.0f,1.0f,1.0f,1.0f);
			}
		}
	}
	
	void OnApplicationQuit()
	{
		pInstance = null;
    }
}
