/*
 * Composite display effects that play sprite animation parts for a skill and chain them through
 * their COMPLETE callbacks. Most classes clone one attack-effect sprite through GameMsgReceive,
 * parent it under Global.mGameReceive, and give that one sprite to every animation part. A
 * Display_ method stores the Eff parameters, TheInit looks up players on DisplayMap.mLayerMid and
 * places the clone, and TheUpdate redraws and advances the parts each frame. The last callback
 * hides and destroys the clone, calls dispatchComplete and tears the effect down. The last class
 * plays on the owner itself instead, hiding its sprites while the animation runs.
 */
using UnityEngine;
using AFEngine;

/// <summary>
/// Plays mOwner at the caster, then mTarget at the target. Both parts draw the same cloned sprite,
/// so mTarget waits until mOwner completes.
/// </summary>
public class DisplayEffectOwnerTarget : DisplayEffect
{
	private DisplayEffectMapFly mMapFly;
	
	/// <summary>
	/// Set once in TheInit from mParam.paramID. If it is null, the target is a map cell given by
	/// paramX and paramY.
	/// </summary>
	private DisplayObjectPlayer TargetPlayer;
			
	public DisplayEffectMCOwner 	mOwner 	= new DisplayEffectMCOwner();
	public DisplayEffectMCTarget 	mTarget = new DisplayEffectMCTarget();
			
	public void Display_EffectOwnerTarget(Eff param)
	{
		Display_Effect(param);
				
		mOwner.Display_EffectMCOwner(param, 1);
		mTarget.Display_EffectMCTarget(param, 2);
	}
			
	
	public override void TheInit()
	{
		base.TheInit();

		// The as-cast gives null when the object found is not a DisplayObjectPlayer, and that is
		// then treated as no target player.
		TargetPlayer = DisplayMap.mLayerMid.find_object(mParam.paramID) as DisplayObjectPlayer;
		GameObject newGameObject = GameMsgReceive.CloneAttackEffect(true);
		newGameObject.transform.parent = Global.mGameReceive.transform;
		
		if( TargetPlayer != null )
		{			
			// With no target player, the clone keeps whatever local position it has after being
			// parented.
			newGameObject.transform.localPosition = TargetPlayer.transform.localPosition;
		}
		
		tk2dSprite MCSprite = newGameObject.GetComponent<tk2dSprite>();
        mMapFly = newGameObject.GetComponent<DisplayEffectMapFly>();
        // Registers this effect on the clone's DisplayEffectMapFly component.
        mMapFly._OwnerTarget = this;

        mOwner.isAddEffect = false;
        mOwner.EffectObj = MCSprite;
            
        mTarget.isAddEffect = false;
        mTarget.EffectObj = MCSprite;

        // mOwner finishing starts mTarget, and mTarget finishing ends the whole effect.
        mOwner.COMPLETE = new DOComplete(processComplete1);
        mTarget.COMPLETE = new DOComplete(processComplete2);

		mOwner.TheInit();
        mTarget.TheInit();
	}
		
	public override void TheUpdate()
	{
		// The owner is looked up every frame. If it is missing, neither part is drawn or advanced,
		// so the effect pauses until the owner is found again.
		DisplayObjectPlayer owner = DisplayMap.mLayerMid.find_object(mParam.ownerID) as DisplayObjectPlayer;
        if (owner == null)
        {
            return;
        }

        Vector3 v = owner.gameObject.transform.localPosition;
		// The owner part follows the owner's live local position, with fractions truncated to int.
		mOwner.Draw(null, (int)v.x, (int)v.y );
		
        if (TargetPlayer != null)
		{
			// Y is negated in both branches. For a cell target, paramX 3 and paramY 2 draw at (3 *
			// MAP_GRID_WIDTH, -2 * MAP_GRID_HEIGHT).
			mTarget.Draw(null, TargetPlayer.mPixelPositionX, -TargetPlayer.mPixelPositionY);
		}
		else
        {
      		mTarget.Draw(null, mParam.paramX * BackGround.MAP_GRID_WIDTH, -mParam.paramY * BackGround.MAP_GRID_HEIGHT);
        }
		
		mOwner.TheUpdate();
		mTarget.TheUpdate();
	}
		
	public override void start()
	{
		// Only the owner part starts here. The target part is started later by processComplete1.
		mOwner.start();
		
		base.start();
	}
			
