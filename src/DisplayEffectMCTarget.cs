/*
 * Same lifecycle as the owner stage, but keyed on mParam.paramID. Init attaches the stage to that
 * target player unless isAddEffect was cleared. Teardown always tries to detach first. A target
 * that is not found on the middle layer is skipped silently in both places.
 */
using UnityEngine;
using XEngine;
public class DisplayEffectMCTarget : DisplayEffectMC
{
    public bool isAddEffect = true;
    public DisplayEffectMCTarget()
    {

    }
    public void Display_EffectMCTarget(Eff param, int resID)
    {
        Display_EffectMC(param, resID);
    }
    public override void TheInit()
    {
        base.TheInit();
        if (!isAddEffect)
            return;
        DisplayObjectPlayer target = DisplayMap.mLayerMid.find_object(mParam.paramID) as DisplayObjectPlayer;
        if (target != null)
        {
            target.add_effect(this);
        }
    }
    public override void DestroyTheEnd()
    {
        DisplayObjectPlayer target = DisplayMap.mLayerMid.find_object(mParam.paramID) as DisplayObjectPlayer;
        if (target != null)
        {
            target.remove_effect(this);
        }
        base.DestroyTheEnd();
    }
}
