/*
 * Runs the play field. Init caches engine references and builds a ladder of STEPS_COUNT steps from
 * stepsPrefab; the first Process after it gathers their nodes into one flat array and starts four
 * opening enemies. After that, Process acts as a state machine that loads an enemy batch on some
 * road-block requests and waits for the jumper to die before reaching STATE_GAME_OVER. It also
 * processes every step each frame. The lava phase works like this: ToggleLava times it, FadeInLava
 * and FadeOutLava set cycleColorState, and ProcessColorCycle blends LavaMaterial between two theme
 * colors with a 3-2-1 countdown, then switches lava on or off through clRoadManager.
 */
using UnityEngine;

public class clMaestro : MonoBehaviour
{
	public int currentState;
	
	public const int 	STATE_INIT = -1;
	public const int 	STATE_IDLE = 0;
	public const int 	STATE_WAIT_PLAYER_GONE = 1;
	public const int 	STATE_WAIT_ENEMIES_GONE = 2;
	public const int 	STATE_GAME_OVER = 333;
	
	public const float MIN_SCREEN_Y_PERCENT = 0.2f;
	
	public const int STEPS_COUNT = 9;
	public const int NODES_PER_STEP = 7;
	
	public GameObject stepsPrefab;
	public clStep[] stepsArray;
	
	public clNode[] nodesArray;
	
	public static Vector3[] stepPositions;
	
	/// <summary>
	/// The flag is static so the static RequestLoadNextEnemyBatch can set it. The idle branch of
	/// Process reads and clears it, so several requests before that frame count as one.
	/// </summary>
	private static bool roadBlockSpawnFlag = false;
	
	private clEnemyFactory enemyFactory;
	private clJumper jumper;
	private clEnemyDispenser enemyDispenser;
	
	private float elapsedTime;
	
	private bool firstRun;
	
	private int emptyRoadCounter;
	private int emptyRoadTarget;
	
	[Header ("Dispenser")]
	public Transform[] dispenser;
	public const int cDISPENSER_LEFT = 0;
	public const int cDISPENSER_RIGHT = 1;

	[Header ("Lava visuals")]
	public Color[] cSTEPS_COLOR;
	public Material LavaMaterial;
	public int previousStepsColorIndex;
	public int currentStepsColorIndex;
	public int cycleColorState;
	public float colorCycleInterpolationValue;
	
	[Header ("Lava Control")]
	public int lavaState;
	public GameObject lavaModePivot;
	public clMenuColorFader txtFloorIsLavaFader;
	public clMenuColorFader txtLavaCounterFader;
	public TextMesh txtLavaCounter;
	public float lavaActiveElapsedTime;
	public float timeToNextLava;
	private bool alertLevel1,alertLevel2,alertLevel3;

	public const int cLAVA_STATE_HIDDEN = 0;
	public const int cLAVA_STATE_FADE_IN = 1;
	public const int cLAVA_STATE_FADE_OUT = 2;
	public const int cLAVA_STATE_ACTIVE = 3;
	
	public static Vector3 GetStepPositionForIndex( int idx )
	{
        // Steps sit 2 units apart along z, starting 5 units past clRoadManager.roadBirthZ. With
        // roadBirthZ 0, index 0 is at z 5 and index 8, the last of STEPS_COUNT, is at z 21.
        return new Vector3(0.0f, 0.0f, 5.0f + clRoadManager.roadBirthZ + (2.0f * idx));
	}
	
	void GenerateLadder()
	{
		stepPositions = new Vector3[STEPS_COUNT];
		
		for( int i = 0 ; i < STEPS_COUNT ; i++ )
		{
			stepPositions[i] = GetStepPositionForIndex(i);
		}
		
		stepsArray = new clStep[STEPS_COUNT];
		for( int i = 0 ; i < STEPS_COUNT ; i++ )
		{
			// Each step gets an id and currentIndex equal to its slot. If the prefab lacks clStep,
			// the loop logs and stops, leaving that slot and all later ones null.
			GameObject theStep = Instantiate( stepsPrefab );
			theStep.name = ("Step "+i);
			theStep.transform.parent = this.transform;
			theStep.transform.localPosition = GetStepPositionForIndex(i);
			clStep theStepScript = theStep.GetComponent<clStep>();
			if( theStepScript )
			{
				stepsArray[i] = theStepScript;
				stepsArray[i].id = i;
				stepsArray[i].currentIndex = i;
				stepsArray[i].currentState = clStep.eStepState.IDLE;
			}
			else
			{
				Debug.Log("ERROR: Unable to step at index: " + i);
				break;
			}
			
		}

	}
	
