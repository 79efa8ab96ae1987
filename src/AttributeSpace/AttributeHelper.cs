/*
 * Fills the character panel of an Attribute from Global.mInterClient.mMainCharacter.
 * UpdateAttribute writes the name, power, job, level, HP and MP text and bars, stat ranges, crit
 * rate, PK value and luck pips in one pass. AdjustWeaponPosition resizes the clothing and weapon
 * textures and then places the weapon from a table chosen by gender and job. The class keeps no
 * state besides its Attribute and the two position tables.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;

namespace AttributeSpace {
	public class AttributeHelper {
		private Attribute attribute;
		/// <summary>
		/// Weapon local positions keyed by job code, used when mGender is 201; the other table
		/// serves every other gender. A job outside 100, 101 and 102 makes the lookup throw
		/// KeyNotFoundException.
		/// </summary>
		private Dictionary<int, Vector3> womenWeaponPosDic = new Dictionary<int, Vector3>() {
			{100, new Vector3(-279, -56, -4)},
			{101, new Vector3(-250, -56, -4)},
			{102, new Vector3(-288, -80, -4)}	
		};
		private Dictionary<int, Vector3> manWeaponPosDic = new Dictionary<int, Vector3>() {
			{100, new Vector3(-310, -83, -4)},
			{101, new Vector3(-264, -70, -4)},
			{102, new Vector3(-309, -100, -4)}
		};
		
		public AttributeHelper(Attribute attribute) {
			this.attribute = attribute;
		}
	
		//更新右侧角色属性
		public void UpdateAttribute() {
			// Without a main character nothing is written, so the panel keeps its previous values.
			if(Global.mInterClient.mMainCharacter == null) {
				return;
			}
			attribute.nameLbl.text = Global.mInterClient.mMainCharacter.mName.ToString();
			attribute.Power.text = Global.mInterClient.mMainCharacter.mAllce.ToString();
			UpdateJob();
			UpdateLevel();
			attribute.life.text = Global.mInterClient.mMainCharacter.mHp + "/" + Global.mInterClient.mMainCharacter.mMaxHp;
			// The float cast avoids integer division, e.g. 350 of 500 HP gives 0.7 rather than 0.
			attribute.lifeBar.value = (float)Global.mInterClient.mMainCharacter.mHp / Global.mInterClient.mMainCharacter.mMaxHp;
			attribute.magic.text = Global.mInterClient.mMainCharacter.mMp + "/" + Global.mInterClient.mMainCharacter.mMaxMp;
			attribute.magicBar.value = (float)Global.mInterClient.mMainCharacter.mMp / Global.mInterClient.mMainCharacter.mMaxMp;
			attribute.ATN.text = Global.mInterClient.mMainCharacter.mDC + "-" + Global.mInterClient.mMainCharacter.mMaxDC;
			attribute.INT.text = Global.mInterClient.mMainCharacter.mMC + "-" + Global.mInterClient.mMainCharacter.mMaxMC;
			attribute.TIT.text = Global.mInterClient.mMainCharacter.mSC + "-" + Global.mInterClient.mMainCharacter.mMaxSC;
			attribute.DEF.text = Global.mInterClient.mMainCharacter.mAC + "-" + Global.mInterClient.mMainCharacter.mMaxAC;
			attribute.RES.text = Global.mInterClient.mMainCharacter.mMAC + "-" + Global.mInterClient.mMainCharacter.mMaxMAC;
			attribute.HIT.text = Global.mInterClient.mMainCharacter.mAccuracy.ToString();
			attribute.SPE.text = Global.mInterClient.mMainCharacter.mDodge.ToString();
			// Integer division by 10 drops the last digit, e.g. 155 shows as "15%".
			attribute.PER.text = (Global.mInterClient.mMainCharacter.mCritRate / 10) + "%";
			attribute.Shenshi.text = Global.mInterClient.mMainCharacter.mShenshi.ToString();
			attribute.PK.text = Global.mInterClient.mMainCharacter.mPKValue.ToString();
			this.UpdateLuck();
		}
		
		// 更新等级
		private void UpdateLevel() {
			attribute.Level.text = Global.mInterClient.mMainCharacter.mLevel.ToString();
			if(Global.mInterClient.mMainCharacter.mRebornLevel > 0) {
				// The Level and Job labels are moved to the fixed x positions -151 and 49 together
				// with the reborn text.
				attribute.Rebornlevel.text = "[" + Global.mInterClient.mMainCharacter.mRebornLevel + "转]";
				
				Vector3 tmpPos = attribute.Level.transform.localPosition;
				tmpPos.x = -151;
				attribute.Level.transform.localPosition = tmpPos;
				tmpPos = attribute.Job.transform.localPosition;
				tmpPos.x = 49;
				attribute.Job.transform.localPosition = tmpPos;
			}
		}
		
		//更新职业
		private void UpdateJob() {
			// Codes other than 100, 101 and 102 leave the Job text and colour unchanged.
			switch(Global.mInterClient.mMainCharacter.mJob) {
			case 100: 
				attribute.Job.text = "战士";
				attribute.Job.color = new Color(1, 0, 0, 1);
				break;
			case 101: 
				attribute.Job.text = "法师";
				attribute.Job.color = new Color(0, 1, 1, 1);
				break;
			case 102:
				attribute.Job.text = "道士";
				attribute.Job.color = new Color(0, 1, 0, 1);
				break;
			default: 
				break;
			}
		}

		//更新幸运值
		private void UpdateLuck() {
			for(int i = 0; i < attribute.LUK.Count; i++)
			{
				// The first mLuckyValue pips turn white and the rest black, e.g. luck 3 over 7
				// pips lights indices 0 to 2; zero or negative luck blackens all.
				if(i < Global.mInterClient.mMainCharacter.mLuckyValue)
				{
					attribute.LUK[i].color = Color.white;
				}
				else
				{
					attribute.LUK[i].color = Color.black;
				}							
			}
		}
		
		// 微调武器位置
		public void AdjustWeaponPosition() {
			attribute.Clothing.BuiTexture.MakePixelPerfect();
			attribute.Weapon.BuiTexture.MakePixelPerfect();
			int job = Global.mInterClient.mMainCharacter.mJob;
			if(Global.mInterClient.mMainCharacter.mGender == 201)
			{
				attribute.Weapon.transform.localPosition = womenWeaponPosDic[job];
			}
			else
			{
				attribute.Weapon.transform.localPosition = manWeaponPosDic[job];
			}
		}
	}
}
