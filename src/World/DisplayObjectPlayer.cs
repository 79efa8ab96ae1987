using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using InterSource;
using InterMsg;
using XEngineActor;

// 地图上的角色（玩家、怪物、NPC）：逻辑格子与像素位置、动作队列（走、跑、攻击、死亡）、
// 外观部件的逐帧图片、名字血条称号、挂在身上的特效
public class DisplayObjectPlayer : DisplayPixesObject
{
	private static readonly string[] PART_PATH = { "h", "w", "wing", "m" };	// mDress 的 0 衣服 1 武器 2 翅膀 3 坐骑

	public DisplayActor mPlayer = new DisplayActor();
	public int mState;	// 0 空闲，否则为正在做的动作 (Action.walk/run/attack/magic)，7 死亡
	public int mCurHp;
	public int mMaxHp;
	public int mGender;
	public int mLevel;
	public int mRebornLevel;
	public bool SpeedUp;
	public float SpeedUpParam = 1f;	// 走跑速度倍数
	public bool mDispatchEvent;
	public Vector3 mPlayerTitlePos;	// 名字上方称号的基准位置
	public DisplayEffectMCOwner MoFaDun;
	[HideInInspector]
	public GameMsgReceive _gameMsgReceive;
	public SkillSound _mHeroSound;
	public SkillSound _SkillSound;
	public AttackSound _AttackSound;
	public List<GameObject> HpText = new List<GameObject>();	// 子物体 "HP"（血量文字）与 "HPBar"（血条）
	public Transform mTitleGrid;
	public Dictionary<string, GameObject> headgearText = new Dictionary<string, GameObject>();

	private readonly Queue<global::Action> mActions = new Queue<global::Action>();
	private global::Action mCur;
	private int mFromX;
	private int mFromY;
	private readonly List<DisplayEffectMC> mEffects = new List<DisplayEffectMC>();
	private bool mShowNameHp;
	private bool mPartsOnMount;
	private bool mPartsHidden;

	public uint mID { get { return mParam; } }

	public bool ShowName_Hp
	{
		get { return mShowNameHp; }
		set { mShowNameHp = value; }
	}

	protected virtual void Awake()
	{
		foreach (Component sound in new Component[] { _mHeroSound, _SkillSound, _AttackSound })
		{
			if (sound != null && sound.GetComponent<AudioSource>() == null)
				sound.gameObject.AddComponent<AudioSource>();
		}
		if (mTextName != null)
			mPlayerTitlePos = mTextName.transform.localPosition;
	}

	protected virtual void Start()
	{
		RefreshParts();
		SetHP(mCurHp, mMaxHp);
	}

	public override void set_owner(DisplayLayer pixesLayer)
	{
		base.set_owner(pixesLayer);
		if (DisplayMap.mAnimLoader != null)
			mPlayer.mLoader = DisplayMap.mAnimLoader;
	}

	// ---------------- 外观 ----------------

	// type: 0 衣服 1 武器 2 翅膀 3 坐骑；性能设置里“统一NPC/玩家外观”“隐藏翅膀”时换成统一的资源
	public void Dress(int type, int id)
	{
		if (!mIsMain && id > 0)
		{
			if (mObjectType == 500 && DisplayMap.mUseNPCLast && type == 0)
				id = DisplayMap.mNPCLastClothID;
			if (mObjectType == 501 && DisplayMap.mUsePlayerLast)
			{
				if (type == 0)
					id = mGender == IDCode.ACCOUNT_GENDER_FEMALE ? DisplayMap.mPlayerLastWomanClothID : DisplayMap.mPlayerLastManClothID;
				else if (type == 1)
					id = DisplayMap.mPlayerLastWeaponID;
				else if (type == 2)
					id = DisplayMap.mPlayerLastWingID;
			}
			if (type == 2 && DisplayMap.mHideWing)
				id = 0;
		}
		if (type == 3 && !mIsMain)
			mMountClose = id <= 0;
		mPlayer.mDress[type] = id;
		mPlayer.mDressCache[type].Clear();
		RefreshParts();
	}

	public bool IsOnMount()
	{
		return mPlayer.mDress[3] > 0 && !mMountClose;
	}

	public void DownMount()
	{
		mMountClose = true;
		RefreshParts();
	}

