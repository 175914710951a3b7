/*
 * Drives the player character of a running game: Awake loads a character prefab under thePlayer,
 * Init fetches the enemy dispenser, factory and maestro from the engine, and an outside caller
 * then runs Process once per frame. State changes go through RequestState, which first undoes the
 * current state's animator and scrolling settings in ClearPreviousState before applying the new
 * state. Process reads press edges to start a jump, which either arcs over the track or lands on a
 * nearby enemy, waits, and jumps off. Static collisions start a sidestep trip, while enemy contact
 * or explosions set willDie and end in DEAD after two seconds.
 */
using UnityEngine;

public class clJumper : MonoBehaviour 
{
	/// <summary>
	/// States of the player machine; DEAD has an explicit value of 333, and the rest count up from
	/// IDLE at 0.
	/// </summary>
	public enum ePlayerState
	{
		IDLE=0,
		INIT,
		RUN,
		JUMP,
		CROUCH,
		DYING ,
		TRIP,
		EXPLOSION,
		LAND_OBJECT,
		
		DEAD=333
		
	}
	
	public bool		DEBUG_DumpStateData;
	/// <summary>
	/// Inspector debug hooks: when DEBUG_changeState is set, the next Process call clears it and
	/// requests DEBUG_requestedState once.
	/// </summary>
	public bool 	DEBUG_changeState = false;
	public ePlayerState DEBUG_requestedState;
	public bool 	DEBUG_changeWeapon = false;
	public int 	DEBUG_requestedWeapon;
	
	/// <summary>
	/// Changed through RequestState, except for the direct reset to INIT in Init, which skips
	/// ClearPreviousState.
	/// </summary>
	public ePlayerState currentState;
	
	/// <summary>
	/// Resources folder prefix; mChangeCharacter appends PlayerChar and a two-digit index.
	/// </summary>
	public const string   cPREFAB_PLAYERS_PATH 	= "Game/Players/";
	
	/// <summary>
	/// Animator parameter names; each must exist on the loaded character's Animator controller.
	/// </summary>
	private const string cANIM_RUN  		= "Speed_f";
	private const string cANIM_JUMP		= "Jump_b";
	private const string cANIM_CROUCH		= "Crouch_b";
	private const string cANIM_WEAPON		= "WeaponType_int";
	private const string cANIM_HORIZ		= "Body_Horizontal_f";
	private const string cANIM_VERT		= "Body_Vertical_f";
	private const string cANIM_DIE		= "Death_b";
	private const string cANIM_SHOOT		= "Shoot_b";
	
	public clEnemyDispenser enemyDispenser;
	public clEnemyFactory	enemyFactory;
	
	/// <summary>
	/// World x of the track centre and the player's resting z; jumps and trips start from or return
	/// to these values.
	/// </summary>
	public const float cTRACK_MIDDLE_POS_X = 5;
	public const float cPLAYER_Z = 0;
	
	
	//---------------
	public bool 		willDie	= false;		// set to TRUE if we were hit by an enemy - not yet dead - but processing the reaction animation (before the game notifies us to die)
	/// <summary>
	/// Seconds since DYING or EXPLOSION began; Process moves to DEAD once this passes 2.
	/// </summary>
	public float		dyingElapsedTime;
	
	//---------------
	
	
	
	public GameObject 			thePlayer;
	/// <summary>
	/// Transform of this object, cached in Awake; Jump and NotifyStaticCollision read its position.
	/// </summary>
	public Transform 	pTransform;
	public Animator 	playerAnimator;
	public clPlayerCollider playerCollider;
	public clRoadManager roadManager;
	
	/// <summary>
	/// Index into enemyFactory.enemyArray of the enemy being jumped onto, or -1 for a plain jump
	/// over the track.
	/// </summary>
	public int  jumpTargetEnemy = -1;
	public float  stressCost		 =  0.25f;
	public SpriteRenderer		theShadow;
	
	public int 	playerTrack;	
	
	// Jumping Stuff...
	public bool 	isJumping;
	/// <summary>
	/// Jump progress from 0 to 1 within the current jumpStage; it is reset to 0 at each take-off.
	/// </summary>
	public float 	jumpInterpolationValue;
	public bool 	jumpHeightBoost;
	public bool 	jumpLockedUntilInputRelease;
	/// <summary>
	/// Stage 0 is the rise toward the target or the plain arc, 1 is standing on the enemy, and 2 is
	/// the jump back to the track.
	/// </summary>
	public int 		jumpStage;
	/// <summary>
	/// World position where the player landed on the enemy; stage 2 starts its arc from here.
	/// </summary>
	public Vector3  bufferedObstaclePosition;
	/// <summary>
	/// Lets stage 0 stop road scrolling only once per jump.
	/// </summary>
	public bool 	jumpHasStoppedScrolling;
	public float 	stayOnObjectElapsedTime;
	
	// Trip Stuff ...
	private const float cJUMP_MIN_Y 			=  0.0F;
	private const float cJUMP_MAX_Y 			=  1.0F;
	
