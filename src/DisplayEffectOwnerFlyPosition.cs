/*
 * A three-stage effect on one shared pooled sprite: an owner animation, a flight, then an in-air
 * position animation. TheInit clones the host, places it near the owner and registers with its
 * DisplayEffectMapFly, whose FixedUpdate then calls TheUpdate. Each stage's COMPLETE starts the
 * next one. When the position stage finishes, the host is deactivated, handed back, and completion
 * is dispatched. All stages draw at TargetTransform.
 */
using UnityEngine;
using XEngine;

public class DisplayEffectOwnerFlyPosition : DisplayEffect
{
    private DisplayEffectMapFly mMapFly;
    private Vector3 TargetTransform;

    public DisplayEffectMCOwner mOwner = new DisplayEffectMCOwner();
    public DisplayEffectMCFlyPosition mFly = new DisplayEffectMCFlyPosition();
    public DisplayEffectMCAirPosition mPosition = new DisplayEffectMCAirPosition();
    public DisplayEffectOwnerFlyPosition()
    {

    }
    public void Display_EffectOwnerFlyPosition(Eff param)
    {
        Display_Effect(param);
        mOwner.Display_EffectMCOwner(param, 1);
        mFly.Display_EffectMCFlyPosition(param, 2);
        mPosition.Display_EffectMCAirPosition(param, 3);
    }
    public override void TheInit()
    {
        base.TheInit();
        DisplayObjectPlayer owner = DisplayMap.mLayerMid.find_object(mParam.ownerID) as DisplayObjectPlayer;
        GameObject fef = GameMsgReceive.CloneAttackEffect(true);
        fef.transform.parent = Global.mGameReceive.transform;
        // The start point is the owner's position minus half the clothing sprite's local offset.
        // For example, an owner at (100,50) with a clothing offset of (0,40) starts at (100,30).
        fef.transform.localPosition = owner.gameObject.transform.localPosition - owner.Clothing_sprite.gameObject.transform.localPosition / 2;
        TargetTransform = owner.gameObject.transform.localPosition - owner.Clothing_sprite.gameObject.transform.localPosition / 2;
        tk2dSprite EffectSprite = fef.GetComponent<tk2dSprite>();
        mMapFly = fef.GetComponent<DisplayEffectMapFly>();
        mMapFly._OwnerFlyPosition = this;
        mOwner.COMPLETE = processComplete1;
        mFly.COMPLETE = processComplete2;
        mPosition.COMPLETE = processComplete3;
        // Both the owner and position stages skip player registration because the sprite is shared
        // and owned by the pooled host.
        mOwner.isAddEffect = false;
        mOwner.EffectObj = EffectSprite;
        mFly.EffectObj = EffectSprite;
        mPosition.isAddEffect = false;
        mPosition.EffectObj = EffectSprite;
        mOwner.TheInit();
        mFly.TheInit();
        mPosition.TheInit();
    }
    public override void DestroyTheEnd()
    {
        mOwner.DestroyTheEnd();
        mOwner = null;
        mFly.DestroyTheEnd();
        mFly = null;
        mPosition.DestroyTheEnd();
        mPosition = null;
        base.DestroyTheEnd();
    }

    public override void TheUpdate()
    {
        mOwner.Draw(null, (int)TargetTransform.x, (int)TargetTransform.y);
        mFly.Draw(null, (int)TargetTransform.x, (int)TargetTransform.y);
        mPosition.Draw(null, (int)TargetTransform.x, (int)TargetTransform.y);

        mOwner.TheUpdate();
        mFly.TheUpdate();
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
        mFly.start();
    }
    private void processComplete2()
    {
        // The draw point moves to wherever the flight left the host, with z fixed at -200. Only x
        // and y reach Draw.
        TargetTransform = new Vector3(mMapFly.transform.localPosition.x, mMapFly.transform.localPosition.y, -200);
        mPosition.start();
    }
    private void processComplete3()
    {
        mMapFly.gameObject.SetActive(false);
        GameMsgReceive.DestroyAttackEffect(mMapFly.gameObject);
        dispatchComplete(mPosition.EffectObj);
        DestroyTheEnd();
    }
}
