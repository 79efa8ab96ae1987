/*
 * Shows an effect fixed at a map grid cell. TheInit stores that cell's pixel point, which is the
 * cell size times the cell plus an offset of 24 and 32. When isAddEffect is set, it also registers
 * mObj in the middle layer at the cell. Each update plays or stops the AudioSource on EffectObj
 * depending on whether the point lies within a camera-scaled box around DisplayMap.mTarget.
 * DestroyTheEnd removes that audio component and mObj before the base teardown.
 */
using UnityEngine;
using XEngine;
using System;

public class DisplayEffectMCPosition : DisplayEffectMC
{
    public DisplayObjectEffect mObj;
    public int mForHuoqiang;
    public bool isAddEffect = true;
    private Vector2 mCan = Vector2.one;

    public DisplayEffectMCPosition()
    {

    }
    public void Display_EffectMCPosition(Eff param, int resID)
    {
        Display_EffectMC(param, resID);
    }
    public override void TheInit()
    {
        base.TheInit();
        mCan = new Vector2(mParam.paramX * BackGround.MAP_GRID_WIDTH + 24, mParam.paramY * BackGround.MAP_GRID_HEIGHT + 32);
        if (isAddEffect)
        {
            // When isAddEffect is true, mObj must be assigned before TheInit.
            mObj.set_owner(DisplayMap.mLayerMid);
            mObj.set_position(mParam.paramX, mParam.paramY);
            mObj.mEffectMC = this;
            DisplayMap.mLayerMid.add_object(mObj);
        }
    }
    public override void TheUpdate()
    {
        base.TheUpdate();
        if (EffectObj != null)
        {
            if (DisplayMap.mTarget != null && isInMap())
            {
                AudioSource m_AudioClip = EffectObj.GetComponent<AudioSource>();
                // Playing only when the clip is not already playing keeps it from restarting on
                // every update.
                if (m_AudioClip != null && m_AudioClip.enabled && !m_AudioClip.isPlaying)
                    m_AudioClip.Play();
            }
            else
            {
                AudioSource m_AudioClip = EffectObj.GetComponent<AudioSource>();
                if (m_AudioClip != null && m_AudioClip.isPlaying)
                    m_AudioClip.Stop();
            }
        }
    }
    public bool isInMap()
    {
        // Each axis is checked separately against the map size times orthographicSize, cast to
        // int. With mWidth 10 and size 5, the X distance must be under 50 pixels. Callers must
        // make sure mTarget is not null first.
        if (Math.Abs(DisplayMap.mTarget.mPixelPositionX - mCan.x) < (int)(DisplayMap.mWidth * Camera.main.orthographicSize) && Math.Abs(DisplayMap.mTarget.mPixelPositionY - mCan.y) < (int)(DisplayMap.mHeight * Camera.main.orthographicSize))
            return true;
        return false;
    }
    public override void DestroyTheEnd()
    {
        if (EffectObj != null)
        {
            AudioSource m_AudioClip = EffectObj.GetComponent<AudioSource>();
            if (m_AudioClip != null)
            {
                GameObject.Destroy(m_AudioClip);
            }
        }
        if (mObj != null)
        {
            DisplayMap.mLayerMid.remove_object(mObj);
            mObj.DestroyTheEnd(true);
            // Clearing mObj keeps a repeated destroy from removing the object again.
            mObj = null;
        }
        base.DestroyTheEnd();
    }
}
