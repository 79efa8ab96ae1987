using System.Collections.Generic;
using System.Text;
using UnityEngine;

// 摩天幻境（地图 mthj）的左上角面板，代替任务栏：服务器（NPC 窗口 111，对话 2000~2009）发来的副本信息
// （"行1#行2#...?..."），和排行榜数据（UPDATE_RANK：名次顺序的 {"DDName","DDParam",...}）
public class MTHJPanel : MonoBehaviour
{
	public UILabel mInfo;		// 副本信息
	public UILabel mRank;		// 排行：名次 名字 数值

	public void Init(Dictionary<object, object> param)
	{
		string msg = ((string)param["msg"]).Split('?')[0];
		mInfo.text = msg.Replace("#", "\n");
	}

	public void SetRankPanelData(object param)
	{
		List<Dictionary<object, object>> rows = param as List<Dictionary<object, object>>;
		if (rows == null)
			return;
		StringBuilder text = new StringBuilder();
		for (int i = 0; i < rows.Count; i++)
		{
			Dictionary<object, object> row = rows[i];
			text.Append(i + 1).Append(". ").Append(row.ContainsKey("DDName") ? (string)row["DDName"] : string.Empty);
			if (row.ContainsKey("DDParam"))
				text.Append("  ").Append(row["DDParam"]);
			if (i < rows.Count - 1)
				text.Append("\n");
		}
		mRank.text = text.ToString();
	}
}