	public bool 	isTripping;
	/// <summary>
	/// Trip progress from 0 to 1; the sidestep goes out during the first half and comes back during
	/// the second.
	/// </summary>
	public float 	tripInterpolationValue;
	public Vector3  tripImpactPoint;
	/// <summary>
	/// Either -1 or 1: the side of the impact point the player steps toward.
	/// </summary>
	public float 	tripDogeDirection;
	
	// Invincibility action...
	public bool isInvincible;
	
	/// <summary>
	/// Body pose tables of 12 rows by 2 columns. The shown code reads only row 0, with column
	/// playerTrack, so playerTrack must be 0 or 1.
	/// </summary>
	private float[,] cRUN_BODY_VERT = new float[,]{{0.4F,0.4F},
										  	{0.4F,0.4F},
										  	{0.4F,0.4F},
										  	{0.4F,0.4F},
										  	{0.4F,0.8F},
										  	{0.4F,0.4F},
										  	{0.4F,0.4F},
										  	{0.4F,0.4F},
										  	{0.5F,0.2F},
										  	{0.4F,0.4F},
										  	{0.4F,0.4F},										  									  										  
										  	{0.4F,0.4F}};
										  
	private float[,] cRUN_BODY_HORIZ = new float[,]{{0.7F,0.4F},
									  {0.7F,0.4F},
									  {0.7F,0.4F},
									  {0.7F,0.4F},
									  {0.7F,0.8F},
									  {0.2F,-0.1F},
									  {0.7F,0.5F},
									  {0.7F,0.4F},
									  {0.9F,0.4F},
									  {0.7F,0.4F},
									  {0.7F,0.5F},
									  {0.8F,0.3F}};										 										  
	
	private float[,] cCROUCH_BODY_VERT = new float[,]{{0.4F,0.4F},
									  {0.4F,0.4F},
									  {0.4F,0.4F},
									  {0.4F,0.4F},
									  {0.4F,0.8F},
									  {0.4F,0.4F},
									  {0.2F,0.4F},
									  {0.4F,0.4F},
									  {0.3F,0.2F},
									  {0.4F,0.4F},
									  {0.2F,0.4F},
									  {0.4F,0.4F}};									  									  									
	/// <summary>
	/// Knockback set by NotifyExplosion: a flat, forward-facing direction plus a speed that Process
	/// shrinks by 2% each frame.
	/// </summary>
	private Vector3 explosionVector;
	private float	explosionForce;
	private float 	explosionInterpolationValue;
	/// <summary>
	/// Accumulates scroll-scaled time during RUN and JUMP and wraps to 0 when it reaches 0.5.
	/// </summary>
	public float  metersCounterElapsedTime;
	
	/// <summary>
	/// Countdown to the next footstep sound; it is reset to 0.3 seconds each time a step plays.
	/// </summary>
	private float soundRunElapsedTime;
	
	public clMenuPositionComponent tutorialPivot;
	public ParticleSystem parDashSpeed;
	/// <summary>
	/// Whether the previous HasInput call saw input; used so that only the first frame of a press
	/// is reported.
	/// </summary>
	public bool hadInputLastFrame = false;
	
	
	/// <summary>
	/// Stops the road before the run begins, then loads the chosen character. The road restarts
	/// only when RequestState enters RUN or a stage 1 take-off happens.
	/// </summary>
	void Awake()
	{
		roadManager = clRoadManager.GetInstance();
		roadManager.StopScrolling();
		
		pTransform	 = gameObject.transform;
		mChangeCharacter();

	}
	
	
	
	/// <summary>
	/// Builds a Resources path from the profile's shop index, zero-padded below 10: index 3 gives
	/// Game/Players/PlayerChar03 and index 12 gives PlayerChar12. If that prefab is missing, it
	/// falls back to PlayerChar00. The instance is placed at thePlayer and parented to it, and its
	/// Animator becomes playerAnimator, which state changes and Process depend on.
	/// </summary>
	public void mChangeCharacter()
	{

		
		int lPivot = clGameRefs.pProfileManager.mGetShopIndex();
		string pName = cPREFAB_PLAYERS_PATH + "PlayerChar" + ((lPivot < 10) ? "0" : string.Empty) + lPivot.ToString();
		
		UnityEngine.Object pPrefab = Resources.Load(pName); 
		if (pPrefab == null)
		{
			Debug.Log ("ERROR: Unable to Player with index: "  
					   + lPivot + ". Loading default player");
			pName = cPREFAB_PLAYERS_PATH + "PlayerChar" + "00";
			pPrefab = Resources.Load(pName);
		}
			
			
			
		GameObject pPrize = Instantiate(pPrefab) as GameObject;
				
		if (pPrize != null)
		{
			pPrize.transform.position = thePlayer.transform.position;
			pPrize.transform.parent   = thePlayer.transform;
			playerAnimator = pPrize.GetComponent<Animator>();
			if (playerAnimator == null)
			{
				Debug.Log ("ERROR: Unable to get animatior from player index: "  + lPivot);
			}
		}	
		else
		{
			Debug.Log ("Unable to Player with index: "  + lPivot);
			return;
		}	
		

		

	}
	
