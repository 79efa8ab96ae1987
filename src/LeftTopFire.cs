/*
 * Animates the top-left flame by cycling its frame sprites back and forth at a fixed interval,
 * with opacity scaled by the main character's level.
 */
using UnityEngine;

public class LeftTopFire : MonoBehaviour {

    public UISprite mFireSprite;
    private int mCount = 4;//序列帧总数
    private int mFireID = 1;//当前序列帧
    private bool mUp = true;//火焰变化向上
    private float Sp_time;
    public float mGap = 0.04f;
    
    void FixedUpdate()
    {
        if(Global.mInterClient == null || Global.mInterClient.mMainCharacter == null)
        {
            return;
        }
        // Subtracting mGap rather than zeroing keeps the surplus time, and each call advances at
        // most one frame.
        Sp_time += Time.deltaTime / Time.timeScale;
        if (Sp_time > mGap)
        {
            // Opacity is level × 0.05; for example, level 10 gives 0.5.
            mFireSprite.alpha = ((float)Global.mInterClient.mMainCharacter.mLevel) * 0.05f;

            mFireSprite.spriteName = "Fire0000" + mFireID;
            // Frames ping-pong 1, 2, 3, 4, 3, 2, 1, 2…, and the shown name is set before the index
            // moves.
            if (mUp)
            {
                mFireID++;
                if (mFireID == mCount)
                {
                    mUp = false;
                }
            }
            else
            {
                mFireID--;
                if (mFireID == 1)
                {
                    mUp = true;
                }
            }
            Sp_time -= mGap;
        }
    }


}
