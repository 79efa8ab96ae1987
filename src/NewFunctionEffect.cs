/*
 * Fades a panel in or out in 0.1 alpha steps chosen by PanelStat, keeps an effect rotating, and
 * picks icon sprites for a named function. Setting PanelStat to In or Out starts a fade, and
 * Update returns it to Wait once alpha reaches 1 or 0.
 */
using UnityEngine;

public class NewFunctionEffect : MonoBehaviour
{
	public NewFunctionEffectEnum PanelStat;
	public UIPanel MyPanel;
	public GameObject Effect_one;
	public UISprite Effect_Icon;
	public UISprite Effect_IconName;
	public UISprite Effect_IconBG;
	public AudioClip NewFunctionAudio;
	GameObject Icon;
	float ChangeEffect_time;
	float Effect_time;
	public UILabel mEffectTitleLabel;
	public enum NewFunctionEffectEnum
	{
		In,
		Wait,
		Out
	}


	void Update()
	{
		if (PanelStat != NewFunctionEffectEnum.Wait)
		{
			Effect_time += Time.deltaTime / Time.timeScale;
			// A step fires once more than 0.01 s has passed, so a full fade takes ten steps of
			// 0.1.
			if (Effect_time > 0.01f)
			{
				Effect_time = 0;
				if (PanelStat == NewFunctionEffectEnum.In)
				{
					MyPanel.alpha += 0.1f;
					if (MyPanel.alpha >= 1)
					{
						PanelStat = NewFunctionEffectEnum.Wait;
					}
				}
				else
				{
					MyPanel.alpha -= 0.1f;
					if (MyPanel.alpha <= 0)
					{
						PanelStat = NewFunctionEffectEnum.Wait;
					}
				}
			}
		}
		ChangeEffect_time += Time.deltaTime / Time.timeScale;
		// The effect turns one degree about z every 0.1 s in every state.
		if (ChangeEffect_time > 0.1f)
		{
			ChangeEffect_time = 0;
			Effect_one.transform.eulerAngles += new Vector3(0, 0, 1);
		}
	}
	
	public void InitIcon(GameObject obj)
	{
		Icon = obj;
	}

	void IconHander()
	{
		if (Icon == null) return;
		// Picks the opposite end of a ±5 bob: below -4 it heads to 5, otherwise to -5. The
		// oncomplete names this method on this object, so each 0.7 s move starts the next.
		float endy = Icon.transform.localPosition.y < -4 ? 5 : -5;
		iTween.MoveTo(Icon, iTween.Hash("position", new Vector3(0, endy, -10), "islocal", true, "time", 0.7f, "EaseType", iTween.EaseType.linear, "oncomplete", "IconHander", "oncompleteTarget", gameObject));
	}

	public void InitIconName(string Icon)
	{
		// The NGUI colour markup shows the name in green, and [-] ends the colour.
		mEffectTitleLabel.text = "[00ff00]" + Icon+ "[-]已开启";
		// The name sprite is turned back on first because some cases hide it; names without a case
		// keep their earlier sprites.
		Effect_IconName.gameObject.SetActive(true);
		switch (Icon)
		{
			case "技能系统":
				Effect_Icon.spriteName = "Skill";
				Effect_IconName.spriteName = "jineng_zi";
				break;
			case "翅膀系统":
				Effect_Icon.spriteName = "chibang";
				Effect_IconName.spriteName = "shebang_zi";
				break;
			case "装备强化":
				Effect_Icon.spriteName = "qianghua";
				Effect_IconName.spriteName = "qianghua_zi";
				break;
			case "元神系统":
				Effect_Icon.spriteName = "yuanshen";
				Effect_IconName.spriteName = "yuanshen_zi";
				break;
			case "勋章系统":
				Effect_Icon.spriteName = "Medal";
				Effect_IconName.gameObject.SetActive(false);
				break;	
			case "坐骑系统":
				Effect_Icon.spriteName = "Mount";
				Effect_IconName.spriteName = "Mount_zi";
				break;	
			case "VIP":
				Effect_Icon.gameObject.transform.localScale = new Vector3(104, 42, 1);
				Effect_Icon.spriteName = "VIP_b";
				Effect_IconBG.gameObject.SetActive(false);
				Effect_IconName.gameObject.SetActive(false);
				break;
		}
		Effect_Icon.MakePixelPerfect();
		Effect_IconName.MakePixelPerfect();
	}
}
