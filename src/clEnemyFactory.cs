/*
 * Pools enemy objects: Init instantiates a fixed number of copies of each prefab into one array,
 * grouped by type so that each type occupies a contiguous index range recorded in
 * enemyTypeStartingIndexes. Callers take free slots through GetEnemyOfTypeIndex, and the array
 * index also serves as the enemy's id. Process forwards work to entries not marked unused, Finish
 * calls Finish on every entry, and GetNearestZombieAhead_Z searches the cENEMY_I range for the
 * closest idle enemy ahead of a z position.
 */
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using Object = System.Object;

//------------------------------------------------------------------------
//----------------------------------------------------------- clEnemyFactory
//------------------------------------------------------------------------
// clEnemyFactory.cs
// description: shopowner in charge of reviving characters...
//--------------------------------------------------------------------

public class clEnemyFactory : MonoBehaviour
{
    /// <summary>
    /// Damage source codes passed to NotifyTakeDamage.
    /// </summary>
    public const int cDAMAGE_SOURCE_PLAYER = 0;
    public const int cDAMAGE_SOURCE_PLAYER_BULLET = 1;
    public const int cDAMAGE_SOURCE_ENEMY = 2;

    /// <summary>
    /// Type indices into enemyPrefabs and enemyTypeCacheCount, so the prefab order has to match
    /// them.
    /// </summary>
    public const int cENEMY_I = 0;
    public const int cCOIN = 1;

    //------------------------------------------------------------------------
    //----------------------------------------------------------- PROPERTIES
    //------------------------------------------------------------------------
    // public properties
    public clEnemyBase[] enemyPrefabs;

    /// <summary>
    /// Copies to create per prefab, indexed like enemyPrefabs; Init reads both arrays with the same
    /// index, so this needs at least as many entries as there are prefabs.
    /// </summary>
    public int[] enemyTypeCacheCount;
    public clEnemyBase[] enemyArray;
    /// <summary>
    /// Array length cached at the end of Init and used as the loop bound in Process.
    /// </summary>
    int ENEMY_COUNT;

    public int[] enemyTypeStartingIndexes;

    /// <summary>
    /// Copies are parked far outside the play area; Init adds a further -5000 on z, so parked
    /// copies sit at local z = -10000.
    /// </summary>
    public static readonly Vector3 cDEFAULT_ENEMY_POSITION = new Vector3(0, 0, 0 - 5000);
    public static readonly float cDEFAULT_ENEMY_TYPE_SPACING = 2;

    /// <summary>
    /// Counter behind GetNewGUID.
    /// </summary>
    public int GUID_Generator;
    //------------------------------------------------------------------------

    // ENEMY System


    public void Init()
    {
        // The pool size is the sum of per-type counts: counts {10, 5} give 15 slots with starting
        // indexes {0, 10}.
        int theTotalCacheSize = 0;
        for (int i = 0; i < System.Linq.Enumerable.Count(enemyTypeCacheCount); i++)
        {
            theTotalCacheSize += enemyTypeCacheCount[i];
        }
        enemyArray = new clEnemyBase[theTotalCacheSize];

        enemyTypeStartingIndexes = new int[System.Linq.Enumerable.Count(enemyTypeCacheCount)];

        int theItemArrayCounter = 0;

        for (int i = 0; i < System.Linq.Enumerable.Count(enemyPrefabs); i++)
        {
            enemyTypeStartingIndexes[i] = theItemArrayCounter;

            for (int j = 0; j < this.enemyTypeCacheCount[i]; j++)
            {
                GameObject theNewInstance = Instantiate(enemyPrefabs[i].gameObject);
                theNewInstance.name = enemyPrefabs[i].name + j.ToString();
                theNewInstance.transform.parent = this.transform;
                // Each copy is offset 2 units on x per slot and 3 on y per type so parked copies
                // do not overlap: slot 12, of type 1, sits at (24, 3, -10000).
                theNewInstance.transform.localPosition = clEnemyFactory.cDEFAULT_ENEMY_POSITION + new Vector3(theItemArrayCounter * clEnemyFactory.cDEFAULT_ENEMY_TYPE_SPACING, 3 * i, -5000);

                clEnemyBase arrayEItem = theNewInstance.GetComponent<clEnemyBase>();
                if (arrayEItem)
                {
                    this.enemyArray[theItemArrayCounter] = arrayEItem;

                    // The id equals the slot index, which SpawnEnemy returns to the dispenser and
                    // NotifyEnemyHasBeenKilled receives back.
                    this.enemyArray[theItemArrayCounter].id = theItemArrayCounter;

                    this.enemyArray[theItemArrayCounter].currentState = clEnemyBase.cSTATE_UNUSED;
                    this.enemyArray[theItemArrayCounter].factoryType = i;
                    // Stored so KillFX can return the object to this parking spot under the
                    // factory.
                    this.enemyArray[theItemArrayCounter].defaultFactoryPosition = theNewInstance.transform.localPosition;
                    this.enemyArray[theItemArrayCounter].factoryParent = this.transform;

                    theItemArrayCounter++;
                }
                else
                {
                    Debug.Log("ERROR: Unable to create enemy Type with index: " + i);
                    break;
                }
            }
        }

        this.ENEMY_COUNT = this.enemyArray.Length;
    }

