/*
 * Draws an effect clip at the object's pixel position converted to screen coordinates, and drops
 * the clip reference before base teardown.
 */
using UnityEngine;

public class DisplayObjectEffect : DisplayPixesObject
{
    public DisplayEffectMC mEffectMC;

    public override void DestroyTheEnd(bool _destroy)
    {     
        mEffectMC = null;
        base.DestroyTheEnd(_destroy);
    }

    public override void render()
    {
        if (mEffectMC != null)
            mEffectMC.Draw(this, DisplayMap.Pixel2ScreenX(this.mPixelPositionX), DisplayMap.Pixel2ScreenY(this.mPixelPositionY));
    }
}
