using UnityEngine;
using InterSource;

public delegate void DOComplete();

// 技能特效的基类：特效参数（施法者、目标、坐标）、播放标志，播完时通知 COMPLETE
public class DisplayEffect
{
	public Eff mParam;
	public DOComplete COMPLETE;
	public bool mPlayFlag;
	public bool mComplete;	// 已播完（挂在角色身上的由角色移除）

	public void Display_Effect(Eff param)
	{
		mParam = param;
	}

	public virtual void TheInit()
	{
		mPlayFlag = false;
		mComplete = false;
	}

	public virtual void TheUpdate()
	{
	}

	public virtual void start()
	{
		mPlayFlag = true;
	}

	public virtual void DestroyTheEnd()
	{
		mPlayFlag = false;
		COMPLETE = null;
	}

	// 播完：停止播放、收起图片，再通知 COMPLETE
	protected void dispatchComplete(tk2dSprite sprite)
	{
		mPlayFlag = false;
		mComplete = true;
		if (sprite != null)
			sprite.gameObject.SetActive(false);
		if (COMPLETE != null)
			COMPLETE();
	}
}

// 一段特效动画：从 e/<资源号>/<层> 加载，按帧在 EffectObj 上换图；mLoop 次数或 mLoopLock 一直循环
public class DisplayEffectMC : DisplayEffect
{
	public tk2dSprite EffectObj;
	public DisplayAnim mAnim;
	public int mResID;	// 特效的第几层（1 施法 2 飞行 3 命中）
	public int mCurrentDir;	// 朝向；-1 不翻转，-2 镜像
	public int mCurrentFrame;
	public int mLoop;
	public bool mLoopLock;
	public bool isOwnerEffect;
	private DisplayPixesObject mDrawOwner;

	public void Display_EffectMC(Eff param, int resID)
	{
		Display_Effect(param);
		mResID = resID;
	}

	public override void TheInit()
	{
		base.TheInit();
		mCurrentFrame = 0;
		if (mAnim == null && mParam != null && DisplayMap.mAnimLoader != null)
		{
			int res = mParam.resID != 0 ? mParam.resID : mParam.skill_type;
			mAnim = DisplayMap.mAnimLoader.LoadAnim("e/" + res + "/" + mResID, mParam.local);
		}
	}

	public override void start()
	{
		base.start();
		mComplete = false;
		mCurrentFrame = 0;
		if (EffectObj != null)
			EffectObj.gameObject.SetActive(true);
	}

	public override void TheUpdate()
	{
		if (!mPlayFlag)
			return;
		mCurrentFrame++;
		int count = mAnim != null ? mAnim.mFrameCount : 0;
		if (mCurrentFrame < Mathf.Max(1, count))
			return;
		if (mLoopLock)
			mCurrentFrame = 0;
		else if (mLoop > 0)
		{
			mLoop--;
			mCurrentFrame = 0;
		}
		else
			dispatchComplete(EffectObj);
	}

	// 在 (x, y) 画当前帧：挂在角色身上时 owner 为该角色、坐标相对角色，否则为地图坐标（y 向上）
	public virtual void Draw(DisplayPixesObject owner, int x, int y)
	{
		mDrawOwner = owner;
		if (!mPlayFlag || EffectObj == null || mAnim == null)
			return;
		int index = mAnim.GetIndex(mCurrentDir, mCurrentFrame);
		if (index < 0)
			return;
		bool mirror = mCurrentDir > 4 || mCurrentDir == -2;
		int px = mAnim.mVDD != null ? mAnim.mVDD.getPX(index) : 0;
		int py = mAnim.mVDD != null ? mAnim.mVDD.getPy(index) : 0;
		Transform t = EffectObj.transform;
		t.localPosition = new Vector3(x + (mirror ? -px : px), y - py, 0f);
		t.localEulerAngles = new Vector3(0f, 0f, mAnim.mRoateEnable ? mAnim.mRoate * -180f / Mathf.PI : 0f);
		Vector3 scale = t.localScale;
		scale.x = mirror ? -Mathf.Abs(scale.x) : Mathf.Abs(scale.x);
		t.localScale = scale;
		EffectLayer();
		ChangeIm(mParam != null && mParam.local ? mAnim.GetGameObjectLocal() : mAnim.GetGameObject(), index, EffectObj);
	}

