/*
 * Makes the flying effect head for a target player. After the base init has set the source and the
 * paramX/paramY destination, TheInit replaces the destination with the target's MoveX/MoveY cell
 * when the target is found. It also copies the owner's facing direction. Update and drawing defer
 * to the base.
 */
using UnityEngine;
using XEngine;
public class DisplayEffectMCFlyTarget : DisplayEffectMCFlyPosition
{
    public DisplayEffectMCFlyTarget()
    {

    }
    public void Display_EffectMCFlyTarget(Eff param, int resID)
    {
        Display_EffectMCFlyPosition(param, resID);
    }
    public override void TheInit()
    {
        base.TheInit();
        DisplayObjectPlayer target = DisplayMap.mLayerMid.find_object(mParam.paramID) as DisplayObjectPlayer;
        if (target != null)
        {
            mDestX = target.MoveX() * BackGround.MAP_GRID_WIDTH;
            mDestY = target.MoveY() * BackGround.MAP_GRID_HEIGHT;

        }
        DisplayObjectPlayer owner = DisplayMap.mLayerMid.find_object(mParam.ownerID) as DisplayObjectPlayer;
        if (owner != null)
        {
            mCurrentDir = owner.mPlayer.mCurrentDir;
        }
    }
    public override void TheUpdate()
    {
        if (!mPlayFlag)
            return;
        base.TheUpdate();
    }
    public override void Draw(DisplayPixesObject owner, int x, int y)
    {
        base.Draw(owner, x,y);
    }
}