	/// <summary>
	/// Must run before Process, because Process reads maestro in RUN and Jump uses enemyFactory.
	/// Resets the jump, trip and timer values and puts the machine in INIT, which Process leaves
	/// for RUN once the maestro is idle. The tutorial marker is shown only in tutorial mode and is
	/// disabled otherwise.
	/// </summary>
	public void Init()
	{
		hadInputLastFrame = false;
		enemyDispenser = clGameRefs.pEngine.pScript.enemyDispenser;
		enemyFactory = clGameRefs.pEngine.pScript.enemyFactory;
		maestro = clGameRefs.pEngine.pScript.maestro;
		if(enemyDispenser == null)
		{
			Debug.Log ("ERROR: Jumper was unable to retrieve enemy dispenser.");
		}
		if(enemyFactory == null)
		{
			Debug.Log ("ERROR: Jumper was unable to retrieve enemy factory.");
		}
		currentState = ePlayerState.INIT;
		isJumping = false;
		jumpInterpolationValue = 0;
		jumpLockedUntilInputRelease = false; 
		isTripping = false;
		tripInterpolationValue = 0;
		metersCounterElapsedTime = 0;
		soundRunElapsedTime = 0;
		if(clEngine.tutorialModeActive)
		{
			tutorialPivot.SpringToShowingPosition(0);
		}
		else
		{
			tutorialPivot.gameObject.SetActive(false);
		}
	}
	
	
	
	void Start () 
	{
		// The registered strings match the two handler method names below, and both handlers are
		// empty.
		clNotificationCenter.AddObserver(this,"NTF_GLB_PAUSE_ANIMATIONS");
		clNotificationCenter.AddObserver(this,"NTF_GLB_UNPAUSE_ANIMATIONS");	
	}

	/// <summary>
	/// Removes the two observers added in Start.
	/// </summary>
	public void Finish()
	{
		clNotificationCenter.RemoveObserver(this,"NTF_GLB_PAUSE_ANIMATIONS");
		clNotificationCenter.RemoveObserver(this,"NTF_GLB_UNPAUSE_ANIMATIONS");
	}


	/// <summary>
	/// Leaves the current state through ClearPreviousState, then applies the new state's settings.
	/// RUN starts the road and plays the run animation at 1.35 speed. JUMP plays the take-off and
	/// the jump sound. DYING and EXPLOSION drop the weapon, play the death animation and stop the
	/// road. The remaining states only change the state value.
	/// </summary>
	public void RequestState(ePlayerState theState)
	{
		if (DEBUG_DumpStateData)
		{
			Debug.Log ("Requesting STATE: "+theState);
		}
		
		// if it has another state in execution, make the needed changes before going to se new state...
		ClearPreviousState();
		currentState = theState;
		switch (currentState)
		{
			case ePlayerState.IDLE:
				break;
			case ePlayerState.INIT:
				// does nothing, but lets state machine be initialized...
				break;
			case ePlayerState.RUN:
				if (DEBUG_DumpStateData)
				{
					Debug.Log ("State TO Run");
				}
				playerAnimator.SetFloat(cANIM_RUN,1);
				playerAnimator.speed = 1.35f;
				roadManager.StartScrolling();
				break;
			case ePlayerState.JUMP:
				if (DEBUG_DumpStateData)
				{
					Debug.Log ("State TO Jump");
				}
				playerAnimator.SetBool(cANIM_JUMP,true);
				playerAnimator.speed = 1f;
				clGameRefs.pSoundManager.mPlaySound(clSoundManager.enSounds.Jump);
				break;
			case ePlayerState.CROUCH:
				if (DEBUG_DumpStateData)
				{
					Debug.Log ("State TO Crouch");
				}
				break;
			
			// bad ones to deal with	
			case ePlayerState.TRIP:
				if (DEBUG_DumpStateData)
				{
					Debug.Log ("State TO Trip");
				}
				// Restarts the sidestep curve from the track centre.
				tripInterpolationValue = 0;
				break;
			
			case ePlayerState.EXPLOSION:
				// Unlike DYING, this also hides the shadow and restarts the knockback height arc.
				theShadow.enabled = false;
				playerAnimator.SetBool(cANIM_SHOOT,false);
				playerAnimator.SetInteger(cANIM_WEAPON,0);
				playerAnimator.SetBool(cANIM_DIE,true);
				playerAnimator.speed = 1.5f;
				dyingElapsedTime = 0;					
				roadManager.StopScrolling();
				explosionInterpolationValue = 0;
				break;
			
			case ePlayerState.DYING:
				if (DEBUG_DumpStateData)
				{
					Debug.Log ("State TO Die");
				}
				playerAnimator.SetBool(cANIM_SHOOT,false);
				playerAnimator.SetInteger(cANIM_WEAPON,0);
				playerAnimator.SetBool(cANIM_DIE,true);
				playerAnimator.speed = 1.5f;
				dyingElapsedTime = 0;					
				roadManager.StopScrolling();
				break;
			
			case ePlayerState.DEAD:		
				break;
				
			default:
				break;
		}
	}
	
