using UnityEngine;
using System.Collections;

/// <summary>
/// One posted notification: who sent it, its name and its data.
/// </summary>
public class clNotification
{
	public Component pSender;
	public string pName;
	public Hashtable pData;
	
	public clNotification(Component aSender, string aName, Hashtable aData)
	{
		pSender = aSender;
		pName = aName;
		pData = aData;
	}
}
