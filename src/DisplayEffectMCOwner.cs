/*
 * A DisplayEffectMC stage bound to the effect's owner. After base init, it looks up the player
 * with mParam.ownerID on the middle layer, copies that player's current direction and registers
 * with it. On teardown it unregisters before the base cleanup runs.
 */
using UnityEngine;
using XEngine;
public class DisplayEffectMCOwner : DisplayEffectMC
{
    public bool isAddEffect = true;
    public DisplayEffectMCOwner()
    {

    }
    public void Display_EffectMCOwner(Eff param, int resID)
    {
        Display_EffectMC(param, resID);
        isOwnerEffect = true;
    }
    public override void TheInit()
    {
        base.TheInit();
        // The composite effects in this document clear this flag on stages that share one pooled
        // sprite. Those stages then skip both the direction copy and the registration.
        if (!isAddEffect) 
            return;
        DisplayObjectPlayer owner = DisplayMap.mLayerMid.find_object(mParam.ownerID) as DisplayObjectPlayer;
        if (owner != null)
        {
            mCurrentDir = owner.mPlayer.mCurrentDir;
            owner.add_effect(this);
        }
    }
    public override void DestroyTheEnd()
    {
        DisplayObjectPlayer owner = DisplayMap.mLayerMid.find_object(mParam.ownerID) as DisplayObjectPlayer;
        if (owner != null)
        {
            owner.remove_effect(this);
        }
        base.DestroyTheEnd();
    }
}
