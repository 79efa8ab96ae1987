using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 称号表：进游戏时从服务器的 json 目录下载 title.json（同 LingHunSuoLianDefLoader、NewUnlockDefLoader），
// 一个称号一项 {"id", "name"}；角色头上的称号按表里的顺序排（DisplayObjectPlayer.ShowTitle）
public class TitleDefLoader
{
	public delegate void LoadJsonDone();

	private const string JsonFileName = "title.json";
	private readonly List<LitJson.JsonData> defList = new List<LitJson.JsonData>();
	private LoadJsonDone loadJsonDone;

	public void BeginLoadJson(MonoBehaviour mono, LoadJsonDone loadDone)
	{
		loadJsonDone = loadDone;
		defList.Clear();
		mono.StartCoroutine(DownLoadJson());
	}

	/// <summary>id 在 ids 里的称号的名字，按称号表的顺序</summary>
	public List<string> Names(ICollection<int> ids)
	{
		List<string> names = new List<string>();
		foreach (LitJson.JsonData def in defList)
		{
			if (ids.Contains((int)def["id"]))
				names.Add((string)def["name"]);
		}
		return names;
	}

	private IEnumerator DownLoadJson()
	{
		string url = "http://" + Global.GetBestIP() + "/asset/qmsf/data/json/title/" + JsonFileName;
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null)
		{
			Debug.Log(www.error + "\nURL = " + url);
			yield break;
		}
		try
		{
			LitJson.JsonData datas = LitJson.JsonMapper.ToObject(www.text);
			if (datas != null && datas.IsArray)
			{
				for (int i = 0; i < datas.Count; i++)
					defList.Add(datas[i]);
			}
		}
		catch (Exception err)
		{
			Debug.LogError(err.Message + "\n" + www.text);
		}
		if (loadJsonDone != null)
			loadJsonDone();
	}
}