	void processComplete1()
	{
		// Makes sure the shared sprite's GameObject is active before the target part starts.
		mTarget.EffectObj.gameObject.SetActive(true);
		mTarget.start();
	}

	void processComplete2()
	{
        // Releases the material before the clone is hidden and given back to GameMsgReceive.
        mMapFly.DestroyMaterial();
		mMapFly.gameObject.SetActive(false);
		
        GameMsgReceive.DestroyAttackEffect(mMapFly.gameObject);

        // This must run before DestroyTheEnd, which sets mOwner to null. EffectObj here is the
        // shared sprite.
        dispatchComplete(mOwner.EffectObj);

        TargetPlayer = null;
        this.DestroyTheEnd();
	}
			
	/// <summary>
	/// After this runs, mOwner and mTarget are null, so the effect must not be updated or destroyed
	/// again.
	/// </summary>
	public override void DestroyTheEnd()
    {
            mOwner.DestroyTheEnd();
            mOwner = null;

            mTarget.DestroyTheEnd();
            mTarget = null;

            base.DestroyTheEnd();
	}
}

/// <summary>
/// Single-part version: one target animation on a cloned sprite, placed at the target player or at
/// a grid cell.
/// </summary>
public class DisplayEffectTarget : DisplayEffect
{
	private DisplayEffectMapFly mMapFly;
			
	/// <summary>
	/// Stays Vector3.zero when no target player is found, so the clone then sits at its parent's
	/// origin.
	/// </summary>
	private Vector3 		TargetTransform;
	
	private DisplayObjectPlayer	TargetPlayer;
			
	public DisplayEffectMCTarget mTarget = new DisplayEffectMCTarget();
			
	public void Display_EffectTarget(Eff param)
	{
		Display_Effect(param);
				
		mTarget.Display_EffectMCTarget(param, 1);
	}

	public override void TheInit()
	{
		base.TheInit();
		
		GameObject newGameObject = GameMsgReceive.CloneAttackEffect(true);
		newGameObject.transform.parent = Global.mGameReceive.transform;
		
		TargetPlayer = DisplayMap.mLayerMid.find_object(mParam.paramID) as DisplayObjectPlayer;
		if( TargetPlayer != null )
		{
			TargetTransform = TargetPlayer.transform.localPosition;
		}
		
		newGameObject.transform.localPosition = TargetTransform;
		
		tk2dSprite MCSprite = newGameObject.GetComponent<tk2dSprite>();
        mMapFly = newGameObject.GetComponent<DisplayEffectMapFly>();
        mMapFly._Target = this;
		
        mTarget.isAddEffect = false;
        mTarget.EffectObj = MCSprite;

        mTarget.COMPLETE = new DOComplete(processComplete1);
		
		mTarget.TheInit();
	}
	
	public override void TheUpdate()
	{
		if( TargetPlayer != null )
		{
			mTarget.Draw(null, TargetPlayer.mPixelPositionX, -TargetPlayer.mPixelPositionY);
		}
		else
		{
      		mTarget.Draw(null, mParam.paramX * BackGround.MAP_GRID_WIDTH, -mParam.paramY * BackGround.MAP_GRID_HEIGHT);
		}
		
		mTarget.TheUpdate();
	}
		
	public override void start()
	{
		mTarget.start();
		
		base.start();
	}
	
	void processComplete1()
	{
		mMapFly.DestroyMaterial();
		
		mMapFly.gameObject.SetActive(false);
        GameMsgReceive.DestroyAttackEffect(mMapFly.gameObject);
        // The clone is released here, so it is cleared before dispatchComplete and teardown run.
        mMapFly = null;
		
        dispatchComplete(mTarget.EffectObj);

        TargetPlayer = null;
        this.DestroyTheEnd();
	}
	
	public override void DestroyTheEnd()
   {
		mTarget.DestroyTheEnd();
		mTarget = null;

		base.DestroyTheEnd();
	}
}


//跳的同时飞的那种效果 跳跃7
public class DisplayEffectWaitFlyP : DisplayEffect
{
   /// <summary>
   /// Only forwards the parameters to the fly part. TheUpdate checks mFly for null because
   /// DestroyTheEnd clears it.
   /// </summary>
   public DisplayEffectMCFlyPosition mFly = new DisplayEffectMCFlyPosition();

   public void Display_EffectWaitFlyP(Eff param)
   {
       mFly.Display_EffectMCFlyPosition(param, 2);
   }

