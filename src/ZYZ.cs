/*
 * Builds a two-column camp ranking board from one delimited message. setData blanks the header
 * labels, then SetCampDate reads the world level from the first shared-map ghost with mType 999.
 * It parses the row count and header fields from the '_'-separated parts and the entries from the
 * '#'-separated parts. The entries are sorted by score, and one row prefab per entry is placed in
 * the own-camp column when its camp equals the world level, or else in the opponent column.
 * SetDragScroll then resets scrolling and clipping to match the row count.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ZYZ : MonoBehaviour
{
	#region Constant

	private const int Height = 32;

	#endregion

	#region Use in Inspector

	//我方排名指示三角
	public GameObject mPoint;
	//公用Item模板
	public GameObject ParamPref;

	//Scroll相关
	//我方camp滚动Panel
	public UIPanel mCampPanel;
	//对方camp滚动Panel
	public UIPanel oCampPanel;
	//我方camp进度条
	public UIScrollBar mCampScroll;
	//对方camp进度条
	public UIScrollBar oCampScroll;

	public Transform mCampTran;
	public Transform oCampTran;
	//我方camp开启数量显示
	public UILabel mCampNum;
	//对方camp开启数量显示
	public UILabel oCampNum;

	//我方camp标签
	public List<UILabel> mCampLabels = new List<UILabel>();
	//对方camp标签
	public List<UILabel> oCampLabels = new List<UILabel>();

	#endregion

	#region Public Methods

	public void setData(string msg)
	{
		ClearAllLabels();
		SetCampDate(msg);
	}

	#endregion

	#region Private Method

	/// <summary>
	/// 设置阵营排行版
	/// </summary>
	/// <param name="msg">Message.</param>
	private void SetCampDate(string msg)
	{
		// Leaves the board with blank labels, because setData has already cleared them.
		if (Global.mInterClient == null || Global.mInterClient.mMap == null)
		{
			return;
		}
		// Stays 0 when no ghost has type 999, so no header case matches and every entry lands in
		// the opponent column.
		int mWorldLv = 0;
		// Locks the same dictionary so other code that also locks it cannot change it during the
		// scan.
		lock (Global.mInterClient.mMap.mGhosts)
		{
			foreach (var data in Global.mInterClient.mMap.mGhosts.Values)
			{
				if (data.mType == 999)
				{
					mWorldLv = data.mTeamID;
					break;
				}
			}
		}
		string[] mS = msg.Split('_');
		if (mS.Length > 0)
		{
			// 当前的行数
			int mNum = 0;
			if (Int32.TryParse(mS[0], out mNum))
			{
				//设置开启的数量
				mCampNum.text = oCampNum.text = mNum.ToString();
				//设置我方排名的指示三角的高
				mPoint.transform.localPosition = new Vector3(0, -26 - mNum * Height);
				// Header text needs at least three '_' parts; world level 1 shows part 2 on the
				// own side and part 1 on the opponent side, and level 2 swaps them.
				if (mS.Length > 2)
				{
					//设置Camp标签 
					switch (mWorldLv)
					{
						case 1://设为神族服务器
							mCampLabels[0].text = "神族";
							mCampLabels[1].text = mS[2];
							oCampLabels[0].text = "魔族";
							oCampLabels[1].text = mS[1];
							break;
						case 2://设为魔族服务器
							mCampLabels[0].text = "魔族";
							mCampLabels[1].text = mS[1];
							oCampLabels[0].text = "神族";
							oCampLabels[1].text = mS[2];
							break;
					}
					if (mS.Length > 3)
					{
						mCampLabels[2].text = mS[3];
					}
				}

				//清空之前的数据
				ClearAllParam();

				//组装数据，方便排序
				List<mParam> paramList = new List<mParam>();
				// Builds mNum*2 entries alternating camp 1 and camp 2. Entry i reads '#' part i+1,
				// because part 0 is the text before the first '#'. Each entry has the form
				// name*score. Missing parts leave Name null and Point 0, which the row shows as
				// having no record.
				for (int i = 0; i < mNum * 2; i++)
				{
					mParam mParam = new mParam();
					if (i % 2 == 0)
					{
						mParam.Camp = 1;
					}
					else if (i % 2 == 1)
					{
						mParam.Camp = 2;
					}
					string[] ms = msg.Split('#');
					if (ms.Length > i + 1)
					{
						string[] strs = ms[i + 1].Split('*');
						if (strs.Length > 0)
						{
							mParam.Name = strs[0];
							if (strs.Length > 1)
							{
								// A failed parse leaves Point at 0.
								Int32.TryParse(strs[1], out mParam.Point);
							}
						}
					}
					paramList.Add(mParam);
				}
				//根据Point对该list排序
				for (int i = 0; i < paramList.Count - 1; i++)
				{
					// Bubble sort in descending order of Point; swapping only on a strict
					// less-than keeps tied entries in their alternating input order.
					for (int j = 0; j < paramList.Count - i - 1; j++)
					{
						if (paramList[j].Point < paramList[j + 1].Point)
						{
							var tmpParam = paramList[j];
							paramList[j] = paramList[j + 1];
							paramList[j + 1] = tmpParam;
						}
					}
				}

				//是否开启拖动条
				var mIsDrag = false;
				// Each camp holds mNum entries, so more than five rows per column switches on row
				// colliders, clipping and the scrollbars.
				if (mNum > 5)
				{
					mIsDrag = true;
				}

				// Per-column ranks start at 1 and also set the row height; for example, rank 3 is
				// placed at y = -(3-1)*32 = -64.
				int mCampIndex = 1;
				int oCampIndex = 1;
				for (int index = 0; index < paramList.Count; index++)
				{
					var mParamItem = GameObject.Instantiate(ParamPref) as GameObject;
					var mZYZParam = mParamItem.GetComponent<ZYZParam>();
					if (paramList[index].Camp == mWorldLv)
					{
						mParamItem.transform.parent = mCampTran;
						mParamItem.transform.localScale = new Vector3(1, 1, 1);
						mParamItem.transform.localPosition = new Vector3(0, -(mCampIndex - 1) * Height);
						//设置数据
						mZYZParam.SetParam(true, mCampIndex, paramList[index].Name, paramList[index].Point, mIsDrag);
						mCampIndex++;
					}
					else
					{
						mParamItem.transform.parent = oCampTran;
						mParamItem.transform.localScale = new Vector3(1, 1, 1);
						mParamItem.transform.localPosition = new Vector3(0, -(oCampIndex - 1) * Height);
						//设置数据
						mZYZParam.SetParam(false, oCampIndex, paramList[index].Name, paramList[index].Point, mIsDrag);
						oCampIndex++;
					}
				}
				//开启drag条
				SetDragScroll(mIsDrag);
			}
		}
	}

	/// <summary>
	/// 初始化分头上的文字
	/// </summary>
	private void ClearAllLabels()
	{
		foreach (var label in mCampLabels)
		{
			label.text = string.Empty;
		}
		foreach (var label in oCampLabels)
		{
			label.text = string.Empty;
		}
	}

	/// <summary>
	/// 初始化所有显示数据
	/// </summary>
	private void ClearAllParam()
	{
		foreach (Transform param in mCampTran)
		{
			// Unity's Destroy takes effect at the end of the frame, so the old rows remain as
			// children until then.
			Destroy(param.gameObject);
		}
		foreach (Transform param in oCampTran)
		{
			Destroy(param.gameObject);
		}
	}

	/// <summary>
	/// 初始化右侧排行版的距离和拖动条
	/// </summary>
	/// <param name="drag">If set to <c>true</c> drag.</param>
	private void SetDragScroll(bool drag)
	{
		mCampScroll.value = oCampScroll.value = 0;
		// Both content roots return to the same -26 offset used as the base for the rank pointer.
		mCampTran.localPosition = oCampTran.localPosition = new Vector3(0, -26, 0);
		if (drag)
		{
			mCampPanel.clipping = UIDrawCall.Clipping.SoftClip;
			mCampPanel.clipOffset = oCampPanel.clipOffset = Vector2.zero;
			// The two clip regions mirror each other, 246 by 155, centered at x 123 and x -123.
			mCampPanel.baseClipRegion = new Vector4(123, -77.5f, 246, 155);
			oCampPanel.baseClipRegion = new Vector4(-123, -77.5f, 246, 155);
		}
		else
		{
			mCampPanel.clipping = UIDrawCall.Clipping.None;
		}
		mCampScroll.gameObject.SetActive(drag);
		oCampScroll.gameObject.SetActive(drag);
	}

	#endregion
}
