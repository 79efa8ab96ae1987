/*
 * mParam is a plain record used to sort entries. ZYZParam lays out one ranking row, mirroring it
 * to the left or right side depending on whether the player is in the viewer's camp. It colours
 * the score and shortens long names that carry a server tag.
 */
using System.Text.RegularExpressions;
using System;
using UnityEngine;

/// <summary>
/// 阵营战 ItemView排序用类
/// </summary>
public class mParam
{
    public int Camp;
    public string Name;
    public int Point;
}




/// <summary>
/// 阵营战 ZYZ Item脚本
/// </summary>
public class ZYZParam : MonoBehaviour
{
	#region Use In Inspector

	//背景，左右区分显示，背景图不同
	public UITexture BG;
	//玩家名称
	public UILabel Name;
	//玩家分数
	public UILabel Point;

	#endregion

	#region Public Method

	//设置参数	
	/// <summary>
	/// 设置ZYZ的Item显示
	/// </summary>
	/// <param name="samecamp">是我方阵营玩家，用来判断左右区别</param>
	/// <param name="index">当前阵营的当前排名</param>
	/// <param name="name">玩家昵称</param>
	/// <param name="point">玩家分数</param>
	/// <param name="click">排行版列数是否大于显示行数</param>
	public void SetParam(bool samecamp, int index, string name, int point, bool click)
	{
		//开启drag条的话开启点击功能
		BG.GetComponent<Collider>().enabled = click;
		// Opponent rows anchor at the top right and use negative x offsets, mirroring the own-camp
		// layout.
		if (samecamp == false)
		{
			Point.color = new Color(255 / 255f, 242 / 255f, 42 / 255f);
			BG.pivot = UIWidget.Pivot.TopRight;
			BG.GetComponent<BoxCollider>().center = new Vector3(-123, -15, 0);
			Name.transform.localPosition = new Vector3(-240, -16, 0);
			Point.transform.localPosition = new Vector3(-66, -16, 0);
		}
		else if (samecamp == true)
		{
			//绿色
			Point.color = new Color(28 / 255f, 208 / 255f, 28 / 255f);
			BG.pivot = UIWidget.Pivot.TopLeft;
			BG.GetComponent<BoxCollider>().center = new Vector3(123, -15, 0);
			Name.transform.localPosition = new Vector3(6, -16, 0);
			Point.transform.localPosition = new Vector3(180, -16, 0);
		}
		BG.transform.localPosition = Vector3.zero;
		// A score of zero or less, or an empty name, shows only the rank with placeholder text and
		// no score.
		if (point <= 0 || string.IsNullOrEmpty(name))
		{
			Name.text = index.ToString() + ".暂无记录";
			Point.text = string.Empty;
		}
		else
		{
			Name.text = index.ToString() + "." + GetShortName(name);
			Point.text = point.ToString();
		}
	}

	#endregion

	#region Private Method
	/// <summary>
	/// 获取过滤服名的玩家昵称
	/// </summary>
	/// <param name="name">过滤前的名称</param>
	private string GetShortName(string name)
	{
		// The lazy pattern matches the first tag of the form 【…区】. Names without such a tag are
		// returned unchanged and are not truncated.
		Regex mRegex = new Regex("【(.*?)区】");
		Match mMatch = mRegex.Match(name);
		if(mMatch == null || mMatch.Value == string.Empty)
		{
			return name;
		}
		// Example: "【12区】abcdef" loses its tag, leaving "abcdef", which is cut to "abc..." and
		// returned as "【12区】abc...". Replace removes every copy of the tag text, not only the
		// first.
		string mStr = name.Replace(mMatch.Value, string.Empty);
		if (mStr.Length > 3)
		{
			mStr = mStr.Substring(0, 3) + "...";
		}
		return mMatch.Value + mStr;

	}

	#endregion
}