	public void SetupLadderNodes()
	{
		// 7 nodes per step times 9 steps gives 63 slots, filled step by step, so worldId equals
		// GetNodeIndex(stepIdx, nodeLocalIdx). For example, step 2, node 3 lands at 2*7+3 = 17.
		// Each step's nodeArray needs at least NODES_PER_STEP entries.
		this.nodesArray = new clNode[ NODES_PER_STEP * STEPS_COUNT];
		
		
		int nodeGlobalIdx = 0;
		for( int stepIdx = 0 ; stepIdx < STEPS_COUNT ; stepIdx++ )
		{
			for( int nodeLocalIdx = 0 ; nodeLocalIdx < NODES_PER_STEP ; nodeLocalIdx++ )
			{
				this.nodesArray[nodeGlobalIdx] = this.stepsArray[stepIdx].nodeArray[nodeLocalIdx];
				this.nodesArray[nodeGlobalIdx].localId = nodeLocalIdx;
				this.nodesArray[nodeGlobalIdx].worldId = nodeGlobalIdx;
				nodeGlobalIdx++;

			}
		}
	}
    public void DecrementEmptyRoad()
    {
        // Lowers the number of skipped requests between batches, with a floor of 1. A target of 3
        // goes to 2, then 1, then stays at 1; a target of 0 is left as it is.
        if(emptyRoadTarget > 1)
		    emptyRoadTarget--;
    }
	
	public int GetNodeIndex( int stepID, int nodeLocalId )
	{
		return ((stepID*NODES_PER_STEP) + nodeLocalId);
	}
	
	public int GetStepIdAtRelativePosition( int relativeStepPosition )
	{
		for( int i = 0 ; i < STEPS_COUNT ; i++ )
		{
			if( stepsArray[i].currentIndex == relativeStepPosition )
			{
				return stepsArray[i].id;
			}
		}
		
		Debug.Log("ERROR: Unable to get the step ID from the given relative step position of: " + relativeStepPosition );
		return -1;
	}
	
	public void PlaceEnemyAtNode(int enemyID, int targetNode, int param )
	{
		this.enemyFactory.enemyArray[enemyID].StartEnemy(targetNode, param );
	}
	
	
	public static void RequestLoadNextEnemyBatch()
	{
		if( !clEngine.tutorialModeActive )
		{
			roadBlockSpawnFlag = true;
		}
	}
	
	public void LoadEnemyBatchOnRoadBlock()
	{
        bool ret = enemyDispenser.EvaluateNextPatternReadyToLoad();
	}
	
	public void Init()
	{
		enemyFactory = clGameRefs.pEngine.pScript.enemyFactory;
		jumper = clGameRefs.pEngine.pScript.jumper;
		enemyDispenser = clGameRefs.pEngine.pScript.enemyDispenser;
		
		this.firstRun = true;
		
		this.GenerateLadder();
		
		if( clEngine.tutorialModeActive )
		{
			this.emptyRoadTarget = 0;
		}
		else
		{
			this.emptyRoadTarget = 1;
		}
		
		// The tutorial uses a target of 0 and normal play uses 1. Starting the counter at the
		// target makes the first accepted request load a batch straight away.
		this.emptyRoadCounter = this.emptyRoadTarget;
		
		this.currentState = STATE_INIT;
		
		// Slot 0 holds the normal step color and slot 1 the lava color, as the color cycle blends
		// between them. The array needs at least two entries.
		cSTEPS_COLOR[0] = clThemeManager.GetInstance().cSTEPS_COLOR[0];
		cSTEPS_COLOR[1] = clThemeManager.GetInstance().cSTEPS_COLOR[1];
        HideLava();
        timeToNextLava = 5.0f;
	}
	
	public void Finish()
	{
	
	}

	public void NotifyEnemyHasBeenKilled( int enemyID )
	{
	}

