/*
 * Drives the medal upgrade panel. Start registers the component with UIMsgReceive and sends the
 * opening "xunzhang" request, and the reply reaches RefreshData as a '?'-and-'_'-separated string.
 * RefreshData stores the next medal type, the required item, its count and the currency cost, and
 * computes experience from the equipped medal at slot -16. SetData then fills the current and next
 * stat columns by matching plus-definition rows on level and need type 201, or falls back to
 * ShowHightLevelNext when there is no next type. The upgrade buttons send further requests whose
 * replies come back through the same path.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using System;
using MedalUtil;

public class Medal : MonoBehaviour
{
	private void Start()
	{
		this.mUiMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
		this.mUiMsgReceive.mMedal = this;
		base.transform.localPosition = Vector3.zero;
		global::Global.mInterClient.IconTalk("xunzhang", string.Empty, "100");
		this.mTexture_CurMedalIcon.Init();
		this.mTexture_NextMedalIcon.Init();
		this.mNeedIcon.Init();
	}

	private void Update()
	{
		// mLoading is stopped in RefreshData, so the spinner turns by -8 degrees at most once per
		// frame until the first reply arrives.
		if (this.mLoading.activeSelf)
		{
			this.mLoadingTime += Time.deltaTime / Time.timeScale;
			if (this.mLoadingTime >= 0.01f)
			{
				this.mLoadingTime = 0f;
				this.mLoading.transform.Rotate(0f, 0f, -8f);
			}
		}
	}

	public void RefreshData(int type, string msg)
	{
		this.mLoading.SetActive(false);
		// This reply carries no medal data. Only the loading indicators are cleared, and the panel
		// stays hidden.
		if (msg == "?_||xunzhang")
		{
			this.mTexture_CurMedalIcon.mLoading.SetActive(false);
			this.mTexture_NextMedalIcon.mLoading.SetActive(false);
			this.mNeedIcon.mLoading.SetActive(false);
			return;
		}
		this.mMedalPanel.SetActive(true);
		string[] array = msg.Split(new char[]
		{
			'?'
		}, StringSplitOptions.RemoveEmptyEntries);
		// Fields 0, 2, 3 and 4 are read and field 1 is skipped. If parsing fails, TryParse leaves
		// the field at 0, and a next type of 0 sends SetData to ShowHightLevelNext.
		string[] array2 = array[0].Split(new char[]
		{
			'_'
		}, StringSplitOptions.RemoveEmptyEntries);
		int.TryParse(array2[0], out this.mNextItemTypeID);
		int.TryParse(array2[2], out this.mNeedItemTypeID);
		int.TryParse(array2[3], out this.mNeedItemCount);
		int.TryParse(array2[4], out this.mNeedYuanBao);
		InterMsg.InterItem interItem = (InterMsg.InterItem)global::Global.mInterClient.mMainCharacter.mItems[-16];
		InterMsg.InterItemPlusDef interItemPlusDef = (InterMsg.InterItemPlusDef)global::Global.mInterClient.mItemDesp2[interItem.mTypeID].mPlusA[0];
		// Both values use the first plus row's mNeedParam2. With mNeedParam2 = 20, level 2 and
		// mItemexp 7, experience is 7 + 40 = 47 out of 100, so the slider shows 0.47.
		this.mMedalNeedExp = interItemPlusDef.mNeedParam2 * 5;
		this.mMedalExp = interItem.mItemexp + interItemPlusDef.mNeedParam2 * interItem.mItemlevel;
		this.SetData(type);
	}

	private void SetData(int type)
	{
		InterMsg.InterItem interItem = (InterMsg.InterItem)global::Global.mInterClient.mMainCharacter.mItems[-16];
		InterMsg.InterItemDef interItemDef = global::Global.mInterClient.mItemDesp2[interItem.mTypeID];
		InterMsg.InterItemPlusDef interItemPlusDef = null;
		// Finds the plus row for the current level. If no row matches, the variable keeps the last
		// row examined.
		lock (global::Global.mInterClient.mItemDesp2)
		{
			for (int i = 0; i < interItemDef.mPlusA.Count; i++)
			{
				interItemPlusDef = (InterMsg.InterItemPlusDef)interItemDef.mPlusA[i];
				if (interItemPlusDef.mNeedParam1 == interItem.mItemlevel && interItemPlusDef.mNeedType == 201)
				{
					break;
				}
			}
		}
		// Type 0 sets the display without animation. Any other type pulses the current-medal title
		// and animates the slider.
		if (type == 0)
		{
			this.SetExpSlider(0);
		}
		else
		{
			base.StartCoroutine(this.MedalUpTitle(this.mCurMedalUpTitle));
			this.SetExpSlider(1);
		}
		this.mNeedVCoin.text = this.mNeedYuanBao + "  [ebdcb8]提升[-]";
		this.RefreshConsumeCount();
		this.SetMedalIcon(this.mNeedIcon, this.mNeedItemTypeID);
		this.helper.SetMedalDCMCSCTitle(this.mLabel_CurMedalDCMCSCTitle, this.mLabel_NextMedalDCMCSCTitle);
		this.helper.SetMedalName(this.mLabel_CurMedalName, interItemDef);
		this.mLabel_CurMedalHP.text = (interItemDef.mMaxHp + interItemPlusDef.MaxHP).ToString();
		this.helper.SetMedalDCMCSC(this.mLabel_CurMedalDCMCSC, interItemDef, interItemPlusDef);
		this.mLabel_CurMedalAC.text = interItemDef.mAC + interItemPlusDef.mAC + " - " + (interItemDef.mACMax + interItemPlusDef.mACMax);
		this.mLabel_CurMedalMAC.text = interItemDef.mMAC + interItemPlusDef.mMAC + " - " + (interItemDef.mMACMax + interItemPlusDef.mMACMax);
		this.SetMedalIcon(this.mTexture_CurMedalIcon, interItem.mTypeID);
		if (this.mNextItemTypeID == 0)
		{
			this.ShowHightLevelNext();
		}
		else
		{
			InterMsg.InterItemDef interItemDef2 = null;
			InterMsg.InterItemPlusDef interItemPlusDef2 = null;
			interItemDef2 = global::Global.mInterClient.mItemDesp2[this.mNextItemTypeID];
			lock (global::Global.mInterClient.mItemDesp2)
			{
				for (int i = 0; i < interItemDef2.mPlusA.Count; i++)
				{
					interItemPlusDef2 = (InterMsg.InterItemPlusDef)interItemDef2.mPlusA[i];
					// The next medal's row for level 0 serves as its base values, and
					// interItemPlusDef3 below is the current medal's level-0 row. Both power and
					// "up" values compare these base rows.
					if (interItemPlusDef2.mNeedParam1 == 0 && interItemPlusDef2.mNeedType == 201)
					{
						break;
					}
				}
			}
			InterMsg.InterItemPlusDef interItemPlusDef3 = null;
			lock (global::Global.mInterClient.mItemDesp2)
			{
				for (int i = 0; i < interItemDef.mPlusA.Count; i++)
				{
					interItemPlusDef3 = (InterMsg.InterItemPlusDef)interItemDef.mPlusA[i];
					if (interItemPlusDef3.mNeedParam1 == 0 && interItemPlusDef3.mNeedType == 201)
					{
						break;
					}
				}
			}
			this.mLabel_PowerUp.text = "+" + (interItemDef2.mComatEffectiveness + interItemPlusDef2.mComatEffectiveness - interItemDef.mComatEffectiveness - interItemPlusDef3.mComatEffectiveness);
			this.mPowerTitle.SetActive(true);
			this.mPowerLine.SetActive(true);
			this.helper.SetMedalName(this.mLabel_NextMedalName, interItemDef2);
			this.mLabel_NextMedalHP.text = (interItemDef2.mMaxHp + interItemPlusDef2.MaxHP).ToString();
			this.helper.SetMedalDCMCSC(this.mLabel_NextMedalDCMCSC, interItemDef2, interItemPlusDef2);
			this.mLabel_NextMedalAC.text = interItemDef2.mAC + interItemPlusDef2.mAC + " - " + (interItemDef2.mACMax + interItemPlusDef2.mACMax);
			this.mLabel_NextMedalMAC.text = interItemDef2.mMAC + interItemPlusDef2.mMAC + " - " + (interItemDef2.mMACMax + interItemPlusDef2.mMACMax);
			this.mLabel_NextMedalHPUp.text = "(+" + (interItemDef2.mMaxHp + interItemPlusDef2.MaxHP - (interItemDef.mMaxHp + interItemPlusDef3.MaxHP)) + ")";
			this.helper.SetMedalDCMCSCUp(this.mLabel_NextMedalDCMCSCUp, interItemDef2, interItemPlusDef2, interItemDef, interItemPlusDef3);
			this.mLabel_NextMedalACUp.text = "(+" + (interItemDef2.mACMax + interItemPlusDef2.mACMax - (interItemDef.mACMax + interItemPlusDef3.mACMax)) + ")";
			this.mLabel_NextMedalMACUp.text = "(+" + (interItemDef2.mMACMax + interItemPlusDef2.mMACMax - (interItemDef.mMACMax + interItemPlusDef3.mMACMax)) + ")";
			// At level 4 the current-column increase is measured against the next medal's base. At
			// lower levels it is the step from this level's plus row to the level+1 row of the
			// same medal.
			if (interItem.mItemlevel == 4)
			{
				this.mLabel_CurMedalHPUp.text = "(+" + (interItemDef2.mMaxHp + interItemPlusDef2.MaxHP - (interItemDef.mMaxHp + interItemPlusDef.MaxHP)) + ")";
				this.helper.SetMedalDCMCSCUp(this.mLabel_CurMedalDCMCSCUp, interItemDef2, interItemPlusDef2, interItemDef, interItemPlusDef);
				this.mLabel_CurMedalACUp.text = "(+" + (interItemDef2.mACMax + interItemPlusDef2.mACMax - (interItemDef.mACMax + interItemPlusDef.mACMax)) + ")";
				this.mLabel_CurMedalMACUp.text = "(+" + (interItemDef2.mMACMax + interItemPlusDef2.mMACMax - (interItemDef.mMACMax + interItemPlusDef.mMACMax)) + ")";
			}
			else
			{
				InterMsg.InterItemPlusDef interItemPlusDef4 = null;
				lock (global::Global.mInterClient.mItemDesp2)
				{
					for (int i = 0; i < interItemDef.mPlusA.Count; i++)
					{
						interItemPlusDef4 = (InterMsg.InterItemPlusDef)interItemDef.mPlusA[i];
						if (interItemPlusDef4.mNeedParam1 == interItem.mItemlevel + 1 && interItemPlusDef4.mNeedType == 201)
						{
							break;
						}
					}
				}
				this.mLabel_CurMedalHPUp.text = "(+" + (interItemPlusDef4.MaxHP - interItemPlusDef.MaxHP) + ")";
				int job = global::Global.mInterClient.mMainCharacter.mJob;
				// For a job other than the three listed, the attack increase label keeps its
				// previous text.
				switch (job)
				{
				case IDCode.ACCOUNT_JOB_SOLDIER:
					this.mLabel_CurMedalDCMCSCUp.text = "(+" + (interItemPlusDef4.mDCMax - interItemPlusDef.mDCMax) + ")";
					break;
				case IDCode.ACCOUNT_JOB_MAGE:
					this.mLabel_CurMedalDCMCSCUp.text = "(+" + (interItemPlusDef4.mMCMax - interItemPlusDef.mMCMax) + ")";
					break;
				case IDCode.ACCOUNT_JOB_MONK:
					this.mLabel_CurMedalDCMCSCUp.text = "(+" + (interItemPlusDef4.mSCMax - interItemPlusDef.mSCMax) + ")";
					break;
				}
				this.mLabel_CurMedalACUp.text = "(+" + (interItemPlusDef4.mACMax - interItemPlusDef.mACMax) + ")";
				this.mLabel_CurMedalMACUp.text = "(+" + (interItemPlusDef4.mMACMax - interItemPlusDef.mMACMax) + ")";
			}
			this.SetMedalIcon(this.mTexture_NextMedalIcon, this.mNextItemTypeID);
		}
	}

	/// <summary>
	/// Used when there is no next medal type. Both columns then show the step from the current
	/// level to level+1 within the same medal definition. Unlike in SetData, each search resets to
	/// null when nothing matches.
	/// </summary>
	private void ShowHightLevelNext()
	{
		InterMsg.InterItem interItem = (InterMsg.InterItem)global::Global.mInterClient.mMainCharacter.mItems[-16];
		InterMsg.InterItemDef interItemDef = global::Global.mInterClient.mItemDesp2[interItem.mTypeID];
		InterMsg.InterItemPlusDef interItemPlusDef = null;
		InterMsg.InterItemPlusDef interItemPlusDef2 = null;
		lock (global::Global.mInterClient.mItemDesp2)
		{
			for (int i = 0; i < interItemDef.mPlusA.Count; i++)
			{
				interItemPlusDef = (InterMsg.InterItemPlusDef)interItemDef.mPlusA[i];
				if (interItemPlusDef.mNeedParam1 == interItem.mItemlevel && interItemPlusDef.mNeedType == 201)
				{
					break;
				}
				interItemPlusDef = null;
			}
			for (int i = 0; i < interItemDef.mPlusA.Count; i++)
			{
				interItemPlusDef2 = (InterMsg.InterItemPlusDef)interItemDef.mPlusA[i];
				if (interItemPlusDef2.mNeedParam1 == interItem.mItemlevel + 1 && interItemPlusDef2.mNeedType == 201)
				{
					break;
				}
				interItemPlusDef2 = null;
			}
		}
		// A missing level+1 row means there is no further step, so the whole next column is
		// blanked.
		if (interItemPlusDef2 == null)
		{
			this.ClearNextMedal();
			return;
		}
		int num = interItemPlusDef2.mComatEffectiveness - interItemPlusDef.mComatEffectiveness;
		this.mLabel_PowerUp.text = "+" + num;
		this.mLabel_NextMedalName.text = string.Empty;
		this.mTexture_NextMedalIcon.ClearIcon();
		this.mTexture_NextMedalIcon.mLoading.SetActive(false);
		string upText = "(+" + (interItemPlusDef2.MaxHP - interItemPlusDef.MaxHP) + ")";
		this.mLabel_CurMedalHPUp.text = upText;
		this.mLabel_NextMedalHPUp.text = upText;
		int job = global::Global.mInterClient.mMainCharacter.mJob;
		switch (job)
		{
		case IDCode.ACCOUNT_JOB_SOLDIER:
			this.mLabel_CurMedalDCMCSCUp.text = "(+" + (interItemPlusDef2.mDCMax - interItemPlusDef.mDCMax) + ")";
			break;
		case IDCode.ACCOUNT_JOB_MAGE:
			this.mLabel_CurMedalDCMCSCUp.text = "(+" + (interItemPlusDef2.mMCMax - interItemPlusDef.mMCMax) + ")";
			break;
		case IDCode.ACCOUNT_JOB_MONK:
			this.mLabel_CurMedalDCMCSCUp.text = "(+" + (interItemPlusDef2.mSCMax - interItemPlusDef.mSCMax) + ")";
			break;
		}
		// The attack increase is computed once in the current-column label and copied to the next
		// column.
		this.mLabel_NextMedalDCMCSCUp.text = this.mLabel_CurMedalDCMCSCUp.text;
		upText = "(+" + (interItemPlusDef2.mACMax - interItemPlusDef.mACMax) + ")";
		this.mLabel_CurMedalACUp.text = upText;
		this.mLabel_NextMedalACUp.text = upText;
		upText = "(+" + (interItemPlusDef2.mMACMax - interItemPlusDef.mMACMax) + ")";
		this.mLabel_CurMedalMACUp.text = upText;
		this.mLabel_NextMedalMACUp.text = upText;
		this.mLabel_NextMedalHP.text = (interItemDef.mMaxHp + interItemPlusDef2.MaxHP).ToString();
		this.helper.SetMedalDCMCSC(this.mLabel_NextMedalDCMCSC, interItemDef, interItemPlusDef2);
		this.mLabel_NextMedalAC.text = interItemDef.mAC + interItemPlusDef2.mAC + " - " + (interItemDef.mACMax + interItemPlusDef2.mACMax);
		this.mLabel_NextMedalMAC.text = interItemDef.mMAC + interItemPlusDef2.mMAC + " - " + (interItemDef.mMACMax + interItemPlusDef2.mMACMax);
	}

	private void ClearNextMedal()
	{
		this.mLabel_PowerUp.text = string.Empty;
		this.mPowerTitle.SetActive(false);
		this.mPowerLine.SetActive(false);
		this.mLabel_NextMedalName.text = string.Empty;
		this.mLabel_NextMedalHP.text = string.Empty;
		this.mLabel_NextMedalDCMCSC.text = string.Empty;
		this.mLabel_NextMedalAC.text = string.Empty;
		this.mLabel_NextMedalMAC.text = string.Empty;
		this.mLabel_CurMedalHPUp.text = string.Empty;
		this.mLabel_CurMedalDCMCSCUp.text = string.Empty;
		this.mLabel_CurMedalACUp.text = string.Empty;
		this.mLabel_CurMedalMACUp.text = string.Empty;
		this.mLabel_NextMedalHPUp.text = string.Empty;
		this.mLabel_NextMedalDCMCSCUp.text = string.Empty;
		this.mLabel_NextMedalACUp.text = string.Empty;
		this.mLabel_NextMedalMACUp.text = string.Empty;
		this.mTexture_NextMedalIcon.ClearIcon();
		this.mTexture_NextMedalIcon.mLoading.SetActive(false);
	}

	private void SetMedalIcon(MedalIcon medalIcon, int typeID)
	{
		InterMsg.InterItemDef interItemDef;
		string iconUrl = string.Empty;
		// A type ID missing from mItemDesp2 leaves the icon unchanged.
		lock (global::Global.mInterClient.mItemDesp2)
		{
			if (global::Global.mInterClient.mItemDesp2.ContainsKey(typeID))
			{
				interItemDef = global::Global.mInterClient.mItemDesp2[typeID];
				iconUrl = "data/i/" + ToolsID2String.tran(interItemDef.mIconID) + ".png";
				medalIcon.SetMedalIcon(iconUrl, interItemDef.mQuality);
			}
		}
	}

	private void SetExpSlider(int type)
	{
		this.mLabel_Exp.text = this.mMedalExp + "/" + this.mMedalNeedExp;
		this.mMedalSliderValue = (float)this.mMedalExp / (float)this.mMedalNeedExp;
		if (type == 0)
		{
			this.mSlider_Exp.value = this.mMedalSliderValue;
		}
		else
		{
			// A new fill below the shown value means experience wrapped into a new level, so the
			// next-medal title pulses as well.
			if (this.mMedalSliderValue < this.mSlider_Exp.value)
			{
				base.StartCoroutine(this.MedalUpTitle(this.mNextMedalUpTitle));
			}
			// The coroutine is started by name so that StopCoroutine with the same string can stop
			// a running animation before a new one begins.
			base.StopCoroutine("SliderChange");
			base.StartCoroutine("SliderChange");
		}
	}

	private IEnumerator SliderChange()
	{
		// When the new value is at or below the current fill, the bar first fills to 1, then
		// resets to 0 and climbs to the new value. For example, going from 0.9 to 0.2 takes 4
		// frames up to the reset, then about 7 frames to reach 0.2. An equal value also produces a
		// full cycle.
		float targetValue = (this.mMedalSliderValue <= this.mSlider_Exp.value) ? 1f : this.mMedalSliderValue;
		while (this.mSlider_Exp.value != targetValue)
		{
			this.mSlider_Exp.value += 0.03f;
			if (this.mSlider_Exp.value >= targetValue)
			{
				if (targetValue == 1f)
				{
					if (this.mMedalSliderValue != 1f)
					{
						this.mSlider_Exp.value = 0f;
						targetValue = this.mMedalSliderValue;
					}
					else
					{
						// A new value of exactly 1 stops on a full bar without resetting.
						this.mSlider_Exp.value = 1f;
						yield break;
					}
				}
				else
				{
					this.mSlider_Exp.value = targetValue;
				}
			}
			yield return null;
		}
		yield break;
	}

	private IEnumerator MedalUpTitle(List<Transform> upList)
	{
		// dic counts phases: 0 grows each transform by 0.2 per frame, and 1 shrinks it back. Only
		// the first element's x is checked, so from scale 1 it takes 6 frames to reach 2.2 and 6
		// frames to return to 1.
		int dic = 0;
		Vector3 scale = new Vector3(0.2f, 0.2f, 0f);
		while (dic < 2)
		{
			if (dic == 0)
			{
				for (int i = 0; i < upList.Count; i++)
				{
					upList[i].localScale += scale;
				}
				if (upList[0].localScale.x >= 2.2f)
				{
					dic++;
				}
			}
			else
			{
				for (int i = 0; i < upList.Count; i++)
				{
					upList[i].localScale -= scale;
				}
				if (upList[0].localScale.x <= 1f)
				{
					dic++;
				}
			}
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// The slot index is not used. Any inventory change recounts the required item.
	/// </summary>
	public void ItemChange(int pos)
	{
		this.RefreshConsumeCount();
	}

	private void RefreshConsumeCount()
	{
		int num = this.CountExistItem();
		if (num >= this.mNeedItemCount)
		{
			// A count below the requirement is wrapped in a red NGUI color tag.
			this.mLabel_NeedItemNum.text = num + "/" + this.mNeedItemCount;
		}
		else
		{
			this.mLabel_NeedItemNum.text = string.Concat(new object[]
			{
				"[ff0000]",
				num,
				"[-]/",
				this.mNeedItemCount
			});
		}
	}

	private int CountExistItem()
	{
		int num = 0;
		lock (global::Global.mInterClient.mMainCharacter.mItems)
		{
			// Scans inventory slots 0 through 48. A stacked item adds its mZipNum, and an
			// unstacked one adds 1.
			for (int i = 0; i < 49; i++)
			{
				if (global::Global.mInterClient.mMainCharacter.mItems.ContainsKey(i))
				{
					InterMsg.InterItem interItem = (InterMsg.InterItem)global::Global.mInterClient.mMainCharacter.mItems[i];
					if (interItem.mTypeID == this.mNeedItemTypeID)
					{
						if (interItem.mZipNum > 0)
						{
							num += interItem.mZipNum;
						}
						else
						{
							num++;
						}
					}
				}
			}
		}
		return num;
	}

	public void UpLevelClick()
	{
		// The toggle chooses between spending currency ("vcoin") and consuming items ("normal").
		// The reply arrives through RefreshData.
		if (this.mLevelUpMode.value)
		{
			global::Global.mInterClient.IconTalk("xunzhang", string.Empty, "vcoinExp");
		}
		else
		{
			global::Global.mInterClient.IconTalk("xunzhang", string.Empty, "normalExp");
		}
	}

	public void UpLevelFastClick()
	{
		if (this.mLevelUpMode.value)
		{
			global::Global.mInterClient.IconTalk("xunzhang", string.Empty, "oneKeyVcoinExp");
		}
		else
		{
			global::Global.mInterClient.IconTalk("xunzhang", string.Empty, "oneKeyNormalExp");
		}
	}

	public void ShowDesp()
	{
		// The help body is the same text as MedalHelper.HELP_TEXT.
		global::Global.uiMsgReceive.HelpPanel.ShowHelp("勋章升级", "1、可选择通过消耗[f7be00]“天罡铁券”[-]或直接使用[f7be00]“元宝”[-]对勋章的正气值进行提升\n2、勋章经验每提升[ff0000]20%[-]，均可获得一次属性提升\n3、当前等级勋章的正气值集满时，将自动升级成下一级勋章", 99, "Default", 792, 412);
	}

	public void ClickSound()
	{
		global::Global.OpenCloseSound();
	}

	public GameObject mMedalPanel;

	public GameObject mLoading;

	public UILabel mLabel_PowerUp;

	public GameObject mPowerTitle;

	public GameObject mPowerLine;

	public UILabel mLabel_Exp;

	public UISlider mSlider_Exp;

	public UILabel mLabel_CurMedalName;

	public UILabel mLabel_CurMedalHP;

	public UILabel mLabel_CurMedalHPUp;

	public UILabel mLabel_CurMedalDCMCSCTitle;

	public UILabel mLabel_CurMedalDCMCSC;

	public UILabel mLabel_CurMedalDCMCSCUp;

	public UILabel mLabel_CurMedalAC;

	public UILabel mLabel_CurMedalACUp;

	public UILabel mLabel_CurMedalMAC;

	public UILabel mLabel_CurMedalMACUp;

	public MedalIcon mTexture_CurMedalIcon;

	public List<Transform> mCurMedalUpTitle;

	public UILabel mLabel_NextMedalName;

	public UILabel mLabel_NextMedalHP;

	public UILabel mLabel_NextMedalHPUp;

	public UILabel mLabel_NextMedalDCMCSCTitle;

	public UILabel mLabel_NextMedalDCMCSC;

	public UILabel mLabel_NextMedalDCMCSCUp;

	public UILabel mLabel_NextMedalAC;

	public UILabel mLabel_NextMedalACUp;

	public UILabel mLabel_NextMedalMAC;

	public UILabel mLabel_NextMedalMACUp;

	public MedalIcon mTexture_NextMedalIcon;

	public List<Transform> mNextMedalUpTitle;

	public UILabel mLabel_NeedItemNum;

	public UILabel mNeedVCoin;

	public MedalIcon mNeedIcon;

	public UIToggle mLevelUpMode;

	private MedalHelper helper = new MedalHelper();

	/// <summary>
	/// Item type, count and currency cost come from the last RefreshData reply and drive
	/// RefreshConsumeCount and the cost label.
	/// </summary>
	private int mNeedItemTypeID;

	private int mNeedItemCount;

	private int mNeedYuanBao;

	/// <summary>
	/// Zero means the reply named no next medal.
	/// </summary>
	private int mNextItemTypeID;

	private int mMedalNeedExp;

	private int mMedalExp;

	/// <summary>
	/// Target fill of the experience bar, from mMedalExp divided by mMedalNeedExp.
	/// </summary>
	private float mMedalSliderValue;

	private float mLoadingTime;

	private UIMsgReceive mUiMsgReceive;
}
