/*
 * Restores and edits display and sound settings. Each setting is kept in up to three places: a
 * PlayerPrefs key, a static field on DisplayMap, and the lit state of a SettingsToggle or an
 * effect button object. Start reads the saved keys and lights the matching widgets. The Select*
 * and *_Click handlers write new values, copy them into DisplayMap, and sometimes ask DisplayMap
 * or its layer to refresh. Music keys use 0 for open and 1 for closed, and ChangeMusic folds them
 * into isAllMusicOff before reinitialising sound. comeback_Click resets everything to defaults
 * through these same paths.
 */
using UnityEngine;
using System.Collections.Generic;
using AFEngine;
using InterMsg;

public class EffectSettingPanel : MonoBehaviour
{
	/// <summary>
	/// 法宝特效按钮
	/// </summary>
	public List<GameObject> mEffectButtonList;

	/// <summary>
	/// 游戏音乐按钮
	/// </summary>
	public SettingsToggle mGameMusicOpen;
	public SettingsToggle mGameMusicClose;

	/// <summary>
	/// 音乐按钮
	/// </summary>
	public SettingsToggle mIncidentalMusicOpen;
	public SettingsToggle mIncidentalMusicClose;

	/// <summary>
	/// 人数设置按钮
	/// </summary>
	public SettingsToggle mPeopleNumHigh;
	public SettingsToggle mPeopleNumMiddle;
	public SettingsToggle mPeopleNumLow;

	/// <summary>
	/// 性能模式按钮
	/// </summary>
	public SettingsToggle mPerformanceHigh;
	public SettingsToggle mPerformanceLow;

	//隐藏特效
	private static Dictionary<string, int> hiddenEffects;
	//隐藏NPC
	private static Dictionary<string, int> hiddenNpcs;
	//隐藏人物
	private static Dictionary<string, int> hiddenPlayers;
	//隐藏翅膀
	private static Dictionary<string, int> hiddenWings;

	private void Start()
	{
		// Runs first so the two music toggle pairs are lit from saved values; it also recomputes
		// isAllMusicOff and calls SoundInit.
		CheckAllSound ();

		// A missing key counts as enabled, so on a fresh install all five buttons show; indices 0
		// to 4 are blue, purple, golden, orange and red, so the list needs at least five entries.
		// Only the button objects are set here, not the DisplayMap effect flags.
		if (!PlayerPrefs.HasKey ("blue_effect_flag") || PlayerPrefs.GetInt ("blue_effect_flag") == 1) 
		{
			mEffectButtonList [0].SetActive (true);
		}
		else
		{
			mEffectButtonList [0].SetActive (false);
		}

		if (!PlayerPrefs.HasKey ("purple_effect_flag") || PlayerPrefs.GetInt ("purple_effect_flag") == 1) 
		{
			mEffectButtonList [1].SetActive (true);
		}
		else
		{
			mEffectButtonList [1].SetActive (false);
		}

		if (!PlayerPrefs.HasKey ("golden_effect_flag") || PlayerPrefs.GetInt ("golden_effect_flag") == 1) 
		{
			mEffectButtonList [2].SetActive (true);
		}
		else
		{
			mEffectButtonList [2].SetActive (false);
		}

		if (!PlayerPrefs.HasKey ("orange_effect_flag") || PlayerPrefs.GetInt ("orange_effect_flag") == 1) 
		{
			mEffectButtonList [3].SetActive (true);
		}
		else
		{
			mEffectButtonList [3].SetActive (false);
		}

		if (!PlayerPrefs.HasKey ("red_effect_flag") || PlayerPrefs.GetInt ("red_effect_flag") == 1) 
		{
			mEffectButtonList [4].SetActive (true);
		}
		else
		{
			mEffectButtonList [4].SetActive (false);
		}

		// Lights one performance toggle and rewrites the four sub-feature keys to match the saved
		// mode.
		SetPerformance ();

		// Only this branch writes the key back and sets DisplayMap.mShowPlayerNum; the 50 and 0
		// branches just light their toggle. A stored -1 from SelectNoLimit matches no branch, so
		// no people-number toggle is lit.
		if(!PlayerPrefs.HasKey("show_player_num") || PlayerPrefs.GetInt("show_player_num") == 20)
		{
			PlayerPrefs.SetInt("show_player_num",20);
			DisplayMap.mShowPlayerNum = 20;
			mPeopleNumMiddle.Set(true);
		}
		else if(PlayerPrefs.GetInt("show_player_num") == 50)
		{
			mPeopleNumHigh.Set(true);
		}
		else if(PlayerPrefs.GetInt("show_player_num") == 0)
		{
			mPeopleNumLow.Set(true);
		}
	}