	// 隐藏（其他玩家数量限制、屏蔽玩家）时只留坐标，不显示外观和名字
	public void ApplyHide(bool hide)
	{
		HideObj = hide && !mIsMain;
		RefreshParts();
		SetHP(mCurHp, mMaxHp);
		CheckMedalLevel(mID);
		if (MoFaDunEffect != null)
			MoFaDunEffect.SetActive(!HideObj);
	}

	private void RefreshParts()
	{
		bool show = !HideObj;
		mPartsOnMount = IsOnMount();
		mPartsHidden = HideObj;
		SetActive(Clothing_sprite, show && mPlayer.mDress[0] > 0);
		SetActive(Weapon_sprite, show && mPlayer.mDress[1] > 0 && !mPartsOnMount);
		SetActive(Wing_sprite, show && mPlayer.mDress[2] > 0);
		SetActive(Mount_sprite, show && mPartsOnMount);
		if (mTextName != null)
			mTextName.gameObject.SetActive(show);
		foreach (GameObject go in headgearText.Values)
			go.SetActive(show);
		if (mTitleGrid != null)
			mTitleGrid.gameObject.SetActive(show);
		AdjustTitle();
	}

	private static void SetActive(Component c, bool active)
	{
		if (c != null && c.gameObject.activeSelf != active)
			c.gameObject.SetActive(active);
	}

	// 当前动作对应的动画文件号（骑乘时待机 8、移动 9）
	private int AnimFile()
	{
		int a = mPlayer.Action;
		if (IsOnMount())
		{
			if (a == global::Action.noAction) return global::Action.mount_idle;
			if (a == global::Action.walk || a == global::Action.run) return global::Action.mount_run;
		}
		else if (a == global::Action.mount_idle)
			return global::Action.noAction;
		else if (a == global::Action.mount_run)
			return global::Action.run;
		return a;
	}

	private void DrawPart(int part, tk2dSprite sprite, int file, float z)
	{
		int id = mPlayer.mDress[part];
		if (sprite == null || id <= 0 || !sprite.gameObject.activeSelf)
			return;
		bool riding = part == 0 && (file == global::Action.mount_idle || file == global::Action.mount_run);
		if (riding)	// 骑乘时的人物身体
			id = mGender == IDCode.ACCOUNT_GENDER_FEMALE ? IDCode.RESOURCE_WEAPON_F_GUAI_WAIS : IDCode.RESOURCE_WEAPON_GUAI_WAIS;
		DisplayAnim anim = mPlayer.GetAnim(part, file, PART_PATH[part] + "/" + id + "/" + file, riding);
		if (anim == null)
			return;
		int dir = mPlayer.mCurrentDir;
		int index = anim.GetIndex(dir, mPlayer.Frame(anim));
		tk2dSpriteCollectionData data = anim.GetGameObject();
		if (index < 0 || data == null || !data.IsValidSpriteId(index))
			return;
		sprite.SetSprite(data, index);
		int px = anim.mVDD != null ? anim.mVDD.getPX(index) : 0;
		int py = anim.mVDD != null ? anim.mVDD.getPy(index) : 0;
		bool mirror = dir > 4;
		sprite.transform.localPosition = new Vector3(mirror ? -px : px, -py, z);
		Vector3 scale = sprite.transform.localScale;
		scale.x = mirror ? -Mathf.Abs(scale.x) : Mathf.Abs(scale.x);
		sprite.transform.localScale = scale;
	}

	public override void render()
	{
		base.render();
		if (mPartsOnMount != IsOnMount() || mPartsHidden != HideObj)
			RefreshParts();
		int file = AnimFile();
		DrawPart(3, Mount_sprite, file, 0.02f);
		DrawPart(2, Wing_sprite, file, 0.01f);
		DrawPart(0, Clothing_sprite, file, 0f);
		DrawPart(1, Weapon_sprite, file, -0.01f);
		Color tint = mGrayColor ? Color.gray : mGreenColor ? Color.green : mBlueColor ? Color.blue : Color.white;
		if (mAlphaColor)
			tint.a = 0.5f;
		foreach (tk2dSprite s in new tk2dSprite[] { Clothing_sprite, Weapon_sprite, Wing_sprite, Mount_sprite })
		{
			if (s != null)
				s.color = tint;
		}
		foreach (DisplayEffectMC e in mEffects.ToArray())
			e.Draw(this, 0, 0);
	}

	// ---------------- 动作 ----------------

