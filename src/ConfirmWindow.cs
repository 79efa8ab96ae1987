/*
 * Drives a reusable confirm/cancel dialog. Init fills the labels, stores a result callback and two
 * optional link events, and shows the window plus an optional attached object. PressOK and
 * PressCancle report true or false to the callback and run their own link event through the shared
 * XML parser when one is set. They then hide the attachment, the window and the enter description.
 * Start sizes the background collider from the UI anchors, and OnDisable hides and forgets the
 * attachment however the window was closed.
 */
using UnityEngine;

public class ConfirmWindow : MonoBehaviour
{
	public delegate void OKorCancle(bool result);

	public UILabel mTipsLabel;

	public UILabel mWindowTitleLabel;

	public UILabel mEnterTitleLabel;

	public UILabel mCloseTitleLabel;

	public BoxCollider BGCollider;

	private ConfirmWindow.OKorCancle clickbutton;

	private UIMsgReceive mUiMsgReceive;

	private GameObject attach;

	private string ButtonEvent1;

	private string ButtonEvent2 = string.Empty;

	public UILabel mEnterDesc;

	private void Start()
	{
		this.mUiMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
		// The size is three times the anchor spans, so anchors at -400 and 400 give a width of
		// 2400. This lets the collider catch input well beyond the window itself.
		this.BGCollider.size = new Vector3((this.mUiMsgReceive.rightAnchor.transform.localPosition.x - this.mUiMsgReceive.leftAnchor.transform.localPosition.x) * 3f, (this.mUiMsgReceive.TopAnchor.transform.localPosition.y - this.mUiMsgReceive.DownAnchor.transform.localPosition.y) * 3f, 1f);
	}

	public GameObject Init(string text, ConfirmWindow.OKorCancle clickbutton, GameObject attach = null, string windowTitle = "确认提示", string enterTitle = "确  定", string closeTitle = "取  消", string buttonevent1 = "", string buttonevent2 = "")
	{
		this.mTipsLabel.text = text;
		this.mWindowTitleLabel.text = windowTitle;
		this.mEnterTitleLabel.text = enterTitle;
		this.mCloseTitleLabel.text = closeTitle;
		this.clickbutton = clickbutton;
		this.ButtonEvent1 = buttonevent1;
		this.ButtonEvent2 = buttonevent2;
		base.gameObject.SetActive(true);
		this.attach = attach;
		if (attach != null)
		{
			attach.SetActive(true);
		}
		// Returns the window object so the caller can keep or position it.
		return base.gameObject;
	}

	public void PressOK()
	{
		if (this.clickbutton != null)
		{
			this.clickbutton(true);
		}
		if (!string.IsNullOrEmpty(this.ButtonEvent1))
		{
			this.mUiMsgReceive._xmlDataParse.ParseLinkText(this.ButtonEvent1, string.Empty, false, 0);
		}
		if (this.attach != null)
		{
			this.attach.SetActive(false);
		}
		base.gameObject.SetActive(false);
		// The enter description stays hidden after closing until SetEnterDesc is called again.
		this.mEnterDesc.gameObject.SetActive(false);
	}

	public void PressCancle()
	{
		if (this.clickbutton != null)
		{
			this.clickbutton(false);
		}
		if (!string.IsNullOrEmpty(this.ButtonEvent2))
		{
			this.mUiMsgReceive._xmlDataParse.ParseLinkText(this.ButtonEvent2, string.Empty, false, 0);
		}
		if (this.attach != null)
		{
			this.attach.SetActive(false);
		}
		base.gameObject.SetActive(false);
		this.mEnterDesc.gameObject.SetActive(false);
	}

	private void OnDisable()
	{
		if (this.attach != null)
		{
			this.attach.SetActive(false);
			this.attach = null;
		}
	}

	public void SetEnterDesc(string desc)
	{
		this.mEnterDesc.gameObject.SetActive(true);
		this.mEnterDesc.text = desc;
	}
}
