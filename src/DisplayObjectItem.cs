/*
 * Shows a map item as a tk2d sprite with a name label and a flashing effect sprite, drawn each
 * frame only while its pixel position lies inside the map. The resource id stored by
 * Display_ObjectItem drives the look: SetName runs SetScale, which calls NameHander to pick the
 * sprite base name and whether to animate, then applies scales and the first frame. Each render
 * then either steps the flash cycle on ItemEffect or loops four body frames named after that base
 * name.
 */
using UnityEngine;

public class DisplayObjectItem : DisplayPixesObject
{
    private string MyName = string.Empty;
    private string mSpriteName = string.Empty;
    public InterSource.NetLoaderVDD mVDDLoader;
    /// <summary>
    /// Must be set before SetName, because SetScale derives the sprite name from it.
    /// </summary>
    public int mResId;
    /// <summary>
    /// Flash step, kept in 0..19 by postRender.
    /// </summary>
    private int mFlashCurID;
    /// <summary>
    /// Time of the last flash step, compared against Global.getTime.
    /// </summary>
    private uint mFlashTimer;
    public tk2dSprite mSprite;
    public tk2dSprite ItemEffect;
    private bool mPlayAnimation = false;
    private float mAnimationTime;
    /// <summary>
    /// Body frame index, looping 0..3.
    /// </summary>
    private int mAnimationCurID;   

    public float mScale = 1;
    public void Display_ObjectItem(int x, int y, int id, float scale)
    {
        mNeedPostRender = true;
        mResId = id;
        set_position(x, y);
        mNeedPostRender = true;
        mScale = scale;
    }

    public override bool MyHitTest(int x, int y)
    {
        return false;
    }

    /// <summary>
    /// SetScale also recomputes mSpriteName and mPlayAnimation, so ChangeIm and the ItemEffect
    /// toggle must come after it to use the fresh values.
    /// </summary>
    public override void SetName(string nameStr, int color, int iconadd, int group_leader, bool Vip)
    {
        MyName = nameStr;
        base.SetName(nameStr, color, iconadd, group_leader, false);

        // SetScale overwrites this label scale except for the 19000 and 19007 sprites, where it
        // hides the label instead.
        if (mSprite != null)
        {
            mTextName.transform.localScale = new Vector3(0.13f, 0.13f, 1f);
        }
        else
        {
            mTextName.transform.localScale = new Vector3(17, 17, 1f);
        }
        SetScale();

        // 如果换皮，需要重新设置帧贴图
        ChangeIm(mSpriteName);   

        if (mPlayAnimation)
        {
            ItemEffect.gameObject.SetActive(false);
        }
        else
        {
            ItemEffect.gameObject.SetActive(true);
        }
    }

    public void TheInit(InterSource.NetLoaderVDD loader)
    {
        mVDDLoader = loader;
    }

    /// <summary>
    /// With false, the object is kept and only its label and sprites are reset rather than torn
    /// down by the base.
    /// </summary>
    public override void DestroyTheEnd(bool _destroy)
    {
        if (_destroy)
        {
            base.DestroyTheEnd(_destroy);
        }
        else
        {
            mTextName.text = string.Empty;
            mSprite.SetSprite("default");
            ItemEffect.SetSprite("0");
            mTextName.text = string.Empty;
         }
    }

    void Update()
    {
        if (DisplayGround.isInMap(mPixelPositionX, mPixelPositionY))
        {
            render();
        }
    }
    public override void render()
    {
        // Keeps the label on the item's layer so both are drawn by the same cameras.
        if (mTextName.gameObject.layer != this.gameObject.layer)
        {
            mTextName.gameObject.layer = this.gameObject.layer;
        }
        postRender();
    }

    public void postRender(int fix = 0)
    {
        if (!mPlayAnimation)
        {
            // A step is taken once more than 120 units have passed since the last one, so a slow
            // frame rate slows the flash.
            if (mFlashTimer + 120 < Global.getTime())
            {
                mFlashCurID++;
                mFlashTimer = Global.getTime();
            }
            if (mFlashCurID >= 20)
                mFlashCurID = 0;

            // Only steps 0..9 change the effect sprite; during steps 10..19 it stays on frame "9",
            // so half of each cycle is a hold.
            if (mFlashCurID < 10 && ItemEffect != null)
            {
                EffectChangeIm();
            }
        }
        else
        {
            mAnimationTime += Time.deltaTime / Time.timeScale;
            if (mAnimationTime >= 0.2f)
            {
                mAnimationCurID++;
                if (mAnimationCurID > 3)
                {
                    mAnimationCurID = 0;
                }
                mAnimationTime = 0;
                // For example, a base name "Coin_" shows "Coin_1", "Coin_2", "Coin_3", then
                // "Coin_0"; ChangeIm skips names missing from the collection.
                ChangeIm(mSpriteName + mAnimationCurID);
            }
        }
    }

    public void EffectChangeIm()
    {
        ItemEffect.SetSprite(mFlashCurID.ToString());
    }

    void SetScale()
    {
        string s = mSpriteName = NameHander(this.mResId);
        mTextName.gameObject.SetActive(true);
        if (s == "19000" || s == "19007" || s == "Hp" || s == "Mp")
        {
            if (s == "Hp" || s == "Mp")
            {
                mSprite.transform.localScale = new Vector3(100, 100, 1);
                mTextName.transform.localScale = new Vector3(0.005f, 0.005f, 1);
            }
            else
            {
                mSprite.transform.localScale = new Vector3(120, 120, 1);
            }
            mTextName.gameObject.SetActive(false);
        }
        else if (s == "gem_d")
        {
            mSprite.transform.localScale = new Vector3(100, 100, 1);
            mTextName.text = MyName + "宝箱";
            mTextName.transform.localScale = new Vector3(0.005f, 0.005f, 1);
        }
        else
        {
            mSprite.transform.localScale = new Vector3(100, 100, 1);
            mTextName.transform.localScale = new Vector3(0.005f, 0.005f, 1);
        }
    }

    void ChangeIm(string str)
    {
        // Unknown names leave the current sprite unchanged instead of setting an invalid one.
        if (mSprite.Collection.IsValidSpriteName(str))
        {
            mSprite.SetSprite(str);
        }
    }

    string NameHander(int mResId)
    {
        string s = "gem_";
        switch (ToolsID2String.tran(mResId))
        {
            case "00015":
            case "00016":
            case "00017":
                s = "Hp";
                mPlayAnimation = false;
                break;
            case "00022":
            case "00023":
            case "00024":
                s = "Mp";
                mPlayAnimation = false;
                break;
            case "19000":
                s = "19000";
                mPlayAnimation = false;
                break;
            case "19007":
                s = "19007";
                mPlayAnimation = false;
                break;
            case "19008":
                s = "Coin_";
                break;
        }
        // Only the second switch decides animation: ids whose quotient by 10000 is 2..7 or 9..11
        // get an equipment sprite name and stay static, every other id animates. For example,
        // 20015 gives 2 and "weapon_d".
        mPlayAnimation = false;
        switch (mResId / 10000)
        {
            case 2:
                s = "weapon_d";
                break;
            case 3:
                s = "clothes_d";
                break;
            case 4:
                s = "head_d";
                break;
            case 5:
                s = "ring_d";
                break;
            case 6:
                s = "hand_d";
                break;
            case 7:
                s = "necklace_d";
                break;
            case 9:
                s = "waist_d";
                break;
            case 10:
                s = "shoes_d";
                break;
            case 11:
                s = "jewel_d";
                break;
            default:                
                mPlayAnimation = true;
                break;
        }
        return s;
    }
}
