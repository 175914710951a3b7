using UnityEngine;

/// <summary>
/// Holds a game object with its transform and its script of type T.
/// </summary>
public class clGenericHolder<T> where T : Component
{
	public GameObject pGameObject;
	public Transform pTransform;
	public T pScript;
	
	public void mAssign(ref GameObject aGameObject)
	{
		pGameObject = aGameObject;
		pTransform = aGameObject.transform;
		pScript = aGameObject.GetComponent<T>();
	}
}
