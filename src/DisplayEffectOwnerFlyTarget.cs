/*
 * A three-stage effect: an owner animation, a flight toward the player in mParam.paramID, then a
 * hit animation there. All three run on one cloned sprite host, whose DisplayEffectMapFly calls
 * back into TheUpdate. Each stage's COMPLETE starts the next. The draw point starts at the owner
 * and moves to the target when the flight ends. The last completion tears down all stages and
 * returns the host.
 */
using UnityEngine;
using XEngine;
public class DisplayEffectOwnerFlyTarget : DisplayEffect
{
    private DisplayEffectMapFly mMapFly;
    private Vector3 TargetTransform;
    private DisplayObjectPlayer target;

    public DisplayEffectMCOwner mOwner = new DisplayEffectMCOwner();
    public DisplayEffectMCFlyTarget mFly = new DisplayEffectMCFlyTarget();
    public DisplayEffectMCTarget mTarget = new DisplayEffectMCTarget();
    public DisplayEffectOwnerFlyTarget()
    {

    }
    public void Display_EffectOwnerFlyTarget(Eff param)
    {
        Display_Effect(param);
        mOwner.Display_EffectMCOwner(param, 1);
        mFly.Display_EffectMCFlyTarget(param, 2);
        mTarget.Display_EffectMCTarget(param, 3);
    }
    public override void TheInit()
    {
        // The target may be missing. In that case processComplete2 falls back to the host's final
        // position.
        target = DisplayMap.mLayerMid.find_object(mParam.paramID) as DisplayObjectPlayer;
        GameObject fef = GameMsgReceive.CloneAttackEffect(true);
        fef.transform.parent = Global.mGameReceive.transform;
        DisplayObjectPlayer owner = DisplayMap.mLayerMid.find_object(mParam.ownerID) as DisplayObjectPlayer;
        fef.transform.localPosition = owner.gameObject.transform.localPosition;
        TargetTransform = owner.gameObject.transform.localPosition;
        tk2dSprite EffectSprite = fef.GetComponent<tk2dSprite>();
        mMapFly = fef.GetComponent<DisplayEffectMapFly>();
        mMapFly._OwnerFlyTarget = this;
        mOwner.COMPLETE = processComplete1;
        mFly.COMPLETE = processComplete2;
        mTarget.COMPLETE = processComplete3;
        mOwner.isAddEffect = false;
        mOwner.EffectObj = EffectSprite;
        mFly.EffectObj = EffectSprite;
        mTarget.isAddEffect = false;
        mTarget.EffectObj = EffectSprite;
        mOwner.TheInit();
        mFly.TheInit();
        mTarget.TheInit();
        // These values are set after the stages' TheInit, so they are the ones in effect. The
        // flight gets 0. The hit gets -1 when the owner's Direction is 4 or less and -2 otherwise;
        // for example, Direction 6 gives -2.
        mFly.mCurrentDir = 0;
        mTarget.mCurrentDir = owner.mPlayer.Direction <= 4 ? -1 : -2;
    }
    public override void TheUpdate()
    {
        mOwner.Draw(null, (int)TargetTransform.x, (int)TargetTransform.y);
        mFly.Draw(null, (int)TargetTransform.x, (int)TargetTransform.y);
        mTarget.Draw(null, (int)TargetTransform.x, (int)TargetTransform.y);
        mOwner.TheUpdate();
        mFly.OnlyFlyDrawForFireBall();
        mFly.TheUpdate();
        mTarget.TheUpdate();
        base.TheUpdate();
    }
    public override void start()
    {
        mOwner.start();
        base.start();
    }
    private void processComplete1()
    {
        mFly.start();
    }
    private void processComplete2()
    {
        if (target != null)
        {
            // z is dropped to 0, but only x and y are passed to Draw.
            TargetTransform = new Vector3(target.gameObject.transform.localPosition.x, target.gameObject.transform.localPosition.y, 0);
        }
        else
        {
            TargetTransform = mMapFly.transform.localPosition;
        }
        mTarget.EffectObj.gameObject.SetActive(true);
        mTarget.start();
    }
    private void processComplete3()
    {
        DestroyTheEnd();
    }
    public override void DestroyTheEnd()
    {
        mOwner.DestroyTheEnd();
        mOwner = null;
        mFly.DestroyTheEnd();
        mFly = null;
        mTarget.DestroyTheEnd();
        mTarget = null;
        // After all three stages are torn down, the host is deactivated and handed back to
        // GameMsgReceive. The reference is then cleared.
        mMapFly.DestroyMaterial();
        mMapFly.gameObject.SetActive(false);
        GameMsgReceive.DestroyAttackEffect(mMapFly.gameObject);
        mMapFly = null;
        base.DestroyTheEnd();
    }
}
