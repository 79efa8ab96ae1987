/*
 * Shows an item tooltip with up to three side-by-side panels: the inspected item and, for
 * equipment, the items the main character already wears in the matching slots. Init resolves the
 * item definition. If the definition is not yet cached, it requests it and retries from a
 * coroutine. Init then builds tip dictionaries with Global.mInterClient.ItemTip, queues icon
 * downloads and fills the gem and upgrade widgets. CheckDesp lays out the text, and a chain of
 * short coroutines places the panels and fades them in. InitStatus must run before each fill
 * because it clears the icon queue, labels and materials that Init adds to, and CloseTip hides and
 * resets the panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AFEngine;
using InterMsg;
using UnityEngine;

/// <summary>
/// Suffixes One/Two/Three and list indexes 0/1/2 name the same three panels: the inspected item
/// first, then up to two worn items shown for comparison.
/// </summary>
public class ItemTipPanel : MonoBehaviour
{
	public const float deleyTime = 0.25f;

	/// <summary>
	/// Supplies the effect atlas that InitData assigns to the three ItemEffect sprites.
	/// </summary>
	public UIMsgReceive _UiMsgReceive;

	public UIPanel mItemTipPanel;

	public GameObject Content;

	/// <summary>
	/// Indexed 0..2 by CheckDesp, one entry per panel, so each of these three lists needs at least
	/// three elements.
	/// </summary>
	public List<UILabel> mLabel_Item_Name = new List<UILabel>();

	public List<UILabel> mLabel_Item_Power = new List<UILabel>();

	public List<GameObject> mLabel_Item_PowerTips = new List<GameObject>();

	public UILabel mLabelUpgradeCount_One;

	public UILabel mLabelUpgradeCount_Two;

	public UILabel mLabelUpgradeCount_Three;

	public UISprite ItemEffect_One;

	public UISprite ItemEffect_Two;

	public UISprite ItemEffect_Three;

	public Transform mLabelTipDataBG_One;

	public Transform mLabelTipDataBG_Two;

	public Transform mLabelTipDataBG_Three;

	/// <summary>
	/// Label pools that SetDesp fills in section order; when a pool runs short it clones element 0,
	/// so each pool needs at least one label.
	/// </summary>
	public List<UILabel> mLabelTipData_One = new List<UILabel>();

	public List<UILabel> mLabelTipData_Two = new List<UILabel>();

	public List<UILabel> mLabelTipData_Three = new List<UILabel>();

	/// <summary>
	/// Separator pools, grown like the label pools by cloning element 0 when SetDesp needs more.
	/// </summary>
	public List<UISprite> mSeparated_One = new List<UISprite>();

	public List<UISprite> mSeparated_Two = new List<UISprite>();

	public List<UISprite> mSeparated_Three = new List<UISprite>();

	/// <summary>
	/// Gem socket roots; InitStatus and SetStoneTexture address indexes 0..3, so each list needs
	/// four entries.
	/// </summary>
	public List<Transform> mStoneItemList_One = new List<Transform>();

	public List<Transform> mStoneItemList_Two = new List<Transform>();

	public List<Transform> mStoneItemList_Three = new List<Transform>();

	public List<UISprite> mStoneItemRingList_One = new List<UISprite>();

	public List<UISprite> mStoneItemRingList_Two = new List<UISprite>();

	public List<UISprite> mStoneItemRingList_Three = new List<UISprite>();

	public List<UITexture> mStoneItemTextureList_One = new List<UITexture>();

	public List<UITexture> mStoneItemTextureList_Two = new List<UITexture>();

	public List<UITexture> mStoneItemTextureList_Three = new List<UITexture>();

	/// <summary>
	/// Crown sprites that SetUpgradeCount fills and Reposition lines up beside the upgrade label.
	/// </summary>
	public List<UISprite> mUpgradeCountList_One = new List<UISprite>();

	public List<UISprite> mUpgradeCountList_Two = new List<UISprite>();

	public List<UISprite> mUpgradeCountList_Three = new List<UISprite>();

	/// <summary>
	/// Background boxes for panels 0..2; Reposition moves each one and sets its size to fit the
	/// laid-out text.
	/// </summary>
	public List<UISprite> mCubeBoxList = new List<UISprite>();

	public ExplanationBG mTip_BG_One;

	public ExplanationBG mTip_BG_Two;

	public ExplanationBG mTip_BG_Three;

	public GameObject mTip_Obj_One;

	public GameObject mTip_Obj_Two;

	public GameObject mTip_Obj_Three;

	public UIPanel mTip_LabeL_Panel_One;

	public UIPanel mTip_LabeL_Panel_Two;

	public UIPanel mTip_LabeL_Panel_Three;

	private UIPanel mTip_Panel_One;

	private UIPanel mTip_BG_Panel_One;

	private UIPanel mTip_BG_Panel_Two;

	public Transform DownAnchor;

	public Transform TopAnchor;

	public Transform RightAnchor;

	public Transform LeftAnchor;

	public GameObject Windows_BG;

	public GameObject littlePanel;

	/// <summary>
	/// Per-panel effect switches set by SetItemColor; Update reads them on every tick to show or
	/// hide the ItemEffect sprites.
	/// </summary>
	public bool ePanelOpenEffect;

	public bool mPanel1OpenEffect;

	public bool mPanel2OpenEffect;

	/// <summary>
	/// Effect color strings per panel, written only when EquipUtil.GetEffectColor returns a
	/// non-empty value, and passed to EquipUtil.AddItemEffect.
	/// </summary>
	public string ePanelEffectColor = string.Empty;

	public string mPanelEffectColor = string.Empty;

	public string mPanel2EffectColor = string.Empty;

	/// <summary>
	/// Tip dictionaries for the three panels; SetDesp removes each section key it displays, so they
	/// lose those keys once shown.
	/// </summary>
	public Dictionary<string, string> mMainTips;

	public Dictionary<string, string> mOneTips;

	public Dictionary<string, string> mTwoTips;

	public Shader Item_Shader;

	public UISprite spriteTag1;

	public UISprite spriteTag2;

	public UISprite spriteTag3;

	private InterMsg.InterItemDef itemDef1;

	private InterMsg.InterItemDef itemDef2;

	private InterMsg.InterItemDef itemDef3;

	/// <summary>
	/// The item instances behind the panels: the first comes from Init's argument, and the other
	/// two come from GetItemDef's out parameter.
	/// </summary>
	private InterMsg.InterItem interItem_one;

	private InterMsg.InterItem interItem_two;

	private InterMsg.InterItem interItem_three;

	/// <summary>
	/// Maps a slot name such as "mTip_BG_One" or "mTip_Two_Stone_2" to the icon URL queued for it;
	/// Init uses Add, so InitStatus must clear it before each fill.
	/// </summary>
	private Dictionary<string, string> UpdataIconQueue = new Dictionary<string, string>();

	public UITexture Binding_Sprite_Main;

	public UITexture Binding_Sprite_One;

	public UITexture Binding_Sprite_Two;

	public Texture Res_Binding;

	public Texture Res_UnBinding;

	public Texture Res_Default;

	public UIGrid ButtonGrid;

	/// <summary>
	/// When non-null, ButtonClickHander forwards a button's function name to this object with
	/// SendMessage before deciding whether to close.
	/// </summary>
	private GameObject ButtonSendTarget;

	public List<ItemTipButtonMsg> ButtonArr = new List<ItemTipButtonMsg>();

	/// <summary>
	/// Buttons keyed by their object names at InitItemTipPanel time; these keys stay fixed even
	/// after InitButton renames the objects.
	/// </summary>
	private Dictionary<string, ItemTipButtonMsg> mButtonList = new Dictionary<string, ItemTipButtonMsg>();

	/// <summary>
	/// Interval in seconds between Update's repositioning passes.
	/// </summary>
	private float mSpeed = 0.25f;

	/// <summary>
	/// Counter that Update steps through 0, 1, 2, 3 and back to 0.
	/// </summary>
	public int mEffectID;

	/// <summary>
	/// Accumulates frame time until it reaches mSpeed, then Update resets it to zero.
	/// </summary>
	private float mItemEffectTime;

	private string ImageFormat = ".png";

	private ItemTipPanelHelper helper = new ItemTipPanelHelper();

	/// <summary>
	/// Ring colors chosen by SetStoneTexture from the gem type ID band.
	/// </summary>
	private Color mPurpleColor = new Color(0.95f, 0f, 1f);

	private Color mOrangeColor = new Color(1f, 0.52f, 0f);

	private Color mBlueColor = new Color(0f, 0.7f, 1f);

	private Color mYellowColor = new Color(1f, 0.98f, 0f);

	/// <summary>
	/// Extra object shown with the tip; InitStatus and CloseTip hide it and drop the reference, and
	/// UpdataInterDef restores it across a retried Init.
	/// </summary>
	public GameObject mTargetTip;

	public Transform ClickClose;

	public Transform RuneSellTf;

	public UILabel RuneSellNum;

	/// <summary>
	/// Read by ButtonClickHander after a click; Init sets it false when it refills a tip that is
	/// already visible, and only ButtonClickHander sets it back to true.
	/// </summary>
	public bool readyClose = true;

	/// <summary>
	/// Call this once before any Init. A second call would Add the same button names to mButtonList
	/// again and throw.
	/// </summary>
	public void InitItemTipPanel()
	{
		InitData();
		for (int i = 0; i < this.ButtonArr.Count; i++)
		{
			this.ButtonArr[i].SetItemTipPanel(this);
			this.mButtonList.Add(this.ButtonArr[i].name, this.ButtonArr[i]);
		}
	}

	/// <summary>
	/// Every mSpeed seconds this snaps the text backgrounds and effect sprites to the current icon
	/// positions, keeps the close area aligned with Content, and advances mEffectID.
	/// </summary>
	private void Update()
	{
		// Dividing frame time by the time scale keeps the interval near real time when the game is
		// slowed; for example, at timeScale 0.5 a 0.02 s frame adds 0.04.
		this.mItemEffectTime += Time.deltaTime / Time.timeScale;
		if ((double)this.mItemEffectTime >= (double)this.mSpeed)
		{
			this.mItemEffectTime = 0f;
			// The backgrounds go to z -3 and the effects to z -4, so each kind keeps its own depth
			// relative to the icon it follows.
			this.mLabelTipDataBG_One.localPosition = new Vector3(this.mTip_BG_One.ItemIcon.transform.localPosition.x, this.mTip_BG_One.ItemIcon.transform.localPosition.y, -3f);
			if (this.mLabelTipDataBG_Two != null)
			{
				this.mLabelTipDataBG_Two.localPosition = new Vector3(this.mTip_BG_Two.ItemIcon.transform.localPosition.x, this.mTip_BG_Two.ItemIcon.transform.localPosition.y, -3f);
			}
			if (this.mLabelTipDataBG_Three != null)
			{
				this.mLabelTipDataBG_Three.localPosition = new Vector3(this.mTip_BG_Three.ItemIcon.transform.localPosition.x, this.mTip_BG_Three.ItemIcon.transform.localPosition.y, -3f);
			}
			this.AdjustItemEffectPosition(this.ItemEffect_One, this.ePanelOpenEffect, this.mTip_BG_One);
			this.AdjustItemEffectPosition(this.ItemEffect_Two, this.mPanel1OpenEffect, this.mTip_BG_Two);
			this.AdjustItemEffectPosition(this.ItemEffect_Three, this.mPanel2OpenEffect, this.mTip_BG_Three);
			this.AdjustClickClose();
			this.mEffectID++;
			if (this.mEffectID > 3)
			{
				this.mEffectID = 0;
			}
		}
	}

	/// <summary>
	/// Shrinks the panel on screens narrower than 16:9. For example, at 1024x768 the 16:9-fitted
	/// width is 768/720*1280 ≈ 1365.3, so the scale is 1024/1365.3 = 0.75.
	/// </summary>
	private void AdjustScreen()
	{
		if ((float)Screen.width / (float)Screen.height < 1.77777779f)
		{
			float fitWidth = (float)Screen.height / 720f * 1280f;
			float scale = (float)Screen.width / fitWidth;
			// The scale is multiplied onto the current scale, so this relies on Init having reset
			// localScale to DisplayMap.UICameraSize first; otherwise repeated calls would
			// compound.
			base.transform.localScale *= scale;
		}
	}

	/// <summary>
	/// Places an effect sprite over the given panel's icon and shows it only when that panel's
	/// effect flag is set; a null sprite is skipped.
	/// </summary>
	private void AdjustItemEffectPosition(UISprite itemEffect, bool showEffect, ExplanationBG tipBG)
	{
		if (itemEffect == null)
		{
			return;
		}
		itemEffect.transform.localPosition = new Vector3(tipBG.ItemIcon.transform.localPosition.x, tipBG.ItemIcon.transform.localPosition.y, -4f);
		itemEffect.gameObject.SetActive(showEffect);
	}

	/// <summary>
	/// Starts a download for every queued slot whose URL equals the given one. Several slots can
	/// share a URL, for example two panels showing the same icon.
	/// </summary>
	private void UpdateIcon(string url)
	{
		Dictionary<string, string> dictionary = this.UpdataIconQueue;
		string queuedUrl = string.Empty;
		foreach (string slot in dictionary.Keys)
		{
			queuedUrl = this.UpdataIconQueue[slot];
			if (!(queuedUrl != url))
			{
				UITexture uITexture;
				switch (slot)
				{
				case "mTip_BG_One":
					uITexture = this.mTip_BG_One.ItemIcon;
					break;
				case "mTip_BG_Two":
					uITexture = this.mTip_BG_Two.ItemIcon;
					break;
				case "mTip_BG_Three":
					uITexture = this.mTip_BG_Three.ItemIcon;
					break;
				case "mTip_One_Stone_0":
				case "mTip_One_Stone_1":
				case "mTip_One_Stone_2":
				case "mTip_One_Stone_3":
				{
					int stoneIndex = -1;
					// The slot name's last character is the gem index, so "mTip_Two_Stone_3" maps
					// to mStoneItemTextureList_Two[3].
					int.TryParse(slot.Substring(slot.Length - 1), out stoneIndex);
					if (stoneIndex >= 0)
					{
						uITexture = this.mStoneItemTextureList_One[stoneIndex];
					}
					else
					{
						uITexture = null;
					}
					break;
				}
				case "mTip_Two_Stone_0":
				case "mTip_Two_Stone_1":
				case "mTip_Two_Stone_2":
				case "mTip_Two_Stone_3":
				{
					int stoneIndex = -1;
					int.TryParse(slot.Substring(slot.Length - 1), out stoneIndex);
					if (stoneIndex >= 0)
					{
						uITexture = this.mStoneItemTextureList_Two[stoneIndex];
					}
					else
					{
						uITexture = null;
					}
					break;
				}
				case "mTip_Three_Stone_0":
				case "mTip_Three_Stone_1":
				case "mTip_Three_Stone_2":
				case "mTip_Three_Stone_3":
				{
					int stoneIndex = -1;
					int.TryParse(slot.Substring(slot.Length - 1), out stoneIndex);
					if (stoneIndex >= 0)
					{
						uITexture = this.mStoneItemTextureList_Three[stoneIndex];
					}
					else
					{
						uITexture = null;
					}
					break;
				}
				default:
					uITexture = null;
					break;
				}
				if (uITexture != null)
				{
					// The target texture travels as the callback parameter, so LoadDone knows
					// which widget receives the image.
					Global.netload.LoadData(queuedUrl, new LoadCallback(this.LoadDone), uITexture, false);
				}
			}
		}
	}

	/// <summary>
	/// Turns downloaded bytes into a Texture2D and gives the icon a new material built from
	/// Item_Shader. The icon is activated only when decoding yields a texture.
	/// </summary>
	private void LoadDone(object retValue, object param)
	{
		byte[] data = (byte[])retValue;
		UITexture uITexture = (UITexture)param;
		Texture2D texture2D = Global.byte2texture(data);
		if (texture2D != null)
		{
			Material material = new Material(this.Item_Shader);
			material.mainTexture = texture2D;
			uITexture.material = material;
			uITexture.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Shows only the requested buttons, in the dictionary's enumeration order, and binds each to
	/// its callback; a null dictionary leaves the buttons as they were.
	/// </summary>
	public void InitButton(Dictionary<string, ItemTipButtonMsg.ClickCallBack> buttonParam)
	{
		if (buttonParam == null)
		{
			return;
		}
		this.ButtonGrid.gameObject.SetActive(false);
		// The grid restarts at y -140 and rises 20 units per shown button; for example, three
		// buttons end at y -80.
		this.ButtonGrid.transform.localPosition = new Vector3(366f, -140f, 0f);
		foreach (ItemTipButtonMsg itemTipButtonMsg in this.mButtonList.Values)
		{
			itemTipButtonMsg.gameObject.SetActive(false);
		}
		int shownIndex = 0;
		foreach (string key in buttonParam.Keys)
		{
			if (this.mButtonList.ContainsKey(key))
			{
				this.ButtonGrid.transform.localPosition += new Vector3(0f, 20f, 0f);
				this.mButtonList[key].gameObject.SetActive(true);
				// The index prefix gives the shown buttons names in request order. mButtonList
				// keeps its original keys, so later lookups still use the plain name.
				this.mButtonList[key].name = shownIndex + "_" + key;
				this.mButtonList[key].SetCallBack(buttonParam[key]);
				shownIndex++;
			}
		}
		this.ButtonGrid.gameObject.SetActive(true);
		this.ButtonGrid.Reposition();
	}

	/// <summary>
	/// The item is taken from interItem if given, otherwise from a positive TypeID, otherwise from
	/// a name lookup. The arguments are stored, and Init is retried from UpdataInterDef, whenever
	/// the definition is not cached yet. The contrast flag controls the lookup of worn items for
	/// comparison.
	/// </summary>
	public void Init(InterMsg.InterItem interItem, int TypeID, string ItemName = "", bool contrast = true, bool strong = true, int targetId = -1)
	{
		// Resetting the scale here is what lets AdjustScreen multiply it at the end without
		// compounding across calls.
		base.transform.localScale = DisplayMap.UICameraSize * Vector3.one;
		this.InitStatus();
		this.interItem_one = null;
		this.interItem_two = null;
		this.interItem_three = null;
		if (interItem != null)
		{
			this.interItem_one = interItem;
			// The instance's own type ID takes precedence over the TypeID argument.
			TypeID = interItem.mTypeID;
		}
		else if (TypeID <= 0)
		{
			// With no item, no positive TypeID and no name there is nothing to look up, so the
			// method logs and returns.
			if (ItemName == string.Empty)
			{
				Debug.Log("所需参数不足");
				return;
			}
			bool knownByName = false;
			// The definition cache is read under a lock, because the client may fill it from
			// elsewhere while GetItemDesp requests are pending.
			lock (Global.mInterClient.mItemDesp2)
			{
				foreach (InterMsg.InterItemDef interItemDef in Global.mInterClient.mItemDesp2.Values)
				{
					if (interItemDef.mName == ItemName)
					{
						knownByName = true;
						TypeID = interItemDef.mTypeID;
						break;
					}
				}
				if (!knownByName)
				{
					// Asks the client for the definition by name, then retries the whole Init from
					// a coroutine after a 0.5 s delay.
					Global.mInterClient.GetItemDesp(0, ItemName);
					Dictionary<string, object> value = new Dictionary<string, object>
					{
						{
							"interItem",
							interItem
						},
						{
							"TypeID",
							TypeID
						},
						{
							"ItemName",
							ItemName
						}
					};
					// Unity cannot start a coroutine on an inactive GameObject, so the panel is
					// activated first.
					base.gameObject.SetActive(true);
					base.StartCoroutine("UpdataInterDef", value);
					return;
				}
			}
		}
		InterMsg.InterItemDef interItemDef2;
		string iconName;
		string iconUrl;
		lock (Global.mInterClient.mItemDesp2)
		{
			// An unknown type ID takes the same request-and-retry path as an unknown name.
			if (!Global.mInterClient.mItemDesp2.ContainsKey(TypeID))
			{
				Global.mInterClient.GetItemDesp(TypeID, string.Empty);
				Dictionary<string, object> value2 = new Dictionary<string, object>
				{
					{
						"interItem",
						interItem
					},
					{
						"TypeID",
						TypeID
					},
					{
						"ItemName",
						ItemName
					}
				};
				base.gameObject.SetActive(true);
				base.StartCoroutine("UpdataInterDef", value2);
				return;
			}
			interItemDef2 = Global.mInterClient.mItemDesp2[TypeID];
			this.itemDef1 = interItemDef2;
			iconName = ToolsID2String.tran(Global.mInterClient.mItemDesp2[TypeID].mIconID);
			iconUrl = "data/i/" + iconName + this.ImageFormat;
			this.mTip_BG_One.mTypeID = TypeID;
			// interItem_one was assigned above, which matters because SetItemColor reads it for
			// tip index 0.
			this.SetItemColor(TypeID, 0);
			// Hero equipment shows gem sockets; without an instance the sockets come from the
			// definition alone, with no gems filled.
			if (EquipUtil.IsHeroEquip(interItemDef2.mTypeID))
			{
				if (interItem != null)
				{
					List<int> stones = new List<int>();
					stones.Add(interItem.mStone1);
					stones.Add(interItem.mStone2);
					stones.Add(interItem.mStone3);
					stones.Add(interItem.mStone4);
					this.SetStoneTexture(stones, "One", interItemDef2);
				}
				else
				{
					this.SetStoneTexture(null, "One", interItemDef2);
				}
			}
		}
		Texture2D des = null;
		Texture2D des2 = null;
		Texture2D des3 = null;
		InterMsg.InterItemDef itemDef = null;
		InterMsg.InterItemDef itemDef2 = null;
		// Slot key 0 and slot key 1 are looked up separately. For most categories only key 0 can
		// match, and categories 5 and 6 have two wearable positions.
		if (contrast)
		{
			itemDef = this.GetItemDef(TypeID, 0, out this.interItem_two);
			itemDef2 = this.GetItemDef(TypeID, 1, out this.interItem_three);
		}
		// compare is true only when the first slot is worn and the second is empty; ItemTip
		// receives it for the main panel.
		bool compare = false;
		if (itemDef != null && itemDef2 == null)
		{
			compare = true;
		}
		this.mMainTips = Global.mInterClient.ItemTip(interItem, interItemDef2, this.interItem_two, itemDef, compare, false, strong, targetId);
		this.SetUpgradeCount(interItem, "One");
		// Throws on a duplicate key, so this relies on InitStatus having cleared the queue earlier
		// in this call.
		this.UpdataIconQueue.Add("mTip_BG_One", iconUrl);
		this.UpdateIcon(iconUrl);
		if (itemDef != null)
		{
			this.itemDef2 = itemDef;
			this.mOneTips = Global.mInterClient.ItemTip(this.interItem_two, itemDef, interItem, interItemDef2, true, false, strong, -1);
			this.mTip_Obj_Two.SetActive(true);
			this.SetUpgradeCount(this.interItem_two, "Two");
			// A nonzero result from the helper is used as the type ID whose icon and quality color
			// fill panel Two.
			int wornTypeId = this.helper.CheckRoleId(TypeID, 0);
			if (wornTypeId != 0)
			{
				lock (Global.mInterClient.mItemDesp2)
				{
					iconName = ToolsID2String.tran(Global.mInterClient.mItemDesp2[wornTypeId].mIconID);
					iconUrl = "data/i/" + iconName + this.ImageFormat;
					this.SetItemColor(wornTypeId, 1);
				}
				this.UpdataIconQueue.Add("mTip_BG_Two", iconUrl);
				this.UpdateIcon(iconUrl);
				this.mTip_BG_Two.IconUrl = iconUrl;
				this.mTip_BG_Two.mTypeID = wornTypeId;
			}
			if (EquipUtil.IsHeroEquip(itemDef.mTypeID))
			{
				if (this.interItem_two != null)
				{
					List<int> stones = new List<int>();
					stones.Add(this.interItem_two.mStone1);
					stones.Add(this.interItem_two.mStone2);
					stones.Add(this.interItem_two.mStone3);
					stones.Add(this.interItem_two.mStone4);
					this.SetStoneTexture(stones, "Two", itemDef);
				}
				else
				{
					this.SetStoneTexture(null, "Two", itemDef);
				}
			}
			// With both slots worn, the second worn item fills panel Three; otherwise panel Three
			// is hidden.
			if (itemDef2 != null)
			{
				this.itemDef3 = itemDef2;
				this.mTwoTips = Global.mInterClient.ItemTip(this.interItem_three, itemDef2, interItem, interItemDef2, true, false, strong, -1);
				this.mTip_Obj_Three.SetActive(true);
				this.SetUpgradeCount(this.interItem_three, "Three");
				wornTypeId = this.helper.CheckRoleId(TypeID, 1);
				if (wornTypeId != 0)
				{
					lock (Global.mInterClient.mItemDesp2)
					{
						iconName = ToolsID2String.tran(Global.mInterClient.mItemDesp2[wornTypeId].mIconID);
						iconUrl = "data/i/" + iconName + this.ImageFormat;
						this.SetItemColor(wornTypeId, 2);
					}
					this.UpdataIconQueue.Add("mTip_BG_Three", iconUrl);
					this.UpdateIcon(iconUrl);
					this.mTip_BG_Three.IconUrl = iconUrl;
					this.mTip_BG_Three.mTypeID = wornTypeId;
				}
				if (EquipUtil.IsHeroEquip(itemDef2.mTypeID))
				{
					if (this.interItem_three != null)
					{
						List<int> stones = new List<int>();
						stones.Add(this.interItem_three.mStone1);
						stones.Add(this.interItem_three.mStone2);
						stones.Add(this.interItem_three.mStone3);
						stones.Add(this.interItem_three.mStone4);
						this.SetStoneTexture(stones, "Three", itemDef2);
					}
					else
					{
						this.SetStoneTexture(null, "Three", itemDef2);
					}
				}
			}
			else
			{
				this.mTip_Obj_Three.SetActive(false);
			}
		}
		else
		{
			this.mTip_Obj_Three.SetActive(false);
			if (itemDef2 != null)
			{
				this.mOneTips = Global.mInterClient.ItemTip(this.interItem_three, itemDef2, interItem, interItemDef2, true, false, strong, -1);
				Dictionary<string, string> dictionary = this.mOneTips;
				// The name is prefixed with a green NGUI color tag holding
				// PromptString.cItemTipEquiped, which marks this panel as the worn item.
				dictionary["Name"] = "[00ff00]" + PromptString.cItemTipEquiped + "[-]" + dictionary["Name"];
				this.mTip_Obj_Two.SetActive(true);
				this.SetUpgradeCount(this.interItem_three, "Two");
				int wornTypeId = this.helper.CheckRoleId(TypeID, 1);
				if (wornTypeId != 0)
				{
					lock (Global.mInterClient.mItemDesp2)
					{
						iconName = ToolsID2String.tran(Global.mInterClient.mItemDesp2[wornTypeId].mIconID);
						iconUrl = "data/i/" + iconName + this.ImageFormat;
						this.SetItemColor(wornTypeId, 1);
					}
					this.UpdataIconQueue.Add("mTip_BG_Two", iconUrl);
					this.UpdateIcon(iconUrl);
					this.mTip_BG_Two.IconUrl = iconUrl;
					this.mTip_BG_Two.mTypeID = wornTypeId;
				}
				if (EquipUtil.IsHeroEquip(itemDef2.mTypeID))
				{
					if (this.interItem_three != null)
					{
						List<int> stones = new List<int>();
						stones.Add(this.interItem_three.mStone1);
						stones.Add(this.interItem_three.mStone2);
						stones.Add(this.interItem_three.mStone3);
						stones.Add(this.interItem_three.mStone4);
						this.SetStoneTexture(stones, "Two", itemDef2);
					}
					else
					{
						this.SetStoneTexture(null, "Two", itemDef2);
					}
				}
			}
			else
			{
				this.mTip_Obj_Two.SetActive(false);
			}
		}
		// Refilling a tip that is already on screen makes the next button click keep it open,
		// unless ButtonClickHander has a send target.
		if (base.gameObject.activeSelf)
		{
			this.readyClose = false;
		}
		else
		{
			base.gameObject.SetActive(true);
		}
		// These steps run in order: effects and tags use the fields set above, CheckDesp starts
		// the delayed layout, and AdjustScreen scales last.
		this.StartItemEffect();
		this.StartSpriteTag();
		this.CheckDesp(des, des2, des3, interItem, this.interItem_two, this.interItem_three);
		this.AdjustScreen();
	}

	/// <summary>
	/// Returns the panel to a blank hidden state: it cancels a pending retry, resets positions and
	/// materials, empties the labels, clears the icon queue and gem sockets, and drops mTargetTip.
	/// </summary>
	public void InitStatus()
	{
		// Stops any pending UpdataInterDef retry, so a new Init is not overwritten by an older
		// request that finishes later.
		base.StopCoroutine("UpdataInterDef");
		this.mTip_Obj_One.transform.localPosition = Vector3.zero;
		this.mTip_Obj_Two.transform.localPosition = new Vector3(-105f, -62.8f, -40f);
		this.mTip_Obj_Three.transform.localPosition = new Vector3(-105f, -62.8f, -40f);
		base.transform.localPosition = new Vector3(0f, 62f, -200f);
		this.mTip_BG_One.ItemIcon.material = null;
		this.mTip_BG_Two.ItemIcon.material = null;
		this.mTip_BG_Three.ItemIcon.material = null;
		this.mMainTips = null;
		this.mOneTips = null;
		this.mTwoTips = null;
		// The main panel stays transparent until SetMainPanelAlpha raises it after layout, so
		// half-built content is never drawn.
		this.mItemTipPanel.alpha = 0f;
		this.Binding_Sprite_Main.mainTexture = this.Res_Default;
		this.Binding_Sprite_One.mainTexture = this.Res_Default;
		this.Binding_Sprite_Two.mainTexture = this.Res_Default;
		for (int i = 0; i < this.mLabelTipData_One.Count; i++)
		{
			this.mLabelTipData_One[i].text = string.Empty;
			this.mLabelTipData_One[i].gameObject.SetActive(false);
		}
		for (int j = 0; j < this.mLabelTipData_Two.Count; j++)
		{
			this.mLabelTipData_Two[j].text = string.Empty;
			this.mLabelTipData_Two[j].gameObject.SetActive(false);
		}
		for (int k = 0; k < this.mLabelTipData_Three.Count; k++)
		{
			this.mLabelTipData_Three[k].text = string.Empty;
			this.mLabelTipData_Three[k].gameObject.SetActive(false);
		}
		this.UpdataIconQueue.Clear();
		for (int l = 0; l < this.mStoneItemTextureList_One.Count; l++)
		{
			this.mStoneItemTextureList_One[l].material = null;
			// The loop length comes from list One, so lists Two and Three need at least as many
			// textures.
			this.mStoneItemTextureList_Two[l].material = null;
			this.mStoneItemTextureList_Three[l].material = null;
		}
		for (int m = 0; m < 4; m++)
		{
			this.mStoneItemList_One[m].gameObject.SetActive(false);
			this.mStoneItemList_Two[m].gameObject.SetActive(false);
			this.mStoneItemList_Three[m].gameObject.SetActive(false);
		}
		if (this.mTargetTip != null)
		{
			if (this.mTargetTip.activeSelf)
			{
				this.mTargetTip.SetActive(false);
			}
			this.mTargetTip = null;
		}
	}

	/// <summary>
	/// Moves ClickClose by the opposite of Content's offset so it stays at the panel origin; for
	/// example, Content at (207, 232) puts it at (-207, -232).
	/// </summary>
	private void AdjustClickClose()
	{
		Vector3 localPosition = this.ClickClose.localPosition;
		localPosition.x = -this.Content.transform.localPosition.x;
		localPosition.y = -this.Content.transform.localPosition.y;
		this.ClickClose.localPosition = localPosition;
	}

	/// <summary>
	/// Fills one panel's four gem sockets. A non-null list gives the gem type ID per socket, where
	/// 0 means empty. A null list shows only the sockets the definition allows, all empty.
	/// </summary>
	private void SetStoneTexture(List<int> stoneID, string tag, InterItemDef interItemDef)
	{
		List<Transform> stoneSlots;
		List<UITexture> stoneTextures;
		List<UISprite> stoneRings;
		switch (tag)
		{
		case "One":
			stoneSlots = this.mStoneItemList_One;
			stoneTextures = this.mStoneItemTextureList_One;
			stoneRings = this.mStoneItemRingList_One;
			break;
		case "Two":
			stoneSlots = this.mStoneItemList_Two;
			stoneTextures = this.mStoneItemTextureList_Two;
			stoneRings = this.mStoneItemRingList_Two;
			break;
		case "Three":
			stoneSlots = this.mStoneItemList_Three;
			stoneTextures = this.mStoneItemTextureList_Three;
			stoneRings = this.mStoneItemRingList_Three;
			break;
		default:
			return;
		}
		int holeType = -1;
		if (stoneID != null)
		{
			for (int i = 0; i < stoneID.Count; i++)
			{
				// The socket texture is cleared before LoadDone1 arrives, so a slow download never
				// shows a previous item's gem.
				stoneTextures[i].mainTexture = null;
				stoneSlots[i].gameObject.SetActive(true);
				if (stoneID[i] == 0)
				{
					// mHoldType packs one byte per socket, and byte minus one gives the hole type.
					// For example, 0x0201 gives socket 0 type 0 and socket 1 type 1, while sockets
					// 2 and 3 get -1 and are hidden.
					holeType = (interItemDef.mHoldType >> i * 8 & 255) - 1;
					if (holeType < 0)
					{
						stoneSlots[i].gameObject.SetActive(false);
					}
					else
					{
						stoneRings[i].color = Color.clear;
					}
				}
				else
				{
					// The hundreds band above 130000 picks the ring color; for example, 130205
					// gives (205)/100 = 2, which is green, and bands outside 0..5 get a clear
					// ring.
					switch ((stoneID[i] - 130000) / 100)
					{
					case 0:
						stoneRings[i].color = this.mPurpleColor;
						break;
					case 1:
						stoneRings[i].color = this.mOrangeColor;
						break;
					case 2:
						stoneRings[i].color = Color.green;
						break;
					case 3:
						stoneRings[i].color = Color.red;
						break;
					case 4:
						stoneRings[i].color = this.mBlueColor;
						break;
					case 5:
						stoneRings[i].color = this.mYellowColor;
						break;
					default:
						stoneRings[i].color = Color.clear;
						break;
					}
					if (Global.mInterClient.mItemDesp2.ContainsKey(stoneID[i]))
					{
						InterMsg.InterItemDef interItemDef2 = Global.mInterClient.mItemDesp2[stoneID[i]];
						string url = "data/i/" + ToolsID2String.tran(Global.mInterClient.mItemDesp2[interItemDef2.mTypeID].mIconID) + this.ImageFormat;
						Global.netload.LoadData(url, new LoadCallback(this.LoadDone1), stoneTextures[i], false);
						string typeIdText = interItemDef2.mTypeID.ToString();
						int stoneLevel = 0;
						// The last two digits of the gem type ID give its level, capped at 10. The
						// size is 30 + 3*level, so ...05 gives 45 px and ...15 gives 60 px.
						int.TryParse(typeIdText.Substring(typeIdText.Length - 2), out stoneLevel);
						stoneLevel = ((stoneLevel <= 10) ? stoneLevel : 10);
						stoneTextures[i].width = 30 + stoneLevel * 3;
						stoneTextures[i].height = 30 + stoneLevel * 3;
					}
				}
			}
		}
		else
		{
			// Sockets with a nonzero byte in mHoldType are shown as empty, with clear rings.
			for (int j = 0; j < 4; j++)
			{
				stoneTextures[j].mainTexture = null;
				holeType = (interItemDef.mHoldType >> j * 8 & 255) - 1;
				if (holeType < 0)
				{
					stoneSlots[j].gameObject.SetActive(false);
				}
				else
				{
					stoneSlots[j].gameObject.SetActive(true);
				}
				stoneRings[j].color = Color.clear;
			}
		}
	}

	/// <summary>
	/// Used for gem textures: it sets only mainTexture and keeps the widget's material, unlike
	/// LoadDone.
	/// </summary>
	private void LoadDone1(object retValue, object param)
	{
		byte[] data = (byte[])retValue;
		UITexture uITexture = (UITexture)param;
		Texture2D texture2D = Global.byte2texture(data);
		if (texture2D != null)
		{
			uITexture.mainTexture = texture2D;
		}
	}

	/// <summary>
	/// tag must be "One", "Two" or "Three". All crowns are hidden and the label is emptied first,
	/// so a null item or zero upgrades leaves the row blank.
	/// </summary>
	private void SetUpgradeCount(InterMsg.InterItem interItem, string tag)
	{
		List<UISprite> crowns = null;
		UILabel uILabel = null;
		switch (tag)
		{
		case "One":
			crowns = this.mUpgradeCountList_One;
			uILabel = this.mLabelUpgradeCount_One;
			break;
		case "Two":
			crowns = this.mUpgradeCountList_Two;
			uILabel = this.mLabelUpgradeCount_Two;
			break;
		case "Three":
			crowns = this.mUpgradeCountList_Three;
			uILabel = this.mLabelUpgradeCount_Three;
			break;
		}
		for (int i = 0; i < crowns.Count; i++)
		{
			crowns[i].gameObject.SetActive(false);
		}
		uILabel.text = string.Empty;
		if (interItem == null || interItem.mUpgradeCount == 0)
		{
			return;
		}
		int crownsLeft = interItem.mUpgradeCount;
		uILabel.text = "+" + crownsLeft;
		// The first mUpgradeCount crowns get the lit sprite and the rest the unlit one; for
		// example, +3 with five crowns lights 0..2 and dims 3..4.
		for (int j = 0; j < crowns.Count; j++)
		{
			if (crownsLeft != 0)
			{
				crowns[j].spriteName = "huangguan_a";
				crownsLeft--;
			}
			else
			{
				crowns[j].spriteName = "huangguan_b";
			}
			crowns[j].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Fills the text of each panel whose tip dictionary exists, then starts the delayed layout and
	/// fade-in chain.
	/// </summary>
	private void CheckDesp(Texture2D des, Texture2D des1, Texture2D des2, InterMsg.InterItem interItem_One, InterMsg.InterItem interItem_Two, InterMsg.InterItem interItem_Three)
	{
		if (this.mMainTips != null)
		{
			this.SetDesp(this.mMainTips, this.mLabelTipData_One, this.mSeparated_One, this.mStoneItemList_One, this.mUpgradeCountList_One, this.mCubeBoxList[0], interItem_One, this.mLabel_Item_Name[0], this.mLabel_Item_Power[0], this.mLabel_Item_PowerTips[0]);
		}
		if (this.mOneTips != null)
		{
			this.SetDesp(this.mOneTips, this.mLabelTipData_Two, this.mSeparated_Two, this.mStoneItemList_Two, this.mUpgradeCountList_Two, this.mCubeBoxList[1], interItem_Two, this.mLabel_Item_Name[1], this.mLabel_Item_Power[1], this.mLabel_Item_PowerTips[1]);
		}
		if (this.mTwoTips != null)
		{
			this.SetDesp(this.mTwoTips, this.mLabelTipData_Three, this.mSeparated_Three, this.mStoneItemList_Three, this.mUpgradeCountList_Three, this.mCubeBoxList[2], interItem_Three, this.mLabel_Item_Name[2], this.mLabel_Item_Power[2], this.mLabel_Item_PowerTips[2]);
		}
		base.StartCoroutine(this.wait(des, des1, des2));
	}

	/// <summary>
	/// Walks the section keys in a fixed order and binds each non-empty section to the next free
	/// label, with a separator after each one. The collected items go to Reposition, and the rune
	/// sell price is shown for rune items.
	/// </summary>
	private void SetDesp(Dictionary<string, string> param, List<UILabel> labelList, List<UISprite> separated, List<Transform> stoneItemList, List<UISprite> upgradeCountList, UISprite box, InterMsg.InterItem interItem, UILabel labelName, UILabel labelPower, GameObject powerTips)
	{
		int labelIndex = 0;
		int num2 = 0;
		List<TipsItem> tips = new List<TipsItem>();
		// This array sets the top-to-bottom order of the sections in the panel.
		string[] sectionKeys = new string[]
		{
			"Need",
			"UpgradeCount",
			"Dissipative",
			"Attribute",
			"LingHunSuoLian",
			"Suit",
			"ShenQi",
			"Strengthen",
			"Stone",
			"SellPrice",
			"Desp"
		};
		if (param.ContainsKey("Name"))
		{
			labelName.text = this.TipStringHander(param["Name"]);
		}
		// The power line and its hint are shown only for a non-empty "Power" entry.
		if (param.ContainsKey("Power") && !param["Power"].Equals(string.Empty))
		{
			labelPower.text = param["Power"];
			powerTips.SetActive(true);
		}
		else
		{
			labelPower.text = string.Empty;
			powerTips.SetActive(false);
		}
		for (int i = 0; i < sectionKeys.Length; i++)
		{
			if (param.ContainsKey(sectionKeys[i]) && param[sectionKeys[i]] != string.Empty)
			{
				TipsItem tipsItem = new TipsItem();
				// The helper fills the "Need" section, which occupies two labels, so labelIndex
				// moves past both.
				if (sectionKeys[i] == "Need")
				{
					tipsItem = this.helper.TipStringNeedHander(tipsItem, param[sectionKeys[i]], labelList);
					tipsItem.mTipsType = TipsItem.TipsType.Need;
					tips.Add(tipsItem);
					if (param.Count > 0)
					{
						if (separated.Count > labelIndex)
						{
							tipsItem = new TipsItem();
							tipsItem.mTipsType = TipsItem.TipsType.Separated;
							tipsItem.mSeparatedSprite = separated[labelIndex];
							tips.Add(tipsItem);
						}
						else
						{
							tipsItem = new TipsItem();
							UISprite separator = UnityEngine.Object.Instantiate<GameObject>(separated[0].gameObject).GetComponent<UISprite>();
							separator.gameObject.transform.parent = separated[0].gameObject.transform.parent;
							separator.gameObject.transform.localScale = new Vector3(3f, 2f, 1f);
							tipsItem.mTipsType = TipsItem.TipsType.Separated;
							tipsItem.mSeparatedSprite = separator;
							separated.Add(separator);
							tips.Add(tipsItem);
						}
					}
					labelIndex += 2;
				}
				else
				{
					// Labels already in the pool are reused; when the pool is exhausted, label 0
					// is cloned under the same parent and kept for later tips.
					if (labelList.Count > labelIndex)
					{
						labelList[labelIndex].text = this.TipStringHander(param[sectionKeys[i]]);
					}
					else
					{
						UILabel label = UnityEngine.Object.Instantiate<GameObject>(labelList[0].gameObject).GetComponent<UILabel>();
						label.gameObject.transform.parent = labelList[0].gameObject.transform.parent;
						label.gameObject.transform.localScale = Vector3.one;
						label.text = this.TipStringHander(param[sectionKeys[i]]);
						labelList.Add(label);
					}
					labelList[labelIndex].fontSize = 22;
					switch (sectionKeys[i])
					{
					case "Stone":
						tipsItem.mTipsType = TipsItem.TipsType.Stone;
						tipsItem.mStoneItemList = stoneItemList;
						break;
					case "Power":
						labelList[labelIndex].fontSize = 24;
						break;
					case "UpgradeCount":
						tipsItem.mTipsType = TipsItem.TipsType.UpgradeCount;
						tipsItem.mUpgradeCountList = upgradeCountList;
						break;
					}
					tipsItem.mDesp = labelList[labelIndex];
					tips.Add(tipsItem);
					// Separators are picked by labelIndex, so after "Need" the separator pool
					// index skips ahead together with the labels.
					if (param.Count > 0)
					{
						if (separated.Count > labelIndex)
						{
							tipsItem = new TipsItem();
							tipsItem.mTipsType = TipsItem.TipsType.Separated;
							tipsItem.mSeparatedSprite = separated[labelIndex];
							tips.Add(tipsItem);
						}
						else
						{
							tipsItem = new TipsItem();
							UISprite separator = UnityEngine.Object.Instantiate<GameObject>(separated[0].gameObject).GetComponent<UISprite>();
							separator.gameObject.transform.parent = separated[0].gameObject.transform.parent;
							separator.gameObject.transform.localScale = new Vector3(3f, 2f, 1f);
							tipsItem.mTipsType = TipsItem.TipsType.Separated;
							tipsItem.mSeparatedSprite = separator;
							separated.Add(separator);
							tips.Add(tipsItem);
						}
					}
					labelIndex++;
				}
				// Consumed keys are removed from the caller's dictionary, which is why mMainTips
				// and the others shrink after display.
				param.Remove(sectionKeys[i]);
			}
			else
			{
				num2++;
			}
		}
		this.Reposition(tips, box);
		// The rune sell row is shared by all panels, so the last SetDesp call decides whether it
		// is visible.
		if (interItem != null && InterItemDef.IsRune(interItem.mTypeID))
		{
			this.RuneSellTf.gameObject.SetActive(true);
			if (Global.mInterClient.mItemDesp2.ContainsKey(interItem.mTypeID))
			{
				InterMsg.InterItemDef interItemDef = Global.mInterClient.mItemDesp2[interItem.mTypeID];
				this.RuneSellNum.text = interItemDef.mPrice.ToString();
			}
		}
		else
		{
			this.RuneSellTf.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Stacks the tip items downward from y -77, advancing by each label's height and 26 units per
	/// separator. It then sizes the background box to the stack, with a minimum height.
	/// </summary>
	private void Reposition(List<TipsItem> tips, UISprite box)
	{
		float left = this.mTip_BG_One.BgSprite.transform.localPosition.x + 30f;
		float top = 77f;
		box.transform.localPosition = new Vector3(-70f, 62f, 0f);
		int numSpace = 0;
		for (int i = 0; i < tips.Count; i++)
		{
			TipsItem.TipsType mTipsType = tips[i].mTipsType;
			switch (mTipsType)
			{
			case TipsItem.TipsType.Normal:
				tips[i].mDesp.transform.localPosition = new Vector3(left, -top, 0f);
				top += (float)tips[i].mDesp.height;
				tips[i].mDesp.gameObject.SetActive(true);
				continue;
			case TipsItem.TipsType.Need:
				tips[i].mDesp.transform.localPosition = new Vector3(left, -top, 0f);
				// When the second "Need" label contains a particular marker text it sits on the
				// same line; otherwise it drops 50 units below.
				if (tips[i].mDesp1.text.Contains("需要性别"))
				{
					tips[i].mDesp1.transform.localPosition = new Vector3(left + 175f, -top, 0f);
				}
				else
				{
					tips[i].mDesp1.transform.localPosition = new Vector3(left + 175f, -top - 50f, 0f);
				}
				top += (float)tips[i].mDesp.height;
				tips[i].mDesp.gameObject.SetActive(true);
				tips[i].mDesp1.gameObject.SetActive(true);
				continue;
			case TipsItem.TipsType.UpgradeCount:
				tips[i].mDesp.transform.localPosition = new Vector3(left, -top, 0f);
				for (int j = 0; j < tips[i].mUpgradeCountList.Count; j++)
				{
					// Crowns sit in a row 24 units apart, starting at x 21, just below the label's
					// top.
					tips[i].mUpgradeCountList[j].transform.localPosition = new Vector3((float)(21 + 24 * j), -top - 8f, 0f);
				}
				top += (float)tips[i].mDesp.height;
				tips[i].mDesp.gameObject.SetActive(true);
				continue;
			case TipsItem.TipsType.Stone:
				tips[i].mDesp.transform.localPosition = new Vector3(left, -top, 0f);
				for (int k = 0; k < tips[i].mStoneItemList.Count; k++)
				{
					if (tips[i].mStoneItemList[k].gameObject.activeSelf)
					{
						// Gems stack 74 units apart starting 70 below the label. Because numSpace
						// stays 0, a hidden socket still keeps its place in the spacing.
						tips[i].mStoneItemList[k].transform.localPosition = new Vector3(left + 35f, -top - 70f + (float)((k - numSpace) * -74), 0f);
					}
				}
				top += (float)tips[i].mDesp.height;
				tips[i].mDesp.gameObject.SetActive(true);
				continue;
			case TipsItem.TipsType.Separated:
				break;
			default:
				continue;
			}
			// A trailing separator would end the panel with a line, so the last one is hidden.
			if (i == tips.Count - 1)
			{
				tips[i].mSeparatedSprite.transform.localPosition = Vector3.zero;
				tips[i].mSeparatedSprite.gameObject.SetActive(false);
			}
			else
			{
				int separatorHeight = 26;
				tips[i].mSeparatedSprite.transform.localPosition = new Vector3(left, -top - (float)separatorHeight * 0.5f, 0f);
				top += (float)separatorHeight;
				tips[i].mSeparatedSprite.gameObject.SetActive(true);
			}
		}
		box.width = 380;
		// The height is the stack depth plus 66; for example, top 400 gives 466, which is below
		// 643, so the height becomes 643 times the UI camera's orthographic size.
		box.height = Mathf.Abs(-66 - (int)top);
		if (box.height < 643)
		{
			box.height = (int)(643f * UICamera.mainCamera.orthographicSize);
		}
	}

	/// <summary>
	/// Waits 0.05 s so the label sizes have settled before InitPos, then starts the main fade-in.
	/// </summary>
	private IEnumerator wait(Texture2D des, Texture2D des1, Texture2D des2)
	{
		yield return new WaitForSeconds(0.05f);
		this.InitPos(des, des1, des2);
		base.StartCoroutine(this.SetMainPanelAlpha());
		yield break;
	}

	private IEnumerator SetMainPanelAlpha()
	{
		yield return new WaitForSeconds(0.05f);
		this.mItemTipPanel.alpha = 1f;
		yield break;
	}

	/// <summary>
	/// A set bit 1 always shows the bound texture. Bit 2 shows it only for non-dissipative items.
	/// Otherwise, for example flags 2 on a dissipative item, the unbound texture is used.
	/// </summary>
	private void SetBindingSprite(InterMsg.InterItem item, UITexture TargetSprite)
	{
		if ((1 & item.mItemFlags) != 0 || !InterMsg.InterItemDef.IsDissipative(item.mTypeID))
		{
			if ((1 & item.mItemFlags) != 0)
			{
				TargetSprite.mainTexture = this.Res_Binding;
			}
			else if ((item.mItemFlags & 2) != 0)
			{
				TargetSprite.mainTexture = this.Res_Binding;
			}
			else
			{
				TargetSprite.mainTexture = this.Res_UnBinding;
			}
		}
		else
		{
			TargetSprite.mainTexture = this.Res_UnBinding;
		}
	}

	/// <summary>
	/// Retries Init 0.5 s after a definition request, using the arguments stored in the dictionary.
	/// </summary>
	private IEnumerator UpdataInterDef(object data)
	{
		yield return new WaitForSeconds(0.5f);
		// Init calls InitStatus, which drops mTargetTip, so the reference is saved here and
		// restored afterwards.
		GameObject Tips = this.mTargetTip;
		Dictionary<string, object> param = data as Dictionary<string, object>;
		this.Init((InterMsg.InterItem)param["interItem"], (int)param["TypeID"], (string)param["ItemName"], true, true, -1);
		this.mTargetTip = Tips;
		if (this.mTargetTip != null)
		{
			this.mTargetTip.SetActive(true);
		}
		yield break;
	}

	/// <summary>
	/// Finds the main character's worn item in the slot matching typeId's category. It returns the
	/// item's definition and sets item. It returns null, with item null, for non-equipment, for
	/// unmapped categories, for an empty slot, or for a definition that is not cached.
	/// </summary>
	private InterMsg.InterItemDef GetItemDef(int typeId, int keyPos, out InterMsg.InterItem item)
	{
		int wornPosition = 0;
		item = null;
		if (!InterMsg.InterItemDef.IsEquipment(typeId) && !InterMsg.InterItemDef.IsMagicEquipment(typeId))
		{
			return null;
		}
		// typeId / 10000 is the category; for example, 31234 falls in category 3.
		switch (typeId / 10000)
		{
		case 2:
		case 3:
		case 4:
		case 7:
		case 8:
		case 9:
		case 10:
		case 11:
		case 12:
		case 19:
		case 20:
		case 21:
		case 22:
		case 23:
		case 24:
		case 31:
		case 61:
		case 62:
		case 63:
		case 64:
		case 42:
		case 43:
			// For these categories key 0 maps to position -(category*2), so category 3 gives -6.
			// Key 1 maps to 0, which returns null below.
			wornPosition = ((keyPos != 0) ? 0 : (-(typeId / 10000 * 2)));
			break;
		case 5:
			wornPosition = ((keyPos != 0) ? -11 : -10);
			break;
		case 6:
			wornPosition = ((keyPos != 0) ? -13 : -12);
			break;
		}
		if (wornPosition == 0)
		{
			return null;
		}
		// Scans the character's items under a lock and returns the first one at the position whose
		// definition is cached.
		lock (Global.mInterClient.mMainCharacter.mItems)
		{
			foreach (object obj in Global.mInterClient.mMainCharacter.mItems.Values)
			{
				item = (InterMsg.InterItem)obj;
				if (item.mPosition == wornPosition)
				{
					lock (Global.mInterClient.mItemDesp2)
					{
						if (Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID))
						{
							InterMsg.InterItemDef result = Global.mInterClient.mItemDesp2[item.mTypeID];
							return result;
						}
					}
				}
			}
		}
		item = null;
		return null;
	}

	/// <summary>
	/// Turns HTML-style markup into NGUI text: line breaks become newlines, and a font color opener
	/// becomes a bracket tag. For example, "&lt;font color='#ff0000'&gt;Hit&lt;/font&gt;" becomes
	/// "[ff0000]Hit".
	/// </summary>
	private string TipStringHander(string desp)
	{
		if (!string.IsNullOrEmpty(desp))
		{
			desp = desp.Replace("<br>", "\n");
			desp = desp.Replace("<br/>", "\n");
			desp = desp.Replace("</br>", string.Empty);
			desp = desp.Replace("<font color='#", "[");
			desp = desp.Replace("'>", "]");
			desp = desp.Replace("</font>", string.Empty);
		}
		return desp;
	}

	/// <summary>
	/// Indents each line by 16 spaces and pads with newlines to at least four lines; for example,
	/// "A\nB" gets two newlines appended. Once a fourth line is reached it returns at once, so
	/// lines after the fourth are not indented.
	/// </summary>
	private string TipNameHander(string desp, InterMsg.InterItem interItem)
	{
		int startIndex = 0;
		int lineCount = 1;
		int minLines = 4;
		desp = "                " + desp;
		while (desp.IndexOf("\n", startIndex) >= 0)
		{
			startIndex = desp.IndexOf("\n", startIndex) + 1;
			desp = desp.Insert(startIndex, "                ");
			lineCount++;
			if (lineCount == minLines)
			{
				return desp;
			}
		}
		lineCount = minLines - lineCount;
		for (int i = 0; i < lineCount; i++)
		{
			desp += "\n";
		}
		return desp;
	}

	private void SetItemColor(int typeID, int tipIndex)
	{
		// The definition must already be cached, because the dictionary indexer here has no
		// fallback.
		int mQuality = Global.mInterClient.mItemDesp2[typeID].mQuality;
		InterMsg.InterItem item = null;
		switch (tipIndex)
		{
		case 0:
			item = this.interItem_one;
			break;
		case 1:
			item = this.interItem_two;
			break;
		case 2:
			item = this.interItem_three;
			break;
		}
		// An empty effect color turns the panel's effect flag off but leaves the previous color
		// string in its field.
		string effectColor = EquipUtil.GetEffectColor(mQuality, item);
		if (!effectColor.Equals(string.Empty))
		{
			switch (tipIndex)
			{
			case 0:
				this.ePanelEffectColor = effectColor;
				this.ePanelOpenEffect = true;
				break;
			case 1:
				this.mPanelEffectColor = effectColor;
				this.mPanel1OpenEffect = true;
				break;
			case 2:
				this.mPanel2EffectColor = effectColor;
				this.mPanel2OpenEffect = true;
				break;
			}
		}
		else
		{
			switch (tipIndex)
			{
			case 0:
				this.ePanelOpenEffect = false;
				break;
			case 1:
				this.mPanel1OpenEffect = false;
				break;
			case 2:
				this.mPanel2OpenEffect = false;
				break;
			}
		}
	}

	/// <summary>
	/// Caches the UIPanel components used by SetPanelAlpha and gives every ItemEffect sprite the
	/// shared atlas. It also wires each ExplanationBG to this panel's anchors and its own panel
	/// object; panel Three is wired only when panel Two exists.
	/// </summary>
	private void InitData()
	{
		if (this.mTip_Obj_One != null)
		{
			this.mTip_Panel_One = this.mTip_Obj_One.GetComponent<UIPanel>();
		}
		if (this.mTip_BG_One != null)
		{
			this.mTip_BG_Panel_One = this.mTip_BG_One.gameObject.GetComponent<UIPanel>();
		}
		if (this.mTip_BG_Two != null)
		{
			this.mTip_BG_Panel_Two = this.mTip_BG_Two.gameObject.GetComponent<UIPanel>();
		}
		if (this.ItemEffect_One != null)
		{
			this.ItemEffect_One.atlas = this._UiMsgReceive.Res_ItemEffect;
		}
		if (this.ItemEffect_Two != null)
		{
			this.ItemEffect_Two.atlas = this._UiMsgReceive.Res_ItemEffect;
		}
		if (this.ItemEffect_Three != null)
		{
			this.ItemEffect_Three.atlas = this._UiMsgReceive.Res_ItemEffect;
		}
		if (this.mTip_BG_Two != null)
		{
			this.mTip_BG_Two.DownAnchor = this.DownAnchor;
			this.mTip_BG_Two.RightAnchor = this.RightAnchor;
			this.mTip_BG_Two.DatePanel = base.gameObject;
			this.mTip_BG_Two.Panel = this.Windows_BG;
			this.mTip_BG_Two.mPanelObj = this.mTip_Obj_Two;
			if (this.mTip_BG_Three != null)
			{
				this.mTip_BG_Three.DownAnchor = this.DownAnchor;
				this.mTip_BG_Three.RightAnchor = this.RightAnchor;
				this.mTip_BG_Three.DatePanel = base.gameObject;
				this.mTip_BG_Three.Panel = this.Windows_BG;
				this.mTip_BG_Three.mPanelObj = this.mTip_Obj_Three;
			}
		}
		if (this.mTip_BG_One != null)
		{
			this.mTip_BG_One.DownAnchor = this.DownAnchor;
			this.mTip_BG_One.RightAnchor = this.RightAnchor;
			this.mTip_BG_One.DatePanel = base.gameObject;
			this.mTip_BG_One.Panel = this.Windows_BG;
			this.mTip_BG_One.mPanelObj = this.mTip_Obj_One;
		}
	}

	/// <summary>
	/// Sets Content's horizontal offset; Update's AdjustClickClose then moves the close area to
	/// match.
	/// </summary>
	public void SetLocalPositionX(float x)
	{
		Vector3 localPosition = this.Content.transform.localPosition;
		localPosition.x = x;
		this.Content.transform.localPosition = localPosition;
	}

	/// <summary>
	/// Lays the panels out after text is filled. All panels get height 785 and a clip region at y
	/// -259. Panel Two sits one panel width to the left of panel One, and Three to the left of Two.
	/// Content is then pushed right so the leftmost panel clears LeftAnchor.
	/// </summary>
	public void InitPos(Texture2D ePanelIcon, Texture2D mPanelIcon, Texture2D mPanelIcon2)
	{
		base.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
		this.Content.transform.localPosition = new Vector3(this.Content.transform.localPosition.x, 232f, this.Content.transform.localPosition.z);
		int num = 785;
		if (this.littlePanel != null)
		{
			this.littlePanel.transform.localPosition = Vector3.zero;
		}
		this.mTip_BG_One.MaskPanel.clipOffset = Vector2.zero;
		this.mTip_BG_Two.MaskPanel.clipOffset = Vector2.zero;
		this.mTip_BG_Three.MaskPanel.clipOffset = Vector2.zero;
		this.mTip_BG_One.height = num;
		this.mTip_BG_One.width = 380;
		this.mTip_BG_One.ScaleHander(ePanelIcon);
		float y = -259f;
		// Only the clip region's y is replaced; its x, width and height are kept.
		this.mTip_BG_One.MaskPanel.baseClipRegion = new Vector4(this.mTip_BG_One.MaskPanel.baseClipRegion.x, y, this.mTip_BG_One.MaskPanel.baseClipRegion.z, this.mTip_BG_One.MaskPanel.baseClipRegion.w);
		this.mTip_BG_One.MaskPanel.transform.localPosition = Vector3.zero;
		SpringPanel component = this.mTip_BG_One.MaskPanel.gameObject.GetComponent<SpringPanel>();
		if (component != null)
		{
			component.target = Vector3.zero;
			component.enabled = true;
		}
		if (this.mTip_Obj_Two != null && this.mTip_Obj_Two.activeSelf)
		{
			if (this.mTip_Obj_Three.activeSelf)
			{
				this.mTip_Obj_Two.transform.localPosition = new Vector3(this.mTip_Obj_One.transform.localPosition.x - (float)this.mTip_BG_One.width, this.mTip_Obj_One.transform.localPosition.y, this.mTip_Obj_One.transform.localPosition.z);
				this.mTip_BG_Two.height = num;
			}
			else
			{
				this.mTip_Obj_Two.transform.localPosition = new Vector3(this.mTip_Obj_One.transform.localPosition.x - (float)this.mTip_BG_One.width, this.mTip_Obj_One.transform.localPosition.y, this.mTip_Obj_One.transform.localPosition.z);
				this.mTip_BG_Two.height = num;
			}
			this.mTip_BG_Two.ScaleHander(mPanelIcon);
			this.mTip_BG_Two.gameObject.SetActive(true);
			this.mTip_BG_Two.MaskPanel.baseClipRegion = new Vector4(this.mTip_BG_Two.MaskPanel.baseClipRegion.x, y, this.mTip_BG_Two.MaskPanel.baseClipRegion.z, this.mTip_BG_Two.MaskPanel.baseClipRegion.w);
			this.mTip_BG_Two.MaskPanel.transform.localPosition = Vector3.zero;
			SpringPanel component2 = this.mTip_BG_Two.MaskPanel.gameObject.GetComponent<SpringPanel>();
			if (component2 != null)
			{
				component2.target = Vector3.zero;
				component2.enabled = true;
			}
			if (this.mTip_Obj_Three != null && this.mTip_Obj_Three.activeSelf)
			{
				this.mTip_Obj_Three.transform.localPosition = new Vector3(this.mTip_Obj_Two.transform.localPosition.x - (float)this.mTip_BG_Two.width, this.mTip_Obj_Two.transform.localPosition.y, this.mTip_Obj_Two.transform.localPosition.z);
				this.mTip_BG_Three.height = num;
				this.mTip_BG_Three.gameObject.SetActive(true);
				this.mTip_BG_Three.littlePanel = this.littlePanel;
				this.mTip_BG_Three.ScaleHander(mPanelIcon2);
				SpringPanel component3 = this.mTip_BG_Two.MaskPanel.gameObject.GetComponent<SpringPanel>();
				if (component3 != null)
				{
					component3.target = Vector3.zero;
					component3.enabled = true;
				}
				this.mTip_BG_Three.MaskPanel.baseClipRegion = new Vector4(this.mTip_BG_Three.MaskPanel.baseClipRegion.x, y, this.mTip_BG_Three.MaskPanel.baseClipRegion.z, this.mTip_BG_Three.MaskPanel.baseClipRegion.w);
				this.mTip_BG_Three.MaskPanel.transform.localPosition = Vector3.zero;
				SpringPanel component4 = this.mTip_BG_Three.MaskPanel.gameObject.GetComponent<SpringPanel>();
				if (component4 != null)
				{
					component4.target = Vector3.zero;
					component4.enabled = true;
				}
			}
		}
		this.mTip_BG_One.gameObject.SetActive(true);
		base.StartCoroutine(this.WaitSetPanelAlpha());
		// The minimum x for Content depends on how many panels are visible. For example, with one
		// panel and LeftAnchor at -600, Content at x -500 gives -710 < -600, so it moves to -390.
		if (this.mTip_Obj_Two.activeSelf)
		{
			if (this.mTip_Obj_Three.activeSelf)
			{
				float num2 = (float)(160.0 + (DisplayMap.UICameraSize - 0.8000000715255737) / 0.100000001490116 * 20.0);
				num2 = 207f;
				if (this.Content.transform.localPosition.x < num2)
				{
					this.Content.transform.localPosition = new Vector3(num2, this.Content.transform.localPosition.y, 0f);
				}
			}
			else if (this.Content.transform.localPosition.x - 641f < this.LeftAnchor.localPosition.x)
			{
				this.Content.transform.localPosition = new Vector3(this.LeftAnchor.localPosition.x + 641f, this.Content.transform.localPosition.y, 0f);
			}
		}
		else if (this.Content.transform.localPosition.x - 210f < this.LeftAnchor.localPosition.x)
		{
			this.Content.transform.localPosition = new Vector3(this.LeftAnchor.localPosition.x + 210f, this.Content.transform.localPosition.y, 0f);
		}
	}

	/// <summary>
	/// Reveals the sub-panels 0.2 s after layout, later than the main panel's 0.05 s fade.
	/// </summary>
	private IEnumerator WaitSetPanelAlpha()
	{
		yield return new WaitForSeconds(0.2f);
		this.SetPanelAlpha(true);
		yield break;
	}

	/// <summary>
	/// Sets every tip sub-panel to fully opaque or fully transparent. It then toggles the three
	/// label panels off and on so they are enabled again.
	/// </summary>
	public void SetPanelAlpha(bool FullAlpha)
	{
		float value = (!FullAlpha) ? 0f : 1f;
		this.SetAlpha(this.mTip_Panel_One, value);
		this.SetAlpha(this.mTip_BG_Panel_One, value);
		this.SetAlpha(this.mTip_LabeL_Panel_One, value);
		this.SetAlpha(this.mTip_BG_Panel_Two, value);
		this.SetAlpha(this.mTip_LabeL_Panel_Two, value);
		this.SetAlpha(this.mTip_LabeL_Panel_Two, value);
		this.SetAlpha(this.mTip_LabeL_Panel_Three, value);
		this.mTip_LabeL_Panel_One.gameObject.SetActive(false);
		this.mTip_LabeL_Panel_Two.gameObject.SetActive(false);
		this.mTip_LabeL_Panel_Three.gameObject.SetActive(false);
		this.mTip_LabeL_Panel_One.gameObject.SetActive(true);
		this.mTip_LabeL_Panel_Two.gameObject.SetActive(true);
		this.mTip_LabeL_Panel_Three.gameObject.SetActive(true);
	}

	private void SetAlpha(UIPanel panel, float value)
	{
		if (panel != null)
		{
			panel.alpha = value;
		}
	}

	/// <summary>
	/// readyClose is checked after SendMessage returns, so a handler that sets it false keeps the
	/// tip open.
	/// </summary>
	public void ButtonClickHander(string FunctionName)
	{
		if (this.ButtonSendTarget != null)
		{
			this.readyClose = true;
			this.ButtonSendTarget.SendMessage(FunctionName);
		}
		if (this.readyClose)
		{
			this.CloseTip();
		}
	}

	/// <summary>
	/// Hides the target object, buttons and all panels, then resets the icon URLs and type IDs so a
	/// later fill starts without stale data.
	/// </summary>
	public void CloseTip()
	{
		if (this.mTargetTip != null)
		{
			if (this.mTargetTip.activeSelf)
			{
				this.mTargetTip.SetActive(false);
			}
			this.mTargetTip = null;
		}
		this.ButtonSendTarget = null;
		for (int i = 0; i < this.ButtonArr.Count; i++)
		{
			this.ButtonArr[i].gameObject.SetActive(false);
		}
		this.SetPanelAlpha(false);
		this.mTip_BG_One.gameObject.SetActive(false);
		this.mTip_BG_Two.gameObject.SetActive(false);
		this.mTip_BG_Three.gameObject.SetActive(false);
		base.gameObject.SetActive(false);
		this.mTip_BG_One.IconUrl = string.Empty;
		this.mTip_BG_Two.IconUrl = string.Empty;
		this.mTip_BG_Three.IconUrl = string.Empty;
		this.mTip_BG_One.mTypeID = 0;
		this.mTip_BG_Two.mTypeID = 0;
		this.mTip_BG_Three.mTypeID = 0;
	}

	public void ClickSound()
	{
		Global.OpenCloseSound();
	}

	/// <summary>
	/// Requires a button whose object was named "UseButton" when InitItemTipPanel ran; otherwise
	/// the dictionary lookup throws.
	/// </summary>
	public Transform GetUseButtonTransform()
	{
		return this.mButtonList["UseButton"].gameObject.transform;
	}

	/// <summary>
	/// Uses the effect colors and items stored by SetItemColor and Init, so it must run after them.
	/// </summary>
	private void StartItemEffect()
	{
		EquipUtil.AddItemEffect(this.ItemEffect_One, this.ePanelEffectColor, this.interItem_one);
		EquipUtil.AddItemEffect(this.ItemEffect_Two, this.mPanelEffectColor, this.interItem_two);
		EquipUtil.AddItemEffect(this.ItemEffect_Three, this.mPanel2EffectColor, this.interItem_three);
	}

	/// <summary>
	/// Tags each panel from its stored definition. itemDef2 and itemDef3 are set only when a worn
	/// item is found.
	/// </summary>
	private void StartSpriteTag()
	{
		EquipUtil.SetEquipTag(this.spriteTag1, this.itemDef1);
		EquipUtil.SetEquipTag(this.spriteTag2, this.itemDef2);
		EquipUtil.SetEquipTag(this.spriteTag3, this.itemDef3);
	}
}