   public override void TheInit()
   {
       base.TheInit();
       mFly.TheInit();
   }

   public override void DestroyTheEnd()
   {
       mFly.DestroyTheEnd();
       mFly = null;

       base.DestroyTheEnd();
   }

   public override void TheUpdate()
   {
       if (mFly != null)
       {
           mFly.TheUpdate();
       }

       base.TheUpdate();
   }

   public override void start()
   {
       base.start();
   }
}


//飞行法术
public class DisplayEffectWaitFlyPosition : DisplayEffect
{
    /// <summary>
    /// Counts seconds until the fly part starts.
    /// </summary>
    public float mWaitTimer = 0f;
    public bool mWaitBool;
	private DisplayEffectMapFly mMapFly;
			
	private Vector3 	TargetTransform;
	
	public DisplayEffectMCFlyPosition 	mFly 	= new DisplayEffectMCFlyPosition();
    public DisplayEffectMCAirPosition mPosition = new DisplayEffectMCAirPosition();
			
	public void Display_EffectWaitFlyPosition(Eff param)
	{
		Display_Effect(param);
				
		mFly.Display_EffectMCFlyPosition(param, 2);
        mPosition.Display_EffectMCAirPosition(param, 3);
	}

	public override void TheInit()
	{
		base.TheInit();
		
		// Looked up by ownerID and used without a null check, so the caster must be on the layer
		// when TheInit runs.
		DisplayObjectPlayer _Target = DisplayMap.mLayerMid.find_object(mParam.ownerID) as DisplayObjectPlayer;
			
		GameObject newGameObject = GameMsgReceive.CloneAttackEffect(true);
		newGameObject.transform.parent = Global.mGameReceive.transform;
		// The start point is the owner position minus half the clothing sprite's local offset.
		// Owner (100,50) with offset (0,80) gives (100,10).
		newGameObject.transform.localPosition = _Target.gameObject.transform.localPosition - _Target.Clothing_sprite.gameObject.transform.localPosition / 2;
		TargetTransform = _Target.gameObject.transform.localPosition - _Target.Clothing_sprite.gameObject.transform.localPosition / 2;
		
		tk2dSprite MCSprite = newGameObject.GetComponent<tk2dSprite>();
		mMapFly = newGameObject.GetComponent<DisplayEffectMapFly>();
		mMapFly._WaitFlyPosition = this;
		
		mFly.EffectObj 		= MCSprite;
        mPosition.EffectObj = MCSprite;

        mPosition.isAddEffect = false;

        mFly.COMPLETE       = new DOComplete(processComplete2);
        mPosition.COMPLETE  = new DOComplete(processComplete3);
		
		mFly.TheInit();
        mPosition.TheInit();
	}
			
	public override void DestroyTheEnd()
	{
		mFly.DestroyTheEnd();
		mFly = null;

        mPosition.DestroyTheEnd();
        mPosition = null;

		base.DestroyTheEnd();
	}
	
	public override void TheUpdate()
	{
            // Dividing by Time.timeScale removes game-speed scaling. With deltaTime 0.01 and
            // timeScale 0.5, the timer gains 0.02.
            mWaitTimer += Time.deltaTime / Time.timeScale;
            // mWaitBool makes the fly part start only once, on the first frame after 0.74 seconds.
            if (mWaitTimer > 0.74f && !mWaitBool)
            {
                mWaitBool = true;
                processComplete1();
            }

            // Both parts draw at TargetTransform, which is the start point until processComplete2
            // changes it.
            mFly.Draw(null, (int)TargetTransform.x, (int)TargetTransform.y);
            mPosition.Draw(null, (int)TargetTransform.x, (int)TargetTransform.y);

            mFly.TheUpdate();
            mPosition.TheUpdate();
 
            base.TheUpdate();
	}
		
	public override void start()
	{
		base.start();
	}
	
	void processComplete1()
	{
		mFly.start();
	}
	
	void processComplete2()
	{
		// Saves where the clone ended up after the fly, so the position part plays at the landing
		// spot.
		TargetTransform = mMapFly.gameObject.transform.localPosition;
		
        mPosition.start();
	}
	
	void processComplete3()
	{
		mMapFly.gameObject.SetActive(false);
        GameMsgReceive.DestroyAttackEffect(mMapFly.gameObject);

        dispatchComplete(mFly.EffectObj);

        this.DestroyTheEnd();
	}
}


