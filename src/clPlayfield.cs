/*
 * Holds the two folders that spawned balls and particles are parented under, switches the whole
 * playfield on or off, and empties both folders on reset.
 */
using UnityEngine;

public class clPlayfield : MonoBehaviour
{
	// types

	[System.Serializable]
	public class clTransform
	{
		public Transform pBalls = null;
		public Transform pParticles = null;
	}

	// link

	public clTransform pFolder = null;

	// private

	private Transform pTransform = null;

	// messages

	void Awake()
	{
		this.pTransform = this.transform;
	}

	// public 

	public void mEnabled(bool aEnabled)
	{
		this.pTransform.gameObject.SetActive(aEnabled);
	}

	public void mReset()
	{
		// Destroy is deferred to the end of the frame, so the children stay enumerable while this
		// loop runs.
		foreach (Transform aTransform in this.pFolder.pBalls)
			Destroy(aTransform.gameObject);

		foreach (Transform aTransform in this.pFolder.pParticles)
			Destroy(aTransform.gameObject);
	}

	// getter

	public Transform mGetParentFolder(int aType)
	{
		// Callers passing a type other than 0 or 100 get null and must handle it.
		switch (aType)
		{
			case 0:
				return this.pFolder.pBalls;

			case 100:
				return this.pFolder.pParticles;

			default:
				return null;
		}
	}
}
