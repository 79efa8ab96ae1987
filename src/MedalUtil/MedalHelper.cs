/*
 * Formats the medal panel's labels according to the main character's job and the item's quality.
 * The attack title, range and increase each pick the DC, MC or SC fields for soldier, mage or
 * monk, and a job outside these three leaves the label unchanged.
 */
using UnityEngine;

namespace MedalUtil
{
	public class MedalHelper
	{
		public void SetMedalDCMCSCTitle(UILabel curTitle, UILabel nextTitle)
		{
			switch (global::Global.mInterClient.mMainCharacter.mJob)
			{
			case IDCode.ACCOUNT_JOB_SOLDIER:
				// The current and next columns always get the same title.
				nextTitle.text = (curTitle.text = "物攻");
				break;
			case IDCode.ACCOUNT_JOB_MAGE:
				nextTitle.text = (curTitle.text = "魔攻");
				break;
			case IDCode.ACCOUNT_JOB_MONK:
				nextTitle.text = (curTitle.text = "道攻");
				break;
			}
		}

		public void SetMedalDCMCSC(UILabel DCMCSC, InterMsg.InterItemDef item, InterMsg.InterItemPlusDef itemPlus)
		{
			int job = global::Global.mInterClient.mMainCharacter.mJob;
			switch (job)
			{
			case IDCode.ACCOUNT_JOB_SOLDIER:
				// Each range shows the base definition plus the plus row, with its minimum and
				// maximum joined by " - ".
				DCMCSC.text = item.mDC + itemPlus.mDC + " - " + (item.mDCMax + itemPlus.mDCMax);
				break;
			case IDCode.ACCOUNT_JOB_MAGE:
				DCMCSC.text = item.mMC + itemPlus.mMC + " - " + (item.mMCMax + itemPlus.mMCMax);
				break;
			case IDCode.ACCOUNT_JOB_MONK:
				DCMCSC.text = item.mSC + itemPlus.mSC + " - " + (item.mSCMax + itemPlus.mSCMax);
				break;
			}
		}

		public void SetMedalDCMCSCUp(UILabel upLabel, InterMsg.InterItemDef next, InterMsg.InterItemPlusDef nextPlus, InterMsg.InterItemDef cur, InterMsg.InterItemPlusDef curPlus)
		{
			int job = global::Global.mInterClient.mMainCharacter.mJob;
			switch (job)
			{
			case IDCode.ACCOUNT_JOB_SOLDIER:
				// Only the maximum values are compared, for example a next total of 30 against a
				// current total of 24 gives "(+6)".
				upLabel.text = "(+" + (next.mDCMax + nextPlus.mDCMax - (cur.mDCMax + curPlus.mDCMax)) + ")";
				break;
			case IDCode.ACCOUNT_JOB_MAGE:
				upLabel.text = "(+" + (next.mMCMax + nextPlus.mMCMax - (cur.mMCMax + curPlus.mMCMax)) + ")";
				break;
			case IDCode.ACCOUNT_JOB_MONK:
				upLabel.text = "(+" + (next.mSCMax + nextPlus.mSCMax - (cur.mSCMax + curPlus.mSCMax)) + ")";
				break;
			}
		}

		public void SetMedalName(UILabel label, InterMsg.InterItemDef item)
		{
			// Qualities 1 to 5 wrap the name in an NGUI color tag, and any other quality shows it
			// uncolored.
			switch (item.mQuality)
			{
			case 1:
				label.text = "[00b1ff]" + item.mName + "[-]";
				break;
			case 2:
				label.text = "[f100ff]" + item.mName + "[-]";
				break;
			case 3:
				label.text = "[fffa00]" + item.mName + "[-]";
				break;
			case 4:
				label.text = "[ff8400]" + item.mName + "[-]";
				break;
			case 5:
				label.text = "[ff0000]" + item.mName + "[-]";
				break;
			default:
				label.text = item.mName;
				break;
			}
		}

		public const string HELP_TEXT = "1、可选择通过消耗[f7be00]“天罡铁券”[-]或直接使用[f7be00]“元宝”[-]对勋章的正气值进行提升\n2、勋章经验每提升[ff0000]20%[-]，均可获得一次属性提升\n3、当前等级勋章的正气值集满时，将自动升级成下一级勋章";
	}
}