	/// <summary>
	/// 开启/关闭藏海花特效
	/// </summary>
	public void SelectBlue()
	{
		// The button object's own active state decides the direction, so each call flips it:
		// active becomes hidden with key 0 and flag false, and the reverse. SelectPurple through
		// SelectRed repeat this for indices 1 to 4.
		if (mEffectButtonList [0].activeSelf)
		{
			mEffectButtonList [0].SetActive (false);
			PlayerPrefs.SetInt ("blue_effect_flag", 0);
			DisplayMap.mBlueEffectFlag = false;
		}
		else
		{
			mEffectButtonList [0].SetActive (true);
			PlayerPrefs.SetInt ("blue_effect_flag", 1);
			DisplayMap.mBlueEffectFlag = true;
		}
	}

	/// <summary>
	/// 开启/关闭紫玉藤特效
	/// </summary>
	public void SelectPurple()
	{
		if (mEffectButtonList [1].activeSelf)
		{
			mEffectButtonList [1].SetActive (false);
			PlayerPrefs.SetInt ("purple_effect_flag", 0);
			DisplayMap.mPurpleEffectFlag = false;
		}
		else
		{
			mEffectButtonList [1].SetActive (true);
			PlayerPrefs.SetInt ("purple_effect_flag", 1);
			DisplayMap.mPurpleEffectFlag = true;
		}
	}

	/// <summary>
	/// 开启/关闭金风曲特效
	/// </summary>
	public void SelectGolden()
	{
		if (mEffectButtonList [2].activeSelf)
		{
			mEffectButtonList [2].SetActive (false);
			PlayerPrefs.SetInt ("golden_effect_flag", 0);
			DisplayMap.mGoldenEffectFlag = false;
		}
		else
		{
			mEffectButtonList [2].SetActive (true);
			PlayerPrefs.SetInt ("golden_effect_flag", 1);
			DisplayMap.mGoldenEffectFlag = true;
		}
	}

	/// <summary>
	/// 开启/关闭墨海金鹏特效
	/// </summary>
	public void SelectOrange()
	{
		if (mEffectButtonList [3].activeSelf)
		{
			mEffectButtonList [3].SetActive (false);
			PlayerPrefs.SetInt ("orange_effect_flag", 0);
			DisplayMap.mOrangeEffectFlag = false;
		}
		else
		{
			mEffectButtonList [3].SetActive (true);
			PlayerPrefs.SetInt ("orange_effect_flag", 1);
			DisplayMap.mOrangeEffectFlag = true;
		}
	}

	/// <summary>
	/// 开启/关闭烛龙神火罩特效
	/// </summary>
	public void SelectRed()
	{
		if (mEffectButtonList [4].activeSelf)
		{
			mEffectButtonList [4].SetActive (false);
			PlayerPrefs.SetInt ("red_effect_flag", 0);
			DisplayMap.mRedEffectFlag = false;
		}
		else
		{
			mEffectButtonList [4].SetActive (true);
			PlayerPrefs.SetInt ("red_effect_flag", 1);
			DisplayMap.mRedEffectFlag = true;
		}
	}

	/// <summary>
	/// Each SelectLimit method writes the same value to the key and to DisplayMap.mShowPlayerNum,
	/// and only then calls SetHidePlayer, so the layer sees the new limit.
	/// </summary>
	public void SelectNoLimit()
	{
		PlayerPrefs.SetInt("show_player_num",-1);
		DisplayMap.mShowPlayerNum = -1;
		DisplayMap.mLayerMid.SetHidePlayer();
	}

	public void SelectLimit_20()
	{
		PlayerPrefs.SetInt("show_player_num",20);
		DisplayMap.mShowPlayerNum = 20;
		DisplayMap.mLayerMid.SetHidePlayer();
	}

	public void SelectLimit_50()
	{
		PlayerPrefs.SetInt("show_player_num",50);
		DisplayMap.mShowPlayerNum = 50;
		DisplayMap.mLayerMid.SetHidePlayer();
	}

	public void SelectLimit_0()
	{
		PlayerPrefs.SetInt("show_player_num",0);
		DisplayMap.mShowPlayerNum = 0;
		DisplayMap.mLayerMid.SetHidePlayer();
	}

