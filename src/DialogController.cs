/*
 * Drives an NGUI dialog window for talking to an NPC. StartInsertData parses a server XML string
 * into fields on a shared XmlDataParse, resets the scroll area, fills the name and text labels,
 * and builds the task button and reward icons from those fields. The task button either accepts a
 * task or, when finishing, runs a five-second countdown that presses it automatically. Clicks on
 * links, reward icons and the button are passed back to XmlDataParse, and CloseDialog sends a
 * close message through Global.mUIReceive. CleanData relies on Start having cached the reward
 * panel; before that, its spring reset does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml;
using UnityEngine;

public class DialogController : MonoBehaviour
{
	public GameObject mWindow;

	public XmlDataParse _xmlDataParse;

	public GameObject mContent;

	public GameObject mHtmlList;

	public GameObject mNotAllowTouch;

	public UILabel mNpcNameLabel;

	private string mButtonText = string.Empty;

	public ChatMessage _chatMessage;

	public int mOneItemPrice;

	public UILabel mItemNumLab;

	public UILabel mItemNameLab;

	public UILabel mItemPriceLab;

	public GameObject mButtonBg;

	public GameObject mButtonContent;

	public UISprite mButtonStateImg;

	public UILabel mTaskNameLab;

	public UILabel mButtonTaskLabel;

	public RewardItem mRewardImgPref;

	public Transform mRewardImgListTran;

	public GameObject mScrollBackground;

	public UIDragScrollView uiContentDragContents;

	public UIAnchor uiAnchor;

	public GameObject mTaskPanel;

	public int mDialogState;

	public Transform mContentBgL;

	public Transform mContentBgR;

	private UIPanel mRewardTranUIPanel;

	public UILabel ListLabel;

	public UIGrid mRewardGrid;

	private UISprite mAnniutexiaoSprite;

	public string mTaskLinktext = string.Empty;

	public string mLinkText = string.Empty;

	private Vector3 _orgSpringPos;

	private void Start()
	{
		this.ResetClip();
		// Cache the reward list's panel and resting position; ResetOffSetAndDestroySpring springs
		// back to this position when the dialog is cleaned.
		this.mRewardTranUIPanel = this.mRewardImgListTran.GetComponent<UIPanel>();
		this._orgSpringPos = this.mRewardTranUIPanel.transform.localPosition;
	}

	private void OnDestroy()
	{
		// Stops any running finish countdown started by SetTaskButtonOver.
		base.StopCoroutine("AutoCutFinishTime");
	}

	private void OnDescLabelClick()
	{
		// Resolves the link under the last touch point in the description label and hands it to
		// the parser with no label text.
		string urlAtPosition = this.ListLabel.GetUrlAtPosition(UICamera.lastWorldPosition);
		this._xmlDataParse.ParseLinkText(urlAtPosition, string.Empty, false, 0);
	}

	public void CleanData()
	{
		this.mNpcNameLabel.text = string.Empty;
		this.mTaskNameLab.text = string.Empty;
		this.ListLabel.text = string.Empty;
		this.mTaskPanel.SetActive(false);
		// Springs the reward list back to its cached start, then destroys the reward icons;
		// DetachChildren empties the grid at once, because Destroy only takes effect at the end of
		// the frame.
		this.ResetOffSetAndDestroySpring(this.mRewardTranUIPanel);
		foreach (Transform transform in this.mRewardGrid.gameObject.transform)
		{
			UnityEngine.Object.Destroy(transform.gameObject);
		}
		this.mRewardGrid.gameObject.transform.DetachChildren();
	}

	private void HideNotAllowTouch()
	{
		this.mNotAllowTouch.SetActive(false);
		this.mContent.GetComponent<UIScrollView>().restrictWithinPanel = true;
		if (this.mScrollBackground.activeSelf)
		{
			this.uiContentDragContents.enabled = true;
		}
		else
		{
			this.uiContentDragContents.enabled = false;
		}
	}

	public void StartInsertData(string xml)
	{
		if (this._xmlDataParse == null)
		{
			// Finds the parser on the scene object named Game the first time it is needed.
			this._xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
		}
		XmlDocument xmlDocument = new XmlDocument();
		try
		{
			xmlDocument.LoadXml(xml);
		}
		catch
		{
			xmlDocument = null;
		}
		if (xmlDocument != null)
		{
			XmlNodeList childNodes = xmlDocument.DocumentElement.ChildNodes;
			// Children are walked last to first, so when a tag repeats, the one earliest in the
			// document is applied last and wins.
			for (int i = childNodes.Count - 1; i >= 0; i--)
			{
				XmlNode xmlNode = childNodes[i];
				switch (xmlNode.Name)
				{
				case "content":
				{
					string ringText = string.Empty;
					if (xmlNode.InnerText.Contains("[attach]"))
					{
						int attachStart = xmlNode.InnerText.IndexOf("[attach]");
						string innerText = xmlNode.InnerText.Substring(attachStart);
						int attachEnd = innerText.IndexOf("[-]");
						ringText = innerText.Substring(8, attachEnd - 8);
						if (!string.IsNullOrEmpty(ringText))
						{
							xmlNode.InnerText = xmlNode.InnerText.Replace(ringText, "\n (" + ringText + "环)");
							xmlNode.InnerText = xmlNode.InnerText.Replace("attach", "ffffff");
						}
					}
					this._xmlDataParse.mDialogHtml = xmlNode.InnerText;
					break;
				}
				case "task":
				{
					XmlAttributeCollection attributes = xmlNode.Attributes;
					// stat feeds both the parser state and the button text that ShowButton later
					// compares with acpt or done.
					this._xmlDataParse.mState = attributes["stat"].Value;
					this._xmlDataParse.mDialogButtonText = attributes["stat"].Value;
					this._xmlDataParse.mTaskID = attributes["id"].Value;
					XmlNodeList childNodes2 = xmlNode.ChildNodes;
					List<string> list = new List<string>();
					// Only reward children are kept; each holds an underscore-separated spec that
					// ShowRewardImg splits.
					foreach (XmlNode xmlNode2 in childNodes2)
					{
						if (!(xmlNode2.Name != "reward"))
						{
							list.Add(xmlNode2.InnerText);
						}
					}
					this._xmlDataParse.mRewardImgUrlList = list;
					break;
				}
				}
			}
		}
		// Clear the shared icon counter and any link kept from the previous dialog before
		// ShowButton may store a new one.
		DisplayMap.mDialogImgIndex = 0;
		this.mTaskLinktext = string.Empty;
		// Block touches and free the panel from clamping while the content is reset and laid out;
		// HideNotAllowTouch undoes both.
		this.mNotAllowTouch.SetActive(true);
		this.ResetClip();
		UIScrollView component = this.mContent.GetComponent<UIScrollView>();
		component.restrictWithinPanel = false;
		component.movement = UIScrollView.Movement.Vertical;
		// Removes any running SpringPanel so it does not pull the content away from the reset
		// position.
		this.StopMoveDown();
		this.mHtmlList.transform.localPosition = new Vector3(2f, -15f, -2f);
		this.mTaskNameLab.text = this._xmlDataParse.mTalkNPCName + " :";
		this.mNpcNameLabel.text = this._xmlDataParse.mTalkNPCName;
		this.mButtonText = this._xmlDataParse.mDialogButtonText;
		this.ListLabel.text = this._xmlDataParse.mDialogHtml;
		// Cancel a pending hide from an earlier open so the 0.8 s window restarts for this
		// content.
		base.CancelInvoke("HideNotAllowTouch");
		base.Invoke("HideNotAllowTouch", 0.8f);
		this.ShowButton();
		this.ShowRewardImg();
	}

	private void ResetClip()
	{
		// Puts the content and its clip region back to fixed layout values with zero scroll
		// offset, undoing any earlier scrolling.
		this.mContent.transform.localPosition = new Vector3(199f, 135.4f, -2f);
		UIPanel component = this.mContent.GetComponent<UIPanel>();
		if (component != null)
		{
			component.baseClipRegion = new Vector4(230f, -106.6f, 760.6f, 85f);
			component.clipOffset = new Vector2(0f, 0f);
		}
	}

	public void CloseButtonClicked()
	{
		// Clears the in-task flag before closing, which CloseDialog on its own does not do.
		DisplayMap.mIsDoingTask = false;
		this.CloseDialog();
	}

	public void CloseDialog()
	{
		InterSource.Msgparam msgparam = new InterSource.Msgparam();
		msgparam.msgType = InterSource.MsgCode.TALOSCLOSE;
		Global.mUIReceive.SendMessage("uiToui", msgparam);
	}

	public void GetTaskButton()
	{
		// The dialog closes first, so it stays closed even when the range check below fails.
		this.CloseDialog();
		if (DisplayMap.mLayerMid.find_object((uint)this._xmlDataParse.mCurNpcID) as DisplayObjectPlayer != null)
		{
			// The NPC must exist as a player object and be at most 5 logical units away on both
			// axes; for example, a gap of 6 in X alone triggers the alert.
			if (Mathf.Abs(DisplayMap.mTarget.mLogicPositionX - ((DisplayObjectPlayer)DisplayMap.mLayerMid.find_object((uint)this._xmlDataParse.mCurNpcID)).mLogicPositionX) > 5 || Mathf.Abs(DisplayMap.mTarget.mLogicPositionY - ((DisplayObjectPlayer)DisplayMap.mLayerMid.find_object((uint)this._xmlDataParse.mCurNpcID)).mLogicPositionY) > 5)
			{
				Global.Alert("距离太远了！");
				return;
			}
		}
		else
		{
			Global.Alert("距离太远了！");
			return;
		}
		DisplayMap.mIsDoingTask = true;
		if (this.mButtonText == "acpt")
		{
			// Accepting a task raises the waiting flags; the extra parser flag is set only when
			// the dialog text contains the given phrase.
			if (this.ListLabel.text.Contains("五行轮回"))
			{
				XmlDataParse.mIsGetTask = true;
			}
			DisplayMap.mIsDoTask = true;
			TaskController.IsWaitForNewTask = true;
		}
		// A link kept by ShowButton takes priority over the parser's own task action.
		if (this.mTaskLinktext != string.Empty)
		{
			this._xmlDataParse.GotoTheTarget(this.mTaskLinktext);
		}
		else
		{
			this._xmlDataParse.GetTaskButton();
		}
	}

	public void ShowButton()
	{
		// acpt shows the accept button and done shows the finish button with its countdown.
		// Otherwise a pending task link or finish text from the parser shows the matching button,
		// and with neither the panel is hidden.
		if (this.mButtonText == "acpt")
		{
			this.mTaskPanel.SetActive(true);
			this.SetTaskButtonGet();
		}
		else if (this.mButtonText == "done")
		{
			this.mTaskPanel.SetActive(true);
			this.SetTaskButtonOver();
		}
		else
		{
			if (this._xmlDataParse.mTaskLinktext != string.Empty)
			{
				this.mTaskPanel.SetActive(true);
				this.SetTaskButtonGet();
				this.mTaskLinktext = this._xmlDataParse.mTaskLinktext;
				// The parser's link is moved into this dialog and cleared there, so only one
				// dialog uses it.
				this._xmlDataParse.mTaskLinktext = string.Empty;
				return;
			}
			if (!string.IsNullOrEmpty(this._xmlDataParse.mFinishText))
			{
				this.mTaskPanel.SetActive(true);
				this.SetTaskButtonOver();
				this.mTaskLinktext = this._xmlDataParse.mFinishText;
				this._xmlDataParse.mFinishText = string.Empty;
				return;
			}
			this.mTaskPanel.SetActive(false);
		}
	}

	private void SetTaskButtonOver()
	{
		this.mButtonStateImg.spriteName = "wanchengrw";
		// Restarting by name resets the countdown to five seconds if it was already running.
		base.StopCoroutine("AutoCutFinishTime");
		base.StartCoroutine("AutoCutFinishTime");
	}

	private IEnumerator AutoCutFinishTime()
	{
		// Shows 5s, 4s, 3s, 2s and 1s one second apart. After the wait that follows 1s, second
		// reaches 0 and the button is pressed automatically, about five seconds after the start.
		int second = 5;
		for (;;)
		{
			this.mButtonTaskLabel.text = "完成奖励[ffff00](" + second + "s)[-]";
			second--;
			yield return new WaitForSeconds(1f);
			if (second == 0)
			{
				break;
			}
		}
		this.GetTaskButton();
		yield break;
	}

	private void SetTaskButtonGet()
	{
		this.mButtonStateImg.spriteName = "lingqurw";
		this.mButtonTaskLabel.text = "领取任务";
	}

	public void UpdateDialogUI()
	{
		if (this.ListLabel != null)
		{
			// Refreshes the text and appends reward icons from the parser's current data; icons
			// already in the grid are not removed here.
			this.ListLabel.text = this._xmlDataParse.mDialogHtml;
		}
		this.ShowRewardImg();
	}

	public void onLinkClicked(GameObject sender)
	{
		if (sender != null)
		{
			// Stores where the clicked link sits so that item popups can be placed near it.
			this._chatMessage.ShowItemPos = sender.transform.position;
		}
		// A non-empty button text marks a task dialog, which closes before the link is followed.
		if (this.mButtonText != string.Empty)
		{
			this.CloseDialog();
		}
		NGUILinkText link = sender.GetComponent<NGUILinkText>();
		UILabel label = sender.GetComponent<UILabel>();
		string labelText = string.Empty;
		if (label != null)
		{
			labelText = label.text;
		}
		if (link != null)
		{
			this.mLinkText = link.linkText;
			// A link on a label with text goes through the parser together with that text; a link
			// without text is treated as a destination.
			if (labelText != string.Empty)
			{
				this._xmlDataParse.ParseLinkText(link.linkText, labelText, false, 0);
			}
			else
			{
				this._xmlDataParse.GotoTheTarget(link.linkText);
			}
		}
	}

	private void BuyItem()
	{
		// Appends the quantity label to the last clicked link; for example, link L and quantity 3
		// give L||3.
		string linktext = this.mLinkText + "||" + this.mItemNumLab.text;
		this._xmlDataParse.ParseLinkText(linktext, string.Empty, false, 0);
	}

	private void PlaySound()
	{
		Global.OpenCloseSound();
	}

	public void ButtonSound()
	{
		Global.OpenCloseSound();
	}

	public void StopMoveDown()
	{
		SpringPanel component = this.mContent.GetComponent<SpringPanel>();
		if (component != null)
		{
			UnityEngine.Object.Destroy(component);
		}
	}

	private void ShowRewardImg()
	{
		// mDialogImgIndex ends as the number of icons created.
		DisplayMap.mDialogImgIndex = 0;
		if (this._xmlDataParse.mRewardImgUrlList.Count > 0 && this.mRewardImgPref != null)
		{
			foreach (string rewardSpec in this._xmlDataParse.mRewardImgUrlList)
			{
				string[] fields = rewardSpec.Split(new char[]
				{
					'_'
				});
				// A spec needs at least three parts: the image name, then a count and an item name
				// in either order. sword_2_Blade and sword_Blade_2 both give count 2 and name
				// Blade. With no numeric part the count stays 0.
				if (fields.Length > 2)
				{
					RewardItem rewardItem = UnityEngine.Object.Instantiate<RewardItem>(this.mRewardImgPref);
					if (rewardItem != null)
					{
						rewardItem.gameObject.layer = this.mRewardImgListTran.gameObject.layer;
						rewardItem.transform.parent = this.mRewardGrid.gameObject.transform;
						rewardItem.transform.localScale = Vector3.one;
						int count = 0;
						string itemName = string.Empty;
						if (int.TryParse(fields[1], out count))
						{
							itemName = fields[2];
						}
						else if (int.TryParse(fields[2], out count))
						{
							itemName = fields[1];
						}
						else
						{
							Debug.Log("任务奖励没有传数量");
						}
						rewardItem.AutoSetData("data/" + fields[0], itemName, count.ToString());
						UIDragScrollView dragView = rewardItem.GetComponent<UIDragScrollView>();
						if (dragView != null)
						{
							// Lets dragging an icon scroll the reward list.
							dragView.scrollView = this.mRewardImgListTran.GetComponent<UIScrollView>();
						}
						DisplayMap.mDialogImgIndex++;
					}
				}
			}
			this.mRewardGrid.Reposition();
		}
	}

	private void ResetOffSetAndDestroySpring(UIPanel panel)
	{
		if (panel != null)
		{
			SpringPanel springPanel = panel.gameObject.GetComponent<SpringPanel>();
			// Adds a SpringPanel if none exists and aims it at the cached start position; z is
			// left unchanged.
			if (springPanel == null)
			{
				springPanel = panel.gameObject.AddComponent<SpringPanel>();
			}
			springPanel.target.x = this._orgSpringPos.x;
			springPanel.target.y = this._orgSpringPos.y;
			springPanel.enabled = true;
		}
	}

	public void ShowItemTips(GameObject sender)
	{
		if (sender != null)
		{
			RewardItem component = sender.GetComponent<RewardItem>();
			// Only icons that carry a name open a tooltip.
			if (component != null && !string.IsNullOrEmpty(component.mName))
			{
				this._xmlDataParse.ShowItemTips(component.mName);
			}
		}
	}
}
