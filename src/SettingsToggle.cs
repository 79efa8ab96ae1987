/*
 * Radio-style option widget. Every enabled instance sits in a static list. Selecting one by click
 * or Set fades in its activeSprite, clears every other listed toggle that shares its nonzero
 * group, and then runs onChange. toggleValue changes only its own state and sprite, without
 * touching the group or firing onChange.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 设置界面单选Toggle
/// </summary>
public class SettingsToggle : UIWidgetContainer {

	public int group;
	public bool startsActive;
	public UIWidget activeSprite;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool value = false;

	public static BetterList<SettingsToggle> list = new BetterList<SettingsToggle>();

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	void Start()
	{
		// The sprite is hidden with no fade even when startsActive sets value true; it only shows
		// after a later Set.
		activeSprite.alpha = 0;
		if(startsActive == true)
		{
			value = true;
		}
	}

	public void toggleValue(bool val)
	{
		value = val;
		SetHander(false);
	}

	public void Set(bool val)
	{
		value = val;
		SetHander(true);
	}

	public bool Get()
	{
		return value;
	}

	void OnClick()
	{		
		// Clicking the selected toggle does nothing, so clicks cannot leave a group empty.
		if(value == true)
		{
			return;
		}

		Set(true);
	}

	void SetHander(bool changeAll = false)
	{
		if(value == true)
		{
			TweenAlpha.Begin(activeSprite.gameObject,0.15f,1);
		}
		else
		{
			TweenAlpha.Begin(activeSprite.gameObject,0.15f,0);
		}

		if (changeAll == true)
		{
			for(int i = 0; i < list.size; ++i)
			{
				SettingsToggle cb = list[i];
				
				// Group 0 means ungrouped, so such toggles are never cleared by others.
				if(cb.group == 0 || cb.group != group)
					continue;
				if(cb == this)
					continue;
				
				cb.toggleValue(false);
			}
			
			if (EventDelegate.IsValid(onChange))
			{
				EventDelegate.Execute(onChange);
			}
		}
	}
}
