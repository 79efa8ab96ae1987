/*
 * Shows a notice that slides down from y 260 to y 17, cycles an effect sprite, and then either
 * slides back up or fades out before it calls a completion callback. A caller fills it with
 * SetLevel and starts it with PlayEmergy. The shared time counter drives both modes: NORMAL
 * descends, holds until 9 s and rises until 9.5 s, while FAST does the same for 3 s and then fades
 * for 1 s.
 */
using UnityEngine;

public class NewFunPreNotice : MonoBehaviour
{
	public UILabel level;
	public UISprite sprite;
	public UILabel funName;
	PlayCompleted playCompleted;
	//当前开启的功能
	public string function;
	public UISprite texiao;
	public GameObject bg;
	bool start = false;
	bool downing = false;
	//时间
	float time;
	float fadetime;
	float texiao_span;
	int index = 0;
	public AnimationType animType = AnimationType.NORMAL;
	//上部高度
	float upy;
	//下部高度
	float downy;
	public UIPanel panel;

	void Start()
	{
		upy = 260;
		downy = 17;
		transform.localPosition = new Vector3(transform.localPosition.x, upy, transform.localPosition.z);
		UIEventListener.Get(bg).onClick = AreaClick;
		downing = true;
	}

	void Update()
	{
		if (!start) return;
		// Dividing by timeScale keeps the timers counting in real seconds when game time is
		// scaled.
		time += Time.deltaTime / Time.timeScale;
		if (animType == AnimationType.NORMAL)
		{
			NormalAnimUpdate();
		}
		else
		{
			if (time < 3)
			{
				NormalAnimUpdate();
			}
			else
			{
				FastAnimUpdate();
			}
		}

		//update texiao
		texiao_span += Time.deltaTime / Time.timeScale;
		// Advances a frame every 0.05 s, wrapping 7 back to 0, so frames 0 to 7 repeat.
		if (texiao_span > 0.05f)
		{
			index++;
			index = index % 8;
			texiao.spriteName = "newfun_texiao" + index;
			texiao_span = 0;
		}
	}
	void AreaClick(GameObject obj)
	{
		// Reset stops Update and moves the notice back to upy before the callback runs.
		Reset();
		playCompleted();
	}
	void NormalAnimUpdate()
	{
		//正常动画流程
		//下降
		if (downing)
		{
			// The speed is (260 - 17) / 0.5 = 486 units per second, so the descent takes about 0.5
			// s.
			float gap = (upy - downy) / 0.5f * Time.deltaTime;
			Vector3 localpos = transform.localPosition;

			if (localpos.y - gap > downy)
			{
				localpos.y -= gap;
			}
			else
			{
				// On the last step the notice snaps exactly to downy and stops descending.
				localpos.y = downy;
				downing = false;
			}
			transform.localPosition = localpos;
		}
		//显示时间
		if (time < 9) return;

		//上升
		if (time < 9.5f)
		{
			// Between 9 s and 9.5 s it rises at 486 units per second, about 243 units; from 9.5 s
			// on it stops and reports completion.
			float gap = (upy - downy) / 0.5f * Time.deltaTime;
			Vector3 localpos = transform.localPosition;
			localpos.y += gap;
			transform.localPosition = localpos;
		}
		else
		{
			start = false;
			if (playCompleted != null)
			{
				playCompleted();
			}
		}
	}
	void FastAnimUpdate()
	{
		fadetime += Time.deltaTime / Time.timeScale;
		if (fadetime < 1)
		{
			// Alpha falls linearly, for example to 0.4 at 0.6 s.
			panel.alpha = 1 - fadetime;
		}
		else
		{
			start = false;
			if (playCompleted != null)
			{
				playCompleted();
			}
		}
	}

	public void SetLevel(string level, string spritename, string Icon)
	{
		this.level.text = level;

		sprite.spriteName = spritename;
		function = Icon;
		funName.text = Icon;
		sprite.MakePixelPerfect();
        
		// Layout is reset to defaults before the per-name tweaks so values from an earlier call
		// don't linger; names with no case or an empty case keep the defaults.
		texiao.SetDimensions(90, 90);
		texiao.transform.localPosition = new Vector3(0, -120, 0);
		sprite.transform.localPosition = new Vector3(0, -120, 0);
		sprite.transform.localScale = Vector3.one;
		switch (Icon)
		{
			case "技能系统":
				break;
			case "装备强化":
				sprite.transform.localScale = new Vector3(0.9f, 0.9f, 1);
				break;
			case "元神系统":
				sprite.transform.localScale = new Vector3(0.85f, 0.85f, 1);
				break;
			case "翅膀系统":
				break;
			case "勋章系统":
				sprite.transform.localScale = new Vector3(1.2f, 1.2f, 1);
				break;
			case "九重云霄":
				sprite.transform.localScale = new Vector3(0.9f, 0.9f, 1);
				sprite.transform.localPosition = new Vector3(-5, -120, 0);
				break;
			case "神识之塔":
				sprite.transform.localPosition = new Vector3(0, -100, 0);
				break;
			case "降妖除魔":
				sprite.transform.localPosition = new Vector3(-10, -100, 0);
				break;
			case "篝火系统":
				sprite.transform.localPosition = new Vector3(0, -110, 0);
				break;
			case "BOSS挑战":
				sprite.transform.localScale = new Vector3(0.9f, 0.9f, 1);
				break;
			case "经验副本":
				break;
			case "三足鼎立":
				sprite.transform.localScale = new Vector3(0.9f, 0.9f, 1);
				break;
			case "坐骑系统":
				sprite.transform.localPosition = new Vector3(-5, -120, 0);
				break;
			case "屠魔战场":
				sprite.transform.localPosition = new Vector3(-5, -120, 0);
				break;
			case "五行轮回":
				break;
		}
	}

	public void PlayEmergy(PlayCompleted completed)
	{
		// Reset sets animType back to NORMAL and rewinds both timers, so a FAST set before this
		// call is dropped.
		Reset();
		start = true;
		playCompleted = completed;
	}

	public void Reset()
	{
		start = false;
		time = 0;
		fadetime = 0;
		UpOutofScreen();
		panel.alpha = 1;
		animType = AnimationType.NORMAL;
	}

	void UpOutofScreen()
	{
		transform.localPosition = new Vector3(transform.localPosition.x, upy, transform.localPosition.z);
	}

	public enum AnimationType
	{
		NORMAL, FAST
	}

	public delegate void PlayCompleted();
}
