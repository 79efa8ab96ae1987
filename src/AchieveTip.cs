/*
 * Loads the same achievement JSON as AchieveSystem into mAchieveDate, with the same server version
 * check, download and cache fallback, but builds no UI from it. It turns achievement-change events
 * into tip popups: when an event's "showflag" is 1, the first entry with the event's "id" is sent
 * as a UI_EVENT_TIPSHOW_CHANGED message. Both classes read and write the same cache folder and
 * file names, so one may read a cache the other has just written. An event arriving before the
 * JSON is parsed finds no entries and shows nothing.
 */
using AFEngine;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class AchieveTip : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to the last AchieveTip that woke.
    /// </summary>
    public static AchieveTip Instance;
    private List<AchieveDate> mAchieveDate = new List<AchieveDate>();
    private string VerFileName = "version.txt";
    private string JsonFileName = "uidate.json";
    private string LocalSavePath;
    /// <summary>
    /// Awake sets this to true; the JSON can also set it to true but never to false.
    /// </summary>
    public bool AutoHide = false;

    void OnEnable()
    {
        // The listener lives only while enabled; OnDisable removes the same delegate.
        MsgDispatch.AddListener((int)Events.AchieveChange, OnAchieveChange);
    }

    void OnDisable()
    {
        MsgDispatch.RemoveListener((int)Events.AchieveChange, OnAchieveChange);
    }

    void Awake()
    {
        Instance = this;
        AutoHide = true;
    }

    void Start()
    {
        LocalSavePath = Global.APP_Path + "/cache1/data/achieve/";
        StartCoroutine(DownLoadVer());
    }

    /// <summary>
    /// param must be a Dictionary&lt;object, object&gt; whose "id" and "showflag" hold boxed ints,
    /// or the casts throw. Only a showflag of 1 triggers a tip. The search runs in group order,
    /// then entry order, and return stops at the first matching id.
    /// </summary>
    void OnAchieveChange(object param)
    {
        if (param != null)
        {
            Dictionary<object, object> achieveparam = (Dictionary<object, object>)param;
            if (achieveparam != null)
            {
                if (achieveparam.ContainsKey("id") && achieveparam.ContainsKey("showflag"))
                {
                    int achieveID = (int)achieveparam["id"];
                    int falg = (int)achieveparam["showflag"];
                    if (falg == 1)
                    {
                        foreach (AchieveDate date in mAchieveDate)
                        {
                            foreach (AchieveParam param2 in date.mContent)
                            {
                                if (param2.mID == achieveID)
                                {
                                    // The message name joins "ui" with the enum's integer value,
                                    // so listeners must register under that same string.
                                    MsgDispatch.SendMsg("ui" + (int)UI_EVENT.UI_EVENT_TIPSHOW_CHANGED, param2, true);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fetches the version text. On a network error it uses the cache if non-empty. A parsed
    /// version newer than the cached one triggers GetNetJson; an equal or older one reuses the
    /// cache. Unparseable text shows an alert and loads nothing.
    /// </summary>
    IEnumerator DownLoadVer()
    {
        string url = @"http://" + Global.GetBestIP() +
          @"/asset/qmsf/data/json/achieve/" + VerFileName;
        WWW www = new WWW(url);
        yield return www;

        if (www.error != null)
        {
            Debug.Log(www.error + "\n" + "URL = " + url);
            string json = GetLocalJson();
            if (!string.IsNullOrEmpty(json)) GetJsonDate(json);
        }
        else
        {
            string verstring = www.text.Trim();
            int netver = 0;
            if (int.TryParse(verstring, out netver))
            {
                int localver = GetLocalVer();
                if (netver > localver)
                {
                    // Carries the version bytes so they are written only after the JSON arrives.
                    StartCoroutine(GetNetJson(www.bytes));
                }
                else
                {
                    string json = GetLocalJson();
                    GetJsonDate(json);
                }
            }
            else
            {
                Global.Alert("服务器异常，请联系管理员！");
            }
        }
    }


    /// <summary>
    /// Returns 0 unless both cache files exist and the version parses, so a missing cache always
    /// loses to a positive server version.
    /// </summary>
    int GetLocalVer()
    {
        int ver = 0;
        if (File.Exists(LocalSavePath + VerFileName) && File.Exists(LocalSavePath + JsonFileName))
        {
            try
            {
                byte[] bytes = Global.ReadBytes(LocalSavePath + VerFileName);
                string verstring = Encoding.UTF8.GetString(bytes);
                int.TryParse(verstring, out ver);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }
        return ver;
    }

    /// <summary>
    /// On an error it falls back to the cache. On success both files are saved before parsing, even
    /// when the body is empty, and only a non-empty body is parsed.
    /// </summary>
    IEnumerator GetNetJson(byte[] netverbytes)
    {
        string url = @"http://" + Global.GetBestIP() +
          @"/asset/qmsf/data/json/achieve/" + JsonFileName;
        WWW www = new WWW(url);
        yield return www;

        if (www.error != null)
        {
            Debug.Log(www.error + "\n" + "URL = " + url);
            string json = GetLocalJson();
            if (!string.IsNullOrEmpty(json)) GetJsonDate(json);
        }
        else
        {
            SaveNetParam(netverbytes, www.bytes);
            string json = www.text.Trim();
            if (!string.IsNullOrEmpty(json))
            {
                GetJsonDate(json);
            }
            else
            {
                Debug.Log("NetJsonIsNullOrEmpty");
            }
        }
    }


    /// <summary>
    /// An empty string means no cache or a failed read; the error paths skip parsing in that case.
    /// </summary>
    string GetLocalJson()
    {
        string json = string.Empty;
        if (File.Exists(LocalSavePath + JsonFileName))
        {
            try
            {
                byte[] bytes = Global.ReadBytes(LocalSavePath + JsonFileName);
                json = Encoding.UTF8.GetString(bytes);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }
        return json;
    }

    /// <summary>
    /// Version and JSON are written in that order; any exception is logged, not rethrown.
    /// </summary>
    void SaveNetParam(byte[] netverbytes, byte[] netjsonbytes)
    {
        try
        {
            Global.WriteBytes(LocalSavePath + VerFileName, netverbytes);
            Global.WriteBytes(LocalSavePath + JsonFileName, netjsonbytes);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// Parses the same schema as AchieveSystem but ignores "tiplabel" and "levellabel" and reads
    /// "autohidetip", where only the exact string "true" sets AutoHide. Groups are appended to
    /// mAchieveDate. Any cast or parse exception stops parsing, and the error is logged with the
    /// full text.
    /// </summary>
    void GetJsonDate(string text)
    {
        try
        {
            JsonData json = JsonMapper.ToObject(text.Trim());
            if (json != null)
            {
                if (LoginController.JsonDataContainsKey(json, "autohidetip") && (string)json["autohidetip"] == "true")
                {
                    AutoHide = true;
                }

                if (LoginController.JsonDataContainsKey(json, "date"))
                {
                    JsonData dates = json["date"];
                    if (dates != null)
                    {
                        for (int i = 0; i < dates.Count; ++i)
                        {
                            JsonData date = dates[i];
                            if (date != null)
                            {
                                AchieveDate achievedate = new AchieveDate();
                                if (LoginController.JsonDataContainsKey(date, "key"))
                                {
                                    int.TryParse((string)date["key"], out achievedate.mKey);
                                }
                                if (LoginController.JsonDataContainsKey(date, "count"))
                                {
                                    int.TryParse((string)date["count"], out achievedate.mCount);
                                }
                                if (LoginController.JsonDataContainsKey(date, "title"))
                                {
                                    achievedate.mTitle = (string)date["title"];
                                }
                                if (LoginController.JsonDataContainsKey(date, "special"))
                                {
                                    int.TryParse((string)date["special"], out achievedate.mSpecial);
                                }
                                if (LoginController.JsonDataContainsKey(date, "content"))
                                {
                                    JsonData contents = date["content"];
                                    if (contents != null)
                                    {
                                        for (int j = 0; j < contents.Count; ++j)
                                        {
                                            JsonData param = contents[j];
                                            if (param != null)
                                            {
                                                AchieveParam achievecountent = new AchieveParam();
                                                if (LoginController.JsonDataContainsKey(param, "id"))
                                                {
                                                    int.TryParse((string)param["id"], out achievecountent.mID);
                                                }
                                                if (LoginController.JsonDataContainsKey(param, "name"))
                                                {
                                                    achievecountent.mName = (string)param["name"];
                                                }
                                                if (LoginController.JsonDataContainsKey(param, "need"))
                                                {
                                                    int.TryParse((string)param["need"], out achievecountent.mNeed);
                                                }
                                                if (LoginController.JsonDataContainsKey(param, "achieve"))
                                                {
                                                    achievecountent.mAchieve = (string)param["achieve"];
                                                }
                                                if (LoginController.JsonDataContainsKey(param, "reward"))
                                                {
                                                    achievecountent.mReward = (string)param["reward"];
                                                }
                                                if (LoginController.JsonDataContainsKey(param, "item"))
                                                {
                                                    // The string is split on '_' and empty pieces are
                                                    // skipped. Example: "a__b" gives [a, b] and "a"
                                                    // gives [a].
                                                    string itemtext = (string)param["item"];
                                                    if (!string.IsNullOrEmpty(itemtext))
                                                    {
                                                        if (!itemtext.Contains("_"))
                                                        {
                                                            itemtext += "_";
                                                        }
                                                        string[] itemarray = itemtext.Split('_');
                                                        for (int k = 0; k < itemarray.Length; ++k)
                                                        {
                                                            if (string.IsNullOrEmpty(itemarray[k]))
                                                            {
                                                                continue;
                                                            }
                                                            achievecountent.mItem.Add(itemarray[k]);
                                                        }
                                                    }
                                                }
                                                achievedate.mContent.Add(achievecountent);
                                            }
                                        }
                                    }
                                }
                                // Each group is kept even with no entries; a later call appends
                                // more groups after these.
                                mAchieveDate.Add(achievedate);
                            }

                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message + "\n" + text);
        }
    }
}