public class DisplayEffectWaitFlyT : DisplayEffect
{
   /// <summary>
   /// mFly is not cleared by DestroyTheEnd here. The null check in TheUpdate only skips a part that
   /// was never set.
   /// </summary>
   public DisplayEffectMCFlyTarget mFly = new DisplayEffectMCFlyTarget();

   public void Display_EffectWaitFlyT(Eff param)
   {
       Display_Effect(param);

       mFly.Display_EffectMCFlyTarget(param, 2);
   }

   public override void TheInit()
   {
       base.TheInit();

       mFly.TheInit();
   }

   public override void DestroyTheEnd()
   {
       base.DestroyTheEnd();
   }

   public override void TheUpdate()
   {
       if (mFly != null)
       {
           mFly.TheUpdate();
       }

       base.TheUpdate();
   }

   public override void start()
   {
       base.start();
   }
}

//野慢冲撞 跳跃8
public class DisplayEffectYeManChongZhuang : DisplayEffectMC
{
    /// <summary>
    /// Sp_time is accumulated game-speed-independent time. mTick is the time of the next fixed
    /// step, and mGap is the step length.
    /// </summary>
    float Sp_time = 0f;
    float mTick = 0f;
    float mGap = 0.04f;
    DisplayObjectPlayer owner = null;
    public void Display_EffectYeManChongZhuang(Eff param)
    {
        Display_EffectMC(param, 1);
    }

    public override void TheInit()
    {
        base.TheInit();
        owner = DisplayMap.mLayerMid.find_object(mParam.ownerID) as DisplayObjectPlayer;
        // Dismounts the owner and attaches this effect to it before running toward paramX and
        // paramY in the owner's current direction.
        owner.DownMount();
        owner.add_effect(this);

        owner.run(owner.mPlayer.Direction, mParam.paramX, mParam.paramY);
        mCurrentDir = owner.mPlayer.Direction;
        mPlayFlag = true;
        COMPLETE = new DOComplete(processComplete1);
    }

    public override void TheUpdate()
    {
        Sp_time += Time.deltaTime / Time.timeScale;

        // Advances one animation frame per 0.04 seconds, whatever the frame rate. One 0.1 second
        // frame that starts at zero runs steps at mTick 0, 0.04 and 0.08.
        while (mTick < Sp_time)
        {
            // Hides the owner on every step, so the effect frames stand in for the owner's look.
            HideOwner(owner);

            base.TheUpdate();

            // A nonzero skill_type2 triggers a follow-up attack at frame 10. It is used as both
            // the skill type and the resource id, at the same cell.
            if (mCurrentFrame == 10 && owner != null && mParam.skill_type2 != 0)
            {
                Eff e = new Eff();
                e.skill_type = mParam.skill_type2;
                e.resID = mParam.skill_type2;
                e.ownerID = mParam.ownerID;
                e.paramX = mParam.paramX;
                e.paramY = mParam.paramY;
                owner.attack(e);
            }
            mTick += mGap;
        }
    }

    void processComplete1()
    {
        ShowOwner(owner);
        DestroyTheEnd();
    }

    /// <summary>
    /// Empty override: no base teardown runs when processComplete1 calls it.
    /// </summary>
    public override void DestroyTheEnd()
    {
    }

    void HideOwner(DisplayObjectPlayer owner)
    {
        if (owner != null)
        {
            SetSpriteActive(owner.Clothing_sprite, false);
            SetSpriteActive(owner.Weapon_sprite, false);
            SetSpriteActive(owner.Wing_sprite, false);

            // The mount is hidden only when it exists and is active. ShowOwner does not reactivate
            // it.
            if (owner.Mount_sprite != null && owner.Mount_sprite.gameObject.activeSelf)
            {
                SetSpriteActive(owner.Mount_sprite, false);
            }
        }
    }

    void ShowOwner(DisplayObjectPlayer owner)
    {
        // The main player is always shown again. Other owners are shown only when players are not
        // hidden globally and the owner is not hidden itself.
        if ((DisplayMap.PlayerHide == false && owner.HideObj == false) || owner.mIsMain)
        {
            SetSpriteActive(owner.Clothing_sprite, true);
            SetSpriteActive(owner.Weapon_sprite, true);
            SetSpriteActive(owner.Wing_sprite, true);
        }
    }

    void SetSpriteActive(tk2dSprite sprite, bool active)
    {
        if(sprite != null)
        {
            sprite.gameObject.SetActive(active);
        }
    }
}