	// 显示对象的帧更新：主角每次只走一帧（DisplayGameObjectMain.update_main），其它角色补齐落下的帧
	public bool ObjUpdate(int time)
	{
		DisplayGameObjectMain main = this as DisplayGameObjectMain;
		if (main != null)
			return main.update_main(time);
		int tick = mNewUpdateTick;
		TheNewUpdate(time);
		return tick != mNewUpdateTick;
	}

	public override void TheNewUpdate(int tick)
	{
		if (mNewUpdateTick == 0)
			mNewUpdateTick = tick;
		while (mNewUpdateTick < tick)
		{
			mNewUpdateTick += mNewUpdateGap;
			TheUpdate();
		}
	}

	public override void TheUpdate()
	{
		StepAction();
		DoAction();
		foreach (DisplayEffectMC e in mEffects.ToArray())
		{
			e.TheUpdate();
			if (e.mComplete)
				mEffects.Remove(e);
		}
	}

	// 空闲时开始队列里的下一个动作
	protected virtual void DoAction()
	{
		if (mCur == null && mActions.Count > 0 && mState != IDCode.PLAYER_STATUS_EXCEPTED)
			StartAction(mActions.Dequeue());
	}

	private void StartAction(global::Action a)
	{
		mCur = a;
		mState = a.action;
		if (a.dir >= 0)
			mPlayer.Direction = a.dir;
		mPlayer.Action = a.action;
		mPlayer.mDuration = DisplayActor.ACTION_TICKS;
		if (a.action == global::Action.walk || a.action == global::Action.run)
		{
			mFromX = mPixelPositionX;
			mFromY = mPixelPositionY;
			mLogicPositionX = a.nx;
			mLogicPositionY = a.ny;
			if (SpeedUp && SpeedUpParam > 0f)
				mPlayer.mDuration = Mathf.Max(1, (int)(DisplayActor.ACTION_TICKS / SpeedUpParam));
		}
		else if (a.eff != null)
		{
			if (mIsMain && _AttackSound != null && _SkillSound != null && _mHeroSound != null)
			{
				SkillSoundPlayer sounds = new SkillSoundPlayer();
				if (a.eff.skill_type < 400)
					sounds.PlayeZhanShiSound(this, a.eff.skill_type);
				else
					sounds.PlaySkillSound(this, a.eff.skill_type);
			}
			DisplayEffect effect = DisplayEffectFactory.BuildEffect(a.eff);
			if (effect != null)
				effect.start();
		}
	}

	private void StepAction()
	{
		mPlayer.mTick++;
		if (mCur == null)
		{
			// 外部直接设置的动作（如技能转身）播完回到待机
			if (!mPlayer.IsLooping && mPlayer.Action != global::Action.die && mPlayer.mTick >= mPlayer.mDuration)
				mPlayer.Action = global::Action.noAction;
			return;
		}
		if (mCur.action == global::Action.walk || mCur.action == global::Action.run)
		{
			float t = Mathf.Min(1f, mPlayer.mTick / (float)mPlayer.mDuration);
			mPixelPositionX = mFromX + (int)((mLogicPositionX * DisplayMap.cellWidth - mFromX) * t);
			mPixelPositionY = mFromY + (int)((mLogicPositionY * DisplayMap.cellHeight - mFromY) * t);
		}
		if (mPlayer.mTick >= mPlayer.mDuration)
		{
			mCur = null;
			mState = IDCode.PLAYER_STATUS_FREE;
			mPlayer.Action = global::Action.noAction;
		}
	}

	private void Enqueue(int action, int dir, int nx, int ny, Eff eff)
	{
		if (mState == IDCode.PLAYER_STATUS_EXCEPTED)
			return;
		global::Action a = new global::Action();
		a.action = action;
		a.dir = dir;
		a.nx = nx;
		a.ny = ny;
		a.eff = eff;
		mActions.Enqueue(a);
		if (mCur == null)
			DoAction();
	}

	public virtual void walk(int dir, int nx, int ny)
	{
		Enqueue(global::Action.walk, dir, nx, ny, null);
	}

	public virtual void run(int dir, int nx, int ny)
	{
		Enqueue(global::Action.run, dir, nx, ny, null);
	}

	public void trun(int dir)
	{
		mPlayer.Direction = dir;
	}