	// 前后层次：挂在角色上的在角色前面，地图上的在同一行的角色前面
	protected void EffectLayer()
	{
		Vector3 p = EffectObj.transform.localPosition;
		p.z = mDrawOwner != null ? -1f : p.y / 100f - 1f;
		EffectObj.transform.localPosition = p;
	}

	protected void ChangeIm(tk2dSpriteCollectionData data, int index, tk2dSprite sprite)
	{
		if (data != null && sprite != null && data.IsValidSpriteId(index))
			sprite.SetSprite(data, index);
	}

	public override void DestroyTheEnd()
	{
		mDrawOwner = null;
		base.DestroyTheEnd();
	}
}

// 落在地图坐标上的特效；单独使用时（isAddEffect）自己取一个地图特效物体，由它的 DisplayEffectMapFly 驱动
public class DisplayEffectMCAirPosition : DisplayEffectMC
{
	public bool isAddEffect = true;
	private DisplayEffectMapFly mMapFly;

	public void Display_EffectMCAirPosition(Eff param, int resID)
	{
		Display_EffectMC(param, resID);
	}

	public override void TheInit()
	{
		base.TheInit();
		if (!isAddEffect)
			return;
		GameObject go = GameMsgReceive.CloneAttackEffect(true);
		go.transform.parent = Global.mGameReceive.transform;
		go.transform.localPosition = new Vector3(mParam.paramX * DisplayMap.cellWidth, -mParam.paramY * DisplayMap.cellHeight, 0f);
		EffectObj = go.GetComponent<tk2dSprite>();
		mMapFly = go.GetComponent<DisplayEffectMapFly>();
		mMapFly._MCAirPosition = this;
		go.SetActive(false);	// start() 时再显示
	}

	public override void TheUpdate()
	{
		if (mMapFly != null)
			Draw(null, mParam.paramX * DisplayMap.cellWidth, -mParam.paramY * DisplayMap.cellHeight);
		base.TheUpdate();
	}

	public override void DestroyTheEnd()
	{
		if (mMapFly != null)
		{
			mMapFly._MCAirPosition = null;
			mMapFly.gameObject.SetActive(false);
			GameMsgReceive.DestroyAttackEffect(mMapFly.gameObject);
			mMapFly = null;
		}
		base.DestroyTheEnd();
	}
}

namespace XEngine
{
	// 只有飞行段的特效：从施法者飞到目标坐标，飞到后结束
	public class DisplayEffectFly : DisplayEffect
	{
		public DisplayEffectMCFlyPosition mFly = new DisplayEffectMCFlyPosition();
		private DisplayEffectMapFly mMapFly;

		public void Display_EffectFly(Eff param)
		{
			Display_Effect(param);
			mFly.Display_EffectMCFlyPosition(param, 2);
		}

		public override void TheInit()
		{
			base.TheInit();
			GameObject go = GameMsgReceive.CloneAttackEffect(true);
			go.transform.parent = Global.mGameReceive.transform;
			mMapFly = go.GetComponent<DisplayEffectMapFly>();
			mMapFly._OnlyFly = this;
			mFly.EffectObj = go.GetComponent<tk2dSprite>();
			mFly.COMPLETE = processComplete;
			mFly.TheInit();
		}

		public override void start()
		{
			mFly.start();
			base.start();
		}

		public override void TheUpdate()
		{
			if (mFly == null)
				return;
			mFly.OnlyFlyDraw();
			mFly.TheUpdate();
		}

		private void processComplete()
		{
			dispatchComplete(mFly.EffectObj);
			DestroyTheEnd();
		}

		public override void DestroyTheEnd()
		{
			if (mFly != null)
			{
				mFly.DestroyTheEnd();
				mFly = null;
			}
			if (mMapFly != null)
			{
				mMapFly._OnlyFly = null;
				mMapFly.gameObject.SetActive(false);
				GameMsgReceive.DestroyAttackEffect(mMapFly.gameObject);
				mMapFly = null;
			}
			base.DestroyTheEnd();
		}
	}
}
