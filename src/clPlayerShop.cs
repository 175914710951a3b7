/*
 * Shows a shop character as unlocked or locked by swapping the renderer between its color and
 * greyscale materials, and cross-fades its animator between a plain idle and a crossed-arms idle.
 * Renderer and Animator are linked in the inspector and used directly, so both must be assigned.
 */
using UnityEngine;

public class clPlayerShop : MonoBehaviour
{
    public Renderer pRenderer = null; //link
    public Animator pAnimator = null; //link

    [System.Serializable]
    public struct stMaterial
    {
        public Material Greyscale;
        public Material Color;
    }

    // === properties

    public stMaterial pMaterial;

    // === private

    private readonly int cANIM_STATE_IDLE = Animator.StringToHash("Base Layer.Idle");
    private readonly int cANIM_STATE_IDLE_CROSS_ARMS = Animator.StringToHash("Base Layer.Idle_CrossedArms");
    
    // === messages

    void Start()
    {
    }

    void Update()
    {
    }

    // === interface

    public void mAnimIdle()
    {
        // The 0.25 is a normalized transition duration, so the blend lasts a quarter of the
        // state's length.
        this.pAnimator.CrossFade(cANIM_STATE_IDLE, 0.25f);
    }

    public void mAnimCrossArms()
    {
        this.pAnimator.CrossFade(cANIM_STATE_IDLE_CROSS_ARMS, 0.25f);
    }

    public void mSetUnlocked()
    {
        // An unset material leaves whatever material the renderer already has.
        if (this.pMaterial.Color != null)
            this.pRenderer.material = this.pMaterial.Color;
    }

    public void mSetLocked()
    {
        if (this.pMaterial.Greyscale != null)
            this.pRenderer.material = this.pMaterial.Greyscale;
    }
}
