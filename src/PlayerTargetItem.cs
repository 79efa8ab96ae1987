/*
 * Fills one target row's level, HP and name labels from ready-made strings and records the id and
 * type for later lookups.
 */
using UnityEngine;

public class PlayerTargetItem : MonoBehaviour {
	public UILabel mLevelLab;
	public UILabel mHPLab;
	public UILabel mNameLab;

	public uint mID ;
	public int mType;

	public void SetData(string level,string hp,string name,uint id,int type){
		// Type 502 alone gets this fixed colour and a name passed through RemoveLastNum; other
		// types keep whatever colour the label already has.
		if(type == 502)
		 mNameLab.color= new Color(1f/255, 153f/255, 34f/255);
		mLevelLab.text = level;
		mHPLab.text = hp;
		if(type == 502) mNameLab.text = Global.mUIReceive.GetComponent<UIMsgReceive>().RemoveLastNum(name);
		else mNameLab.text = name;
		mID = id;
		mType = type;
	}
}
