/*
 * A single-stage effect that plays one owner-bound MC stage (resource 1) on a sprite made by the
 * owner's CloneEffect(2.5f). Start and update calls go to the stage before the base. When the
 * stage completes, the cloned sprite is dispatched as the result and the whole effect is torn
 * down.
 */
using UnityEngine;
using XEngine;
public class DisplayEffectOwner : DisplayEffect
{
    public DisplayEffectMCOwner mOwner = new DisplayEffectMCOwner();

    public DisplayEffectOwner()
    {

    }
    public void Display_EffectOwner(Eff param)
    {
        Display_Effect(param);
        mOwner.Display_EffectMCOwner(param, 1);
    }
    public override void TheInit()
    {
        base.TheInit();
        DisplayObjectPlayer owner = DisplayMap.mLayerMid.find_object(mParam.ownerID) as DisplayObjectPlayer;
        // The owner must already be on the middle layer, because this lookup result is used
        // without a null check.
        mOwner.EffectObj = owner.CloneEffect(2.5f);
        mOwner.COMPLETE = processComplete1;
        mOwner.TheInit();
    }
    public override void DestroyTheEnd()
    {
        mOwner.DestroyTheEnd();
        mOwner = null;
        base.DestroyTheEnd();
    }

    public override void TheUpdate()
    {
        mOwner.TheUpdate();
        base.TheUpdate();
    }
    public override void start()
    {
        mOwner.start();
        base.start();
    }
    private void processComplete1()
    {
        dispatchComplete(mOwner.EffectObj);
        DestroyTheEnd();
    }
}