	// 放技能：转向目标格子，近身技能（<400）为攻击动作，其它为施法动作，开始时放出技能特效
	public void attack(Eff e)
	{
		int dir = -1;
		if (e.paramX != mLogicPositionX || e.paramY != mLogicPositionY)
			dir = ToolsDirHelper.Diff2Dir(e.paramX - mLogicPositionX, e.paramY - mLogicPositionY);
		Enqueue(e.skill_type < 400 ? global::Action.attack : global::Action.magic, dir, mLogicPositionX, mLogicPositionY, e);
	}

	public void dead()
	{
		mActions.Clear();
		if (mCur != null)
			set_position(mLogicPositionX, mLogicPositionY);
		mCur = null;
		mState = IDCode.PLAYER_STATUS_EXCEPTED;
		mPlayer.Action = global::Action.die;
		mPlayer.mDuration = DisplayActor.ACTION_TICKS;
	}

	// 沿 dir 走 step 格后的位置；check 时遇到阻挡停在阻挡前
	public Vector2 NextPosition(int dir, int step, bool check)
	{
		int x = mLogicPositionX;
		int y = mLogicPositionY;
		for (int i = 0; i < step; i++)
		{
			int nx = ToolsDirHelper.NextX(x, dir);
			int ny = ToolsDirHelper.NextY(y, dir);
			if (check)
			{
				int block = DisplayMap.GetBlockLogic(nx, ny);
				if (block > 100 || (block > 0 && !mWalkThrow))
					break;
			}
			x = nx;
			y = ny;
		}
		return new Vector2(x, y);
	}

	// ---------------- 特效 ----------------

	public void add_effect(DisplayEffectMC effect)
	{
		if (!mEffects.Contains(effect))
			mEffects.Add(effect);
	}

	public void remove_effect(DisplayEffectMC effect)
	{
		mEffects.Remove(effect);
	}

	public override void DestroyTheEnd(bool _destroy)
	{
		mActions.Clear();
		mCur = null;
		foreach (DisplayEffectMC e in mEffects.ToArray())
			e.DestroyTheEnd();
		mEffects.Clear();
		MoFaDun = null;
		base.DestroyTheEnd(_destroy);
	}

	// ---------------- 名字 血条 称号 ----------------

	public override void SetName(string _name, int color, int iconadd, int groupleader, bool Vip)
	{
		base.SetName(_name, color, iconadd, groupleader, Vip);
		AdjustTitle();
	}

	// 血量：主角和被选中的目标显示血条
	public void SetHP(int hp, int maxHp)
	{
		mCurHp = hp;
		mMaxHp = maxHp;
		bool show = (mIsMain || mShowNameHp) && maxHp > 0 && !HideObj;
		foreach (GameObject go in HpText)
		{
			if (go == null)
				continue;
			go.SetActive(show);
			UILabel label = go.GetComponent<UILabel>();
			if (go.name == "HP" && label != null)
				label.text = hp + "/" + maxHp;
			UISlider bar = go.GetComponent<UISlider>();
			if (go.name == "HPBar" && bar != null)
				bar.value = maxHp > 0 ? Mathf.Clamp01(hp / (float)maxHp) : 0f;
		}
		AdjustTitle();
	}

	public void Show_gangsName(string gangsName, int color)
	{
		GameObject go;
		if (!headgearText.TryGetValue("gangsName", out go))
		{
			if (mTextName == null)
				return;
			go = (GameObject)Instantiate(mTextName.gameObject);
			go.name = "gangsName";
			go.transform.parent = mTextName.transform.parent;
			go.transform.localScale = mTextName.transform.localScale;
			headgearText["gangsName"] = go;
		}
		UILabel label = go.GetComponent<UILabel>();
		label.text = gangsName;
		label.color = new Color((color >> 16 & 255) / 255f, (color >> 8 & 255) / 255f, (color & 255) / 255f);
		go.SetActive(!HideObj);
		AdjustTitle();
	}

	public void Close_gangsName()
	{
		GameObject go;
		if (headgearText.TryGetValue("gangsName", out go))
		{
			headgearText.Remove("gangsName");
			Destroy(go);
			AdjustTitle();
		}
	}

	public GameObject GetGangsNameObj()
	{
		GameObject go;
		headgearText.TryGetValue("gangsName", out go);
		return go;
	}

	public Transform GetTitleGridTran()
	{
		return mTitleGrid;
	}

