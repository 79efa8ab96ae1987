using System.Collections.Generic;
using UnityEngine;
using InterMsg;

// 物品格的公共逻辑：品质特效（紫装以上流光）、耐久叉号、神器等级标记、物品说明的异步获取、图标的加载
public static class EquipUtil
{
	// 流光每帧时长与帧数（同 ItemTipPanel 的 mSpeed 与 mEffectID 0..3）
	const float EffectFrameTime = 0.25f;
	const int EffectFrames = 4;

	// 品质 -> 流光颜色（品质 1 蓝 2 紫 3 金 4 橙 5 红；紫装以上才有流光）
	static readonly string[] sEffectColors = { string.Empty, string.Empty, "zi", "jin", "cheng", "hong" };

	/// <summary>物品的流光颜色；空串表示没有流光（品质不够或不是装备类物品）</summary>
	public static string GetEffectColor(int quality, InterItem item = null)
	{
		if (item != null && InterItemDef.IsDissipative(item.mTypeID))
			return string.Empty;
		if (quality < 0)
			return string.Empty;
		return sEffectColors[Mathf.Min(quality, sEffectColors.Length - 1)];
	}

	/// <summary>按颜色播放流光；颜色为空时关掉流光</summary>
	public static void AddItemEffect(UISprite effect, string effectColor, InterItem item)
	{
		if (effect == null)
			return;
		if (string.IsNullOrEmpty(effectColor))
		{
			if (effect.gameObject.activeSelf)
				effect.gameObject.SetActive(false);
			return;
		}
		int frame = (int)(Time.realtimeSinceStartup / EffectFrameTime) % EffectFrames;
		string spriteName = effectColor + frame;
		if (effect.spriteName != spriteName)
			effect.spriteName = spriteName;
	}

	/// <summary>物品格（EquipItem、RewardItem）自己的流光：有颜色时补上图集、显示并播放，没有时收起</summary>
	public static void ShowItemEffect(UISprite effect, string effectColor, InterItem item)
	{
		if (effect != null && !string.IsNullOrEmpty(effectColor))
		{
			if (effect.atlas == null && Global.uiMsgReceive != null)
				effect.atlas = Global.uiMsgReceive.Res_ItemEffect;
			if (!effect.gameObject.activeSelf)
				effect.gameObject.SetActive(true);
		}
		AddItemEffect(effect, effectColor, item);
	}

	/// <summary>在 icon 上加载图标 url，loading 显示到加载完；那时 isCurrent(url) 为假（格子已换了图标或已销毁）就不显示</summary>
	public static void LoadIcon(UITexture icon, GameObject loading, string url, System.Predicate<string> isCurrent)
	{
		if (icon == null)
			return;
		icon.mainTexture = null;
		icon.gameObject.SetActive(true);
		if (loading != null)
			loading.SetActive(true);
		Global.netload.LoadData(url, delegate (object retValue, object param)
		{
			if (!isCurrent(url))
				return;
			if (loading != null)
				loading.SetActive(false);
			byte[] bytes = retValue as byte[];
			Texture2D texture = bytes != null ? Global.byte2texture(bytes) : null;
			if (texture != null)
			{
				icon.mainTexture = texture;
				icon.MakePixelPerfect();
			}
		});
	}

	/// <summary>耐久上限低于装备本身上限时显示叉号</summary>
	public static void SetSpriteXActive(GameObject spriteX, InterItem item)
	{
		if (spriteX == null)
			return;
		bool show = false;
		if (item != null)
		{
			InterItemDef def = FindDesp(item.mTypeID);
			show = def != null && def.mDurationMax > 0 && item.mDuraMax < def.mDurationMax;
		}
		if (spriteX.activeSelf != show)
			spriteX.SetActive(show);
	}

	/// <summary>神器在左上角显示其等级标记</summary>
	public static void SetEquipTag(UISprite spriteTag, InterItem item)
	{
		SetEquipTag(spriteTag, item != null ? item.mTypeID : 0);
	}

	public static void SetEquipTag(UISprite spriteTag, InterItemDef itemDef)
	{
		SetEquipTag(spriteTag, itemDef != null ? itemDef.mTypeID : 0);
	}

	static void SetEquipTag(UISprite spriteTag, int typeID)
	{
		if (spriteTag == null)
			return;
		int level = 0;
		if (typeID != 0)
		{
			lock (InterItemDef.shenqi)
			{
				Dictionary<string, int> info;
				if (InterItemDef.shenqi.TryGetValue(typeID, out info) && info.ContainsKey("level"))
					level = info["level"];
			}
		}
		bool show = level > 0;
		if (show && spriteTag.spriteName != "tag" + level)
			spriteTag.spriteName = "tag" + level;
		if (spriteTag.gameObject.activeSelf != show)
			spriteTag.gameObject.SetActive(show);
	}

	/// <summary>角色本身的装备（装备位 2..12 类），可以镶嵌宝石</summary>
	public static bool IsHeroEquip(int typeID)
	{
		return InterItemDef.IsEquipment(typeID);
	}

	/// <summary>主角等级是否达到物品的需要等级</summary>
	public static bool IsEnoughLevelToEquip(InterItemDef itemDef)
	{
		if (itemDef == null || Global.mInterClient == null || Global.mInterClient.mMainCharacter == null)
			return false;
		return Global.mInterClient.mMainCharacter.mLevel >= itemDef.mNeedParam;
	}

	/// <summary>取物品说明：已有时立即回调，否则向服务器要，到了再回调</summary>
	public static void GetDesp(int typeID, EquipUtilHelper.GetDespCallBack callBack, object param = null)
	{
		if (callBack == null || Global.mInterClient == null)
			return;
		InterItemDef def = FindDesp(typeID);
		if (def != null)
		{
			callBack(def, param);
			return;
		}
		Global.mInterClient.GetItemDesp(typeID, string.Empty);
		EquipUtilHelper.Wait(typeID, callBack, param);
	}

	internal static InterItemDef FindDesp(int typeID)
	{
		if (Global.mInterClient == null)
			return null;
		InterItemDef def;
		lock (Global.mInterClient.mItemDesp2)
			Global.mInterClient.mItemDesp2.TryGetValue(typeID, out def);
		return def;
	}
}

// 等待物品说明到达：每帧检查一次，到了就在主线程回调（回调方已销毁的跳过）
public class EquipUtilHelper : MonoBehaviour
{
	public delegate void GetDespCallBack(InterItemDef itemDef, object param);

	class Request
	{
		public int typeID;
		public GetDespCallBack callBack;
		public object param;
	}

	static EquipUtilHelper sInstance;
	readonly List<Request> mRequests = new List<Request>();

	internal static void Wait(int typeID, GetDespCallBack callBack, object param)
	{
		if (sInstance == null)
		{
			GameObject go = new GameObject("EquipUtilHelper");
			DontDestroyOnLoad(go);
			sInstance = go.AddComponent<EquipUtilHelper>();
		}
		sInstance.mRequests.Add(new Request { typeID = typeID, callBack = callBack, param = param });
	}

	void Update()
	{
		for (int i = 0; i < mRequests.Count; i++)
		{
			Request r = mRequests[i];
			Object owner = r.callBack.Target as Object;
			if (!ReferenceEquals(owner, null) && owner == null)
			{
				mRequests.RemoveAt(i--);
				continue;
			}
			InterItemDef def = EquipUtil.FindDesp(r.typeID);
			if (def == null)
				continue;
			mRequests.RemoveAt(i--);
			r.callBack(def, r.param);
		}
	}

	void OnDestroy()
	{
		if (sInstance == this)
			sInstance = null;
	}
}