	/// <summary>
	/// Undoes what currentState set up. Leaving RUN stops the road and the run animation only when
	/// neither isJumping nor isTripping is set, so Jump and NotifyStaticCollision set those flags
	/// before RequestState to keep the road moving. Leaving JUMP or CROUCH restores the body
	/// vertical pose from cRUN_BODY_VERT, and leaving JUMP also resets the scroll mode to NORMAL.
	/// </summary>
	public void ClearPreviousState()
	{
		switch (currentState)
		{
			case ePlayerState.IDLE:
				break;
			case ePlayerState.INIT:
				// does nothing, but lets state machine be initialized...
				break;
			case ePlayerState.RUN:
				if (DEBUG_DumpStateData)
				{
					Debug.Log ("Cleared Run");
				}
				if (!isJumping && !isTripping)
				{
					playerAnimator.SetFloat(cANIM_RUN,0);
					roadManager.StopScrolling();
				}
				break;
			case ePlayerState.JUMP:
				if (DEBUG_DumpStateData)
				{
					Debug.Log ("Cleared Jump");
				}
				playerAnimator.SetFloat(cANIM_VERT,cRUN_BODY_VERT[0,playerTrack]);
				playerAnimator.SetBool(cANIM_JUMP,false);
				roadManager.SetScrollMode(clRoadManager.eScrollMode.NORMAL);
				isJumping = false;
				break;
			case ePlayerState.LAND_OBJECT:
				break;
			case ePlayerState.CROUCH:
				if (DEBUG_DumpStateData)
				{
					Debug.Log ("Cleared Crouch");
				}
				playerAnimator.SetFloat(cANIM_VERT,cRUN_BODY_VERT[0,playerTrack]);
				playerAnimator.SetBool(cANIM_CROUCH,false);
				break;
			// bad ones to deal with	
			case ePlayerState.TRIP:
				if (DEBUG_DumpStateData)
				{
					Debug.Log ("Cleared Trip");
				}
				break;			
			case ePlayerState.EXPLOSION:
				break;
			case ePlayerState.DYING:
				if (DEBUG_DumpStateData)
				{
					Debug.Log ("Cleared DIE");
				}
				playerAnimator.SetBool(cANIM_DIE,false);
				break;
			
			case ePlayerState.DEAD:		
				break;
				
			default:
				break;
		}
	}
	
	private clMaestro maestro;
	
	/// <summary>
	/// Returns true only on the first frame of a press: a touch on any device, or the Fire1 button
	/// on desktop. Holding reports false until release; for example, three held frames followed by
	/// a release give true, false, false, false.
	/// </summary>
	private bool HasInput()
	{
			
		bool hasInput = false;
		UnityEngine.Vector2 inputPos = Vector2.zero;
		if(Input.touchCount > 0)
		{
			inputPos = Input.touches[0].position;
			hasInput = true;
		}
	

		
		
		if( SystemInfo.deviceType == DeviceType.Desktop)
		{	
			if ((Input.GetKeyUp(KeyCode.I))) // Activate invincibility
			{
				isInvincible = !isInvincible;
			}
			if (Input.GetButton("Fire1")) // Jump
			{
				inputPos = Input.mousePosition;
				hasInput = true;
			}
		}
		// control against very fast clicks
		if(hasInput)
		{
			if(hadInputLastFrame)
			{
				hasInput = false;
			}
			else
			{
				hadInputLastFrame = true;
			}
			hadInputLastFrame = true;
		}
		else
		{
			hadInputLastFrame = false;
		}
		return hasInput;
	}
	
