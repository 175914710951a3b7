/*
 * Plays effects through one AudioSource, picking the clip from pSounds by the enSounds position. A
 * looping request replaces that source's clip, while one-shots are layered on it. With the sound
 * flag off, mPlaySound does nothing. The music flag is only stored and read here.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sounds by index; the indexes follow enSounds.
/// </summary>
public class clSoundManager : MonoBehaviour
{
	public enum enSounds
	{
		Button_tap = 0, Counter, Step_A, Step_B, Step_C, Jump, Explosion, Landing,
		Collision_lava, Color_change, Time, Coin, Photo_flash
	}
	
	public AudioClip[] pSounds;			// one clip for each enSounds entry
	public AudioSource pSoundSource;
	public AudioSource pMusicSource;
	
	private bool pSoundEnabled = true;
	private bool pMusicEnabled = true;
	
	void Awake()
	{
		clGameRefs.pSoundManager = this;
	}
	
	public void mPlaySound(enSounds aSound)
	{
		mPlaySound((int)aSound);
	}
	
	public void mPlaySound(int aIndex, bool aLoop = false)
	{
		// Indexes below 0 or past the last assigned clip return without playing instead of
		// throwing.
		if (!pSoundEnabled || aIndex < 0 || aIndex >= pSounds.Length)
			return;
		
		if (aLoop)
		{
			pSoundSource.clip = pSounds[aIndex];
			pSoundSource.Play();
		}
		else
			pSoundSource.PlayOneShot(pSounds[aIndex]);
	}
	
	public void mStopSound()
	{
		pSoundSource.Stop();
	}
	
	public void mStopMusic()
	{
		pMusicSource.Stop();
	}
	
	public bool mGetSoundCapabilities()
	{
		return pSoundEnabled;
	}
	
	public void mSetSoundCapabilities(bool aEnabled)
	{
		pSoundEnabled = aEnabled;
	}
	
	public bool mGetMusicCapabilities()
	{
		return pMusicEnabled;
	}
	
	public void mSetMusicCapabilities(bool aEnabled)
	{
		pMusicEnabled = aEnabled;
	}
}
