/*
 * Base view component for one object on the map. It keeps the object's grid cell and pixel
 * position, tints and places its name label and optional VIP badge, and places its transform using
 * a z value taken from its pixel y to set draw order. Subclasses override the virtual no-op hooks
 * (update, render, hit test, blocking) and the movement getters. set_owner attaches the owning
 * DisplayLayer and DestroyTheEnd releases it.
 */
using UnityEngine;
using AF;

public class DisplayPixesObject : MonoBehaviour
{
    public int debugDressId;
    public UILabel mTextName;
    public tk2dSprite mEffect;
    public tk2dSprite Clothing_sprite;
    public tk2dSprite Weapon_sprite;
    public tk2dSprite Wing_sprite;
    public tk2dSprite Mount_sprite;
    public tk2dSprite VipSprite;
    public tk2dSprite MedalSprite;
    public tk2dSprite mMainPlayerTitle;
    public tk2dSprite mPlayerDirSprite;
    public Transform mPlayerDir;
    [HideInInspector]
    public bool HideObj;
    [HideInInspector]
    public bool mNeedUpdate;
    [HideInInspector]
    public bool mNeedPostRender;
    [HideInInspector]
    public bool mGreenColor;
    [HideInInspector]
    public bool mRedColor;
    [HideInInspector]
    public bool mBlueColor;
    [HideInInspector]
    public bool mAlphaColor;
    [HideInInspector]
    public bool mGrayColor;
    [HideInInspector]
    public bool mMofadun;
    [HideInInspector]
    public bool mMofadunbegin;
    [HideInInspector]
    public bool mPetrifaction;
    [HideInInspector]
    public bool mJinZhongZhao;
    [HideInInspector]
    public bool mJZZbegin;
    [HideInInspector]
    public bool mKuangBao;
    [HideInInspector]
    public bool mKBbegin;
    [HideInInspector]
    public bool mMountReady;
    [HideInInspector]
    public bool mSpecialMonster;
    [HideInInspector]
    public bool mHide;
    [HideInInspector]
    public uint mParam;
    [HideInInspector]
    public int mLogicPositionX;
    [HideInInspector]
    public int mLogicPositionY;
    [HideInInspector]
    public int mAlpha;
    [HideInInspector]
    public int mPixelPositionX;
    [HideInInspector]
    public int mPixelPositionY;
    [HideInInspector]
    public int mEquipEffect;
    [HideInInspector]
    public bool mIsMain;
    [HideInInspector]
    public bool mIsMainSlave;
    [HideInInspector]
    public int mObjectType;
    [HideInInspector]
    public bool mTextNameShow;
    [HideInInspector]
    public bool mWalkThrow;
    [HideInInspector]
    public int mNewUpdateTick;
    [HideInInspector]
    public GameObject MoFaDunEffect;
    [HideInInspector]
    public GameObject JinZhongZhaoEffect;
    [HideInInspector]
    public GameObject KuangBaoEffect;
    [HideInInspector]
    public tk2dSprite ParalysisStat;
    [HideInInspector]
    public int mTeXiao;
    /// <summary>
    /// Owning layer: set by set_owner and cleared by DestroyTheEnd.
    /// </summary>
    protected DisplayLayer mLayer;
    /// <summary>
    /// Step size for TheNewUpdate; it must be positive for that method's loop to end.
    /// </summary>
    public int mNewUpdateGap = 24;
    [HideInInspector]
    public bool mMountClose = true;
    [HideInInspector]
    public string mName = string.Empty;
    [HideInInspector]
    public bool mSetectMount = true;

    /// <summary>
    /// Advances mNewUpdateTick in steps of mNewUpdateGap until it reaches or passes tick, so it
    /// holds the next scheduled tick. A stored 0 counts as unset and is seeded with tick directly.
    /// Example with gap 24: stored 100 and tick 150 step to 124, 148, then 172.
    /// </summary>
    public virtual void TheNewUpdate(int tick)
    {
        if (mNewUpdateTick == 0)
        {
            mNewUpdateTick = tick;
        }
        while (mNewUpdateTick < tick)
        {
            mNewUpdateTick += mNewUpdateGap;
        }
    }

    /// <summary>
    /// Overwrites Vip with false before delegating, so this overload always hides VipSprite, and it
    /// passes zero for the icon and group-leader arguments.
    /// </summary>
    public void SetName(string name, int color, bool Vip)
    {
        Vip = false;
        SetName(name, color, 0, 0, Vip);
    }