	public void Process()
	{
        ProcessColorCycle();

		switch( this.currentState )
		{
			case STATE_INIT:
			
				this.SetupLadderNodes();
				
				this.elapsedTime = 0.0f;
				roadBlockSpawnFlag = false;

				this.currentState = STATE_IDLE;

				// Starts four opening enemies. SpawnEnemy returns -1 when it gives none, and
				// Random.Range(0, 2) on ints picks node 0 or 1. The second argument (10, -15, -30,
				// -50) is passed to StartEnemy unchanged.
				int newEnemyID = enemyDispenser.SpawnEnemy( 0 );
                if( newEnemyID != -1 )
                {
                    enemyFactory.enemyArray[newEnemyID].StartEnemy( UnityEngine.Random.Range (0, 2), 10);
                }

                newEnemyID = enemyDispenser.SpawnEnemy( 0 );
                if( newEnemyID != -1 )
                {
                    enemyFactory.enemyArray[newEnemyID].StartEnemy( UnityEngine.Random.Range (0, 2), -15 );
                }

                newEnemyID = enemyDispenser.SpawnEnemy( 0 );
                if( newEnemyID != -1 )
                {
                    enemyFactory.enemyArray[newEnemyID].StartEnemy( UnityEngine.Random.Range (0, 2), -30 );
                }

                newEnemyID = enemyDispenser.SpawnEnemy( 0 );
                if( newEnemyID != -1 )
                {
                    enemyFactory.enemyArray[newEnemyID].StartEnemy( UnityEngine.Random.Range (0, 2), -50 );
                }
                break;
				
			case STATE_IDLE:
				
				if( this.jumper.willDie )
				{
					clGameRefs.pHUD.pScript.mEnabled(false);
					enemyDispenser.Halt();
					this.currentState = STATE_WAIT_PLAYER_GONE;
				}
				else
				{
					if( roadBlockSpawnFlag )
					{
						// With emptyRoadTarget 1 and the counter starting at 1, the first request
						// loads a batch and zeroes the counter. The second only raises the counter
						// to 1, and the third loads again.
						if( emptyRoadCounter >= emptyRoadTarget )
						{
							
							this.emptyRoadCounter = 0;
							
							this.LoadEnemyBatchOnRoadBlock();
							
						}
						else
						{
							this.emptyRoadCounter++;
						}
					}
					roadBlockSpawnFlag = false;
				}

				break;
				
			case STATE_WAIT_PLAYER_GONE:
				
				if( this.jumper.currentState == clJumper.ePlayerState.DEAD )
				{
					this.currentState = STATE_GAME_OVER;
				}
				
				break;
				
			case STATE_WAIT_ENEMIES_GONE:
				
				if( enemyDispenser.waveIsCleared )
				{
					this.currentState = STATE_GAME_OVER;
				}
				
				break;
		
		}

        
		for( int i = 0 ; i < STEPS_COUNT ; i++ )
		{
			this.stepsArray[i].Process();
		}
		
		
		
	}
	
	public void NotifyPlayerIsDeadAndGone()
	{
		this.currentState = STATE_GAME_OVER;
	}
	
