/*
 * Defines a pooled enemy that the dispenser places at a maestro dispenser node, after which it
 * moves along its z axis at the road's scroll speed times clEngine.scrollFactor and kills itself
 * once past z = -10. StartEnemy positions it and shows one randomly chosen object from objects.
 * Process moves it, spins it and, optionally, lowers it to the ground with a shadow beneath.
 * Lethal damage or passing the end of the play area calls Kill, KillFX returns the object to its
 * factory parking spot, and touching another enemy damages that enemy.
 */
using System;
using System.Linq;
using UnityEngine;

//------------------------------------------------------------------------
//----------------------------------------------------------- clEnemy_I
//------------------------------------------------------------------------
// clEnemy_I.cs
public class clEnemy_I : clEnemyBase
{
    //State constants
    public const int STATE_IDLE = 0;
    /// <summary>
    /// Process does nothing in STATE_DEAD, and GetNearestZombieAhead_Z considers only STATE_IDLE.
    /// </summary>
    public const int STATE_DEAD = 100;

    //------------------------------------------------------------------------
    //----------------------------------------------------------- PROPERTIES
    //------------------------------------------------------------------------
    // public properties
    public Transform rotatingObj;
    public Transform shadowObject;
    //------------------------------------------------------------------------
    // private properties
    private Transform pTransform;

    //--------Desired spin parameters
    public Vector3 rotationVector;
    /// <summary>
    /// Captured in Start only when doRotation is set; Process adds rotationVector times Time.time
    /// to it.
    /// </summary>
    private Vector3 initialRotation;
    public bool doRotation;

    //--------Desired parabolic parameteres
    public bool useGravity;

    /// <summary>
    /// Overwritten from clRoadManager.scrollSpeed on every idle Process call, so this default
    /// matters only before that first call.
    /// </summary>
    public float zTranslationSpeed = -70f;

    public override void Start()
    {
        base.Start();

        // StartEnemy and Process use this cached transform, so Start must have run before
        // StartEnemy.
        pTransform = transform;
        if (doRotation)
        {
            initialRotation = rotatingObj.eulerAngles;
        }
    }

    public override void Finish()
    {
        // The object is moved back under the factory before base cleanup runs.
        this.transform.parent = this.factoryParent;
        base.Finish();
    }

    //------------------------------------------------------------------------

    public override void PauseAnimations()
    {
    }

    public override void UnPauseAnimations()
    {
    }

    public override void Init()
    {
        base.Init();

        // Marks the slot as taken so GetEnemyOfTypeIndex skips it, and restores full life.
        this.isAvailable = false;
        this.currentState = STATE_IDLE;
        currentLife = defaultLife;
        this.willDie = false;
    }

    //--------------------------------------------------------------------------
    public override void StartEnemy(int maestroNode, int param)
    {
        //--------------------Place at proper node
        if (param == 0)
        {//Opening spawn
            // A param of 0 puts it exactly on the node; any other value shifts it by param along
            // world z, so param 20 starts it 20 units further along.
            pTransform.position = maestro.dispenser[maestroNode].transform.position;
        }
        else
        {//Closing spawn
            pTransform.position = maestro.dispenser[maestroNode].transform.position + (new Vector3(0, 0, param));
        }

        //--------------------Reset itself
        this.willDie = false;

        // Random.Range with ints excludes the upper bound, so exactly one of objects[0] to
        // objects[Length-1] is shown and the rest are hidden.
        this.selectedObjectID = UnityEngine.Random.Range(0,objects.Length);

        for (int i=0; i<objects.Length ;i++)
        {
            objects[i].SetActive(i==selectedObjectID);
        }

        // Node 0 faces -90 degrees about y, and every other node +90.
        if (maestroNode==0)
        {
            objects[selectedObjectID].transform.localRotation = Quaternion.Euler(0,-90,0);
        }
        else
        {
            objects[selectedObjectID].transform.localRotation = Quaternion.Euler(0,90,0);
        }

        this.currentState = STATE_IDLE;
    }
    //--------------------------------------------------------------------------
    public override void StartEnemy(Vector3 startPos,int param)
    {
        Debug.Log("Should not be used!");
    }

    //--------------------------------------------------------------------------
    public override void ParentRoadIsGone()
    {
    }

    //--------------------------------------------------------------------------
    public override void Process()
    {
        switch (this.currentState)
        {
            case STATE_IDLE:

                // The speed follows the road on every call and is then scaled by the global
                // scrollFactor, which the dispenser raises with difficulty.
                zTranslationSpeed = clRoadManager.scrollSpeed;

                if (doRotation)
                {
                    // The angle is computed from Time.time rather than accumulated, so a
                    // rotationVector of (0, 90, 0) means 90 degrees per second of game time.
                    rotatingObj.rotation = Quaternion.Euler(initialRotation + (rotationVector * Time.time));
                }

                //---------------------------------------- ROTARY MOVEMENT
                //---------------- Tranlation, go backwards  (-Scroll speed from the road)
                //---------------- Death process, eventually will get called at pool call
                //---------------- Processing affected factors
                pTransform.Translate(new Vector3(0, 0, zTranslationSpeed * Time.deltaTime*clEngine.scrollFactor ));

                //------------------------------------------------------- PARABOLIC GRAVITY
                if (useGravity)
                {
                    // While above y = 0 it drops at a fixed 9 units per second in world space, and
                    // the shadow is kept directly below on the ground plane.
                    if (pTransform.position.y > 0)
                    {
                        pTransform.Translate(new Vector3(0,-9f,0)*Time.deltaTime,Space.World);
                    }
                    shadowObject.position = new Vector3(pTransform.position.x,0, pTransform.position.z);
                }

                if (pTransform.position.z < -10)
                {//Play area ended
                    this.Kill();
                }

                break;

            case STATE_DEAD:
                break;

            default:

                break;
        }
    }

    //--------------------------------------------------------------------
    public override void KillFX()
    {
        //--------- Put it back to the factory parent
        pTransform.parent = factoryParent;
        // Returns to the parking position that the factory stored in Init.
        pTransform.localPosition = defaultFactoryPosition;
    }
    //--------------------------------------------------------------------
    public override void NotifyTakeDamage(float damageVal, int damageSource,int damageSourceId)
    {
        // After lethal damage further hits are ignored, so Kill is reached only once per death.
        if (this.willDie)
        {
            return;
        }

        Vector3 theHitPos = Vector3.zero;
        this.currentLife -= damageVal;

        if (this.currentLife <= 0)
        {
            this.willDie = true;
            theHitPos = aimZone.position;
            Kill();
        }
    }


    //---------------------------------------------------------------------------------
    //---------------------------------------------------------------------------------
    //---------------------------------------------------------------------------------
    public void GiveCollectorReward()
    {
        // Scores only while jumper is not marked to die, then refreshes the HUD values.
        if (!jumper.willDie)
        {
            clGameData.pProperties.pScore++;
            clGameRefs.pHUD.pScript.mUpdateValues();
        }
    }

    //-------------------------------------------------------------------------
    public void NTF_ENEMY_HIT(clNotification n)
    {

    }

    void OnTriggerEnter(Collider other)
    {
        // Touching another clEnemyBase deals this enemy's damage to it, tagged as enemy damage
        // with this slot's id; nothing happens while this enemy is dying.
        clEnemyBase theEnemyRef = other.GetComponent<clEnemyBase>();
        if (theEnemyRef)
        {
            if (!this.willDie)
            {
                theEnemyRef.NotifyTakeDamage(this.damage, clEnemyFactory.cDAMAGE_SOURCE_ENEMY,this.id);
            }
        }
    }
}