    public virtual void SetName(string _name, int color, int iconadd, int groupleader, bool Vip)
    {
        string text = _name;
        mTextName.text = text;
        // For player object types, looks up the ghost keyed by mParam's decimal string and holds
        // the lock on the shared ghost dictionary for both the lookup and the read.
        if (mObjectType == (int)AF.ObjectType.GHOST_TYPE_PLAYER || mObjectType == (int)AF.ObjectType.GHOST_TYPE_PRIVATE_PLAYER)
        {
            int rebornLevel = 0;
            lock (Global.mInterClient.mMap.mGhosts)
            {
                if (Global.mInterClient.mMap.mGhosts.ContainsKey(this.mParam.ToString()))
                {
                    rebornLevel = Global.mInterClient.mMap.mGhosts[this.mParam.ToString()].mRebornLevel;
                }
            }
        }
        // Unpacks color as 0xRRGGBB and ignores any higher bits. For example 0xFF8000 gives red
        // 255, green 128 and blue 0, which are then scaled to 0..1 for Unity's Color.
        float red = color >> 16 & 255;
        float green = color >> 8 & 255;
        float blue = color & 255;
        mTextName.color = new Color(red / 255f, green / 255f, blue / 255f);
        if (VipSprite != null)
        {
            if (Vip)
            {
                // With a name, the badge sits at the label's x plus half the label width times its
                // x scale. With a null name it falls back to a fixed 70 units right of the label.
                // Its z is 0.001 below the label's, so the two never share a depth.
                if (_name != null)
                {
                    VipSprite.transform.localPosition = new Vector3(
                        mTextName.width * 0.5f * mTextName.transform.localScale.x + mTextName.transform.localPosition.x,
                        mTextName.transform.localPosition.y,
                        mTextName.transform.localPosition.z - 0.001f);
                }
                else
                {
                    VipSprite.transform.localPosition = new Vector3(
                        mTextName.transform.localPosition.x + 60f + 10f,
                        mTextName.transform.localPosition.y,
                        mTextName.transform.localPosition.z - 0.001f);
                }
                VipSprite.gameObject.SetActive(true);
            }
            else
            {
                VipSprite.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Clears the layer reference before destroying the GameObject. Unity defers the destruction
    /// until later in the frame, so the object still exists for the rest of the current update.
    /// </summary>
    public virtual void DestroyTheEnd(bool _destroy)
    {
        mLayer = null;
        Destroy(gameObject);
    }

    public virtual void set_owner(DisplayLayer pixesLayer)
    {
        mLayer = pixesLayer;
    }

    public virtual bool MyHitTest(int x, int y)
    {
        return false;
    }

    public virtual void TheUpdate()
    {
    }

    public virtual void render(Texture2D des)
    {
    }

    /// <summary>
    /// Hidden objects sit at a fixed z of -0.5, and visible ones take z from their pixel y.
    /// Non-main objects first round y down to a multiple of 32, so objects in one 32-pixel band
    /// share a depth, while the main object uses its exact y. Example: y 75 gives z -0.64, or -0.75
    /// for the main object.
    /// </summary>
    public virtual void render()
    {
        if (HideObj)
        {
            transform.localPosition = new Vector3(mPixelPositionX, -mPixelPositionY, -0.5f);
        }
        else
        {
            int depth;
            if (!mIsMain)
            {
                depth = mPixelPositionY >> 5 << 5;
            }
            else
            {
                depth = mPixelPositionY;
            }
            transform.localPosition = new Vector3(mPixelPositionX, -mPixelPositionY, -depth / 100f);
        }
    }

    public virtual bool Block(bool renmonster, bool runplayer)
    {
        return false;
    }

    /// <summary>
    /// The movement getters default to the logic grid cell.
    /// </summary>
    public virtual int MoveX()
    {
        return mLogicPositionX;
    }

    public virtual int MoveY()
    {
        return mLogicPositionY;
    }

    public virtual int MoveX2()
    {
        return mLogicPositionX;
    }

    public virtual int MoveY2()
    {
        return mLogicPositionY;
    }

    /// <summary>
    /// Converts the grid cell to pixels by multiplying by the map grid size, then applies the same
    /// depth rule as render(). Pixel y is negated on the transform, so larger rows sit lower.
    /// </summary>
    public virtual void set_position(int x, int y)
    {
        mLogicPositionX = x;
        mLogicPositionY = y;
        mPixelPositionX = mLogicPositionX * BackGround.MAP_GRID_WIDTH;
        mPixelPositionY = mLogicPositionY * BackGround.MAP_GRID_HEIGHT;
        int depth;
        if (!mIsMain)
        {
            depth = mPixelPositionY >> 5 << 5;
        }
        else
        {
            depth = mPixelPositionY;
        }
        transform.localPosition = new Vector3(mPixelPositionX, -mPixelPositionY, -depth / 100f);
    }

    /// <summary>
    /// Spawns a copy of mEffect under the same parent with matching local scale and position, and
    /// schedules it for destruction after destroyTime seconds. The returned sprite is only usable
    /// until then.
    /// </summary>
    public tk2dSprite CloneEffect(float destroyTime = 2.5f)
    {
        tk2dSprite clone = Instantiate<tk2dSprite>(mEffect);
        clone.transform.parent = mEffect.transform.parent;
        clone.transform.localScale = mEffect.transform.localScale;
        clone.transform.localPosition = mEffect.transform.localPosition;
        Destroy(clone.gameObject, destroyTime);
        return clone;
    }
}