	public void PlaceEnemyAtMaestroDispenser( int enemyID, int coinID )
	{
		// Random.Range(0, 2) on ints returns 0 or 1. A coin, when coinID isn't -1, starts at the
		// same node and receives enemyID as its parameter.
		int nodeID = UnityEngine.Random.Range( 0, 2 );
		enemyFactory.enemyArray[enemyID].StartEnemy(nodeID, 0);
		
		if( coinID != -1 )
		{
			enemyFactory.enemyArray[coinID].StartEnemy(nodeID, enemyID );
		}
	}
    public void HideLava()
    {
        lavaState = cLAVA_STATE_HIDDEN;
		lavaModePivot.gameObject.SetActive(false);
		txtFloorIsLavaFader.SetFadedOut();
		txtLavaCounterFader.SetFadedOut();
		clRoadManager.GetInstance().DeactivateLava();
    }
    public void FadeInLava()
    {
        lavaState = cLAVA_STATE_FADE_IN;
        // Setting cycleColorState to 1 makes the next ProcessColorCycle start the blend toward the
        // lava color; FadeOutLava uses 2 for the way back.
        cycleColorState = 1;

		lavaModePivot.gameObject.SetActive(true);
		txtFloorIsLavaFader.FadeIn(false);
		txtLavaCounterFader.FadeIn(false);
		txtLavaCounter.text = "3";
    }
    public void FadeOutLava()
    {
        lavaState = cLAVA_STATE_FADE_OUT;
        cycleColorState = 2;
    }
    public void ProcessColorCycle()
    {
        switch( cycleColorState )
        {
            case 0://default
                ToggleLava();
                break;
            case 1://go lava color
                previousStepsColorIndex = 0;
                currentStepsColorIndex = 1;
			    alertLevel1 = alertLevel2 = alertLevel3 = false;
                colorCycleInterpolationValue = 0.0f;
                cycleColorState = 3;
                break;
            case 2://go default color
                previousStepsColorIndex = 1;
                currentStepsColorIndex = 0;
                colorCycleInterpolationValue = 0.0f;
                cycleColorState = 3;
                break;
            case 3://cycle
                // At scrollFactor 1 the blend takes 2 seconds (0.5 per second); at scrollFactor 2
                // it takes 1 second.
                colorCycleInterpolationValue += 0.5f * Time.deltaTime * clEngine.scrollFactor;
                if (colorCycleInterpolationValue >= 1.0f)
                {
                    colorCycleInterpolationValue = 1.0f;
                    cycleColorState = 0;

					// When a fade-in finishes, lava becomes active and its timer restarts; when a
					// fade-out finishes, HideLava returns it to hidden. State 0 hands control back
					// to ToggleLava from the next frame.
					if( lavaState == cLAVA_STATE_FADE_IN )
					{
						txtLavaCounterFader.FadeOut(false);
						txtFloorIsLavaFader.FadeOut(false);
						clRoadManager.GetInstance().ActivateLava();
						lavaState = cLAVA_STATE_ACTIVE;
						lavaActiveElapsedTime = 0.0f;
						clGameRefs.pSoundManager.mPlaySound(clSoundManager.enSounds.Collision_lava);
						clGameRefs.pSoundManager.mPlaySound(clSoundManager.enSounds.Color_change);
					}

					if( lavaState == cLAVA_STATE_FADE_OUT )
					{
						HideLava();
					}

                }

				// The countdown shows 3 below 0.33, 2 below 0.66 and 1 above that. Each number
				// plays one sound per fade-in, because the alert flags are reset when the blend
				// starts.
				if( lavaState == cLAVA_STATE_FADE_IN )
				{
					if( colorCycleInterpolationValue < 0.33 )
					{
						if( alertLevel1 == false )
						{
							alertLevel1 = true;
							txtLavaCounter.text = "3";
							clGameRefs.pSoundManager.mPlaySound(clSoundManager.enSounds.Time);
						}
					}else if( colorCycleInterpolationValue < 0.66 )
					{
						if( alertLevel2 == false )
						{
							alertLevel2 = true;
							txtLavaCounter.text = "2";
							clGameRefs.pSoundManager.mPlaySound(clSoundManager.enSounds.Time);
						}
					}else
					{
						if( alertLevel3 == false )
						{
							alertLevel3 = true;
							txtLavaCounter.text = "1";
							clGameRefs.pSoundManager.mPlaySound(clSoundManager.enSounds.Time);
						}
					}
				}

				// Each channel is blended linearly with alpha fixed at 1. For example, blending
				// (1, 1, 1) toward (1, 0, 0) at 0.5 gives (1, 0.5, 0.5).
				Color gridColor = new Color(Mathf.Lerp (cSTEPS_COLOR[previousStepsColorIndex].r, cSTEPS_COLOR[currentStepsColorIndex].r, colorCycleInterpolationValue), Mathf.Lerp (cSTEPS_COLOR[previousStepsColorIndex].g, cSTEPS_COLOR[currentStepsColorIndex].g, colorCycleInterpolationValue), Mathf.Lerp (cSTEPS_COLOR[previousStepsColorIndex].b, cSTEPS_COLOR[currentStepsColorIndex].b, colorCycleInterpolationValue), 1);
				Color lavaMatColor = new Color(Mathf.Lerp (cSTEPS_COLOR[previousStepsColorIndex].r, cSTEPS_COLOR[currentStepsColorIndex].r, colorCycleInterpolationValue), Mathf.Lerp (cSTEPS_COLOR[previousStepsColorIndex].g, cSTEPS_COLOR[currentStepsColorIndex].g, colorCycleInterpolationValue), Mathf.Lerp (cSTEPS_COLOR[previousStepsColorIndex].b, cSTEPS_COLOR[currentStepsColorIndex].b, colorCycleInterpolationValue), 1);
				LavaMaterial.color = gridColor;
                break;
        }
    }
    public void SetStepsDefaultColor()
    {
        int theIndex = 0;
        currentStepsColorIndex = theIndex;//Default color
        LavaMaterial.color = cSTEPS_COLOR[theIndex];
    }
	public void ToggleLava()
	{
		bool performingToggle = false;
		if( clEngine.tutorialModeActive )
		{
			return;
		}

		// ToggleLava only runs while cycleColorState is 0, so this timer counts down while lava is
		// hidden or active, but not during fades.
		timeToNextLava -= Time.deltaTime * clEngine.scrollFactor;
		if( timeToNextLava <= 0.0f && lavaState == cLAVA_STATE_HIDDEN )
		{
			// The next gap is 3 plus a random 0.1 to 3.0, so 3.1 to 6.0 units. It is set even when
			// the fade-in below is skipped for a dying player.
			timeToNextLava = 3.0f + (UnityEngine.Random.Range(0.1f, 3.0f));
			performingToggle = true;
		}

		if( lavaState == cLAVA_STATE_ACTIVE )
		{
			lavaActiveElapsedTime += Time.deltaTime * clEngine.scrollFactor;
			if( lavaActiveElapsedTime > 0.5f )
			{
				performingToggle = true;
			}
		}
		
		if( performingToggle )
		{
			switch(lavaState)
			{
				case cLAVA_STATE_HIDDEN:
					if( jumper.willDie == false )
					{
						FadeInLava();
					}
					break;
				case cLAVA_STATE_ACTIVE:
					if( jumper.willDie == false )
					{
						// Outlasting an active lava phase adds one point, unless the player is
						// already marked to die. The fade-out starts either way.
						clGameData.pProperties.pScore++;
						clGameRefs.pHUD.pScript.mUpdateValues();
					}
					FadeOutLava();
					break;
				default:
					break;
			}

		}
	}

	
}
