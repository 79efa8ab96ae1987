/*
 * Builds and runs a task panel. Start hides the elements, links this controller with the shared
 * XmlDataParse instance and creates one name row per task in the parser's map. It then selects a
 * row and shows the panel after short delays. Selecting a task puts its description XML into the
 * parser's fields, rebuilds the description label and reward items, moves the highlight, and
 * starts a delayed check that decides whether the go-to-task button is shown. mTaskID and
 * mTaskDesp hold the current selection, and GotoGetTask, OnDescLabelClick and ShowButton read
 * them.
 */
using UnityEngine;
using System.Collections;
using System.Security.Policy;
using System.Xml;
using System.Collections.Generic;

public class TaskController : MonoBehaviour 
{
	public XmlDataParse _xmlDataParse;
	
	public GameObject mNameTask = null;
	public GameObject mTitleText = null;
	public GameObject mNoTaskTips = null;
	public UILabel mNameLabel = null;
	public UILabel desciptLabel;
	public GameObject mTaskList = null;
	public GameObject mTaskDescribeList = null;
	public GameObject mTaskSelected;
	public GameObject mGetTaskButton = null;
	public GameObject mTaskTipsUp;
	public UIPanel mUIPanel;
	public GameObject mLine;
	public RewardItem mRewardPrefab;
	public GameObject nameScrollbar;

	public int mTaskID;
	public string mTaskDesp = string.Empty;
	
	public static bool IsWaitForNewTask = false;

	/// <summary>
	/// The order matters because GetTaskName reads _xmlDataParse and desciptLabel, which SetFields
	/// assigns. ShowPanel runs 0.1s later and delays SetUIPanelClip by a further 0.1s.
	/// </summary>
	private void Start()
	{
		HideElements();

		SetFields();

		GetTaskName();

		Invoke("ShowPanel", 0.1f);
	}

	private void SetFields()
	{
		SetTaskControllerFields();

		setXmlDataParseFields();
	}

	private void SetTaskControllerFields()
	{
		_xmlDataParse = XmlDataParse.mInstance;

		// The same object is both the description label and the parent of the reward items that
		// SetTaskDesp clears and rebuilds.
		desciptLabel = mTaskDescribeList.GetComponent<UILabel>();
	}

	private void setXmlDataParseFields()
	{
		_xmlDataParse.taskController = this;
	}

	/// <summary>
	/// Expects exactly two arguments, a name and a description. It redraws only when the name
	/// equals the name currently shown, so updates for any other task are dropped.
	/// </summary>
	public void UpdateTaskDescript(string[] args)
	{
		if (!gameObject.activeSelf)
		{
			return;
		}

		if (args.Length != 2)
		{
			return;
		}

		string name = args[0];
		string desp = args[1];
		if (mNameLabel.text == name)
		{
			SetTaskDesp(desciptLabel, desp, mTaskDescribeList);
		}
	}

	//hide the panel
	private void HideElements()
	{
		mTaskList.SetActive(false);
		mTaskSelected.SetActive(false);
		mTaskList.SetActive(false);
		mGetTaskButton.SetActive(false);
		mGetTaskButton.SetActive(false);
		mUIPanel.gameObject.SetActive(false);
	}
	
	//display the panel
	private void ShowPanel()
	{
		mTaskList.SetActive(true);
		mTaskList.SetActive(true);
		mNoTaskTips.SetActive(false);
		// With zero tasks, the button, highlight and title are hidden and only the no-task tip
		// shows.
		if (_xmlDataParse.mTaskCount == 0)
		{
			mGetTaskButton.SetActive(false);
			mTaskSelected.SetActive(false);
			mTitleText.SetActive(false);
			mNoTaskTips.SetActive(true);
		}
		Invoke("SetUIPanelClip", 0.1f);
	}

	//close controller
	public void CloseTask()
	{
		InterSource.Msgparam mp = new InterSource.Msgparam();
		mp.msgType = InterSource.MsgCode.CloseTaskPanel;
		Global.mUIReceive.SendMessage("uiToui", mp);
	}
	
