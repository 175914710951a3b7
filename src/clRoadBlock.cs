/*
 * Drives one road segment in a looping strip. While scrolling, each Process call moves it along z
 * by the shared scroll speed, and once it passes the manager's death z it wraps to the birth z
 * with a fresh random layout. On that wrap it tells attached enemies their road is gone, empties
 * its enemy list, marks itself as the spawning block and asks for the next enemy batch. Randomize
 * picks road, fence, prop and building variants; rubble is shown or hidden separately for lava
 * mode.
 */
using UnityEngine;
using System.Collections.Generic;


public class clRoadBlock : MonoBehaviour {

    public enum eRoadBlockState
    {
        IDLE,
        SCROLLING
    }

	public Transform[] roadsArray;
	public Transform[] fencesArray;
	public Transform[] sidePropsArray;
	public Transform[] buildingsArray;
	public Transform[] rubbleArray;
	public List<clEnemyBase> enemyList;
	public Transform enemyPivot;
	public Transform particlesPivot;
	private Transform pTransform;
	public int id;    
	public eRoadBlockState currentState;

	// Use this for initialization
	void Start () {
		// The capacity of 20 only preallocates; the list grows past it if more enemies attach.
		enemyList = new List<clEnemyBase> (20);
		pTransform = base.gameObject.transform;
		Randomize ();
	}

	public void Process() {
        switch(currentState)
        {
            case eRoadBlockState.IDLE:
                break;

            case eRoadBlockState.SCROLLING:
                Vector3 lPos = pTransform.localPosition;
                // scrollSpeed is negative, so z falls each frame: at -14 with a factor of 1 and 60
                // fps, a block moves about 0.23 per frame.
                float updateZ = lPos.z + clEngine.scrollFactor * clRoadManager.scrollSpeed * Time.deltaTime;

                // A block whose z first lands between 0 and 6 is the next one ahead; the previous
                // ahead block becomes the current road.
                if (updateZ < 6.0f && updateZ > 0.0f && clRoadManager.roadIndexAheadOfPlayer != id)
                {
                    clRoadManager.currentRoad = clRoadManager.roadIndexAheadOfPlayer;
                    clRoadManager.roadIndexAheadOfPlayer = id;
                }

                // Enemies are notified before the list is emptied, so the cleared list can take
                // the batch requested below.
                if (updateZ <= clRoadManager.roadDeathZ) {
                        
                    if (enemyList.Count > 0) {
                        foreach (clEnemyBase ebScript in enemyList) {
                            ebScript.ParentRoadIsGone ();
                        }
                        enemyList.Clear();
                    }
                    // The overshoot past death z carries into the new position to keep spacing:
                    // with 8 blocks of 20, birth z is 130 and death z is -30, so a block reaching
                    // -30.5 restarts at 129.5.
                    updateZ = (clRoadManager.roadBirthZ - (clRoadManager.roadDeathZ - updateZ));
                    Randomize();
                    clRoadManager.spawningRoadBlockIndex = id;
                    clMaestro.RequestLoadNextEnemyBatch();
                }
                transform.localPosition = new Vector3 (lPos.x, lPos.y, updateZ);
                break;
        }
	}

    public void StartScrolling()
    {
        currentState = eRoadBlockState.SCROLLING;
    }

    public void StopScrolling()
    {
        currentState = eRoadBlockState.IDLE;
    }

	public void Randomize() {
				
		int cnt = fencesArray.Length;		
		for (int i=0; i<cnt; i++) {
			fencesArray[i].gameObject.SetActive(false);						
		}
		// Every variant is hidden first so at most one stays active; no-fences mode leaves all
		// fences hidden.
		if (!clRoadManager.noFencesMode && cnt > 0) fencesArray [Random.Range (0, cnt)].gameObject.SetActive (true);
				
		cnt = roadsArray.Length;		
		for (int i=0; i<cnt; i++) {
			roadsArray[i].gameObject.SetActive(false);						
		}	
        if (cnt > 0) roadsArray [Random.Range (0, cnt)].gameObject.SetActive (true);
				
		cnt = sidePropsArray.Length;	
		for (int i=0; i<cnt; i++) {
			sidePropsArray[i].gameObject.SetActive(false);						
		}

		int bCnt = buildingsArray.Length;
		for (int i=0; i<bCnt; i++) {
			buildingsArray[i].gameObject.SetActive(false);						
		}
				
		// cnt still holds the side-prop count here, since bCnt was used for buildings.
		if (!clRoadManager.noPropsMode && cnt > 0) {						
			sidePropsArray[Random.Range(0,cnt)].gameObject.SetActive(true);
		}
		// A building shows with one-in-three odds, turned a random multiple of 90 degrees.
		if (!clRoadManager.noPropsMode && Random.Range (0, 3) == 0 && bCnt > 0) {			
			int bIdx = Random.Range (0, bCnt);
			buildingsArray[bIdx].gameObject.SetActive(true);
			buildingsArray[bIdx].localRotation = Quaternion.Euler(0, 90*Random.Range(0, 4),0);
		}		
	}

	public void RandomizeRubble() {
		int bCnt = this.rubbleArray.Length;
		for (int i=0; i<bCnt; i++) {
			// Each rubble piece shows with even odds and gets a random quarter-turn, so the
			// pattern differs per block.
			this.rubbleArray[i].gameObject.SetActive(Random.Range(0,2) == 0);
			this.rubbleArray[i].localRotation = Quaternion.Euler(0, 90*Random.Range(0, 4),0);
		}
	}

	public void HideAllRubble() {
		int bCnt = this.rubbleArray.Length;
		for (int i=0; i<bCnt; i++) {
			this.rubbleArray[i].gameObject.SetActive(false);						
		}
	}

	public void AttachEnemy( clEnemyBase theEnemy ){
		enemyList.Add (theEnemy);		
	}
    public void ClearEnemyList()
    {
        enemyList.Clear();
    }
}
