/*
 * Sets up the main game camera. At Awake it creates a screen-sized capture texture, forces quality
 * and frame rate, and registers the camera object in clGameRefs; at Start it computes the view
 * size and moves to a fixed position. A screen grab takes two steps: RequestGrabScreen only raises
 * a flag, and OnPostRender copies the rendered frame into sharePictureGrab. Shake records a rest
 * point, and LateUpdate jitters the camera around it while the game is unpaused.
 */
using UnityEngine;

public class clMainCamera : MonoBehaviour
{
	// Main References ---------------------------------------------------------------------
	
	private bool pEnabled = false;
	
	private Transform pTransform;
	
	private Camera pCamera;
	
	private float pOffsetX;
	
	private float pScaleHeight;
	
	
	// --------------------------
	// Camera View Size
	
	public struct stViewSize {
		public float pWidth;
		public float pHeight;
		
		public void mSetCurrent( float aOrthographicSize, float aAspectRatio ) {
			// Orthographic size is half the view height, so size 5 at aspect 1.5 gives a height of
			// 10 and a width of 15.
			pHeight = 2f * aOrthographicSize;
			pWidth = pHeight * aAspectRatio;
		}
	}	
	
	[HideInInspector]
	public stViewSize pViewSize;
	
	
	// --------------------------
	// Camera Aperture
	
	public struct stAperture {
		public float pFront;
		public float pBack;
	}
	
	[HideInInspector]
	public stAperture pAperture;
	
	
	[HideInInspector]
	public float pAR;


    public Texture2D sharePictureGrab = null;
    private bool pGrabScreen = false;
    [HideInInspector]
    public int pTextureGrabRect = 256;


	//----------------Theme------------------
	
	int pChangeColorIdx = 0;
	//------------------------------------------------
	//------------- INTERPOLATOR
	//-------------
	
	clInterpolator interpolator = null;
	
	private float offsetX = 0.0f;
    private float offsetXtarget = 0.0f;
	
	
	//--------Shaking--------
	public float shakeTime = 0.0f;
	
	public bool isShaking = false;
	
	Vector3 shakeStarPosition = Vector3.zero;
    private readonly Vector3 cDEFAULT_POS = new Vector3(5.0f, 3.84f, -8.3f);
	
    public Vector3 shakeVector = Vector3.zero;
	
	//--------------

	
	public void mSetFilters( bool aEnabled )
	{
	}
	
	private void mApplyQualitySettings()
	{
			clGameData.pQuality = clGameData.enGameQuality.High;
			
			Application.targetFrameRate = 60;
	}
	public void mReset()
	{
	}
	
	void Awake()
    {
		pTextureGrabRect = 256;
		// The value is 256 unless either screen side is under 512, in which case it is 128.
		if (Screen.width < 512 || Screen.height < 512)
		{
			pTextureGrabRect = 128;
		}

        sharePictureGrab = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

        
        if (sharePictureGrab == null)
        {
            Debug.Log("ERROR: Unable to initialize texture for screen grabbing!");
        }

        pGrabScreen = false;

        mApplyQualitySettings();

        pTransform = transform;
		
		pCamera = GetComponent<Camera>();

        // Registration looks up the object named MainCamera by name rather than using this
        // component's own object.
        GameObject aMainCameraObj = GameObject.Find("MainCamera");

		clGameRefs.pMainCamera = new clGenericHolder<clMainCamera>();
		clGameRefs.pMainCamera.mAssign( ref aMainCameraObj ); 
		
		interpolator = new clInterpolator(0.5f, 0.0f, 0.0f, false);
	}

    public void RequestGrabScreen()
    {
        this.pGrabScreen = true;
    }

    void OnPostRender()
    {
        if (this.pGrabScreen)
        {
            this.pGrabScreen = false;

            // Reads the full screen, which matches the texture size set in Awake. Apply uploads
            // the read pixels to the texture.
            this.sharePictureGrab.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
            this.sharePictureGrab.Apply();
        }
    }


	void Start()
	{
		this.pViewSize.mSetCurrent(this.pCamera.orthographicSize, this.pCamera.aspect );
		
		this.pAperture.pBack = this.pViewSize.pWidth;
		this.pAperture.pFront = this.pViewSize.pWidth;


        pTransform.position = cDEFAULT_POS;
        isShaking = false;

        pEnabled = true;
		
		interpolator.start();
	}
	
	public void Shake( float theTime = 0.5f )
	{
        // The shake jitters around the position it held when it started, and returns there when it
        // ends; a shake that comes while one runs keeps the first one's rest point.
        if (!isShaking)
            shakeStarPosition = this.pTransform.position;
        
        shakeTime = theTime;
        
        isShaking = true;
	}
	
	public void ApplyTheme()
	{
	
	}
	
	
	void LateUpdate()
	{
		// While paused, the camera stays where the last frame put it and shakeTime doesn't run
		// down.
		if( pEnabled && (clGameData.pPaused == false) && isShaking )
		{
            if (shakeTime > 0.0f)
            {
                shakeTime -= Time.deltaTime;

						 float forceMagnitude = 0.1f;
                // Resetting to the rest point before each random offset of up to 0.1 on local x
                // and y keeps the offsets from adding up across frames. When the time runs out,
                // the camera goes back to the rest point.
                this.pTransform.position = shakeStarPosition;
                this.pTransform.Translate(UnityEngine.Random.Range(-forceMagnitude, forceMagnitude), UnityEngine.Random.Range(-forceMagnitude, forceMagnitude), 0.0f, Space.Self);
			}else
			{
				isShaking = false;

				this.pTransform.position = shakeStarPosition;
			}
		}
	}

    
}