	/// <summary>
	/// Per-frame update. The first switch runs the state logic: INIT waits for the maestro, RUN
	/// explodes under lava or jumps on a fresh press, and EXPLOSION and DYING count toward DEAD.
	/// After that, unless willDie is set, it advances any jump or trip, eases the body pose, plays
	/// footsteps and places the shadow.
	/// </summary>
	public void Process()
	{
		float p;
		// Handling game state - debug purpose only...
		if (DEBUG_changeState)
		{	
			DEBUG_changeState = false;
			RequestState(DEBUG_requestedState);		
		}
		
		if (currentState == ePlayerState.RUN || currentState == ePlayerState.JUMP)
		{
			metersCounterElapsedTime += Time.deltaTime*clEngine.scrollFactor;
			if (metersCounterElapsedTime >= 0.5f)
			{
				metersCounterElapsedTime = 0;
			}
		}
		
		switch (currentState)
		{
			
			case ePlayerState.INIT:
				// does nothing, but lets state machine be initialized...
				if (clGameRefs.pEngine.pScript.maestro.currentState == clMaestro.STATE_IDLE)
				{
					RequestState(ePlayerState.RUN);
				}
				break;
			case ePlayerState.IDLE:
				break;
			case ePlayerState.RUN:
				if(maestro.lavaState == clMaestro.cLAVA_STATE_ACTIVE)
				{
					// Lava while running counts as an explosion at the player's own position, and
					// the break skips input for this frame.
					NotifyExplosion(transform.position, 999, -1);
					break;
				}
				
				if (HasInput())
				{
					Jump ();
				}
				break;	
			case ePlayerState.JUMP:
				break;
				
			case ePlayerState.LAND_OBJECT:
				break;
				
			case ePlayerState.TRIP:
				break;			
			
			case ePlayerState.EXPLOSION:
				// Knockback moves the player by explosionForce along explosionVector, while height
				// follows a 0-to-1-to-0 arc over one second. At progress 0.25 or 0.75, p2 is 0.5;
				// from progress 1 on it stays at 0.
				thePlayer.transform.Translate(explosionVector*Time.deltaTime*explosionForce);
				if (explosionInterpolationValue < 1)
				{
					explosionInterpolationValue += Time.deltaTime*1f;
					if (explosionInterpolationValue > 1.0f)
					{
						explosionInterpolationValue = 1.0f;
					}
				}
				float p2;
				p2 = (explosionInterpolationValue <= 0.5f)
						? Mathf.Lerp (0, 1.0f, explosionInterpolationValue*2.0f)
						: Mathf.Lerp (0, 1.0f, 2.0f - ((explosionInterpolationValue)*2.0f));
				
				thePlayer.transform.position = new Vector3(thePlayer.transform.position.x,p2,thePlayer.transform.position.z);
				
				explosionForce *= 0.98f;
				dyingElapsedTime += Time.deltaTime;
				if (dyingElapsedTime > 2.0f)
				{
					RequestState(ePlayerState.DEAD);
				}
				break;
								
			case ePlayerState.DYING:
				dyingElapsedTime += Time.deltaTime;
				if (dyingElapsedTime > 2.0f)
				{
					RequestState(ePlayerState.DEAD);
				}				
				break;
				
			case ePlayerState.DEAD:		
				break;
				
			default:
				break;
		}
		
		// Once hit, jumps, trips, footsteps and the shadow stop updating.
		if (willDie)
		{
			return;
		}
		

		bool runFXNeeded = true;
				
		if (isJumping)
		{
			
			switch (jumpStage)
			{
				case 0:
					bool peakOver = false;
				
					// Progress grows at twice the scroll factor per second, so at a scroll factor
					// of 1.5 this stage lasts a third of a second.
					jumpInterpolationValue += Time.deltaTime * clEngine.scrollFactor * 2;
					
					if (jumpInterpolationValue >= 1)
					{
						jumpInterpolationValue = 1;
						peakOver = true;
					}
					else
					{
						if (jumpInterpolationValue > 0.2f)
						{
							playerAnimator.SetBool(cANIM_JUMP,false);
						}
						// With a target, the road stops once progress reaches 0.5 and stays
						// stopped through the landing, until the stage 1 take-off restarts it.
						if(!jumpHasStoppedScrolling && jumpTargetEnemy != -1 && 
						    jumpInterpolationValue >= 0.5f)
						{
							jumpHasStoppedScrolling = true;
							roadManager.StopScrolling();
							
						}
					}
				
					p = jumpInterpolationValue;
							
					Vector3 PlayerPos 	= thePlayer.transform.localPosition;
					float offsetX 		= PlayerPos.x;
					float offsetY 		= 0;
					float offsetZ 		= 0;
					
					// Targeted jump: x and z move linearly from the track centre to the enemy's
					// jump pivot for its selected object, and y rises linearly to the pivot
					// height, so at progress 1 the player sits exactly on the pivot.
					if (jumpTargetEnemy != -1)
					{
						PlayerPos 	= thePlayer.transform.position;
						int type	= enemyFactory.enemyArray[jumpTargetEnemy].selectedObjectID;
						Vector3 jumpPosTransform = enemyFactory.enemyArray[jumpTargetEnemy].jumpPivots[type].position;
						
						float pp2 = Mathf.Lerp (0, 1, p);

						offsetX = Mathf.Lerp (cTRACK_MIDDLE_POS_X, jumpPosTransform.x, pp2);
						offsetZ = Mathf.Lerp (cPLAYER_Z, jumpPosTransform.z, pp2);
						
						float computedJumpMaxY = 1;					
						if (jumpHeightBoost)
						{
							float pv = Mathf.Lerp (0, -1.00f, p);
							playerAnimator.SetFloat(cANIM_VERT,pv);
							computedJumpMaxY = 1.75f;
						}
						
						// jump height
						offsetY = Mathf.Lerp (0,jumpPosTransform.y,p);
						
						thePlayer.transform.position = new Vector3(offsetX,offsetY,offsetZ);
														

							
					}
					else
					{						
						// Plain jump: x and z stay put while y rises and falls, peaking at 1, or
						// 1.75 with jumpHeightBoost. For example, progress 0.25 gives a height of
						// 0.5.
						float computedJumpMaxY = 1;					
						if (jumpHeightBoost)
						{
							float pv = (p <= 0.5f)
									? Mathf.Lerp (0, -1.00f, p*2)
									: Mathf.Lerp (0, -1.00f, 2 - (p*2));
							playerAnimator.SetFloat(cANIM_VERT,pv);
							computedJumpMaxY = 1.75f;
						}
					
						// jump height
						offsetY = (p <= 0.5f)
									? Mathf.Lerp (0, computedJumpMaxY, p*2)
									: Mathf.Lerp (0, computedJumpMaxY, 2 - (p*2));;
					
						thePlayer.transform.localPosition = new Vector3(offsetX,offsetY,PlayerPos.z);
					}

					
					
					// Plain jumps return to RUN. Targeted jumps switch to the crouch pose, record
					// the landing point and move to stage 1.
					if (peakOver)
					{
						if (jumpTargetEnemy == -1)
						{
							isJumping = false;
							RequestState(ePlayerState.RUN);
						}
						else
						{
							playerAnimator.SetFloat(cANIM_RUN,0);
							playerAnimator.SetBool(cANIM_CROUCH,true);
							bufferedObstaclePosition = thePlayer.transform.position;
							jumpStage++;
							stayOnObjectElapsedTime = 0;
							clGameRefs.pSoundManager.mPlaySound(clSoundManager.enSounds.Landing);
							
						}
					}
					
					break;
				
				case 1: // waiting on object ...
					stayOnObjectElapsedTime += Time.deltaTime;
					// While lava is active, or fading in past 0.6, the timer keeps resetting and
					// the player stays on the enemy. Otherwise, after 0.5 seconds the player jumps
					// off and the road restarts.
					if(maestro.lavaState == clMaestro.cLAVA_STATE_ACTIVE ||
					    (maestro.lavaState == clMaestro.cLAVA_STATE_FADE_IN && maestro.colorCycleInterpolationValue > 0.6f))
					{
						stayOnObjectElapsedTime = 0;	
					}
					if (stayOnObjectElapsedTime > 0.5f)
					{
						playerAnimator.SetBool(cANIM_CROUCH,false);
						playerAnimator.SetBool(cANIM_JUMP,true);	
						playerAnimator.speed = 1f;
						jumpInterpolationValue = 0;
						jumpStage++;
						roadManager.StartScrolling();
						clGameRefs.pSoundManager.mPlaySound(clSoundManager.enSounds.Jump);
					}
					// hide tutorial icon
					if(clEngine.tutorialModeActive)
					{
						// The first landing ends tutorial mode and hides the marker.
						clEngine.tutorialModeActive = false;
						tutorialPivot.SpringToHiddenPosition(0);
					}
					break;
					
				case 2:
					bool jumpOver = false;
			
					jumpInterpolationValue += Time.deltaTime * clEngine.scrollFactor * 2;

	
					if (jumpInterpolationValue >= 1)
					{
						jumpInterpolationValue = 1;
						jumpOver = true;
					}
					else
					{
						if (jumpInterpolationValue > 0.2f)
						{
							playerAnimator.SetBool(cANIM_JUMP,false);
						}
					}
				
					p = jumpInterpolationValue;
					
							
					Vector3 PlayerPos2 	= thePlayer.transform.localPosition;
					float offsetX2 		= PlayerPos2.x;
					float offsetY2 		= 0;
					float offsetZ2 		= 0;
					

				
					// x and z move from the landing point back to the track centre and z 0.
					PlayerPos = thePlayer.transform.position;
					float pp = Mathf.Lerp (0, 1, p);
					offsetX2 = Mathf.Lerp (bufferedObstaclePosition.x, cTRACK_MIDDLE_POS_X, pp);
					offsetZ2 = Mathf.Lerp (bufferedObstaclePosition.z, cPLAYER_Z, pp);								

					float computedJumpMaxY2 = 1;					
					if (jumpHeightBoost)
					{
						float pv = (p <= 0.5f)
									? Mathf.Lerp (0, -1.00f, p*2)
									: Mathf.Lerp (0, -1.00f, 2 - (p*2));
						playerAnimator.SetFloat(cANIM_VERT,pv);
						computedJumpMaxY2 = 1.75f;
					}

					// jump height
					if (jumpInterpolationValue < 0.3f)
					{
						offsetY2 = Mathf.Lerp (bufferedObstaclePosition.y,bufferedObstaclePosition.y+1.0f,p);	
					}
					else
					{
						offsetY2 = Mathf.Lerp (bufferedObstaclePosition.y+1.0f,0,p);
					}
						
					thePlayer.transform.position = new Vector3(offsetX2,offsetY2,offsetZ2);
														


				
					
					// Landing back on the track clears the target and returns to RUN; jumpStage
					// stays at 2 until the next Jump resets it.
					if (jumpOver)
					{
						jumpTargetEnemy = -1;
						isJumping = false;
						RequestState(ePlayerState.RUN);
					}
					break;
				
					
				default:
					break;
			}
	
			runFXNeeded = false;
			
		}
		
		if(isTripping)
		{
			bool tripOver = false;
			
			// Trip progress grows at the scroll factor per second, which is half the rate of a
			// jump.
			tripInterpolationValue += Time.deltaTime * clEngine.scrollFactor * 1;

			if (tripInterpolationValue >= 1)
			{
				tripInterpolationValue = 1;
				tripOver = true;
			}
			
			p = tripInterpolationValue;
				
						
			Vector3 PlayerPosAux 	= transform.localPosition;
			// The side target is one unit past the impact point in the dodge direction; an impact
			// at x 5 with direction -1 gives 4, reached at progress 0.5.
			float offsetX 		= tripImpactPoint.x + 1.0f*tripDogeDirection;
			// Out from the track middle to the sidestep and back again.
			offsetX = (p <= 0.5f)
						? Mathf.Lerp (cTRACK_MIDDLE_POS_X, offsetX, p*2)
						: Mathf.Lerp (cTRACK_MIDDLE_POS_X, offsetX, 2 - (p*2));
			
			// smooth out the original jump from the static object
			float offsetY = (thePlayer.transform.localPosition.y > 0.0f)
							? Mathf.Lerp(thePlayer.transform.localPosition.y, 0.0f, 0.1f)
							: 0;
			
			// Tilts up to 40 degrees about x at mid-trip, then back to 0.
			float offsetRotZ = (p <= 0.5f)
					? Mathf.Lerp (0.0f, 40.0f, p*2)
					: Mathf.Lerp (0.0f, 40.0f, 2 - (p*2));	
			
			// Yaw uses one of two ramps, chosen by which half of the trip it is in. On track 0 it
			// goes from 45 to 22.5 in the first half, and from 0 to -45 in the second, giving
			// -33.75 at 0.75; track 1 uses the same ramps with the signs flipped.
			float offsetRotY1 = 0.0f;
			float offsetRotY2 = 0.0f;
			if (playerTrack == 0)
			{
				if (p <= 0.5f)
				{
					offsetRotY1 = 45.0f;
					offsetRotY2 = 0;
				}
				else
				{
					offsetRotY1 = 0;;
					offsetRotY2 = -45.0f;
				}
			}
			else
			{
				if (p <= 0.5f)
				{
					offsetRotY1 = -45.0f;
					offsetRotY2 = 0;
				}
				else
				{
					offsetRotY1 = 0;
					offsetRotY2 = 45.0f;
				}
			}
			float offsetRotY = Mathf.Lerp (offsetRotY1,offsetRotY2,p);
			
			
			float offsetBodyVert = (p <= 0.5f)
						? Mathf.Lerp (0, -1.00f, p*2)
						: Mathf.Lerp (0, -1.00f, 2 - (p*2));			
			playerAnimator.SetFloat(cANIM_VERT,offsetBodyVert);
			
			
			// The body horizontal parameter leans from 0.5 toward 0 on track 0, or toward 1 on
			// track 1, and then back.
			float offsetBodyHoriz = (playerTrack == 0) ? 0 : 1;;
			
			
			offsetBodyHoriz = 
				(p <= 0.5f)
					? Mathf.Lerp (0.5f, offsetBodyHoriz, p*2)
					: Mathf.Lerp (0.5f, offsetBodyHoriz, 2 - (p*2));			
			playerAnimator.SetFloat(cANIM_HORIZ,offsetBodyHoriz);
						
			// The sidestep moves this object sideways, while the height is applied to thePlayer.
			transform.localPosition = new Vector3(offsetX,PlayerPosAux.y,PlayerPosAux.z);
			thePlayer.transform.localPosition = new Vector3(thePlayer.transform.localPosition.x,offsetY,thePlayer.transform.localPosition.z);
			thePlayer.transform.localRotation 	= Quaternion.Euler(offsetRotZ, offsetRotY, 0);
			
			if (tripOver)
			{
				isTripping = false;
				RequestState(ePlayerState.RUN);
			}
			runFXNeeded = false;
			
		}
		

		// On the ground, the body horizontal parameter closes 10% of the gap to the run pose each
		// frame; going from 0.4 toward 0.7 it becomes 0.43.
		if (runFXNeeded)
		{
			// assure initial values for character...
			float changeToThisHoriz = cRUN_BODY_HORIZ[0,playerTrack];
			float currHoriz = playerAnimator.GetFloat(cANIM_HORIZ);
			
			playerAnimator.SetFloat(cANIM_HORIZ,Mathf.Lerp(currHoriz,changeToThisHoriz,0.1f));				
		}
		
		// Footsteps play every 0.3 seconds while not jumping, using Step_A plus 0, 1 or 2, since
		// integer Random.Range excludes its upper bound of 3.
		if (!isJumping)
		{
			soundRunElapsedTime -= Time.deltaTime;
			if (soundRunElapsedTime < 0)
			{
				soundRunElapsedTime = 0.3f;
				clGameRefs.pSoundManager.mPlaySound((int)clSoundManager.enSounds.Step_A + Random.Range(0, 3));
			}
		}

		// While standing on an enemy the shadow follows the player's height; otherwise it sits at
		// 0.01 on the ground.
		if(jumpStage == 1)
		{
			theShadow.transform.localPosition = new Vector3(thePlayer.transform.localPosition.x,thePlayer.transform.localPosition.y,thePlayer.transform.localPosition.z);	
		}
		else
		{
			theShadow.transform.localPosition = new Vector3(thePlayer.transform.localPosition.x,0.01f,thePlayer.transform.localPosition.z);
		}
	}
	
