/*
 * Exposes the button-tap sound's enum value as an int constant.
 */
using UnityEngine;

public class cSoundNames
{
	public const int BUTTON_TAP = (int)clSoundManager.enSounds.Button_tap;
}
