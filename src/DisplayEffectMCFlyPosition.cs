/*
 * Moves an animated effect in a straight line from the owner's grid cell to a destination grid
 * cell over a fixed number of update steps. TheInit converts both ends to pixels by multiplying by
 * the map cell size, with the source shifted 30 pixels in Y, and then runs the base init.
 * TheUpdate advances the animation frame and mStep and dispatches completion once mStep reaches
 * mStepCount. The three draw methods interpolate the current point from mStep and turn the sprite
 * to face the flight direction. Draw hands the point to the base drawing with Y negated, while the
 * other two set EffectObj's transform directly with their own pivot corrections.
 */
using UnityEngine;
using XEngine;
public class DisplayEffectMCFlyPosition : DisplayEffectMC
{
    /// <summary>
    /// mStep counts updates since TheInit, and mStepCount is the number of updates the flight
    /// lasts.
    /// </summary>
    public int mStep = 0;
    public int mStepCount = 0;

    /// <summary>
    /// Source pixel coordinates stay at 0,0 when the owner player is not found in the middle layer.
    /// </summary>
    public int mSourceX = 0;
    public int mSourceY = 0;

    public int mDestX = 0;
    public int mDestY = 0;

    public DisplayEffectMCFlyPosition()
    {
    }
    public void Display_EffectMCFlyPosition(Eff param, int resID)
    {
        Display_EffectMC(param, resID);
    }
    public override void TheInit()
    {
        mStep = 0;
        // Ten updates per flight: with a horizontal distance of 100 pixels, step 3 places the
        // effect 100*3/10 = 30 pixels along.
        mStepCount = 10;
        mSourceX = 0;
        mSourceY = 0;
        DisplayObjectPlayer owner = DisplayMap.mLayerMid.find_object(mParam.ownerID) as DisplayObjectPlayer;
        if (owner != null)
        {
            mSourceX = owner.mLogicPositionX * BackGround.MAP_GRID_WIDTH;
            mSourceY = owner.mLogicPositionY * BackGround.MAP_GRID_HEIGHT - 30;
        }
        mDestX = mParam.paramX * BackGround.MAP_GRID_WIDTH;
        mDestY = mParam.paramY * BackGround.MAP_GRID_HEIGHT;

        // The base init runs only after source and destination are set.
        base.TheInit();
    }
    public override void DestroyTheEnd()
    {
        base.DestroyTheEnd();
    }
    public override void TheUpdate()
    {
        if (!mPlayFlag)
            return;
        mCurrentFrame++;
        // Until the animation reports loaded, the frame counter keeps growing without wrapping.
        if (mAnim.mLoaded && mCurrentFrame >= mAnim.mFrameCount)
            mCurrentFrame = 0;
        mStep++;
        // With mStepCount 10, completion is dispatched from the tenth update onward.
        if (mStep >= mStepCount)
            dispatchComplete(EffectObj);
    }
    public override void Draw(DisplayPixesObject owner, int x, int y)
    {
        if (!mPlayFlag)
            return;
        // Clamping keeps the interpolation divisor at least 1.
        if (mStepCount < 1)
            mStepCount = 1;
        // Multiplying before dividing keeps integer precision: a distance of 45 at step 3 of 10
        // gives 135/10 = 13.
        int _x = (mDestX - mSourceX) * mStep / Mathf.Max(1, mStepCount);
        int _y = (mDestY - mSourceY) * mStep / Mathf.Max(1, mStepCount);
        _x = mSourceX + _x;
        _y = mSourceY + _y;
        mAnim.mRoateEnable = true;
        // The angle of the flight vector plus a quarter turn, so a flight along +X gives pi/2.
        mAnim.mRoate = Mathf.Atan2(mDestY - mSourceY, mDestX - mSourceX) + ((float)Mathf.PI / 2f);
        base.Draw(owner, _x, -_y);
    }
    public void OnlyFlyDraw()
    {
        if (!mPlayFlag)
            return;
        if (mStepCount < 1)
            mStepCount = 1;
        int _x = (mDestX - mSourceX) * mStep / Mathf.Max(1, mStepCount);
        int _y = (mDestY - mSourceY) * mStep / Mathf.Max(1, mStepCount);
        _x = mSourceX + _x;
        _y = (mSourceY + _y) * -1;

        // Rotating the pivot vector (half the frame width, 3/5 of its height) and subtracting the
        // result from the unrotated vector shifts the sprite so it turns about that point instead
        // of the transform origin.
        int TempFrame = mAnim.GetIndex(0, mCurrentFrame);
        float Roate = Mathf.Atan2(mDestY - mSourceY, mDestX - mSourceX) + ((float)Mathf.PI / 2f);
        float VectorX = mAnim.mVDD.getWidth(TempFrame) / 2;
        float VectorY = mAnim.mVDD.getHeight(TempFrame) * 3 / 5;
        float Length = Mathf.Sqrt(VectorX * VectorX + VectorY * VectorY);
        float AngleA = Mathf.Atan2(VectorY, VectorX) * -1;
        float AngleB = AngleA + Roate * -1;
        float XZ = Length * Mathf.Cos(AngleB);
        float YZ = Length * Mathf.Sin(AngleB);

        float NewPosX = VectorX - XZ;
        float NewPosY = -VectorY - YZ;

        int FrameOffsetX = mAnim.mVDD.getPX(TempFrame);
        int FrameOffsetY = mAnim.mVDD.getPy(TempFrame);
        // A fixed 30-pixel offset is added to the frame offset on both axes.
        int PosOffsetX = FrameOffsetX + 30;
        int PosOffsetY = FrameOffsetY + 30;
        float FinalpositionX = _x + PosOffsetX;
        float FinalpositionY = _y - PosOffsetY;
        FinalpositionX = FinalpositionX + NewPosX;
        FinalpositionY = FinalpositionY + NewPosY;

        // Z rotation in degrees, negated because Y is flipped for display.
        EffectObj.transform.localEulerAngles = new Vector3(0, 0, Roate * -180 / (float)Mathf.PI);
        EffectObj.transform.localPosition = new Vector3(FinalpositionX, FinalpositionY, 0);
        EffectLayer();
        ChangeIm(mAnim.GetGameObjectLocal(), TempFrame, EffectObj);
    }
    public void OnlyFlyDrawForFireBall()
    {
        if (!mPlayFlag)
            return;
        if (mStepCount < 1)
            mStepCount = 1;
        int _x = (mDestX - mSourceX) * mStep / Mathf.Max(1, mStepCount);
        int _y = (mDestY - mSourceY) * mStep / Mathf.Max(1, mStepCount);

        int TempFrame = mAnim.GetIndex(0, mCurrentFrame);

        int FrameOffsetX = mAnim.mVDD.getPX(TempFrame);
        int FrameOffsetY = mAnim.mVDD.getPy(TempFrame);


        // The frame offset is treated as the local vector (offset X, -offset Y) and rotated by the
        // negated flight angle.
        int Distance = FrameOffsetX;
        int Height = -FrameOffsetY;
        float Roate = Mathf.Atan2(mDestY - mSourceY, mDestX - mSourceX) + ((float)Mathf.PI / 2f);
        float RoateInversion = -Roate;
        float RecalculationX = Distance * Mathf.Cos(RoateInversion) - Height * Mathf.Sin(RoateInversion);
        float RecalculationY = Height * Mathf.Cos(RoateInversion) + Distance * Mathf.Sin(RoateInversion);
        float PosX = mSourceX + RecalculationX + _x;
        float PosY = -mSourceY + RecalculationY - _y;

        float Width = mAnim.mVDD.getWidth(TempFrame);
        float _Roate = Roate;//当前弧度
        // Roate lies in [-pi/2, 3pi/2], so one addition of 2pi brings it into [0, 2pi).
        while (_Roate < 0)
            _Roate = (float)Mathf.PI * 2 + _Roate;
        // Width corrections: for flight along +X (pi/2) with width 90, X gains 30*sin(pi/4) ≈ 21.2
        // and Y gains 15 + 10 = 25.
        float halfWidthCalcu = Width / 3 * Mathf.Sin(_Roate / 2);
        float halfWidthCalcu2 = Mathf.Sin(_Roate) * Width / 3 / 2;
        halfWidthCalcu2 += (Width / 3) / 3 * Mathf.Abs(Mathf.Sin(_Roate));
        PosX += halfWidthCalcu;
        PosY += halfWidthCalcu2;

        EffectObj.transform.localPosition = new Vector3(PosX, PosY, 0);
        EffectObj.transform.localEulerAngles = new Vector3(0, 0, Roate * -180 / (float)Mathf.PI);
        EffectLayer();
        ChangeIm(mAnim.GetGameObjectLocal(), TempFrame, EffectObj);
    }
}
