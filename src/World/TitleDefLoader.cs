using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 称号表：进游戏时从服务器的 json 目录下载 title.json（同 LingHunSuoLianDefLoader、NewUnlockDefLoader）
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