    public void Process()
    {
        // Slots still in cSTATE_UNUSED are skipped.
        for (int i = 0; i < this.ENEMY_COUNT; i++)
        {
            if (this.enemyArray[i].currentState!=clEnemyBase.cSTATE_UNUSED)
            {
                this.enemyArray[i].Process();
            }
        }
    }
    //--------------------------------------------------------------------------
    //-----------
    //----------- GetEnemyOfTypeIndex()
    //-----------
    public int GetEnemyOfTypeIndex(int typeIndex)
    {
        //--------------- The kind of enemy we want to return is always in a specific range in array
        for (int i = this.enemyTypeStartingIndexes[typeIndex]; i < this.enemyTypeStartingIndexes[typeIndex] + this.enemyTypeCacheCount[typeIndex]; i++)
        {
            // Returns the first available slot in the type's range; with counts {10, 5}, type 1
            // checks slots 10 to 14 in order.
            if (this.enemyArray[i].isAvailable)
            {
                return i;
            }
        }
        Debug.Log("WARNING: Out of enemy cache for enemy index type " + typeIndex);

        return -1;//All out!
    }
    //--------------------------------------------------------------------------
    public int GetNewGUID()
    {
        // Increments before returning, so starting from 0 the first id is 1.
        GUID_Generator++;
        return GUID_Generator;
    }
    //--------------------------------------------------------------------------
    public void Finish()
    {

        // Finish is called on every slot, whether in use or not.
        for (int i = 0; i < this.enemyArray.Length; i++)
        {
            this.enemyArray[i].Finish();
        }

    }

    //--------------------------------------------------------------------
    //-----------
    //----------- GetNearestZombieAhead_Z()
    //-----------
    //---- Provide the already calculated trackLow value
    public int GetNearestZombieAhead_Z(float playerZ,int playerTrack)
    {
        // Best distance and index per searched type, one element for each entry of theTypeArray.
        int [] theTypeArray = new int[1] { cENEMY_I };
        float [] theDistanceArray = new float[]{999999};
        int [] theIndexArray = new int[]{-1};


        for (int i=0;i<theTypeArray.Length;i++)
        {
            // The scan leaves the type's block at the first slot of another factoryType, relying
            // on the contiguous layout built by Init.
            for (int j=this.enemyTypeStartingIndexes[theTypeArray[i]];j<this.enemyArray.Length;j++)
            {
                if (this.enemyArray[j].factoryType!=theTypeArray[i])
                {
                    break;
                }

                // Only enemies in clEnemy_I.STATE_IDLE count, and only those at or beyond playerZ.
                if (this.enemyArray[j].currentState==clEnemy_I.STATE_IDLE)
                {

                    float theEnemyZ = this.enemyArray[j].transform.position.z;
                    float theEnemyX = this.enemyArray[j].transform.position.x;
                    //------- Not ahead of player
                    if (theEnemyZ<playerZ)
                    {
                        continue;
                    }

                    //------- Initialize global variable with this value
                    if (theIndexArray[i]==-1)
                    {
                        theIndexArray[i] = j;
                        theDistanceArray[i] = theEnemyZ - playerZ;

                        continue;
                    }

                    //-------- Evaluate against the current
                    float theNewDistance = theEnemyZ - playerZ;
                    if (theNewDistance < theDistanceArray[i])
                    {
                        theDistanceArray[i] = theNewDistance;
                        theIndexArray[i] = j;
                    }
                }
            }
        }

        // Picks the closest result across the searched types, or -1 if none is ahead: idle enemies
        // at z 30 and 12 with playerZ 10 give distances 20 and 2, so the one at 12 wins.
        int theSelectedIndex = -1;
        float theMinimumDistance = 999999;
        for (int i=0;i<theTypeArray.Length;i++)
        {
            if (theIndexArray[i]==-1)
            {
                continue;//safeguard
            }
            if (theSelectedIndex==-1)
            {
                theSelectedIndex = theIndexArray[i];
                theMinimumDistance = theDistanceArray[i];
            }
            else if ( theDistanceArray[i] < theMinimumDistance )
            {
                theSelectedIndex = theIndexArray[i];
                theMinimumDistance = theDistanceArray[i];
            }
        }

        return theSelectedIndex;
    }
    //--------------------------------------------------------------------
}
