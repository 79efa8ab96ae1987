/*
 * Shows a broadcast message bar. Init fills in the speaker's name and optional VIP mark, resets
 * the timers, and one frame later lays out the message in chatText. FixedUpdate then plays an
 * 18-frame sprite animation and starts scrolling the text left once 11 frames have shown. After 6
 * seconds it hides the bar and removes the numerically named children of chatText.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 喇叭
/// </summary>
public class Trumpet : MonoBehaviour {
	//消息发送者
	public ChatMessage message;
	//内容Panel
	public UIPanel innerPanel;
	//可显示文本
	public ChatText chatText;
	// 背景
	public UISprite BG;
	// 喇叭传音人名字
	public UILabel nameTrumpt;
	// 喇叭图片及动画
	public UISprite anim;
	
	// VIP标志
	public UISprite vip;
	// 动画帧数
	private int animCur = 0;
	// 动画时间片段
	private float time = 0;
	// 动画每帧时间间隔
	private float animTime = 85f / 1000f; 
	// 消息向左移动速度(像素／秒）
	private float speed = 150;
	// 静止不动停留帧数
	private int sleep = 10;
	// 喇叭当前已显示时间
	private float aliveTime;	
	// 动画帧
	private readonly string[] animNames = new string[] {
		"4", "5", "0", "1", "2", "3", "4", "5", "0", "1", "2", "3", "4", "5", "0", "1", "2", "3"
	};
	
	private void OnEnable()
    {
        AdjustScreen();
    }
    private void AdjustScreen()
    {
        transform.localScale = DisplayMap.UICameraSize*Vector3.one;

        // Scales down on screens narrower than 16:9 against a 1280x720 layout: at 1024x768,
        // realWidth = 768/720*1280 ≈ 1365, so scale = 1024/1365 ≈ 0.75.
        if ((float)Screen.width / Screen.height < 1.7777778f)
        {
            float realWidth = Screen.height / 720f * 1280;
            float scale = Screen.width / realWidth;

            transform.localScale = transform.localScale * scale;
        }
    }
	void Update() {
		if (vip.gameObject.activeSelf) {
			// Keeps the VIP mark just after the name's width, overlapping it by 20 units.
			vip.transform.localPosition = new Vector3(nameTrumpt.transform.localPosition.x + nameTrumpt.width - 20, 0, 0);
			vip.transform.localScale = new Vector3(0.8f, 0.8f, 1);
		}
	}
	
	/// <summary>
	/// 检测是否隐藏喇叭，平移文字，播放动画
	/// </summary>
	void FixedUpdate () {
		aliveTime += Time.fixedDeltaTime;
        if (aliveTime > 6)
        {
			chatText.label.text = string.Empty;
			gameObject.SetActive(false);
			// 隐藏时顺带清除chatText下的Emotion对象
			int tmp;
            for (int i = chatText.transform.childCount - 1; i >= 0; --i)
            {
                Transform child = chatText.transform.GetChild(i);
				if (int.TryParse(child.gameObject.name, out tmp))
                {
					NGUITools.Destroy(child.gameObject);
                }
            }
		}
		// 播放动画
		if (animCur < animNames.Length) {
			// At 85 ms per frame the 18 frames take about 1.5 s; animCur stops at 18, so the last
			// sprite stays.
			time += Time.fixedDeltaTime;
			if (time > animTime) {
				anim.spriteName = animNames[animCur];
				time = time - animTime;
				++animCur;
			}
		}
		
		// 动画播放超过停留帧数后开始平移
		if (animCur > sleep) {
			Vector3 pos = chatText.transform.localPosition;
            // Moves left at 150 units per second only while the text's right edge lies beyond the
            // clip region's right edge (centre x plus half width), so it stops once the end is
            // visible.
            if (chatText.label.width + pos.x > innerPanel.baseClipRegion.z * 0.5f + innerPanel.baseClipRegion.x)
            {
                chatText.transform.localPosition = new Vector3(pos.x - speed * Time.fixedDeltaTime, pos.y, pos.z);
            }
		}
	}
	
	/// <summary>
	/// 显示喇叭
	/// </summary>
	/// <param name='nameText'>
	/// 发言人的名字
	/// </param>
	/// <param name='text'>
	/// 要显示的消息
	/// </param>
	/// <param name='isVIP'>
	/// 是否显示VIP图标
	/// </param>
	public void Init(string nameText, string text, bool isVIP = false) {
		gameObject.SetActive(true);
		nameTrumpt.text = nameText;
		
		// 显示或不VIP图标
		vip.gameObject.SetActive(isVIP);
		
		chatText.label.text = string.Empty;
		
		// Every "vrl" in the message is replaced with "url" before display.
		StartCoroutine(DisplayText (nameText, text.Replace("vrl", "url")));
		
		// 重置隐藏计时器
		Reset();
	}
	
	/// <summary>
	/// 重置动画和计时器
	/// </summary>
	private void Reset() {
		animCur = 0;
		aliveTime = 0;
		gameObject.SetActive(true);
		
		int tmp = 0;
		Transform tsf = chatText.transform;
		GameObject bg = null;
		for (int i = tsf.childCount - 1; i >= 0; --i)
		{
			bg = tsf.GetChild(i).gameObject;	
			if (int.TryParse(bg.name,out tmp)) {	
				GameObject.Destroy(bg);
			}
		}
	}
	
	/// <summary>
	/// 显示消息文本
	/// </summary>
	/// <param name='nameText'>
	/// 发言人
	/// </param>
	/// <param name='text'>
	/// 要显示的消息
	/// </param>
	private IEnumerator DisplayText (string nameText, string text)
	{
        // Layout runs one frame after Init, after Reset has already removed old numerically named
        // children.
        yield return 0;
		chatText.gameObject.SetActive(true);
		
		chatText.init(message, 24, 435, 1, text, false);
	    chatText.label.pivot = UILabel.Pivot.Left;
	    chatText.label.spacingY = 0;
	    chatText.transform.localPosition = new Vector3(BG.transform.localPosition.x - 10, BG.transform.localPosition.y, BG.transform.localPosition.z);
	}
}
