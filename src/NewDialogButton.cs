/*
 * Builds a dialog button from a DialogButtonDetail. It sets the text image, background and label
 * from named atlases, sizes and offsets the background, and can attach a tutorial guide pointing
 * at it. On click it closes that guide, plays a fly effect when the event link carries a marker,
 * and passes the link to the DialogEventHandler.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class NewDialogButton : MonoBehaviour
{
	public DialogEventHandler handler;

	public UILabel mlabel;

	public UISprite mTextImg;

	public UISprite mBg;

	private string event_link;

	private string spname;

	private string text;

	private int width;

	private int height;

	private string alname;

	private string bgname;

	private int fontsize;

	private float bgSpriteOffsetX;

	private float bgSpriteOffsetY;

	public UIAtlas GameUI;

	public UIAtlas GameUI2;

	public UIAtlas GameUI3;

	public UIAtlas GameUI4;

	private string bgAtlas;

	private bool HasGuide;

	private XmlDataParse _xmlDataParse;

	public void init(DialogEventHandler handler, DialogButtonDetail detail, string guide = "")
	{
		this.handler = handler;
		this.event_link = detail.buttonevent;
		this.spname = detail.spname;
		this.text = detail.text;
		this.width = detail.w;
		this.height = detail.h;
		this.alname = detail.alname;
		this.bgname = detail.bgname;
		this.fontsize = detail.fontsize;
		this.bgSpriteOffsetX = detail.bgSpriteOffsetX;
		this.bgSpriteOffsetY = detail.bgSpriteOffsetY;
		this.bgAtlas = detail.bgAtlas;
		this.ButtonInit();
		// Only the exact string true shows the guide.
		if (guide == "true")
		{
			this.LoadGuide();
		}
		// The parser is looked up after setup; PlayFlyEffect needs it on click.
		this._xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
	}

	private void SetSpritAtlas(UISprite sprite, string atlasName)
	{
		// Names other than the four known ones leave the sprite's atlas as it is.
		switch (atlasName)
		{
		case "GameUI":
			sprite.atlas = this.GameUI;
			return;
		case "GameUI2":
			sprite.atlas = this.GameUI2;
			return;
		case "GameUI3":
			sprite.atlas = this.GameUI3;
			return;
		case "GameUI4":
			sprite.atlas = this.GameUI4;
			return;
		default:
			return;
		}
	}

	private void ButtonInit()
	{
		this.SetSpritAtlas(this.mTextImg, this.alname);
		this.SetSpritAtlas(this.mBg, this.bgAtlas);
		if (!string.IsNullOrEmpty(this.spname))
		{
			this.mTextImg.spriteName = this.spname;
			this.mTextImg.MakePixelPerfect();
			this.mTextImg.gameObject.SetActive(true);
		}
		if (!string.IsNullOrEmpty(this.bgname))
		{
			this.mBg.spriteName = this.bgname;
		}
		if (!string.IsNullOrEmpty(this.text))
		{
			this.mlabel.text = this.text;
			this.mlabel.fontSize = this.fontsize;
			this.mlabel.gameObject.SetActive(true);
		}
		// A size of 100 by 100 means the background uses its native size; any other pair is
		// applied directly.
		if (this.width == 100 && this.height == 100)
		{
			this.mBg.MakePixelPerfect();
		}
		else
		{
			this.mBg.width = this.width;
			this.mBg.height = this.height;
		}
		// Zero offsets on both axes keep the background's prefab position.
		if (this.bgSpriteOffsetX != 0f || this.bgSpriteOffsetY != 0f)
		{
			this.mBg.transform.localPosition = new Vector3(this.bgSpriteOffsetX, this.bgSpriteOffsetY, 0f);
		}
	}

	public void receiveEvent(string event_link)
	{
		this.event_link = event_link;
	}

	public void OnClick()
	{
		// The guide is closed and the fly marker is stripped before the handler receives the link.
		this.Close_Guide();
		this.PlayFlyEffect(this.event_link);
		this.handler.handle(this.event_link, this);
	}

	private void PlayFlyEffect(string event_link)
	{
		// Example: the link go_FlyEffect plays the effect and becomes go, and anything after the
		// marker is dropped too. Links without the marker pass unchanged.
		int markIndex = event_link.IndexOf("_FlyEffect");
		if (markIndex < 0)
		{
			return;
		}
		this._xmlDataParse.PlayFlyEffect();
		this.event_link = event_link.Substring(0, markIndex);
	}

	private void LoadGuide()
	{
		this.HasGuide = true;
		// The shared guide panel is created on first use.
		if (Global.uiMsgReceive.GuidePanel == null)
		{
			this.Init_Guide();
		}
		// The guide circles the background and calls this object's OnClick when tapped.
		Global.uiMsgReceive.GuidePanel.ShowGuide(this.mBg.transform, "yuan", 200, 200, 2, base.gameObject, "OnClick", null, "点击进入副本", 14, 0, true);
	}

	private void Init_Guide()
	{
		GameObject guidePrefab = Resources.Load("GuideTips/GuideTips", typeof(GameObject)) as GameObject;
		GameObject guide = UnityEngine.Object.Instantiate<GameObject>(guidePrefab);
		guide.transform.parent = Global.uiMsgReceive.fullShiledMgr.transform;
		// Scaled by the UI camera's orthographic size.
		guide.transform.localScale = new Vector3(UICamera.mainCamera.orthographicSize, UICamera.mainCamera.orthographicSize, 1f);
		guide.transform.localPosition = Vector3.zero;
		Global.uiMsgReceive.GuidePanel = guide.GetComponent<GuideTip>();
		Global.uiMsgReceive.GuidePanel._XmlDataParse = Global.uiMsgReceive._xmlDataParse;
	}

	private void Close_Guide()
	{
		// Only the button that opened the guide closes it, and only once.
		if (this.HasGuide)
		{
			this.HasGuide = false;
			if (Global.uiMsgReceive.GuidePanel != null)
			{
				Global.uiMsgReceive.GuidePanel.CloseGuide(false);
			}
		}
	}
}
