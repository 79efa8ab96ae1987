/*
 * Runs a one-item purchase dialog. SetID reads the item type id, requests the shop list and starts
 * SetNameICON, which retries every 0.5 s until the description is cached, then sets the name,
 * quality colour and effect colour and loads the icon into LoadDone. SetData takes the matching
 * shop good's price, limit, currency and slot. TotalNum stays between 1 and the limit across the
 * input, slider and plus and minus buttons, and Buy_Click sends it with NpcBuy before destroying
 * the dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;

public class BuyPlugs : MonoBehaviour 
{
	public UILabel mNameLabel;
	public UILabel mPriceLabel;
	public UILabel mTotalPriceLabel;
	public UILabel TipsLabel;
	public UIInput CountInput;
	public UITexture mItemICON;
	public UISlider mSlider;
	public UISprite mPriceTypeSprite;
	
	//用来显示物品特效
	public UISprite ItemEffect;
	
	//物品ID
	public int  mType_ID=0;
	
	public int mGood_ID=0;
	
	//物品最多能购买几个
	private int BuyLimitCount=99;
	
	private uint ShopID;
	private int mPrice = 0;
	/// <summary>
	/// Starts at 2; SetPriceType shows "jinbi" for 0 and 3 and "yuanbao" for 1 and 2, shows LockSuo
	/// for 2 and 3, and keeps the current sprite for other values.
	/// </summary>
	private int mPriceType = 2;
	private int mPos;
	////////////////////////  加载用到的信息   ////////////////////////
	private class LoadParam 
	{
		public string IconID;
		public UITexture ItemTex;
	}
	
	//目前要购买的物品都有哪些
	List<InterGoods> GoodArr=new List<InterGoods>();
	
	private int TotalNum=1; 
	
	private bool OpenEffect;
	private string EffectColor = string.Empty;
	
	//购买锁
	public GameObject LockSuo;
	
	//物品Icon用到的Shader
	public Shader Item_Shader;
	
	void Update () 
	{
		// While the field has focus, the text is rewritten every frame: empty or "|" becomes "1",
		// unparsable text gives 0 and is raised to 1, and "150" with a limit of 99 becomes 99 with
		// the slider at 1.
		if(CountInput.isSelected)
		{
			if(CountInput.label.text ==string.Empty || CountInput.label.text == "|")
			{
				CountInput.label.text = "1";
			}
			int.TryParse(CountInput.label.text,out TotalNum);	
			if(TotalNum >BuyLimitCount)
			{
				TotalNum = BuyLimitCount;
			}
			else if(TotalNum < 1)
			{
				TotalNum = 1;
			}
			CountInput.label.text = TotalNum.ToString();
			// A zero limit would divide by zero, so the slider is held at 0.
			if (BuyLimitCount == 0)
			{
				mSlider.value = 0;
			}
			else
			{
				mSlider.value =(float) TotalNum / (float)BuyLimitCount;
			}
			
			
			mTotalPriceLabel.text = (mPrice*TotalNum).ToString();
		}
		
		//开始显示物品的特效
		StartItemEffect();
	}
	
	//开始播放物品的特效
	void StartItemEffect()
	{
		//如果没有物品图标，不显示特效
		if ( mItemICON.mainTexture == null )
		{
			EquipUtil.AddItemEffect(ItemEffect, string.Empty, null);
			return;
		}
		
		EquipUtil.AddItemEffect(ItemEffect, EffectColor, null);
	}	
	
	public void SetID(string msg)
	{		
		// Only the text before the first '?' and then before the first comma is parsed, e.g.
		// "123,4?x" gives 123; a parse failure sets mType_ID to 0.
		msg = msg.Split('?')[0];
		int.TryParse(msg.Split(',')[0],out mType_ID);		
		Global.mInterClient.VcoinShopList(20 ,0);	
		StartCoroutine(SetNameICON());
	}	
	public void SetData(object msg)
	{
		// The cast needs a Dictionary<object,object> whose "srcid" holds a boxed uint and whose
		// "data" holds a List<InterGoods>. Only the first good with a matching type id is used,
		// and no match leaves the previous price data.
		Dictionary<object,object> dic = (Dictionary<object,object>)msg;
		
		if (dic != null)
		{
			ShopID = (uint)dic["srcid"];
			GoodArr = (List<InterGoods>)dic["data"];
			foreach(InterGoods Good in GoodArr)
			{
				if(Good.type_id==mType_ID)
				{
					mPriceType = Good.price_type;
                   
					SetPriceType();
					
                  
				
					mGood_ID=Good.good_id;
					mPrice=Good.price;
					BuyLimitCount=Good.number;
					mPriceLabel.text=mPrice.ToString();
					mPos=Good.pos;
					mSlider.value=0.0f;
					TotalNum=1;
					CountInput.label.text=TotalNum.ToString();
					mTotalPriceLabel.text = (mPrice*TotalNum).ToString();
					break;
				}	
			}
		}
	}
	IEnumerator SetNameICON(float waittime = 0)
	{
		yield return new WaitForSeconds(waittime);
		
		// While the description is not cached, it is requested and a new coroutine retries after
		// 0.5 s, repeating until the cache holds mType_ID.
		lock (Global.mInterClient.mItemDesp2)
		{
			if (Global.mInterClient.mItemDesp2.ContainsKey(mType_ID) == false)
			{
				Global.mInterClient.GetItemDesp(mType_ID, string.Empty);
				StartCoroutine(SetNameICON(0.5f));
			}
			else
			{
				mNameLabel.text = Global.mInterClient.mItemDesp2[mType_ID].mName;
				this.TipsLabel.text = Global.mInterClient.mItemDesp2[mType_ID].mName+"不足,在此可直接购买";
				
				// 设置名字颜色
				switch (Global.mInterClient.mItemDesp2[mType_ID].mQuality)
				{
				case 1:
					mNameLabel.color = new Color(0/255.0f, 177/255.0f, 255/255.0f);
					break;
				case 2:
					mNameLabel.color = new Color(192/255.0f, 0/255.0f, 255/255.0f);
					break;
				case 3:
					mNameLabel.color = new Color(255/255.0f, 251/255.0f, 0/255.0f);
					break;
				case 4:
					mNameLabel.color = new Color(255/255.0f, 132/255.0f, 0/255.0f);
					break;
				case 5:
					mNameLabel.color = new Color(255/255.0f, 0/255.0f,   0/255.0f);
					break;
				default:
					mNameLabel.color = Color.white;
					break;
				}
				
				
				//显示物品的特效
				EffectColor = EquipUtil.GetEffectColor(Global.mInterClient.mItemDesp2[mType_ID].mQuality, null);

				if (EffectColor.Equals(string.Empty))
				{
					OpenEffect = false;
				}

				if (OpenEffect)
				{
					ItemEffect.atlas = Global.uiMsgReceive.Res_ItemEffect;
				}
			
			
			string IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[mType_ID].mIconID);
			string path = "data/i/"+ IconID +".png";

			LoadParam lp = new LoadParam();
			lp.IconID = IconID;
			lp.ItemTex = this.mItemICON;
			Global.netload.LoadData(path,LoadDone,lp,false);
			}
		}
		
		
	}
	void LoadDone(object retValue, object param)
	{
		byte[] buffer = (byte[])retValue;
		LoadParam tem = (LoadParam)param;
		// A null buffer or a failed decode leaves the icon material unchanged.
		if (buffer != null)
		{
			Texture2D ItemTest = Global.byte2texture(buffer);
			if (ItemTest != null)
			{
				Material mat = new Material(Item_Shader);
				mat.mainTexture = ItemTest;
				tem.ItemTex.material= mat;
				
				ItemTest = null;
			}
			buffer = null;
		}
	}	

	public void OnSliderChange()
	{
		// The count is truncated but rounded up when the remainder exceeds 0.9, so a product of
		// 2.95 gives 3 while 49.5 gives 49. The count is then clamped and the slider snapped to
		// it.
		float tem_total= mSlider.value*BuyLimitCount;
		TotalNum = (int)(mSlider.value*BuyLimitCount);
		if ( tem_total - TotalNum > 0.9f)
			TotalNum ++;
		
		if (TotalNum < 1)
			TotalNum = 1;
		else if (TotalNum > BuyLimitCount)
			TotalNum = BuyLimitCount;
		
		if (BuyLimitCount == 0)
		{
			mSlider.value =0;
		}
		else
		{
			mSlider.value =(float)TotalNum/(float) BuyLimitCount;
		}
		
		CountInput.label.text =TotalNum.ToString();
		mTotalPriceLabel.text = (mPrice * TotalNum).ToString();	
	}
	
	//增加购买数量
	public void Jia_Click()
	{
		if(TotalNum < BuyLimitCount)
		{
			TotalNum++;
		}
		if (BuyLimitCount == 0)
		{
			mSlider.value =0;
		}
		else
		{
			mSlider.value =(float)TotalNum/(float) BuyLimitCount;
		}
		
		CountInput.label.text = TotalNum.ToString();
		mTotalPriceLabel.text = (mPrice*TotalNum).ToString();
	}
	
	public void Jian_Click()
	{
		if(TotalNum > 1)
		{
			TotalNum--;
		}
		if (BuyLimitCount == 0)
		{
			mSlider.value =0;
		}
		else
		{
			mSlider.value =(float)TotalNum/(float) BuyLimitCount;
		}
		
		CountInput.label.text = TotalNum.ToString();
		mTotalPriceLabel.text = (mPrice*TotalNum).ToString();
	}
	
	//请求物品信息
	public void Item_Click()
	{
		if (mType_ID > 0)
		{
			Global.uiMsgReceive.itemTipPanel.Init(null,mType_ID,string.Empty, true, true, -1);
		}		
	}
	
	public void Buy_Click()
	{
		// BuyItemID is recorded before NpcBuy sends the shop, slot, good, type and quantity, and
		// then the dialog closes.
		Global.uiMsgReceive.BuyItemID = mType_ID;
		Global.mInterClient.NpcBuy(ShopID, 20, mPos, mGood_ID, mType_ID, TotalNum);
		Close_Click();		
	}
	
	
	void SetPriceType()
	{
		switch(mPriceType)
		{
			case 0:
				this.mPriceTypeSprite.spriteName = "jinbi";
				this.LockSuo.SetActive(false);
				break;
			case 1:
				this.mPriceTypeSprite.spriteName = "yuanbao";
				this.LockSuo.SetActive(false);
				break;
			case 2:
				this.mPriceTypeSprite.spriteName = "yuanbao";
				this.LockSuo.SetActive(true);
				break;
			case 3:
				this.mPriceTypeSprite.spriteName = "jinbi";
				this.LockSuo.SetActive(true);
				break;
		}
		
		this.mPriceTypeSprite.gameObject.SetActive(true);
		this.mPriceTypeSprite.MakePixelPerfect();
	}
	
	public void Close_Click()
	{
		// The reference held by uiMsgReceive is cleared before the dialog is destroyed and unused
		// assets are unloaded.
		Global.uiMsgReceive.mBuyPlugs = null;
		Object.Destroy(gameObject);
		Resources.UnloadUnusedAssets();
	}
	
	public void ButtonSound()
	{
		Global.OpenCloseSound();
	}
	
}
