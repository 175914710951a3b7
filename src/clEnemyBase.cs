/*
 * Holds what every pooled road object shares: factory bookkeeping, prefab settings, life, and
 * links to the maestro, jumper and dispenser. Start and Init both pull those links from
 * clGameRefs.pEngine, so the engine's holder must be assigned before either runs. Kill marks the
 * object killed and available, runs the KillFX hook and reports its id to the dispenser. Finish
 * only resets availability and state. Subclasses fill in the empty virtual hooks.
 */
using UnityEngine;

//------------------------------------------------------------------------
//----------------------------------------------------------- clEnemyBase
//------------------------------------------------------------------------
// clEnemyBase.cs
// description: what every pooled road object (zombie, coin) shares with the factory
//--------------------------------------------------------------------
public class clEnemyBase : MonoBehaviour
{
    public const int cSTATE_UNUSED = -333;
    public const int cSTATE_KILLED = 100;

    //------------------------------------------------------------------------
    //----------------------------------------------------------- PROPERTIES
    //------------------------------------------------------------------------
    // set by the factory
    public int id;
    /// <summary>
    /// Stays at -333 until something changes it. Kill sets it to 100, and Finish puts it back to
    /// -333.
    /// </summary>
    public int currentState = cSTATE_UNUSED;
    public int factoryType;
    public Vector3 defaultFactoryPosition;
    public Transform factoryParent;

    // prefab settings
    public bool isAvailable = true;
    public bool bypassEnemyCount;               // coins do not count as enemies
    public int enemyDifficultyLevel;
    public float defaultLife = 1f;
    public float damage;
    public Transform aimZone;
    public Transform[] jumpPivots;              // where the player lands, one per visual variant
    public GameObject[] objects;                // the visual variants
    public int selectedObjectID;

    public float currentLife;
    public bool willDie;

    protected clMaestro maestro;
    protected clJumper jumper;
    protected clEnemyDispenser enemyDispenser;

    //------------------------------------------------------------------------
    public virtual void Start()
    {
        mFetchReferences();
    }

    private void mFetchReferences()
    {
        // All three links come from the engine script. An object whose Start or Init has not run
        // yet holds nulls.
        maestro = clGameRefs.pEngine.pScript.maestro;
        jumper = clGameRefs.pEngine.pScript.jumper;
        enemyDispenser = clGameRefs.pEngine.pScript.enemyDispenser;
    }

    public virtual void Init()
    {
        mFetchReferences();
    }

    public virtual void Finish()
    {
        // Finish resets the state without reporting to the dispenser. Only Kill tells the
        // dispenser.
        isAvailable = true;
        currentState = cSTATE_UNUSED;
    }

    public bool IsAvailable()
    {
        return isAvailable;
    }

    //------------------------------------------------------------------------
    //--- Back to the factory's pool; the dispenser is told so it can count it out
    public void Kill()
    {
        currentState = cSTATE_KILLED;
        KillFX();
        isAvailable = true;
        // Runs after KillFX and after the object is marked available.
        enemyDispenser.NotifyEnemyHasBeenKilled(id);
    }

    public void GoUnder()
    {
        // Going under counts as a kill, with the same effects and dispenser notice.
        Kill();
    }

    public virtual void PauseAnimations() { }
    public virtual void UnPauseAnimations() { }
    public virtual void StartEnemy(int maestroNode, int param) { }
    public virtual void StartEnemy(Vector3 startPos, int param) { }
    public virtual void ParentRoadIsGone() { }
    public virtual void Process() { }
    public virtual void KillFX() { }
    public virtual void NotifyTakeDamage(float damageVal, int damageSource, int damageSourceId = -1) { }
}