	/// <summary>
	/// 设置模式默认选择上次选择的
	/// </summary>
	private void SetPerformance()
	{
		// Performance_flag 1 means low mode, and a missing key is treated as low. Only the
		// PlayerPrefs keys change here; DisplayMap's level, wing, NPC and player fields are
		// updated only through Performance_Click.
		if(!PlayerPrefs.HasKey("Performance_flag") || PlayerPrefs.GetInt("Performance_flag") == 1)
		{
			PlayerPrefs.SetInt("Performance_flag",1);
			PlayerPrefs.SetInt("level_flag", 0);
			PlayerPrefs.SetInt("oneNPC_flag", 0);
			PlayerPrefs.SetInt("onePlayer_flag", 0);
			PlayerPrefs.SetInt("hideWing_flag", 0);
			mPerformanceLow.Set(true);
		}
		else
		{
			PlayerPrefs.SetInt("Performance_flag",0);
			PlayerPrefs.SetInt("level_flag", 1);
			PlayerPrefs.SetInt("oneNPC_flag", 1);
			PlayerPrefs.SetInt("onePlayer_flag", 1);
			PlayerPrefs.SetInt("hideWing_flag", 1);
			mPerformanceHigh.Set(true);
		}
	}

	/// <summary>
	/// This and the three methods below store 0 or 1, copy the value into a DisplayMap field, and
	/// then call a DisplayMap refresh so the change shows at once.
	/// </summary>
	private void SelectLevel(bool value)
	{
		if(!value)
		{
			PlayerPrefs.SetInt("level_flag", 0);
			DisplayMap.mLevelFlag = false;
		}
		else
		{
			PlayerPrefs.SetInt("level_flag", 1);
			DisplayMap.mLevelFlag = true;
		}
		DisplayMap.RefreshGhostNameLevel ();
	}

	private void SelectHideWing(bool value)
	{
		if(!value)
		{
			PlayerPrefs.SetInt("hideWing_flag", 0);
			DisplayMap.mHideWing = false;
		}
		else
		{
			PlayerPrefs.SetInt("hideWing_flag", 1);
			DisplayMap.mHideWing = true;
		}
		DisplayMap.RefreshGhostCloth (501,2);
	}

	private void SelectOneNPC(bool value)
	{
		if(!value)
		{
			PlayerPrefs.SetInt("oneNPC_flag", 0);
			DisplayMap.mUseNPCLast = false;
		}
		else
		{
			PlayerPrefs.SetInt("oneNPC_flag", 1);
			DisplayMap.mUseNPCLast = true;
		}
		DisplayMap.RefreshGhostCloth (500,0);
	}

	private void SelectOnePlayer(bool value)
	{
		if(!value)
		{
			PlayerPrefs.SetInt("onePlayer_flag", 0);
			DisplayMap.mUsePlayerLast = false;
		}
		else
		{
			PlayerPrefs.SetInt("onePlayer_flag", 1);
			DisplayMap.mUsePlayerLast = true;
		}
		// Refreshes second arguments 0 through 3, whereas SelectHideWing refreshes only 2.
		DisplayMap.RefreshGhostCloth (501,0);
		DisplayMap.RefreshGhostCloth (501,1);
		DisplayMap.RefreshGhostCloth (501,2);
		DisplayMap.RefreshGhostCloth (501,3);
	}

	/// <summary>
	/// Resets in a set order: all effects on, performance to low, people number to 20, and both
	/// music channels to open, each through the same methods the panel uses.
	/// </summary>
	public void comeback_Click()
	{
		mEffectButtonList[0].SetActive(true);
		mEffectButtonList[1].SetActive(true);
		mEffectButtonList[2].SetActive(true);
		mEffectButtonList[3].SetActive(true);
		mEffectButtonList[4].SetActive(true);

		PlayerPrefs.SetInt("blue_effect_flag", 1);
		PlayerPrefs.SetInt("purple_effect_flag", 1);
		PlayerPrefs.SetInt("golden_effect_flag", 1);
		PlayerPrefs.SetInt("orange_effect_flag", 1);
		PlayerPrefs.SetInt("red_effect_flag", 1);
		
		DisplayMap.mBlueEffectFlag = true;
		DisplayMap.mPurpleEffectFlag = true;
		DisplayMap.mGoldenEffectFlag = true;
		DisplayMap.mOrangeEffectFlag = true;
		DisplayMap.mRedEffectFlag = true;

		// Writing 1 first makes SetPerformance take its low branch and light mPerformanceLow.
		PlayerPrefs.SetInt("Performance_flag", 1);
		SetPerformance ();

		mPeopleNumMiddle.Set(true);
		SelectLimit_20();
		DisplayMap.RefreshGhostNameLevel ();

		PlayerPrefs.SetInt ("isAllMusicOff", 0);
		PlayerPrefs.SetInt ("isIncidentalMusicOn", 0);
		PlayerPrefs.SetInt ("isGameMusicOn", 0);
		CheckAllSound ();
	}