	// return true if the character will process the jump request...
	// returns false if it cant
	public bool Jump ()
	{
		// Targets the nearest enemy of type cENEMY_I only if it is more than 0 and less than 10
		// units ahead in z: with the player at 0, an enemy at z 7 is landed on, while one at z 12
		// gives a plain jump. isJumping is set before RequestState so that leaving RUN keeps the
		// road scrolling.
		if (isJumping)
		{
			return false;
		}
		jumpTargetEnemy = -1;
		int id = enemyFactory.GetNearestZombieAhead_Z(pTransform.position.z,clEnemyFactory.cENEMY_I);
		if(id != -1)
		{
			Vector3 jumpPosition = enemyFactory.enemyArray[id].transform.position;
			float distance = jumpPosition.z - pTransform.position.z;
			if(distance > 0 && distance < 10)
			{
				jumpTargetEnemy = id;
			}
		}
		jumpInterpolationValue = 0.0f;
		jumpStage = 0;
		isJumping = true;
		RequestState(ePlayerState.JUMP);
		
		jumpHeightBoost = false;
		jumpHasStoppedScrolling = false;
		
		return true;
	}
	
	
	
	/// <summary>
	/// Ignored while invincible or already dying; otherwise starts DYING, which stops the road and
	/// ends in DEAD two seconds later.
	/// </summary>
	public void NotifyEnemyOfContact(float damageVal, int factoryType)
	{
		if (isInvincible)
		{
			return;
		}
		
		if (willDie)
		{
			return;
		}
		
		willDie = true;
		RequestState(ePlayerState.DYING);
		clGameRefs.pMainCamera.pScript.Shake(0.5f);
	}
	
	
	/// <summary>
	/// Uses the same guards as NotifyEnemyOfContact. The knockback points from the impact to the
	/// player, with y removed and z made positive: a player at (5,0,0) and an impact at (6,0,-2)
	/// give (-1,0,2), normalized to about (-0.45,0,0.89), with an initial force of 10.
	/// </summary>
	public void NotifyExplosion(Vector3 impactPoint, float damageVal, int factoryType)
	{
		if (isInvincible)
		{
			return;
		}
		
		if (willDie)
		{
			return;
		}
		
		willDie = true;
		
		explosionVector = thePlayer.transform.position - impactPoint;
		explosionVector = new Vector3(explosionVector.x, 0.0f, Mathf.Abs(explosionVector.z));
		explosionVector.Normalize();
		explosionForce = 10;
		
		RequestState(ePlayerState.EXPLOSION);
		clGameRefs.pMainCamera.pScript.Shake(0.5f);
	}
	
