/*
 * Drives one character slot on the character screen. Init reads the entry at mIndex from the
 * client's character list and fills in the name, level and job sprites. It then styles the slot as
 * selected or unselected by comparing mIndex with mChar.SelectChar. Clicking a filled slot passes
 * it to mChar and moves the matching job effect from mEffect onto it, while clicking an empty slot
 * switches mChar to its create panel. ChangeState re-applies only the selected or unselected
 * styling, and Init on slot 0 fires a click so the first slot starts selected.
 */
using UnityEngine;
using System.Text.RegularExpressions;

//创建角色
public class Char : MonoBehaviour
{
	public mCharacter mChar;
	public LoginCharEffect mEffect;
	public UISprite CharTitle;
	public UISprite CharBG;
	public UILabel CharLevel;
	public UILabel CharName;
	public int mIndex;
	public int mJob;
	public int mSex;
	public int mLevel;
	public bool HasChar;
	public string mName = string.Empty;
	
    public void Init()
    {
        // Count >= mIndex + 1 means this slot exists; with two characters, slots 0 and 1 are
        // filled and slot 2 shows the create prompt.
        if (Global.mInterClient.mCharList.Count >= mIndex + 1)
        {
            HasChar = true;
            mJob = Global.mInterClient.mCharList[mIndex].mJob;
            mSex = Global.mInterClient.mCharList[mIndex].mGender;
            mLevel = Global.mInterClient.mCharList[mIndex].mLevel;
            mName = Global.mInterClient.mCharList[mIndex].mName;
            // Only the displayed name loses its first 【…区】 tag; mName keeps the full string.
            Regex reg = new Regex(@"【(.*?)区】");
            Match match = reg.Match(mName);
            if (match != null && !string.IsNullOrEmpty(match.Value))
            {
                CharName.text = mName.Replace(match.Value, string.Empty);
            }
            else
            {
                CharName.text = mName;
            }

            // mLevel packs a count in its upper 16 bits and the level in the lower 16, so
            // 0x00020032 shows "Lv . 50 [2转]"; a value whose upper bits are zero or negative is
            // shown whole.
            if (mLevel >> 16 <= 0)
            {
                CharLevel.text = "Lv." + mLevel.ToString();
            }
            else
            {
                CharLevel.text = "Lv . " + (mLevel & 0x0000ffff).ToString() + " [" + (mLevel >> 16).ToString() + "转]";
            }

            // Same styling as ChangeState's selected branch plus the job effect; a job other than
            // 100, 101 or 102 leaves CharTitle's sprite unchanged.
            if (mChar.SelectChar == mIndex)
            {
                CharBG.spriteName = "hanniu";
                switch (mJob)
                {
                    case 100:
                        CharTitle.spriteName = "zhanshizhang1";
                        break;
                    case 101:
                        CharTitle.spriteName = "fashizhang1";
                        break;
                    case 102:
                        CharTitle.spriteName = "daoshizhang1";
                        break;
                }
                CharName.color = new Color(0xf3 / 255.0f, 0xc0 / 255.0f, 0x26 / 255.0f);
                SetEffect();
            }
            else
            {
                CharBG.spriteName = "cjanniu";
                switch (mJob)
                {
                    case 100:
                        CharTitle.spriteName = "zhanshizhang2";
                        break;
                    case 101:
                        CharTitle.spriteName = "fashizhang2";
                        break;
                    case 102:
                        CharTitle.spriteName = "daoshizhang2";
                        break;
                }
                CharName.color = new Color(0x72 / 255.0f, 0x65 / 255.0f, 0x63 / 255.0f);
            }
        }
        else 
	    {
            // HasChar false makes On_Click open the create panel instead of selecting.
            HasChar = false;
            CharBG.spriteName = "cjanniu";
            CharTitle.spriteName = "yuan2";
            CharName.text = "创建角色";
            CharName.color = new Color(0x72 / 255.0f, 0x65 / 255.0f, 0x63 / 255.0f);
            CharLevel.text = string.Empty;
        }
        CharBG.MakePixelPerfect();
        CharTitle.MakePixelPerfect();
        // For slot 0 this runs with sender null, so a filled slot is selected without the click
        // sound; an empty slot 0 still plays the sound and switches to the create panel.
        if (mIndex == 0)
        {
            //默认选择第一个角色
            On_Click();
        }
    }
	
	/// <summary>
	/// Restyles the slot after the selection changes; unlike Init it leaves the job effect and the
	/// name and level text alone.
	/// </summary>
	public void ChangeState()
	{
		if (mChar.SelectChar == mIndex)
        {
			CharBG.spriteName = "hanniu";
			switch(mJob)
			{
                case 100:
                    CharTitle.spriteName = "zhanshizhang1";
                    break;
                case 101:
                    CharTitle.spriteName = "fashizhang1";
                    break;
                case 102:
                    CharTitle.spriteName = "daoshizhang1";
                    break;
			}
            CharName.color = new Color(0xf3/255.0f, 0xc0/255.0f, 0x26/255.0f);
		}
		else 
		{
			CharBG.spriteName = "cjanniu";
			switch(mJob)
			{
                case 100:
                    CharTitle.spriteName = "zhanshizhang2";
                    break;
                case 101:
                    CharTitle.spriteName = "fashizhang2";
                    break;
                case 102:
                    CharTitle.spriteName = "daoshizhang2";
                    break;
			}
            CharName.color = new Color(0x72 / 255.0f, 0x65 / 255.0f, 0x63 / 255.0f);
		}
		CharBG.MakePixelPerfect();
		CharTitle.MakePixelPerfect();
	}
	
	
	public void On_Click(GameObject sender = null)
	{
		if (HasChar)
		{
            // Sound plays only for a real click (sender set) on a slot that is not already
            // selected.
            if (mChar.SelectChar != mIndex && sender != null)
            {
 				PlaySound();
			}
            mChar.Char_Click(this);
			SetEffect();
		}
		else 
		{
			PlaySound();
			mChar.InitType(mCharacter.CharPanelType.Creat);
		}
	}

    /// <summary>
    /// Job 100, 101 or 102 picks JobEffect 0, 1 or 2, reparents it under this slot at local (-110,
    /// 4, 0) and hides the other two; any other job changes nothing.
    /// </summary>
    private void SetEffect()
    {
        switch (mJob)
        {
            case 100:
                mEffect.JobEffect[0].transform.parent = transform;
                mEffect.JobEffect[0].transform.localPosition = new Vector3(-110.0f, 4.0f, 0.0f);

                mEffect.JobEffect[0].SetActive(true);
                mEffect.JobEffect[1].SetActive(false);
                mEffect.JobEffect[2].SetActive(false);
                break;
            case 101:
                mEffect.JobEffect[1].transform.parent = transform;
                mEffect.JobEffect[1].transform.localPosition = new Vector3(-110.0f, 4.0f, 0.0f);

                mEffect.JobEffect[1].SetActive(true);
                mEffect.JobEffect[0].SetActive(false);
                mEffect.JobEffect[2].SetActive(false);
                break;
            case 102:
                mEffect.JobEffect[2].transform.parent = transform;
                mEffect.JobEffect[2].transform.localPosition = new Vector3(-110.0f, 4.0f, 0.0f);

                mEffect.JobEffect[2].SetActive(true);
                mEffect.JobEffect[0].SetActive(false);
                mEffect.JobEffect[1].SetActive(false);
                break;
        }
    }

    public void PlaySound()
    {
        Global.OpenCloseSound();
    }
}
