/*
 * Fills one offer grid from three strings. The attribute string splits on '_' into a title sprite
 * name and four name:value pairs. Each equipment string splits on '_' into a type id, a price and
 * a third field. A price of -1 in the first equipment switches the grid to a description label.
 * Otherwise buy buttons show both prices, and a confirmed purchase sends the stored event id back
 * through IconTalk.
 */
using UnityEngine;
using InterMsg;
using AFEngine;

public class NewYearEquipGrid : MonoBehaviour
{
	public UISprite spriteTitle;
	public UILabel attributeName1;
	public UILabel attributeName2;
	public UILabel attributeName3;
	public UILabel attributeName4;
	public UILabel attributeNumber1;
	public UILabel attributeNumber2;
	public UILabel attributeNumber3;
	public UILabel attributeNumber4;

	public RewardItem item1;
	public RewardItem item2;
	
	public Transform buttonTransform;
	public UILabel labelPrice1;
	public UILabel labelPrice2;
	private string event1;
	private string event2;
	
	public UILabel labelGetDesc;
	
	private UIMsgReceive uiMsgReceive;
	
	// Use this for initialization
	void Start ()
	{
		// uiMsgReceive is cached here, so the button handlers depend on Start having run.
		uiMsgReceive = Global.uiMsgReceive;
	}
	
	public void Init (string attribute,string equip1,string equip2) 
	{
		SetAttribute(attribute);
		SetEquip(equip1, equip2);
	}
	
	private void SetAttribute(string content)
	{
		// Expects five fields: "t_atk:10_def:5_hp:100_mp:20" gives title "t" and four pairs.
		string[] attributes = content.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
		
		SetTitle(attributes[0]);
		SetSingleAttribute(attributeName1, attributeNumber1, attributes[1]);
		SetSingleAttribute(attributeName2, attributeNumber2, attributes[2]);
		SetSingleAttribute(attributeName3, attributeNumber3, attributes[3]);
		SetSingleAttribute(attributeName4, attributeNumber4, attributes[4]);
	}
	
	private void SetSingleAttribute(UILabel name,UILabel number ,string content)
	{
		string[] attribut = SplitAttribute(content);
		name.text = attribut[0];
		number.text = attribut[1];
	}
	
	private string[] SplitAttribute(string content)
	{
		// Each pair needs text on both sides of ':', for example "atk:10" becomes ["atk", "10"].
		string[] attribut = content.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
		return attribut;
	}
	
	private void SetEquip(string equip1 ,string equip2)
	{
		string[] equipAndPrice1 = equip1.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
		string[] equipAndPrice2 = equip2.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);		
		
		// int.Parse throws if a type id is not numeric.
		int typeID1 = int.Parse(equipAndPrice1[0]);
		int typeID2 = int.Parse(equipAndPrice2[0]);
		
		SetItem(typeID1, typeID2);

		string price1 = equipAndPrice1[1];
		string price2 = equipAndPrice2[1];
		
		// Only the first equipment's price chooses the mode. In label mode its third field becomes
		// the description text, and the second equipment's price and third field are ignored.
		if(price1.Equals("-1"))
		{
			SwitchShow("label");
			SetGetDesc(equipAndPrice1[2]);
		}
		else
		{
			SwitchShow("button");
			SetPrice(price1,price2);
			// In button mode the third fields are kept as the event ids sent when the matching
			// purchase is confirmed.
			event1 = equipAndPrice1[2];
			event2 = equipAndPrice2[2];
		}
	}
	
	private void SetItem(int typeID1,int typeID2)
	{
 		item1.AutoSetData(typeID1, "0", null);
		item2.AutoSetData(typeID2, "0", null);
	}
	
	/// <summary>
	/// Any string other than "button" or "label" leaves both elements as they were.
	/// </summary>
	private void SwitchShow(string param)
	{
		switch(param)
		{
		case "button":
			ShowButton(true);
			ShowGetDesc(false);
			break;
		case "label":
			ShowButton(false);
			ShowGetDesc(true);
			break;
		}
	}
	
	private void SetPrice(string price1 , string price2)
	{
		labelPrice1.text = price1;
		labelPrice2.text = price2;
	}
	
	private void SetGetDesc(string desc)
	{
		labelGetDesc.text = desc;
	}
	
	private void ShowButton(bool isShow)
	{
		buttonTransform.gameObject.SetActive(isShow);
	}
	
	private void ShowGetDesc(bool isShow)
	{
		labelGetDesc.gameObject.SetActive(isShow);
	}
	
	private void SetTitle(string spriteName)
	{
		spriteTitle.spriteName = spriteName;
	}
	
	public void OnButton1Click()
	{
		// The prompt reads the price from the label, so SetPrice must have run first. OnBuy1
		// receives the user's choice.
		uiMsgReceive.confirmWindow.Init("是否花费" + labelPrice1.text + "元宝购买？" , OnBuy1, null);
	}
	
	public void OnButton2Click()
	{
		uiMsgReceive.confirmWindow.Init("是否花费" + labelPrice2.text + "元宝购买？" , OnBuy2, null);
	}
	
	/// <summary>
	/// Only a confirmed dialog sends event1. A cancelled dialog does nothing.
	/// </summary>
	private void OnBuy1(bool result)
	{
		if(result)
		{
			Global.mInterClient.IconTalk("newyeargoods", string.Empty, event1);
		}
	}
	
	private void OnBuy2(bool result)
	{
		if(result)
		{
			Global.mInterClient.IconTalk("newyeargoods", string.Empty, event2);
		}
	}
}