	//task info list, with little button
	public void GetTaskName()
	{
		int nIndex = 0;
		string taskBGName = string.Empty;
		GameObject firstTask = null;
		bool hadThisTask = false;
		//create the prefab and display name, set the points animation
		foreach (TaskData data in _xmlDataParse.mTaskMap.Values) 
		{
			GameObject task = GameObject.Instantiate(mNameTask) as GameObject;
			
			UIDragScrollView uids = task.GetComponent<UIDragScrollView>();
			if (uids != null) 
				uids.scrollView = this.mTaskList.GetComponent<UIScrollView>();
			task.transform.parent = mTaskList.transform;
			// Rows stack downward by 82.75 units each. For example, the third row (nIndex 2) sits
			// at y = 117.5 - 165.5 = -48.
			task.transform.localPosition = new Vector3(66.3f, 117.5f - 82.75f * nIndex, -2);
			task.transform.localScale = Vector3.one;

			Task scriptTask = task.GetComponent<Task>();
			if (scriptTask != null) 
			{
				scriptTask.SetTaskData(data.mDesp, data.mName, data.mTaskID, data.mState, data.mParam_1, data.mParam_2, data.mParam_3, data.mParam_4);
				scriptTask.mNameLabel.text = data.mName;	//task name
				// Keeps only the text before the first space. For example, "A B" is shown as "A".
				if (data.mName.Contains(" "))	//remove the "每日副本"
				{
					scriptTask.mNameLabel.text = data.mName.Substring(0, data.mName.IndexOf(" "));
				}
				else
				{
					scriptTask.mNameLabel.text = data.mName;
				}
			}
			
			UIButtonMessage uibm = task.GetComponent<UIButtonMessage>();
			if (uibm != null)
				uibm.target = this.gameObject;

			//是否已经存在拥有该任务描述的任务按钮
			if (_xmlDataParse.taskLabelData != null && _xmlDataParse.taskLabelData.GetIDByDesc(_xmlDataParse.mLeftTaskLabel) == data.mTaskID)
			{
				// This row matches the task ID that the parser resolves from its left task label.
				// It is selected directly, without the click handler's tween: the highlight is
				// placed 23 units above the row and the shared description fields and the
				// selection are set here.
				taskBGName = scriptTask.mName;
				_xmlDataParse.mTaskHtml = _xmlDataParse.mCurTaskHtml = data.mDesp;
				SetTaskDesp(desciptLabel, _xmlDataParse.mTaskHtml, mTaskDescribeList);
				mNameLabel.text = _xmlDataParse.mTaskName = data.mName;
				mTaskSelected.transform.localPosition = new Vector3(0, task.transform.localPosition.y + 23, -1);
				scriptTask.SelectThis();
				hadThisTask = true;
				mTaskID = data.mTaskID;
				mTaskDesp = data.mDesp;
			}

			if (nIndex == 0)
				firstTask = task;
			
			nIndex++;
		}
		
		// When no row matched, the first row is selected through the click handler. That handler
		// animates the highlight and starts its own ShowButton.
		if (!hadThisTask && firstTask != null)	//选中第一个任务
		{
			onBtnDemoClicked(firstTask);
		}
		
		// The highlight is hidden when there is only one row.
		if (nIndex == 1) 
			this.mTaskSelected.SetActive(false);
		else
			this.mTaskSelected.SetActive(true);

		// The scrollbar appears only beyond six rows and is then reset to the top.
		if (nIndex <= 6)
		{
			nameScrollbar.SetActive(false);
		}			
		else
		{
			nameScrollbar.SetActive(true);
			nameScrollbar.GetComponent<UIScrollBar>().value = 0;
		}

		// taskBGName stays empty when no row matched the left label.
		StartCoroutine(ShowButton(taskBGName));
	}

	/// <summary>
	/// 设置任务描述
	/// </summary>
	/// <param name="descLabel">描述的UILabel</param>
	/// <param name="xml">任务描述的xml</param>
	/// <param name="descList">UILabel放置的容器</param>
	private void SetTaskDesp(UILabel descLabel, string xml, GameObject descList)
	{
		// The raw text goes on the label first, so a description that is not XML is still
		// displayed as it is. Only well-formed XML with a taskdesp root is parsed further. A label
		// child replaces the text, so with several label children the last one wins. A reward
		// child adds an item, and other children are ignored.
		ClearChildren(descList);
		descLabel.text = xml;

		XmlDocument xmlDocument = new XmlDocument();
		// With the resolver set to null, no external resources are fetched while loading.
		xmlDocument.XmlResolver = null;

		try
		{
			xmlDocument.LoadXml(xml);
		}
		catch
		{
			xmlDocument = null;
		}

		if (xmlDocument == null)
		{
			return;
		}

		XmlElement root = xmlDocument.DocumentElement;
		
		if (root.Name != "taskdesp")
		{
			return;
		}

		XmlNodeList nodes = root.ChildNodes;
		foreach(XmlNode node in nodes)
		{
			switch (node.Name)
			{
				case "label":
					SetDespText(node, descLabel);
					break;						
				case "reward":
					SetDespReward(node, descList);
					break;						
			}
		}
	}

	private void ClearChildren(GameObject go)
	{
		foreach (Transform t in go.transform)
		{
			// Unity's Destroy takes effect at the end of the frame, so these children are still
			// present for the rest of the current call.
			Destroy(t.gameObject);
		}
	}

