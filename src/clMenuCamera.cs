/*
 * Registers the object named MenuCamera in clGameRefs at Awake and, at Start, computes the
 * camera's visible size from its orthographic size and aspect.
 */
using UnityEngine;

public class clMenuCamera : MonoBehaviour
{
	// Main References ---------------------------------------------------------------------
	
	private bool pEnabled = false;
	
	private Transform pTransform;
	
	[HideInInspector]
	public Camera pCamera;
	
	public enum enAR
	{
		Square, Wide
	}
	
	
	// --------------------------
	// Camera View Info
	
	public struct stViewSizeInfo {
		public float pWidth;
		public float pHeight;
	}
	
	[HideInInspector]
	public stViewSizeInfo pViewSize;
	
	[HideInInspector]
	public enAR pAR;


    public void mSetViewSize()
    {
        // Height is twice the orthographic size and width follows the aspect, so size 5 at aspect
        // 0.5 gives 10 by 5.
        this.pViewSize.pHeight = 2.0f * pCamera.orthographicSize;
        this.pViewSize.pWidth = pViewSize.pHeight * pCamera.aspect;

    }
	
	void Awake()
	{
		
		pTransform = transform;
		
		pCamera = GetComponent<Camera>();
		
		GameObject theMenuCamera = GameObject.Find("MenuCamera");
		
		clGameRefs.pMenuCamera = new clGenericHolder<clMenuCamera>();
		clGameRefs.pMenuCamera.mAssign( ref theMenuCamera );
	}
	
	void Start () 
	{
        mSetViewSize();
	}
	
	void Update ()
	{
	
	}
}
