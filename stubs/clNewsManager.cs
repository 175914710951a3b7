// Stand-in for the cross-promotion news server: it only holds the promoted game's store address.
using UnityEngine;

public class clNewsManager : MonoBehaviour
{
	public string pStoreURL = "https://play.example/store/apps/details?id=com.calvora.news";
	
	void Awake()
	{
		clGameRefs.pNewsManager = this;
	}
}