	public void SetDespReward(XmlNode node, GameObject descList)
	{
		XmlAttributeCollection attributes = node.Attributes;

		float x = 0;
		float y = 0;
		// The attributes are indexed directly, so a reward node needs img, num, name, x and y. If
		// x or y fails to parse, TryParse leaves 0 and the item sits at that axis origin.
		string imgName = "data/" + attributes["img"].Value;
		string count = attributes["num"].Value;
		string name = attributes["name"].Value;

		float.TryParse(attributes["x"].Value, out x);
		float.TryParse(attributes["y"].Value, out y);
		
		RewardItem reward = Instantiate(mRewardPrefab) as RewardItem;
		reward.transform.parent = descList.transform;
		reward.transform.localScale = Vector3.one;
		reward.transform.localPosition = new Vector3(x, y, 0);
		reward.AutoSetData(imgName, name, count);
	}

	public void SetDespText(XmlNode node, UILabel label)
	{
		XmlAttributeCollection attributes = node.Attributes;
		label.text = attributes["text"].Value;
	}

	//go to get the task
	public void GotoGetTask()
	{		
		// For task 150 in a state whose last digit is 1 (such as 1301), the panel stays open. For
		// any other case a close message is sent.
		if (_xmlDataParse.mTaskMap.ContainsKey(150) &&
		    mTaskID == 150 &&
		    _xmlDataParse.mTaskMap[150].mState % 10 == 1)	//徒弟
		{
			//和师傅对话任务需要特殊处理
		}
		else
		{
			InterSource.Msgparam mp = new InterSource.Msgparam();
			mp.msgType = InterSource.MsgCode.CloseTaskPanel;
			Global.mUIReceive.SendMessage("uiToui", mp);
		}
		
		_xmlDataParse.mFlyButtonState = 0;
		
		if (mTaskID == _xmlDataParse.HookTaskID)	//挂机任务
		{
			if (mTaskDesp.Contains("[/url]"))
			{
				// Takes the text between the last "[url=" and the last "[/url]". For "go
				// [url=map1]here[/url]", tmpUrl is "[url=map1]here". The first "]" is at index 9,
				// so Substring(5, 4) gives "map1".
				int end = mTaskDesp.LastIndexOf("[url=");
				int start = mTaskDesp.LastIndexOf("[/url]");
				string tmpUrl = mTaskDesp.Substring(end, start - end);
				string url = tmpUrl.Substring(5, tmpUrl.IndexOf("]") - 5);
				
				if (url != null)
				{
					DisplayMap.mIsDoingTask = true;
					_xmlDataParse.GotoTheTarget(url);
				}
			}
		}
		else
		{
			// Finds the tracker label whose text equals the description after the parser's
			// ParseXML and ReplaceCLRF conversions, and starts the first match.
			foreach (UILabel task in _xmlDataParse.taskLabelData.tasklabels)
			{
				string temp = _xmlDataParse.taskLabelData.ReplaceCLRF(_xmlDataParse.taskLabelData.ParseXML(mTaskDesp));
				if (task.text == temp)
				{
					_xmlDataParse.taskLabelData.StartToGetTask(task.gameObject);
					break;
				}
			}
		}
	}
	
	//refresh
	public void UpdateTaskUI()
	{
		// Every row except the child named "0_TaskSelected" is destroyed before the rows are
		// rebuilt. Because Destroy is deferred, the old rows are still present while GetTaskName
		// runs.
		foreach (Transform trans in mTaskList.transform) 
		{
			if (trans.name != "0_TaskSelected")
			{
				GameObject.Destroy(trans.gameObject); 
			}
		}
		GetTaskName();
	}

	private void OnDescLabelClick()
	{
		// For the hook task the URL comes from the description text, the same way as in
		// GotoGetTask. Otherwise it is the link under the last touch position on the label.
		if (mTaskID == _xmlDataParse.HookTaskID)	//挂机任务
		{
			if (mTaskDesp.Contains("[/url]"))
			{
				int end = mTaskDesp.LastIndexOf("[url=");
				int start = mTaskDesp.LastIndexOf("[/url]");
				string tmpUrl = mTaskDesp.Substring(end, start - end);
				string url = tmpUrl.Substring(5, tmpUrl.IndexOf("]") - 5);

				if (url != null)
				{
					DisplayMap.mIsDoingTask = true;
					_xmlDataParse.GotoTheTarget(url);
				}
			}
		}
		else
		{
			string url = desciptLabel.GetUrlAtPosition(UICamera.lastWorldPosition);
			if (url != null)
			{
				_xmlDataParse.GotoTheTarget(url);
			}
		}
	}

