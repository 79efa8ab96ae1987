/*
 * Builds a three-part panel of top tabs, a left scrolling list and a right detail widget from
 * server message strings, and caches server images on disk per character. Topinit, LeftInit and
 * RightInit each compare a version number in their message with the one stored in a per-character
 * text file under LocalSavePath and set the matching LoadFromNet flag. Each then destroys the old
 * children and configures fresh WidgetPrefab copies through their SQSJWidget component. LoadAllTex
 * runs the same version check for all three sections and starts DownloadImg coroutines, which
 * write images under LocalSavePath only after IsUnderSavePath accepts the target. Start must run
 * first because it sets the paths and the character name, while Update, AnimOn and ReStartAnim
 * loop a scroll animation and FixedUpdate spins the Loading icon.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Text;
using InterMsg;

public class ShenQiShenJia : MonoBehaviour
{
	/// <summary>
	/// Every copy must carry SQSJWidget and BoxCollider components, and the Right copy also needs
	/// FontTest, because the init methods fetch these with GetComponent and use them without a null
	/// check.
	/// </summary>
	public GameObject WidgetPrefab; // Button按钮模板; 
	public Transform Top; // 顶部按钮控件体；
	public Transform Left; // 左侧按钮控件体；
	public Transform Right; // 右侧按钮控件体；
	public string LocalSavePath = String.Empty; // 本地缓存路径；
	public string LocalFilePath = String.Empty; // 边框类和图纸类资源路径；
	public GameObject Loading; // 加载动画；

	/// <summary>
	/// Accumulates time between spinner steps in FixedUpdate.
	/// </summary>
	private float mTime = 0f;
	// 根据服务端更新图片改变加载方式判定(true：本地没有图片或MD5码有更新；false：加载本地资源)；
	public bool TopLoadFromNet = true;
	public bool LeftLoadFromNet = true;
	public bool RightLoadFromNet = true;
	// 顶部按钮当前刷新状态判定；
	public int TopCurState = -1;
	// 左侧按钮当前刷新状态判定；
	public int LeftCurState = -1;
	// 图片滚动动画开关；
	public bool StartScroll = false;
	// 图片滚动动画移除物体；
	public GameObject Scroll;
	// 角色名字；
	public string CharacterName = string.Empty;
	// 主窗口关闭后清空资源；
	public bool NodateRes = true;
	// 用于测试传送数据；
	public int mFromID;

    // Use this for initialization
    void Start()
    {
		LocalFilePath = Global.ASSERT_PATH + "sqsj/";
		LocalSavePath = Global.APP_Path + "/cache1/";
		// The character name is part of every version file name, so each character keeps its own
		// stored version numbers.
		CharacterName = ((InterGhost)Global.mInterClient.mMainCharacter).mName;
    }

	void FixedUpdate()
	{
		this.mTime += Time.deltaTime / Time.timeScale;
		// Rotation happens at most once per FixedUpdate call, so the 0.01 threshold only caps the
		// rate and the real spin speed follows the fixed step rate.
		if (this.mTime >= 0.01f)
		{
			this.mTime = 0;
			this.Loading.transform.Rotate(new Vector3(0, 0, -8f));//速度
		}
	}

	void Update()
	{
		if (StartScroll)
		{
			// StartScroll is a one-shot request that is cleared here; stopping the coroutine by
			// name first keeps two AnimOn loops from running at once.
			StartScroll = false;
			this.StopCoroutine("AnimOn");
			this.StartCoroutine("AnimOn");
		}
	}

	IEnumerator AnimOn()
	{
		yield return new WaitForSeconds(0.01f);
		// Scroll jumps to x = -652.5 and iTween sweeps it 1305 units to +652.5 in 1.5 s, then
		// calls ReStartAnim on this object to decide whether to loop.
		Scroll.transform.localPosition = new Vector3(-652.5f, 0f, 0f);
		iTween.MoveTo(Scroll, iTween.Hash("position", new Vector3(652.5f, 0f, 0f), "islocal", true, "time", 1.5f, "EaseType", iTween.EaseType.linear, "oncomplete", "ReStartAnim", "oncompletetarget", this.gameObject));
	}

	/// <summary>
	/// When NodateRes is false the loop continues only while Loading is shown; when it is true the
	/// loop always continues, which TargetButtonBgChange relies on.
	/// </summary>
	private void ReStartAnim()
	{
		// 仅当有数据时才执行循环刷新
		if(!NodateRes)
		{
			if(Loading.activeSelf) StartScroll = true;
			else StartScroll = false;
		}
		else
		{
			StartScroll = true;
		}
	}

	public void LoadAllTex(string msg)
	{
		// The text before '?' holds three '*'-separated sections (top, left, right), and each
		// starts with a version, '_', then '_'-separated image URLs; fewer than three sections
		// throws.
		string table = msg.Split('?')[0];
		string TopUrlMd5 = table.Split('*')[0];
		string LeftUrlMd5 = table.Split('*')[1];
		string RightUrlMd5 = table.Split('*')[2];
		string TableNum = TopUrlMd5.Split('_')[0];
		string LeftNum = LeftUrlMd5.Split('_')[0];
		string RightNum = RightUrlMd5.Split('_')[0];
		for (int i = 0; i < 3; i++)
		{
			string md5 = string.Empty;
			int num = 0;
			string[] url = null;
			switch (i)
			{
				case 0:
					int.TryParse(TableNum, out num);
					md5 = TopUrlMd5.Substring(2,TopUrlMd5.Length-2);
					url = md5.Split('_');
					// Downloads only when the stored number is below the server's, and a missing
					// file counts as never downloaded; unreadable contents parse to 0. With stored
					// "2" and server "3" it downloads and stores "3", and with stored "3" it does
					// nothing.
					if (File.Exists(LocalSavePath + "data/sqsj/tab/" + CharacterName +".txt"))
					{
						byte[] tab = Global.ReadBytes(LocalSavePath + "data/sqsj/tab/" + CharacterName +".txt");
						int LocalNum = 0;
						string s = System.Text.Encoding.UTF8.GetString(tab, 0, tab.Length);
						int.TryParse(s, out LocalNum);
						if (LocalNum < num)
						{
							for (int n = 0; n < url.Length; n++)
							{
								// Empty entries and entries containing "local" are not fetched.
								if (url[n] != string.Empty && !url[n].Contains("local"))
								{
									this.StartCoroutine(DownloadImg(url[n]));
								}
							}
							// The new version is written right after the downloads start, not
							// after they finish. Topinit, LeftInit and RightInit write these same
							// files, so whichever runs first with a new version claims the update.
							byte[] nn = System.Text.Encoding.UTF8.GetBytes(TableNum);
							Global.WriteBytes(LocalSavePath + "data/sqsj/tab/" + CharacterName +".txt", nn);
						}
					}
					else
					{
						for (int n = 0; n < url.Length; n++)
						{
							if (url[n] != string.Empty && !url[n].Contains("local"))
							{
								this.StartCoroutine(DownloadImg(url[n]));
							}
						}
						byte[] nn = System.Text.Encoding.UTF8.GetBytes(TableNum);
						Global.WriteBytes(LocalSavePath + "data/sqsj/tab/" + CharacterName +".txt", nn);
					}
					break;
				case 1:
					// Same steps as case 0, using the left section and the left version file.
					int.TryParse(LeftNum, out num);
					md5 = LeftUrlMd5.Substring(2,LeftUrlMd5.Length-2);
					url = md5.Split('_');
					if (File.Exists(LocalSavePath + "data/sqsj/left/" + CharacterName +".txt"))
					{
						byte[] left = Global.ReadBytes(LocalSavePath + "data/sqsj/left/" + CharacterName +".txt");
						int LocalNum = 0;
						string s = System.Text.Encoding.UTF8.GetString(left, 0, left.Length);
						int.TryParse(s, out LocalNum);
						if (LocalNum < num)
						{
							for (int n = 0; n < url.Length; n++)
							{
								if (url[n] != string.Empty && !url[n].Contains("local"))
								{
									this.StartCoroutine(DownloadImg(url[n]));
								}
							}
							byte[] nn = System.Text.Encoding.UTF8.GetBytes(LeftNum);
							Global.WriteBytes(LocalSavePath + "data/sqsj/left/" + CharacterName +".txt", nn);
						}
					}
					else
					{
						for (int n = 0; n < url.Length; n++)
						{
							if (url[n] != string.Empty && !url[n].Contains("local"))
							{
								this.StartCoroutine(DownloadImg(url[n]));
							}
						}
						byte[] nn = System.Text.Encoding.UTF8.GetBytes(LeftNum);
						Global.WriteBytes(LocalSavePath + "data/sqsj/left/" + CharacterName +".txt", nn);
					}
					break;
				case 2:
					// Same steps as case 0, using the right section and the right version file.
					int.TryParse(RightNum, out num);
					md5 = RightUrlMd5.Substring(2,RightUrlMd5.Length-2);
					url = md5.Split('_');
					if (File.Exists(LocalSavePath + "data/sqsj/right/" + CharacterName +".txt"))
					{
						byte[] right = Global.ReadBytes(LocalSavePath + "data/sqsj/right/" + CharacterName +".txt");
						int LocalNum = 0;
						string s = System.Text.Encoding.UTF8.GetString(right, 0, right.Length);
						int.TryParse(s, out LocalNum);
						if (LocalNum < num)
						{
							for (int n = 0; n < url.Length; n++)
							{
								if (url[n] != string.Empty && !url[n].Contains("local"))
								{
									this.StartCoroutine(DownloadImg(url[n]));
								}
							}
							byte[] nn = System.Text.Encoding.UTF8.GetBytes(RightNum);
							Global.WriteBytes(LocalSavePath + "data/sqsj/right/" + CharacterName +".txt", nn);
						}
					}
					else
					{
						for (int n = 0; n < url.Length; n++)
						{
							if (url[n] != string.Empty && !url[n].Contains("local"))
							{
								this.StartCoroutine(DownloadImg(url[n]));
							}
						}
						byte[] nn = System.Text.Encoding.UTF8.GetBytes(RightNum);
						Global.WriteBytes(LocalSavePath + "data/sqsj/right/" + CharacterName +".txt", nn);
					}
					break;
			}
		}
	}

	IEnumerator DownloadImg(string url)
	{
		WWW ImgData = new WWW(url);
		yield return ImgData;
		// A failed download is only logged, and nothing is written.
		if (ImgData.error != null)
		{
			Debug.Log("DownloadImgError:" + ImgData.error);
		}
		else
		{
			// 缓存服务端图片到本地；
			string savePath = LocalSavePath + GetLastPath(url);
			// The cache path is LocalSavePath plus the URL's last four segments, so a URL can
			// point outside the cache folder only through segments such as "..", which this check
			// rejects.
			if (IsUnderSavePath(savePath))
			{
				Global.WriteBytes(savePath, ImgData.bytes);
			}
			else
			{
				Debug.Log("DownloadImgError: invalid cache path " + url);
			}
		}
	}

	// 判断缓存文件路径是否位于本地缓存目录内；
	private bool IsUnderSavePath(string filePath)
	{
		try
		{
			// An empty LocalSavePath falls back to the current directory, and GetFullPath resolves
			// ".." segments before the comparison.
			string root = Path.GetFullPath(string.IsNullOrEmpty(LocalSavePath) ? "." : LocalSavePath);
			if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
			{
				// The trailing separator makes a sibling folder such as "cache1x" fail the prefix
				// test against "cache1/".
				root += Path.DirectorySeparatorChar;
			}
			string full = Path.GetFullPath(filePath);
			return full.StartsWith(root, StringComparison.Ordinal);
		}
		catch (Exception)
		{
			// Paths that GetFullPath cannot parse count as outside the cache.
			return false;
		}
	}

	// 顶部按钮初始化；
	public void Topinit(string msg)
	{
		// The message before '?' is "buttons;version", and the buttons are '*'-separated entries
		// of the form "unselectedUrl_selectedUrl_state_msg". Unlike LoadAllTex, the version here
		// is the whole second field and no characters are skipped.
		StartScroll = true;
		string lastMsg = msg.Split('?')[0];
		string content = lastMsg.Split(';')[0];
		int md5Num = 0;
		string md5 = lastMsg.Split(';')[1];
		int.TryParse(md5, out md5Num);
		if (File.Exists(LocalSavePath + "data/sqsj/tab/" + CharacterName +".txt"))
		{
			byte[] tab = Global.ReadBytes(LocalSavePath + "data/sqsj/tab/" + CharacterName +".txt");
			int LocalNum = 0;
			string s = System.Text.Encoding.UTF8.GetString(tab, 0, tab.Length);
			int.TryParse(s, out LocalNum);
			if (LocalNum < md5Num)
			{
				TopLoadFromNet = true;
				byte[] nn = System.Text.Encoding.UTF8.GetBytes(md5);
				Global.WriteBytes(LocalSavePath + "data/sqsj/tab/" + CharacterName +".txt", nn);
			}
			else
			{
				TopLoadFromNet = false;
			}
		}
		else
		{
			TopLoadFromNet = true;
			byte[] nn = System.Text.Encoding.UTF8.GetBytes(md5);
			Global.WriteBytes(LocalSavePath + "data/sqsj/tab/" + CharacterName +".txt", nn);
		}
		string[] btNum = content.Split('*');
		// Destroy is deferred to the end of the frame, so destroying while iterating the children
		// is allowed.
		foreach (Transform child in Top)
		{
			if (child != null)
			{
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}

		float Pos = -450f;
		float Dis = 0f;
		Vector3 Scale = Vector3.one;
		float Y = 0f;	// 解决按钮太多导致拥挤问题；
		// btNum.Length also counts empty entries such as one after a trailing '*', so those
		// entries affect spacing without creating a button. Up to six buttons get 180 spacing at
		// scale 1, seven get 150 at 0.8, and more get 120 at 0.6; with six the row runs from -450
		// to 450, and with eight from -450 to 390.
		switch (btNum.Length)
		{
			case 0:
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
				Dis = 180f;
				Scale = Vector3.one;
				Y = 0f;
				break;
			case 7:
				Dis = 150f;
				Scale = new Vector3(0.8f, 0.8f, 1.0f);
				Y = -2f;
				break;
			default:
				Dis = 120f;
				Scale = new Vector3(0.6f, 0.6f, 1.0f);
				Y = -8f;
				break;
		}
		for (int i = 0; i < btNum.Length; i++)
		{
			if (btNum[i] != string.Empty)
			{
				GameObject widget = UnityEngine.Object.Instantiate<GameObject>(WidgetPrefab);
				// The index in the name is how TargetButtonBgChange later finds the selected
				// button.
				widget.name = "TopButton" + i;
				widget.transform.parent = Top;
				widget.transform.localScale = Scale;
				widget.transform.localPosition = new Vector3(Pos + Dis * i, Y, 0);
				BoxCollider box = widget.GetComponent<BoxCollider>();
				box.center = new Vector3(0, 15, -0.25f);
				box.size = new Vector3(200, 80, 0);
				SQSJWidget sqsj = widget.GetComponent<SQSJWidget>();
				sqsj.sqsj = this;
				sqsj.Part = "Top";
				sqsj.mIndex = i;
				// Each entry needs at least four '_' parts, or the indexing throws.
				sqsj.unselecturl = btNum[i].Split('_')[0];
				sqsj.selectedurl = btNum[i].Split('_')[1];
				sqsj.TabState = btNum[i].Split('_')[2];
				// 判断按钮状态；
				sqsj.BTMSG = btNum[i].Split('_')[3];
				sqsj.LoadTex();
				// State "1" marks the selected tab, which gets recorded and whose msg is sent
				// through IconTalk; if several entries are marked, the last one wins.
				if (btNum[i].Split('_')[2] == "1")
				{
					TopCurState = i;
					Global.mInterClient.IconTalk("hjwq", string.Empty, btNum[i].Split('_')[3]);
				}
			}
		}
	}

	// 左侧按钮初始化；
	public void LeftInit(string msg)
	{
		string lastMsg = msg.Split('?')[0];
		// The same "buttons;version" layout as Topinit, but each entry is
		// "unselectedUrl_state_msg".
		string content = lastMsg.Split(';')[0];
		int md5Num = 0;
		string md5 = lastMsg.Split(';')[1];
		int.TryParse(md5, out md5Num);
		if (File.Exists(LocalSavePath + "data/sqsj/left/"+ CharacterName + ".txt"))
		{
			byte[] tab = Global.ReadBytes(LocalSavePath + "data/sqsj/left/"+ CharacterName + ".txt");
			int LocalNum = 0;
			string s = System.Text.Encoding.UTF8.GetString(tab, 0, tab.Length);
			int.TryParse(s, out LocalNum);
			if (LocalNum < md5Num)
			{
				LeftLoadFromNet = true;
				byte[] nn = System.Text.Encoding.UTF8.GetBytes(md5);
				Global.WriteBytes(LocalSavePath + "data/sqsj/left/"+ CharacterName + ".txt", nn);
			}
			else
			{
				LeftLoadFromNet = false;
			}
		}
		else
		{
			LeftLoadFromNet = true;
			byte[] nn = System.Text.Encoding.UTF8.GetBytes(md5);
			Global.WriteBytes(LocalSavePath + "data/sqsj/left/" + CharacterName + ".txt", nn);
		}
		string[] btNum = content.Split('*');
		foreach (Transform child in Left)
		{
			if (child != null)
			{
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}

		//获取UIScrollView滚动列表控件组件
		UIScrollView _scrollView = Left.GetComponent<UIScrollView>();
		//关闭滚动列表控件的滚动和拖动开关
		_scrollView.enabled = false;
		SpringPanel _springPanel = Left.GetComponent<SpringPanel>();
		if (_springPanel != null)
		{
			if (_springPanel.enabled == true)
			{
				//强制结束自动复位的自由滚动
				_springPanel.target = new Vector3(-370,0,0);
				_springPanel.enabled = false;
			}
		}

		for (int i = 0; i < btNum.Length; i++)
		{
			if (btNum[i] != string.Empty)
			{
				GameObject widget = UnityEngine.Object.Instantiate<GameObject>(WidgetPrefab);
				widget.name = "LeftButton" + i;
				widget.transform.parent = Left;
				widget.transform.localScale = Vector3.one;
				//竖向滚动列表
				widget.transform.localPosition = new Vector3(0, 163 - i * 146, 0);
				BoxCollider box = widget.GetComponent<BoxCollider>();
				box.center = new Vector3(0, 0, -0.25f);
				box.size = new Vector3(349, 146, 0);
				SQSJWidget sqsj = widget.GetComponent<SQSJWidget>();
				sqsj.sqsj = this;
				sqsj.Part = "Left";
				sqsj.mIndex = i;
				sqsj.unselecturl = btNum[i].Split('_')[0];
				sqsj.TabState = btNum[i].Split('_')[1];
				// 判断按钮状态；
				sqsj.BTMSG = btNum[i].Split('_')[2];
				sqsj.LoadTex();
				if (btNum[i].Split('_')[1] == "1")
				{
					LeftCurState = i;
					// 侧边按钮点击后图片内容变更；
					Global.mInterClient.IconTalk("hjwq", string.Empty, btNum[i].Split('_')[2]);
				}
			}
		}

		//设置滚动列表背景容器的坐标
		Left.localPosition = new Vector3(-370, 0, 0);
		//设置滚动列表背景容器显示区域
		Left.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
		// The clip area is 349 wide and 530 tall, centred at y = -27, which shows about 3.6 items
		// of 146 each.
		Left.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, -27, 349, 530);
		//激活滚动列表控件的滚动和拖动开关
		_scrollView.enabled = true;
	}
	
	// 右侧按钮初始化；
	public void RightInit(string msg)
	{
		string lastMsg = msg.Split('?')[0];
		int md5Num = 0;
		// The text before '?' is '#'-separated: [0] version, [1] unselected URL, [2] active flag,
		// and when active [3] msg, [4] selected URL, [5]/[6] buy button x/y, [7] notice flag, [8]
		// notice URL and [9] tip text.
		string md5 = lastMsg.Split('#')[0];
		int.TryParse(md5, out md5Num);
		if (File.Exists(LocalSavePath + "data/sqsj/right/"+ CharacterName + ".txt"))
		{
			byte[] tab = Global.ReadBytes(LocalSavePath + "data/sqsj/right/"+ CharacterName + ".txt");
			int LocalNum = 0;
			string s = System.Text.Encoding.UTF8.GetString(tab, 0, tab.Length);
			int.TryParse(s, out LocalNum);
			if (LocalNum < md5Num)
			{
				RightLoadFromNet = true;
				byte[] nn = System.Text.Encoding.UTF8.GetBytes(md5);
				Global.WriteBytes(LocalSavePath + "data/sqsj/right/"+ CharacterName + ".txt", nn);
			}
			else
			{
				RightLoadFromNet = false;
			}
		}
		else
		{
			RightLoadFromNet = true;
			byte[] nn = System.Text.Encoding.UTF8.GetBytes(md5);
			Global.WriteBytes(LocalSavePath + "data/sqsj/right/" + CharacterName + ".txt", nn);
		}

		foreach (Transform child in Right)
		{
			if (child != null)
			{
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}

		GameObject widget = UnityEngine.Object.Instantiate<GameObject>(WidgetPrefab);
		widget.transform.parent = Right;
		widget.transform.localScale = Vector3.one;
		widget.transform.localPosition = new Vector3(0, 0, 0);
		SQSJWidget sqsj = widget.GetComponent<SQSJWidget>();
		sqsj.sqsj = this;
		sqsj.Part = "Right";
		sqsj.unselecturl = lastMsg.Split('#')[1];
		if (lastMsg.Split('#')[2] == "1")
		{
			sqsj.TabState = "1";
			sqsj.BTMSG = lastMsg.Split('#')[3];
			sqsj.selectedurl = lastMsg.Split('#')[4];
			int X = 0;
			int.TryParse(lastMsg.Split('#')[5], out X);
			sqsj.BuyButtonPosX = X;
			int Y = 0;
			int.TryParse(lastMsg.Split('#')[6], out Y);
			sqsj.BuyButtonPosY = Y;
			BoxCollider box = widget.GetComponent<BoxCollider>();
			box.center = new Vector3(X, Y, -0.25f);
			box.size = new Vector3(200, 80, 0);
			if (lastMsg.Split('#')[7] == "1")
			{
				sqsj.BTMSG = "OpenBuyNotice";
				sqsj.SureBuy = lastMsg.Split('#')[3];
				sqsj.NoticeUrl = lastMsg.Split('#')[8];
				// 文本特效材料
				sqsj.BuyTip.text = lastMsg.Split('#')[9];
			}
		}
		else
		{
			sqsj.TabState = "0";
			// An inactive widget has its collider turned off so it cannot be clicked.
			widget.GetComponent<Collider>().enabled = false;
		}

		// 当前字符串不为空时创建一个引用物体 【2015/12/17】
		if (msg.Split('?')[1].Split('_')[0] != string.Empty)
		{
			int OffsetX = 0, OffsetY = 0;
			if(msg.Split('?')[1].Split('_')[0].Split('#').Length > 1)
			{
				int.TryParse(msg.Split('?')[1].Split('_')[0].Split('#')[1],out OffsetX);
			}
			if(msg.Split('?')[1].Split('_')[0].Split('#').Length > 2)
			{
				int.TryParse(msg.Split('?')[1].Split('_')[0].Split('#')[2],out OffsetY);
			}

			#region 创建引用物体mRingName
				// The label is cloned from BuyTip and registered in FontTest's list, then restyled
				// with the 14 font, a right pivot and an outline.
				GameObject realname = UnityEngine.Object.Instantiate<GameObject>(sqsj.BuyTip.gameObject);
				realname.name = "mRingName";
				realname.transform.parent = sqsj.transform;
				realname.transform.localScale = Vector3.one;
				
				UILabel mRingName = realname.GetComponent<UILabel>();
				FontTest _fontTest = sqsj.GetComponent<FontTest>();
				_fontTest.mLabelList.Add(mRingName);
				
				mRingName.bitmapFont = Global.mFont14;
				mRingName.fontSize = 26;
				mRingName.overflowMethod = UILabel.Overflow.ShrinkContent;
				mRingName.width = 244;
				mRingName.height = 46;
				mRingName.pivot = UIWidget.Pivot.Right;
	            mRingName.effectStyle = UILabel.Effect.Outline;
	            mRingName.effectColor = new Color(41/255f, 4/255f, 25/255f);

				int locaX = 0, locaY = 0;
				if(msg.Split('?')[1].Split('_')[0].Split('#').Length > 4)
				{
					int.TryParse(msg.Split('?')[1].Split('_')[0].Split('#')[4],out locaX);
				}
				if(msg.Split('?')[1].Split('_')[0].Split('#').Length > 5)
				{
					int.TryParse(msg.Split('?')[1].Split('_')[0].Split('#')[5],out locaY);
				}
				mRingName.transform.localPosition = new Vector3(locaX, locaY, 0);
				mRingName.text = msg.Split('?')[1].Split('_')[0].Split('#')[3];
				if(msg.Split('?')[1].Split('_')[0] == "2" && string.IsNullOrEmpty(mRingName.text))
				{
					mRingName.text = "暂无归属！";
				}
				// The label is shown only when the unselected image URL contains "zhuihun1".
				if(sqsj.unselecturl.Contains("zhuihun1"))
				{
					mRingName.gameObject.SetActive(true);
				}
				else mRingName.gameObject.SetActive(false);
			#endregion
		}
		// Textures load last, after TabState and the URLs have been set.
		sqsj.LoadTex();
	}
	
	// 将当前要替换的按钮状态重置成普通状态【2015/12/14】
	public void TargetButtonBgChange(string Part)
	{
		// Shows the spinner and sets NodateRes to true, so ReStartAnim keeps the scroll loop going
		// while new content loads.
		Loading.SetActive(true);
		NodateRes = true;
		switch (Part)
		{
			case "Top":
				// 防止当一个按钮内页为某一分支界面时点击地行顶栏其他按钮导致出现现空白界面；
				iTween.Stop(Scroll);
				StartScroll = true;
				foreach(Transform child in Top)
				{
					if(child.name == "TopButton" + TopCurState)
					{
						SQSJWidget item = child.GetComponent<SQSJWidget>();
						item.TabState = "0";
						item.LoadTex();
					}
				}
				// 释放掉无用资源
				Resources.UnloadUnusedAssets();
				System.GC.Collect();
				break;
			case "Left":
				// Resets the previously selected left button in the same way, with no animation
				// restart or memory release.
				foreach(Transform child in Left)
				{
					if(child.name == "LeftButton" + LeftCurState)
					{
						SQSJWidget item = child.GetComponent<SQSJWidget>();
						item.TabState = "0";
						item.LoadTex();
					}
				}
				break;
		}
	}

	// 使用最后存储路径作为检验md5内容做隔离缓存处理  【2015/12/19】
	public string GetLastPath(string path)
	{
		string[] list = path.Split('/');
		int cnt = list.Length;
		if(cnt > 4)
		{
			return list[cnt-4] + "/" + list[cnt-3] + "/" + list[cnt-2] + "/" + list[cnt-1];
		}
		return string.Empty;
	}
}

//神器，法宝实体类
public class SpiritEquip
{
    public bool inBody;
    public InterItem interItem;
    public string imagePath;
    /// <summary>
    /// isImageLoaded, equipItem and name are not set by the constructor, so they start as false or
    /// null.
    /// </summary>
    public bool isImageLoaded;
    public GameObject equipItem;
    public string name;

    /// <summary>
    /// Stores only the item, the inBody flag and the image path.
    /// </summary>
    public SpiritEquip(InterItem item, bool inBody, string imagePath)
    {
        this.interItem = item;
        this.inBody = inBody;
        this.imagePath = imagePath;
    }
}
