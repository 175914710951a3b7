using UnityEngine;

/// <summary>
/// Base for one menu screen: subclasses move their components in and out and subscribe to
/// notifications only while they are the active menu.
/// </summary>
public class clSubMenu : MonoBehaviour
{
    //NOTE
    //Each script that uses this is intended to manage the components of 1 menu
    //The logic of this components is called from a Start menu request into the Manager that prepare it and an update call on

    public string pMenuName;
	public clFadeShadow pShadowInstance; //Shadow attachment

	public void AttachShadow()
	{
		GameObject shadowInstance = Instantiate(clMenuManager.GetInstance().SubMenuShadowPrefab.gameObject);
		// Pushes the shadow 10 units further along z so it renders behind the menu components.
		shadowInstance.transform.position += new Vector3(0, 0, 10);
		pShadowInstance = shadowInstance.GetComponent<clFadeShadow>();
	}

	public void RemoveShadow()
	{
		// Safe to call before AttachShadow; the reference is kept after the fade-out request.
		if(pShadowInstance != null)
		{
			pShadowInstance.RequestfadeOut();
		}
	}

    public virtual void SpringInComponents() { }

    public virtual void SpringOutComponents() { }

    public virtual void RegisterObservers() { }

    public virtual void UnRegisterObservers() { }
}
