using UnityEngine;
using InterMsg;

// 角色内观要显示的外形：衣服、武器、头盔的内观编号 (data/in/编号.png)，翅膀动画编号 (in/编号)
public class InnerResource
{
	public int clothID;
	public int weaponID;
	public int hatID;
	public int wingID;
	public int jobID;
	public int genderID;
	public DrawMount draw;		// 播放翅膀动画
}

// 排行榜里显示选中玩家的内观（衣服、武器、头盔、翅膀）
public class CharacterShow : MonoBehaviour
{
	public UITexture cloth;
	public UITexture weapon;
	public UITexture hat;
	public tk2dSprite wing;

	/// <summary>按玩家身上的装备显示</summary>
	public void LoadCharacter(InterGhost player)
	{
		if (player == null)
			return;
		InnerResource res = new InnerResource();
		res.jobID = player.mGhostJob;
		res.genderID = player.mGhostGender;
		res.draw = GetComponent<DrawMount>();
		lock (player.mInfoItems)
		{
			foreach (object value in player.mInfoItems.Values)
			{
				InterItem item = value as InterItem;
				if (item == null)
					continue;
				InterItemDef def = EquipUtil.FindDesp(item.mTypeID);
				if (def == null)
				{
					Global.mInterClient.GetItemDesp(item.mTypeID, string.Empty);
					continue;
				}
				switch (item.mPosition)
				{
					case (int)KPDef.POSITION.POSITION_CLOTH:
						res.clothID = def.mInnerID;
						break;
					case (int)KPDef.POSITION.POSITION_WEAPON:
						res.weaponID = def.mInnerID;
						break;
					case (int)KPDef.POSITION.POSITION_HAT:
						res.hatID = def.mInnerID;
						break;
					case (int)KPDef.POSITION.POSITION_WING:
						res.wingID = def.mIconID;
						break;
				}
			}
		}
		LoadInner(res);
	}

	/// <summary>按内观编号显示；没有衣服时按性别显示默认的衣服</summary>
	public void LoadInner(InnerResource res)
	{
		if (res == null)
			return;
		if (res.clothID > 0)
			LoadPart(cloth, res.clothID);
		else
		{
			cloth.mainTexture = Global.TextAssetToTexture(res.genderID == (int)CharacterRelated.RoleGender.RG_FEMALE ? "CommonTex/nv" : "CommonTex/nan");
			cloth.gameObject.SetActive(true);
		}
		LoadPart(weapon, res.weaponID);
		LoadPart(hat, res.hatID);
		bool hasWing = res.wingID > 0 && res.draw != null;
		wing.gameObject.SetActive(hasWing);
		if (hasWing)
			res.draw.StartDraw("in/" + res.wingID, wing, res.wingID, wing.transform.localPosition, false);
	}

	void LoadPart(UITexture part, int innerID)
	{
		part.mainTexture = null;
		part.gameObject.SetActive(innerID > 0);
		if (innerID > 0)
			Global.netload.LoadData("data/in/" + innerID + ".png", OnPartLoaded, part);
	}

	void OnPartLoaded(object retValue, object param)
	{
		UITexture part = param as UITexture;
		byte[] bytes = retValue as byte[];
		if (part == null || bytes == null)
			return;
		Texture2D texture = Global.byte2texture(bytes);
		if (texture != null)
		{
			part.mainTexture = texture;
			part.MakePixelPerfect();
		}
	}
}