	/// <summary>
	/// Starts a sidestep away from a static obstacle without killing the player. The dodge
	/// direction is -1 when the player is left of the impact. playerTrack becomes 0 left of the
	/// track centre and 1 otherwise, which selects the body pose columns and the yaw ramp.
	/// isTripping is set first so that leaving RUN keeps the road scrolling.
	/// </summary>
	public void NotifyStaticCollision(Vector3 impactPoint)
	{
		isTripping = true;
		tripImpactPoint = impactPoint;
		
		tripDogeDirection = (pTransform.position.x < impactPoint.x) ? -1 : 1;
		playerTrack = (pTransform.position.x < cTRACK_MIDDLE_POS_X) ? 0 : 1;
		
		RequestState(ePlayerState.TRIP);
		clGameRefs.pMainCamera.pScript.Shake(0.2f);
	}
	
	
	/// <summary>
	/// Handlers for the observers added in Start; both do nothing.
	/// </summary>
	public void 	NTF_GLB_PAUSE_ANIMATIONS()
	{
	}
	public void 	NTF_GLB_UNPAUSE_ANIMATIONS()
	{
	}
	
	
	
	
				
		
	/// <summary>
	/// Loads Particles/PAR_ plus the given name and instantiates it; an empty name does nothing.
	/// With aLocal false the particle is parented to the engine transform at world aPosition;
	/// otherwise it goes under thePlayer at local aPosition.
	/// </summary>
	protected void mFireParticle(string aParticle, Vector3 aPosition,bool aLocal)
	{
		bool lLocal = true;
		if (aParticle.Length > 0)
		{
			string lPath;
			lPath 	  =  "Particles/PAR_" + aParticle;
			GameObject lParticle = Instantiate(Resources.Load(lPath)) as GameObject;
			
			if (lParticle != null)
			{	
				lParticle.name = aParticle;
				if (aLocal == false)
				{
					lParticle.transform.parent 			 = clGameRefs.pEngine.pTransform;
					lParticle.transform.position = aPosition;
				}
				else
				if (aLocal == lLocal)
				{
					lParticle.transform.parent 			 = thePlayer.transform;
					lParticle.transform.localPosition = aPosition;					
				}
			}	
		}	
	
	}	
}