	// 称号栏里显示着的称号的最高位置，没有称号为 0
	public int GetTitleMaxY()
	{
		int max = 0;
		if (mTitleGrid == null)
			return max;
		foreach (Transform t in mTitleGrid)
		{
			if (t.gameObject.activeSelf)
				max = Mathf.Max(max, (int)(mTitleGrid.localPosition.y + t.localPosition.y));
		}
		return max;
	}

	// 称号栏：角色戴着的称号（InterGhost.mTitles）一个一行，按称号表的顺序从下往上
	public void ShowTitle()
	{
		if (mTitleGrid != null)
		{
			for (int i = mTitleGrid.childCount - 1; i >= 0; i--)
			{
				mTitleGrid.GetChild(i).gameObject.SetActive(false);
				Destroy(mTitleGrid.GetChild(i).gameObject);
			}
			InterGhost g = GameMsgReceive.GhostOf(mParam);
			List<string> names = g != null && g.mTitles.Count > 0 && mTextName != null ? Global.uiMsgReceive._DisplayGround.titleDefLoader.Names(g.mTitles) : new List<string>();
			for (int i = 0; i < names.Count; i++)
			{
				GameObject go = (GameObject)Instantiate(mTextName.gameObject);
				go.name = names[i];
				go.transform.parent = mTitleGrid;
				go.transform.localScale = mTextName.transform.localScale;
				go.transform.localPosition = new Vector3(0f, 22f * i, 0f);
				go.GetComponent<UILabel>().text = names[i];
				go.SetActive(true);
			}
			mTitleGrid.gameObject.SetActive(!HideObj);
		}
		AdjustTitle();
	}

	private void AdjustTitle()
	{
		if (mTextName != null && MedalSprite != null && mTitleGrid != null && mMainPlayerTitle != null)
			TitleSorter.AdjustTitle(this);
	}

	// 名字旁的勋章：角色穿着勋章时显示勋章图标
	public void CheckMedalLevel(uint id)
	{
		if (MedalSprite == null)
			return;
		InterItem medal = null;
		if (Global.mInterClient.mMainCharacter != null && Global.mInterClient.mMainCharacter.mID == id)
		{
			if (Global.mInterClient.mMainCharacter.mItems.ContainsKey((int)GhostDefine.PAK_POS_MEDAL))
				medal = Global.mInterClient.mMainCharacter.mItems[(int)GhostDefine.PAK_POS_MEDAL] as InterItem;
		}
		else
		{
			lock (Global.mInterClient.mMap.mGhosts)
			{
				InterGhost g;
				if (Global.mInterClient.mMap.mGhosts.TryGetValue(id.ToString(), out g) && g.mInfoItems != null && g.mInfoItems.ContainsKey((int)GhostDefine.PAK_POS_MEDAL))
					medal = g.mInfoItems[(int)GhostDefine.PAK_POS_MEDAL] as InterItem;
			}
		}
		string spriteName = medal != null ? medal.mTypeID.ToString() : null;
		bool show = spriteName != null && !HideObj && MedalSprite.Collection != null && MedalSprite.Collection.IsValidSpriteName(spriteName);
		if (show)
			MedalSprite.SetSprite(spriteName);
		MedalSprite.gameObject.SetActive(show);
		AdjustTitle();
	}

	// 获得经验时头上飘起的文字
	public void Add_Exp(int value, int multiple)
	{
		if (mTextName == null)
			return;
		GameObject go = (GameObject)Instantiate(mTextName.gameObject);
		go.name = "Exp";
		go.transform.parent = mTextName.transform.parent;
		go.transform.localScale = mTextName.transform.localScale;
		go.transform.localPosition = mTextName.transform.localPosition + new Vector3(0f, 40f, -1f);
		UILabel label = go.GetComponent<UILabel>();
		label.text = "经验+" + value + (multiple > 1 ? " x" + multiple : string.Empty);
		label.color = Color.green;
		go.SetActive(true);
		StartCoroutine(RiseAndDestroy(go));
	}

	private IEnumerator RiseAndDestroy(GameObject go)
	{
		for (float t = 0f; t < 1.5f && go != null; t += Time.deltaTime)
		{
			go.transform.localPosition += new Vector3(0f, 40f * Time.deltaTime, 0f);
			yield return null;
		}
		if (go != null)
			Destroy(go);
	}
}
