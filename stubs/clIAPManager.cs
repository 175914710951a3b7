// Stand-in for the billing service. No store can be reached here, so every purchase and restore
// answers unpaid (2); only a test's own call may set pTestPaid to get the paid answer (1).
using UnityEngine;

public class clIAPManager : MonoBehaviour
{
	public const string cPRODUCT_NOADS = "noads";
	
	public static bool pTestPaid = false;
	
	void Awake()
	{
		clGameRefs.pIAPManager = this;
	}
	
	public void mPurchaseProduct(string aProduct, System.Action<int> aCallback)
	{
		aCallback(pTestPaid ? 1 : 2);
	}
	
	public void mRestoreTransactions(System.Action<int> aCallback)
	{
		aCallback(pTestPaid ? 1 : 2);
	}
}
