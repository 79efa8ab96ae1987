/*
 * Holds the list of feature-unlock definitions and decides when each one may open its panel.
 * BeginLoadJson fetches a remote version number. It downloads and caches the JSON only when that
 * version is newer than the cached one, and otherwise uses the cached JSON. MakeDefs keeps only
 * definitions the character cannot unlock yet. TryShowNewUnlockPanel later opens the first one
 * that has become unlockable and drops it from the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using InterSource;
using InterMsg;
using System.IO;
using System;

public class NewUnlockDef
{
    public string name;
    public int rebornLevel;
    public int level;
    public int preLevel;
    public int icon;
    public string text;
}

public class NewUnlockDefLoader
{
	public delegate void LoadJsonDone();
	
	private LoadJsonDone loadJsonDone;
	
    List<NewUnlockDef> defList = new List<NewUnlockDef>();
	private MonoBehaviour mono;
	
	private string VerFileName = "newunlockver.txt";
	private string JsonFileName = "newunlock.json";
	private string LocalSavePath;
	
    public List<NewUnlockDef> GetList()
    {
        return defList;
    }

    /// <summary>
    /// Opens at most one panel per call; NewUnlockPanel.OnOkClick calls this again to show the next
    /// one. If nothing qualifies, result stays null and Remove(null) leaves the list unchanged.
    /// </summary>
    public void TryShowNewUnlockPanel()
    {
        NewUnlockDef result = null;
        foreach (NewUnlockDef def in defList)
        {
            if (CheckCanUnlock(def))
            {
                result = def;
                NewUnlockPanel.Open(def);
                break;
            }
        }

        defList.Remove(result);
    }
	
    bool CheckCanUnlock(NewUnlockDef def)
    {
        if (CheckCharacterLevel(def) && CheckPreLevel(def))
        {
            return true;
        }
        return false;
    }
    bool CheckCharacterLevel(NewUnlockDef def)
    {
        int level = Global.mInterClient.mMainCharacter.mLevel;
        int rebornLevel = Global.mInterClient.mMainCharacter.mRebornLevel;
        // Reborn level outranks level. For example, reborn 1 at level 10 meets a def of reborn 0,
        // level 50, but reborn 0 at level 49 does not.
        if (rebornLevel > def.rebornLevel)
        {
            return true;
        }
        else if (rebornLevel == def.rebornLevel && level >= def.level)
        {
            return true;
        }

        return false;
    }

    bool CheckPreLevel(NewUnlockDef def)
    {
        int preLevel = 0;
        switch (def.name)
        {
            case "翅膀":
                preLevel = Global.uiMsgReceive._DisplayGround.characterWingLevel;
                break;
            case "坐骑":
                // Integer division: a type id of 30000012 gives 3.
                preLevel = Global.mInterClient.mMainCharacter.mMounts.mTypeId / 10000000;
                break;
        }

        // Any other name keeps preLevel 0, so it passes only when def.preLevel is 0 or less.
        return preLevel >= def.preLevel;
    }
	private void LoadLocalJson()
	{
		TextAsset jsonConfig = Resources.Load("NewUnlock/newunlock") as TextAsset;
		
		MakeDefs(jsonConfig.ToString(), null);
		
		if(loadJsonDone != null)
			loadJsonDone();
	}
	
	
	public void BeginLoadJson(MonoBehaviour mono, LoadJsonDone loadDone)
	{
		this.mono = mono;
		this.loadJsonDone = loadDone;
		defList.Clear();
		mono.StartCoroutine(DownLoadVer());
	}
	
	void MakeDefs(object retVal, object param)
    {
        if (retVal == null)
        {
            return;
        }
		
		try{
		
	        JsonData jd = JsonMapper.ToObject((string)retVal);
	        if (jd != null && jd.IsArray)
	        {
	            for (int i = 0; i < jd.Count; ++i)
	            {
	                NewUnlockDef def = MakeDef(jd[i]);
	                // Entries already unlockable at load time are left out, so they never open a
	                // panel.
	                if (!CheckCanUnlock(def))
	                {
	                    defList.Add(def);
	                }
	            }
	        }
		}catch(Exception err)
		{
			// A bad entry makes MakeDef throw. Entries added before it stay in the list, and the
			// rest are skipped.
			Debug.LogError(err.Message + "\n" + (string)retVal);
		}
    }

    NewUnlockDef MakeDef(JsonData jd)
    {
        NewUnlockDef tmpDef = new NewUnlockDef();
        tmpDef.name = jd["name"].ToString();
        tmpDef.rebornLevel = int.Parse(jd["reborn_level"].ToString());
        tmpDef.level = int.Parse(jd["level"].ToString());
        tmpDef.preLevel = int.Parse(jd["pre_level"].ToString());
        tmpDef.icon = int.Parse(jd["icon_id"].ToString());
        tmpDef.text = jd["show_name"].ToString();

        return tmpDef;
    }
	
	private void SetJson(string text)
	{
		MakeDefs(text, null);
		
		if(loadJsonDone != null)
			loadJsonDone();
	}
	
	IEnumerator DownLoadVer()
	{
		LocalSavePath = Global.APP_Path + "/cache1/data/newunlock/";
		string url = "http://" + Global.GetBestIP() + "/asset/qmsf/data/json/newunlock/" + VerFileName;
		WWW www = new WWW(url);
		yield return www;
		if(www.error != null)
		{
			Debug.Log(www.error+"\nURL = "+url);
			string json = GetLocalJson();
			// A failed version request falls back to the cached JSON; with no cache, loadJsonDone
			// is never called.
			if (!string.IsNullOrEmpty(json)) SetJson(json);
		}else{
			
			GetVerUrl(www.text);
		}
	}
	
	private void GetVerUrl(string msg)
	{
		msg = msg.Trim();
		int result = 0;
		if(int.TryParse(msg, out result))
		{
			int curVer = GetLocalVer();
			// A missing cache reads as version 0, so any positive remote version triggers a
			// download.
			if(result > curVer)
			{
				
				byte[] netver  = System.Text.UTF8Encoding.UTF8.GetBytes(msg);
				mono.StartCoroutine(GetNetJson(netver));
			} else {
				string json = GetLocalJson();
				SetJson(json);
			}
		}else{
			// A version text that is not an integer ends loading here, without calling
			// loadJsonDone.
			Global.Alert("服务器异常，请联系管理员！");
		}
	}
	
	private int GetLocalVer()
	{
		int ret = 0;
		// The version counts only when both cache files exist; a version file without its JSON
		// reads as 0 and forces a download.
		if(File.Exists(LocalSavePath + VerFileName))
			if(File.Exists(LocalSavePath + JsonFileName))
			{
				try{
					byte[] verbytes = Global.ReadBytes(LocalSavePath + VerFileName);
					string tt = Encoding.UTF8.GetString(verbytes);
					int.TryParse(tt, out ret);
				}catch(Exception err)
				{
					Debug.Log(err.Message);
				}
			}
		return ret;
	}
	
	private string GetLocalJson()
	{
		string ret = string.Empty;
		if(File.Exists(LocalSavePath + JsonFileName))
		{
			try{
				byte[] verbytes = Global.ReadBytes(LocalSavePath + JsonFileName);
				ret = Encoding.UTF8.GetString(verbytes);
			}catch(Exception err)
			{
				Debug.Log(err.Message);
			}
		}
		return ret;
	}
	
	IEnumerator GetNetJson(byte[] netverbytes)
	{
		string url = "http://" + Global.GetBestIP() + "/asset/qmsf/data/json/newunlock/" + JsonFileName;
		WWW www = new WWW(url);
		yield return www;
		if(www.error != null)
		{
			Debug.Log(www.error+"\nURL = "+url);
			string json = GetLocalJson();
			if (!string.IsNullOrEmpty(json)) SetJson(json);
		}else{
			
			// The version and JSON are cached before parsing, so the next run compares against
			// this version.
			SaveNetParam(netverbytes, www.bytes);
			
			string text = System.Text.UTF8Encoding.UTF8.GetString(www.bytes);
			if(!string.IsNullOrEmpty(text))
			{
				SetJson(text);
			}else{
				Debug.Log("NetJsonIsNullOrEmpty");
			}
		}		
	}
	
	
	private void SaveNetParam(byte[] netverbytes, byte[] netjsonbytes)
	{
		try{
			Global.WriteBytes(LocalSavePath + VerFileName, netverbytes);
			Global.WriteBytes(LocalSavePath + JsonFileName, netjsonbytes);
		}catch(Exception err){
			Debug.Log(err.Message);
		}
	}
}
