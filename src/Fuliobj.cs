/*
 * One reward row: SetData turns a comma-separated item string into item icons laid out across
 * ItemPanel, and the claim methods send BTMSG to the server. Item descriptions come from the
 * shared mItemDesp2 table. When an entry is missing, the row requests it and polls every 0.5 s
 * through UpdataInterDef and RefreshItemDef until it appears, then loads the icon asynchronously.
 * Clicking an item opens the tip panel and moves the animated SelectedEffect next to it, and
 * Update cycles that effect's four frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Fuliobj : MonoBehaviour {
	public UILabel NeedParam;
	public UILabel ZaiXian;
	public UISprite LQButtonBG;
	public GameObject YLQ;
	public GameObject LQButton;
	public GameObject Ji;
	
	public GameObject ItemPanel;
	public Shader Item_Shader;
	public GameObject ItemPrefab;
	private List<SevenDayItem> Items = new List<SevenDayItem>();
	/// <summary>
	/// Material cache keyed by icon id, held per row; a repeated icon reuses the first material
	/// made for it.
	/// </summary>
	private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
	
	public UISprite SelectedEffect;
	/// <summary>
	/// Current frame, 1 to 4, of the selection animation.
	/// </summary>
	private int SelectedState = 1;
	
	public UIMsgReceive _UIMsgReceive = null;
	
	public string BTMSG = string.Empty;
	
	private float mTime = 0;
	
	private class LoadParam
	{
		public string IconID;
		public UITexture ItemTex;
	}
	
	void Awake()
	{
		// Hidden until Item_Click places it beside an item.
		SelectedEffect.gameObject.SetActive(false);
	}
	
	void Update()
	{
		// The animation starts only after SetData has assigned the atlas.
		if(SelectedEffect.atlas != null)
		{
			// Dividing by timeScale ties the frame timing to real time when the game speed
			// changes.
			mTime += Time.deltaTime / Time.timeScale;
			
			if(mTime >= _UIMsgReceive.SelectedEffectTime)
			{
				mTime = 0;
				// Wraps 4 back to 1, so the sprite names cycle from '0001' to '0004'.
				SelectedState += 1;
				if(SelectedState > 4)
					SelectedState = 1;
				
				SelectedEffect.spriteName = "000" + SelectedState.ToString();
			}
		}
	}
	
	/// <summary>
	/// Each non-empty entry is 'typeId*count'. _UIMsgReceive must be set before this call, because
	/// the atlases and the tip panel come from it.
	/// </summary>
	public void SetData(string msg)
	{
		SelectedEffect.atlas = _UIMsgReceive.SelectedEffect;
		
		string[] array = msg.Split(new char[]{','});
		for(int i = 0; i < array.Length; i++)
		{
			if(string.IsNullOrEmpty(array[i]))
				continue;
			
			GameObject obj = (GameObject)Instantiate(ItemPrefab);
			obj.transform.parent = ItemPanel.transform;
			
			// Spacing and scale shrink with the entry count, empty entries included. With 7
			// entries, the item at i=6 sits at x=-300+92.5*6=255. Counts below 6 or above 11 use
			// full scale and 120-unit steps.
			switch(array.Length)
			{
				case 6:
					obj.transform.localScale = new Vector3(0.9f,0.9f,1);
					obj.transform.localPosition = new Vector3(-300 + 108 * i, 0, -1);
					break;
				case 7:
					obj.transform.localScale = new Vector3(0.8f,0.8f,1);
					obj.transform.localPosition = new Vector3(-300 + 92.5f * i, 0, -1);
					break;
				case 8:
					obj.transform.localScale = new Vector3(0.7f,0.7f,1);
					obj.transform.localPosition = new Vector3(-300 + 81 * i, 0, -1);
					break;
				case 9:
					obj.transform.localScale = new Vector3(0.7f,0.7f,1);
					obj.transform.localPosition = new Vector3(-300 + 71 * i, 0, -1);
					break;
				case 10:
					obj.transform.localScale = new Vector3(0.6f,0.6f,1);
					obj.transform.localPosition = new Vector3(-300 + 64 * i, 0, -1);
					break;
				case 11:
					obj.transform.localScale = new Vector3(0.6f,0.6f,1);
					obj.transform.localPosition = new Vector3(-300 + 58 * i, 0, -1);
					break;
				default:
					obj.transform.localScale = Vector3.one;
					obj.transform.localPosition = new Vector3(-300 + 120 * i, 0, -1);
					break;
			}
			
			SevenDayItem itm = obj.GetComponent<SevenDayItem>();
			itm.init(gameObject, int.MaxValue);
			obj.name = array[i].Split(new char[]{'*'})[0];
			itm.Num.text = array[i].Split(new char[]{'*'})[1];
			
			bool hasDesp = false;
			lock(Global.mInterClient.mItemDesp2)
			{
				int typeId = -1;
				int.TryParse(array[i].Split(new char[]{'*'})[0], out typeId);
				if(Global.mInterClient.mItemDesp2.ContainsKey(typeId))
				{
					hasDesp = true;
					itm.TypeID = typeId;
					Items.Add(itm);
					
					string iconId = ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeId].mIconID);
					itm.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
					itm.OpenEffect = true;
					itm.StartLoading = true;
					itm.mEffectID = Random.Range(0, 4);
					int quality = Global.mInterClient.mItemDesp2[typeId].mQuality;
					// An empty effect color switches the quality effect off.
					itm.EffectColor = EquipUtil.GetEffectColor(quality, ItemUtil.GetMainCharacterItem(itm.Pos));
					if(itm.EffectColor.Equals(string.Empty))
						itm.OpenEffect = false;
					
					string path = "data/i/" + iconId + ".png";
					LoadParam loadParam = new LoadParam();
					loadParam.IconID = iconId;
					loadParam.ItemTex = itm.ItemTex;
					Global.netload.LoadData(path, new AFEngine.LoadCallback(LoadDone), loadParam, false);
				}
				
				if(!hasDesp)
				{
					// Requests the missing description, then polls for it every 0.5 s.
					Global.mInterClient.GetItemDesp(typeId, string.Empty);
					Dictionary<string, object> waitParam = new Dictionary<string, object>();
					waitParam.Add("typeid", typeId);
					waitParam.Add("mItem", itm);
					StartCoroutine("UpdataInterDef", waitParam);
				}
			}
		}
	}
	
	private void LoadDone(object retValue, object param)
	{
		byte[] data = (byte[])retValue;
		LoadParam loadParam = (LoadParam)param;
		if(data != null)
		{
			Texture2D snd = Global.byte2texture(data); 
			if(snd != null)
			{
				// A cached material takes precedence, so the texture just decoded is used only on
				// the first load of each icon id.
				if(ItemMat.ContainsKey(loadParam.IconID))
				{
					loadParam.ItemTex.material = ItemMat[loadParam.IconID];
				}
				else
				{
					Material mat = new Material(Item_Shader);
					mat.mainTexture = snd;
					loadParam.ItemTex.material = mat;
					ItemMat[loadParam.IconID] = mat;
				}
				snd = null;
			}
			data = null;
		}
	}
	
	private IEnumerator UpdataInterDef(object param)
	{
		yield return new WaitForSeconds(0.5f);
		RefreshItemDef(param);
	}
	
	/// <summary>
	/// Repeats SetData's setup for a found description. If the entry is still missing, it starts
	/// another 0.5 s wait, repeating until the entry appears or the row is destroyed.
	/// </summary>
	private void RefreshItemDef(object tmp)
	{
		Dictionary<string, object> waitParam = (Dictionary<string, object>)tmp;
		int typeId = (int)waitParam["typeid"];
		SevenDayItem itm = (SevenDayItem)waitParam["mItem"];
		bool hasDesp = false;
		lock(Global.mInterClient.mItemDesp2)
		{
			if(Global.mInterClient.mItemDesp2.ContainsKey(typeId))
			{
				hasDesp = true;
				itm.TypeID = typeId;
				Items.Add(itm);
				
				string iconId = ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeId].mIconID);
				itm.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
				itm.OpenEffect = true;
				itm.StartLoading = true;
				itm.mEffectID = Random.Range(0, 4);
				int quality = Global.mInterClient.mItemDesp2[typeId].mQuality;
				itm.EffectColor = EquipUtil.GetEffectColor(quality, ItemUtil.GetMainCharacterItem(itm.Pos));
				if(itm.EffectColor.Equals(string.Empty))
					itm.OpenEffect = false;
				
				string path = "data/i/" + iconId + ".png";
				LoadParam loadParam = new LoadParam();
				loadParam.IconID = iconId;
				loadParam.ItemTex = itm.ItemTex;
				Global.netload.LoadData(path, new AFEngine.LoadCallback(LoadDone2), loadParam, false);
			}
			
			if(!hasDesp)
			{
				waitParam = new Dictionary<string, object>();
				waitParam.Add("typeid", typeId);
				waitParam.Add("mItem", itm);
				StartCoroutine("UpdataInterDef", waitParam);
			}
		}
	}
	
	/// <summary>
	/// Handles icons loaded after a delayed description the same way LoadDone does.
	/// </summary>
	private void LoadDone2(object retValue, object param)
	{
		byte[] data = (byte[])retValue;
		LoadParam loadParam = (LoadParam)param;
		if(data != null)
		{
			Texture2D snd = Global.byte2texture(data); 
			if(snd != null)
			{
				if(ItemMat.ContainsKey(loadParam.IconID))
				{
					loadParam.ItemTex.material = ItemMat[loadParam.IconID];
				}
				else
				{
					Material mat = new Material(Item_Shader);
					mat.mainTexture = snd;
					loadParam.ItemTex.material = mat;
					ItemMat[loadParam.IconID] = mat;
				}
				snd = null;
			}
			data = null;
		}
	}
	
	private void Item_Click(GameObject obj)
	{
		SevenDayItem itm = obj.GetComponent<SevenDayItem>();
		_UIMsgReceive.itemTipPanel.Init(null, itm.Pos, string.Empty, true, true, -1);
		_UIMsgReceive.itemTipPanel.mTargetTip = SelectedEffect.gameObject;
		SelectedEffect.gameObject.transform.parent = obj.transform.parent;
		SelectedEffect.gameObject.transform.localScale = new Vector3(obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
		// Places the effect 48 units to the right, scaled by the item's scale: at scale 0.8 the
		// offset is 38.4.
		SelectedEffect.gameObject.transform.localPosition = new Vector3(obj.transform.localPosition.x + 48f * obj.transform.localScale.x, obj.transform.localPosition.y, obj.transform.localPosition.z);
		SelectedEffect.gameObject.SetActive(true);
	}
	
	public void LingQu()
	{
		Global.OpenCloseSound();
		
		// Sends the row's request id with 'djlb'; OnLineLinQu sends it with 'newcountdown'
		// instead.
		Global.mInterClient.IconTalk ("djlb", string.Empty, BTMSG);
	}
	
	public void OnLineLinQu()
	{
		Global.OpenCloseSound();
		
		Global.mInterClient.IconTalk ("newcountdown", string.Empty, BTMSG);
	}
}