	/// <summary>
	/// 切换性能模式
	/// </summary>
	public void Performance_Click(SettingsToggle toggle)
	{
		// Only the toggle being selected acts. The branch is picked by GameObject name, so
		// renaming "1_High" or "2_Low" in the scene silently does nothing. High mode stores
		// Performance_flag 0 and turns all four features on.
		if(toggle.Get())
		{
			switch (toggle.gameObject.name)
			{
			case "1_High":
				PlayerPrefs.SetInt("Performance_flag",0);
				SelectLevel(true);
				SelectHideWing(true);
				SelectOneNPC(true);
                SelectOnePlayer(true);
					break;
			case "2_Low":
				PlayerPrefs.SetInt("Performance_flag",1);
				SelectLevel(false);
				SelectHideWing(false);
				SelectOneNPC(false);
				SelectOnePlayer(false);
					break;
			}
		}
	}

	/// <summary>
	/// Maps toggle names to limits: "1_High" is 50, "2_Middle" is 20 and "3_Low" is 0.
	/// </summary>
	public void PeopleNum_Click(SettingsToggle toggle)
	{
		if(toggle.Get())
		{
			switch(toggle.gameObject.name)
			{
			case "1_High":
				SelectLimit_50();
				break;
			case "2_Middle":
				SelectLimit_20();
				break;
			case "3_Low":
				SelectLimit_0();
				break;
			}
		}
	}

	//判断是否为开启背景音乐
	void CheckAllSound()
	{	
		//游戏音乐
		if(PlayerPrefs.GetInt("isGameMusicOn") == 0)
			mGameMusicOpen.Set(true);
		else if(PlayerPrefs.GetInt("isGameMusicOn") == 1)
			mGameMusicClose.Set(true);

		//音乐背景
		if(PlayerPrefs.GetInt("isIncidentalMusicOn") == 0)
			mIncidentalMusicOpen.Set(true);
		else if (PlayerPrefs.GetInt("isIncidentalMusicOn") == 1)
			mIncidentalMusicClose.Set(true);
		
		// GetInt returns 0 for a missing key, so unsaved music settings light the Open toggles;
		// ChangeMusic then derives isAllMusicOff from the same two keys.
		ChangeMusic ();
	}
	
	//游戏音乐
	public void GameMusic_Click(SettingsToggle toggle)
	{
		// Deselection events are ignored. "1_Open" stores 0 and "2_Close" stores 1, and
		// IncidentalMusic_Click uses the same scheme for its own key.
		if(!toggle.Get())
			return;
		switch (toggle.gameObject.name)
		{
			case "1_Open":
				PlayerPrefs.SetInt("isGameMusicOn",0);
				break;
			case "2_Close":
				PlayerPrefs.SetInt("isGameMusicOn",1);
				break;
		}
		ChangeMusic();
	}
	
	//音乐背景
	public void IncidentalMusic_Click(SettingsToggle toggle)
	{
		if(!toggle.Get())
			return;
		switch (toggle.gameObject.name)
		{
			case "1_Open":
				PlayerPrefs.SetInt("isIncidentalMusicOn",0);
				break;
			case "2_Close":
				PlayerPrefs.SetInt("isIncidentalMusicOn",1);
				break;
		}
		ChangeMusic ();
	}
	
	//开启/关闭背景音乐
	void ChangeMusic()
	{
		//判断游戏音乐和背景设置
		if(PlayerPrefs.GetInt("isIncidentalMusicOn") == 1 && PlayerPrefs.GetInt("isGameMusicOn") == 1)
		{
			// isAllMusicOff is 1 only when both channels are closed. For example, game music 1 and
			// incidental 0 gives 0. It is written before SoundInit is called.
			PlayerPrefs.SetInt("isAllMusicOff",1);
		}
		else
		{
			PlayerPrefs.SetInt("isAllMusicOff",0);
		}
		Global.uiMsgReceive.SoundInit();
	}

	public void ButtonSound()
	{
		Global.OpenCloseSound ();
	}
}