	//此帮助系统的位置不固定, clip区域需要重新设置
	private void SetUIPanelClip()
	{
		mUIPanel.transform.localPosition = new Vector3(-29f, -385.5f, -2f);
		// The position and clip region are fixed values. The label collider is resized after
		// activation so that clicks match the current text size.
		mUIPanel.baseClipRegion = new Vector4(227f, 240f, 654.5f, 240f);
		mUIPanel.clipOffset = Vector2.zero;
		mUIPanel.gameObject.SetActive(true);
		desciptLabel.ResizeCollider();
	}

	public void OtherClick()
	{
	}
	
	//click the button
	public void onBtnDemoClicked(GameObject sender)
	{
		DisplayMap.mIsCollecting = false;
		mTaskSelected.SetActive(true);
		SetUIPanelClip();
		
		Task task = sender.GetComponent<Task>();
		// Nothing happens unless the sender carries a Task whose ID is still in the parser's map.
		if (task != null && desciptLabel.text != null)
		{
			//uses for search auto route
			if (_xmlDataParse.mTaskMap.ContainsKey(task.mTaskID))
			{
				//未完成
				_xmlDataParse.mTaskHtml = _xmlDataParse.mCurTaskHtml = _xmlDataParse.mTaskMap[task.mTaskID].mDesp;
				
				SetTaskDesp(desciptLabel, _xmlDataParse.mTaskHtml, mTaskDescribeList);
				mNameLabel.text = task.mName;
				// This call receives the label text as SetTaskDesp left it, which is either the
				// raw XML or the text of the last label node.
				_xmlDataParse.initTaskMini(_xmlDataParse.TaskLabelInit(task.mTaskID), desciptLabel.text, task.mTaskID, _xmlDataParse.mTaskMap, false);
				
				Vector3 pos = new Vector3(0, sender.transform.localPosition.y + 23, -1);
				// Stopping first keeps repeated clicks from stacking tweens. The highlight then
				// eases 23 units above the clicked row over 0.5s.
				iTween.Stop(mTaskSelected);
				iTween.MoveTo(mTaskSelected, iTween.Hash("position", pos, "time", 0.5, "islocal", true, "easetype", "easeOutCubic"));
				StartCoroutine(ShowButton(task.mName));
				
				mTaskID = task.mTaskID;
				mTaskDesp = task.mDesp;
			}
		}
	}
	
	private void OnDestroy()
	{
		// Stops any highlight tween still running when this controller is destroyed.
		iTween.Stop(mTaskSelected);
	}
	
	private IEnumerator ShowButton(string task_name)
	{
		// The wait lets the label text from SetTaskDesp settle before it is inspected.
		yield return new WaitForSeconds(0.2f);
		
		bool showflag = false;
		
		//边走边打
		if (desciptLabel.text.Contains("[/url]"))
		{
			// The button is shown when the description contains a link. The two listed name
			// phrases then hide it, and the checks for task 150 or OtherTaskID force it back on,
			// so each later rule overrides the earlier ones.
			showflag = true;
		}
		mGetTaskButton.SetActive(showflag);
		
		//【每日玩法】【元素升级】任务不能自动寻路
		if (task_name.Contains("每日玩法") || task_name.Contains("武器栏强化"))
		{
			mGetTaskButton.SetActive(false);
		}
		
		//防止师徒在一起走的时候点寻路按钮跑了
		if (mTaskID == 150 &&
			_xmlDataParse.mTaskMap.ContainsKey(mTaskID))
		{
			if (_xmlDataParse.mTaskMap[mTaskID].mState == 1301 || 
			    _xmlDataParse.mTaskMap[mTaskID].mState % 10 == 1)	//徒弟
			{
				mGetTaskButton.SetActive(true);
			}
		}
		else if (mTaskID == _xmlDataParse.OtherTaskID)
		{
			mGetTaskButton.SetActive(true);
		}
	}
	
	public void onLinkClicked(GameObject sender)
	{
		// The panel is closed with the same task-150 exception as in GotoGetTask, then the
		// sender's link text is used as the target.
		if (!(_xmlDataParse.mTaskMap.ContainsKey(150) &&
		      mTaskID == 150 &&
		      _xmlDataParse.mTaskMap[150].mState % 10 == 1))	//徒弟
		{
			InterSource.Msgparam mp = new InterSource.Msgparam();
			mp.msgType = InterSource.MsgCode.CloseTaskPanel;
			Global.mUIReceive.SendMessage("uiToui", mp);
		}
		
		NGUILinkText linkTxt = sender.GetComponent<NGUILinkText>();
		if (linkTxt != null)
		{
			_xmlDataParse.GotoTheTarget(linkTxt.linkText);
		}
	}
	
	private void PlaySound()
	{
		Global.OpenCloseSound();
	}
}
