/*
 * Chains two clips: an owner clip on an effect cloned from the owner player, then an air-position
 * clip. start launches only the owner clip. Its completion starts the position clip, and the
 * position clip's completion dispatches with the owner's EffectObj and destroys both.
 */
using UnityEngine;
using XEngine;

public class DisplayEffectOwnerPosition : DisplayEffect
{
    public DisplayEffectMCOwner mOwner = new DisplayEffectMCOwner();
    public DisplayEffectMCAirPosition mPosition = new DisplayEffectMCAirPosition();
    public DisplayEffectOwnerPosition()
    {

    }
    public void Display_EffectOwnerPosition(Eff param)
    {
        Display_Effect(param);
        mOwner.Display_EffectMCOwner(param, 1);
        mPosition.Display_EffectMCAirPosition(param, 2);
    }
    public override void TheInit()
    {
        base.TheInit();
        DisplayObjectPlayer owner = DisplayMap.mLayerMid.find_object(mParam.ownerID) as DisplayObjectPlayer;
        // This step needs the owner player to be present in the middle layer.
        mOwner.EffectObj = owner.CloneEffect(2.5f);
        mOwner.COMPLETE = processComplete1;
        mPosition.COMPLETE = processComplete3;
        mOwner.TheInit();
        mPosition.TheInit();
    }
    public override void DestroyTheEnd()
    {
        mOwner.DestroyTheEnd();
        mOwner = null;
        mPosition.DestroyTheEnd();
        mPosition = null;
        base.DestroyTheEnd();
    }

    public override void TheUpdate()
    {
        mOwner.TheUpdate();
        mPosition.TheUpdate();
        base.TheUpdate();
    }
    public override void start()
    {
        mOwner.start();
        base.start();
    }
    private void processComplete1()
    {
        mPosition.start();
    }
    private void processComplete3()
    {
        // Dispatching comes before DestroyTheEnd, because that call sets mOwner to null.
        dispatchComplete(mOwner.EffectObj);
        DestroyTheEnd();
    }
}
