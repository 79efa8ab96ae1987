/*
 * Plays a magic shield on a player in two stages that share one sprite. This clip uses resource 1
 * whatever resID is passed, and the owner clip in MCOwner uses resource 2 with looping locked.
 * TheInit attaches a cloned attack effect to the owner's game object, replaces any earlier shield
 * on that player, and sets COMPLETE to Nextstart. Nextstart then starts the looped clip and sets
 * COMPLETE to DestroyTheEnd.
 */
using UnityEngine;
using XEngine;

public class DisplayEffectMoFaDun : DisplayEffectMC
{
    private GameObject Effect;
    private DisplayObjectPlayer owner;
    private DisplayEffectMCOwner MCOwner = new DisplayEffectMCOwner();
    public DisplayEffectMoFaDun()
    {

    }
    public void Display_EffectMoFaDun(Eff param, int resID)
    {
        Display_EffectMC(param, 1);
        MCOwner.Display_EffectMCOwner(param, 2);
        MCOwner.mLoopLock = true;
    }
    public override void TheInit()
    {
        base.TheInit();
        owner = DisplayMap.mLayerMid.find_object(mParam.ownerID) as DisplayObjectPlayer;
        if (owner != null)
        {
            mCurrentDir = owner.mPlayer.mCurrentDir;
            owner.add_effect(this);
            Effect = GameMsgReceive.CloneAttackEffect(false);
            Effect.transform.parent = owner.gameObject.transform;
            Effect.transform.localPosition = new Vector3(0, 0, -100);
            EffectObj = (tk2dSprite)Effect.GetComponent("tk2dSprite");
            MCOwner.EffectObj = EffectObj;
            COMPLETE = Nextstart;
            // The player's earlier shield object is destroyed and its owner clip torn down, so the
            // new one takes its place.
            if (owner.MoFaDunEffect != null)
            {
                GameObject.Destroy(owner.MoFaDunEffect);
                if (owner.MoFaDun != null)
                    owner.MoFaDun.DestroyTheEnd();
            }
            owner.MoFaDun = MCOwner;
            owner.MoFaDunEffect = Effect;
 
            // Because && binds tighter than ||, the shield is hidden when a player-count limit is
            // set and reached, or whenever PlayerHide is on. The main player's shield is not
            // hidden.
            if (DisplayMap.mShowPlayerNum != -1 && DisplayMap.mLayerMid.UnHideObjs.Count >= DisplayMap.mShowPlayerNum || DisplayMap.PlayerHide)
            {
                if (!owner.mIsMain) owner.MoFaDunEffect.gameObject.SetActive(false);
            }
            // Playback is enabled only when the owner was found.
            mPlayFlag = true;
        }
    }
    private void Nextstart()
    {
        if (Effect != null)
        {
            Effect.name = "MoFaDun";
            MCOwner.start();
            MCOwner.TheInit();
            // The next completion ends the whole effect.
            COMPLETE = DestroyTheEnd;
        }
        else
        {
            DestroyTheEnd();
        }
    }
    public override void DestroyTheEnd()
    {
        DisplayObjectPlayer target = DisplayMap.mLayerMid.find_object(mParam.ownerID) as DisplayObjectPlayer;
        if (target != null)
        {
            target.remove_effect(this);
        }
        if (Effect != null)
        {
            Effect.SetActive(false);
            // The object goes back through DestroyAttackEffect, which pairs with CloneAttackEffect
            // in TheInit.
            GameMsgReceive.DestroyAttackEffect(Effect);
        }
        base.DestroyTheEnd();
    }
}
