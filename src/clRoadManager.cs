/*
 * Builds and owns the ring of road blocks and the static state they share: scroll speed, the birth
 * and death z limits, and which block is current, ahead of the player or spawning. Awake records
 * the single instance and instantiates the blocks, so roadBlocks exists before Start sets
 * everything scrolling. Each Update then lets every block move itself. Scroll mode swaps between
 * normal and dash speed, and lava mode toggles rubble on all blocks together with a particle
 * burst.
 */
using UnityEngine;

public class clRoadManager : MonoBehaviour {

    public enum eRoadState
    {
        IDLE,
        SCROLLING
    }

    public enum eScrollMode
    {
        NORMAL,
        DASH
    }

    public GameObject roadPrefab = null;
    public clRoadBlock[] roadBlocks = null;

    /// <summary>
    /// Every loop here and GenerateRoad's array sizes read this shared count.
    /// </summary>
    public static int ROAD_BLOCK_COUNT = 8;
    public static float roadBlockLength = 20.0f;
    private Vector3[] roadBlockPositions;

    public eRoadState currentState;

    public GameObject lavaParticles;

    public ParticleSystem parLavaParticles;
    /// <summary>
    /// Read by every block's Process; negative values move blocks toward lower z.
    /// </summary>
    public static float scrollSpeed;

    public static float roadBirthZ;
    public static float roadDeathZ;

    public const float cDEFAULT_ROAD_SCROLL_SPEED = -14.0f;
    public const float cDASHING_ROAD_SCROLL_SPEED = -25.0f;

	private static clRoadManager instance = null;
	public static int spawningRoadBlockIndex = 0;
	public static int roadIndexAheadOfPlayer = 0;
	public static int currentRoad = 0;
	public static bool noPropsMode = false;
	public static bool noFencesMode = false;

	public static Vector3 GetRoadBlockPositionForIndex(int idx) {
		return new Vector3(0, 0, roadBlockLength*idx);
	}

    private void GenerateRoad()
    {
        roadBlockPositions = new Vector3[ROAD_BLOCK_COUNT];
        for (int i = 0; i < ROAD_BLOCK_COUNT; i++)
        {
            roadBlockPositions[i] = GetRoadBlockPositionForIndex(i);
        }
		// Birth z sits half a block before the last slot and death z a block and a half behind the
		// origin, giving 130 and -30 for 8 blocks of 20.
		roadBirthZ = GetRoadBlockPositionForIndex (ROAD_BLOCK_COUNT - 1).z - roadBlockLength*0.5f;
        roadDeathZ = -roadBlockLength * 1.5f;

        roadBlocks = new clRoadBlock[ROAD_BLOCK_COUNT];
        for (int i = 0; i < ROAD_BLOCK_COUNT; i++)
        {
            GameObject rb = Instantiate(roadPrefab);
            rb.name = "Road " + i;
            rb.transform.parent = base.transform;
            rb.transform.localPosition = GetRoadBlockPositionForIndex(i);

			// Slots lie at multiples of 20, so with the default length none falls strictly between
			// 0 and 6 and the ahead index keeps its prior value until a block scrolls into that
			// window.
			if (rb.transform.localPosition.z < 6.0f && rb.transform.localPosition.z > 0.0f) {
				roadIndexAheadOfPlayer = i;
			}

            clRoadBlock rbScript = rb.GetComponent<clRoadBlock>();                                                      
            if (rbScript)
            {
                roadBlocks[i] = rbScript;        
			roadBlocks[i].id = i;
            }
            else
            {
                Debug.Log("ERROR: Unable to generate road at index: " + i);
                break;
            }
        }
		DeactivateLava ();
    }
	
	void Awake () {        
		instance = this;
        // Generating in Awake ensures the blocks exist before Start calls StartScrolling.
        GenerateRoad();
        currentState = eRoadState.IDLE;
	}

	public static clRoadManager GetInstance() {
		return instance;
	}

    void Start()
    {
        StartScrolling();
    }

    public void StartScrolling()
    {
        currentState = eRoadState.SCROLLING;
        // Scrolling always restarts at normal speed, dropping any dash mode in effect.
        scrollSpeed = cDEFAULT_ROAD_SCROLL_SPEED;
        for (int i=0; i<ROAD_BLOCK_COUNT; i++)
        {
            roadBlocks[i].StartScrolling();
        }
    }

    public void SetScrollMode(eScrollMode mode)
    {
        switch (mode)
        {
            case eScrollMode.NORMAL:
                scrollSpeed = cDEFAULT_ROAD_SCROLL_SPEED;
                break;
            case eScrollMode.DASH:
                scrollSpeed = cDASHING_ROAD_SCROLL_SPEED;
                break;
        }
    }

    public void StopScrolling()
    {
        currentState = eRoadState.IDLE;
        scrollSpeed = 0;
        for (int i = 0; i < ROAD_BLOCK_COUNT; i++)
        {
            roadBlocks[i].StopScrolling();
        }
    }

	public void Update () {
        switch (currentState)
        {
            case eRoadState.IDLE:
                break;

            case eRoadState.SCROLLING:                
                break;
        }

        // The state switch above does nothing; blocks are processed every frame and each block's
        // own state decides whether it moves.
        for (int i = 0; i < ROAD_BLOCK_COUNT; i++)
		{
			roadBlocks[i].Process();					
		}
	}

    public void GameOverEvent()
    {
        for (int i = 0; i < ROAD_BLOCK_COUNT; i++)
        {
            // Only empties the lists; unlike a wrap, enemies are not sent ParentRoadIsGone.
            roadBlocks[i].ClearEnemyList();
        }
    }
    public void ActivateLava()
    {
        for (int i = 0; i < ROAD_BLOCK_COUNT; i++)
        {
            roadBlocks[i].RandomizeRubble();
        }
        lavaParticles.SetActive(true);
        // Emit spawns 200 particles at once, apart from the system's normal emission rate.
        parLavaParticles.Emit(200);
    }

    public void DeactivateLava()
    {
        lavaParticles.SetActive(false);
        for (int i = 0; i < ROAD_BLOCK_COUNT; i++)
        {
            roadBlocks[i].HideAllRubble();
        }
    }

    /// <summary>
    /// Props and fences return only for layouts randomized from now on; blocks already laid out
    /// keep theirs until they wrap.
    /// </summary>
    public void SetDefaultRoadMode()
    {
        StartScrolling();
        noPropsMode = false;
        noFencesMode = false;
    }

}
