/*
 * Two loaders with the same flow fill a list of InterMsg definitions from JSON: one builds
 * LingHunSuoLianDef records and the other builds LingHunSuoLianMaxDef records. BeginLoadJson
 * clears the list and starts a coroutine on the given MonoBehaviour that downloads a small version
 * file. If that integer is above the cached version, the JSON is downloaded and written to the
 * local cache; otherwise the cached JSON is used. Network failures also fall back to the cached
 * JSON. Parsed records are appended to the list and the caller's callback then runs, so GetList
 * should be read only after that callback.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using InterMsg;
public class LingHunSuoLianDefLoader
{
    /// <summary>
    /// Filled in JSON array order by MakeDefs and cleared by BeginLoadJson, so a second load starts
    /// empty rather than appending to the first.
    /// </summary>
    List<InterMsg.LingHunSuoLianDef> defList = new List<LingHunSuoLianDef>();
    public delegate void LoadJsonDone();
    /// <summary>
    /// Invoked by SetJson and LoadLocalJson after parsing; null is allowed and simply skipped.
    /// </summary>
    private LoadJsonDone loadJsonDone;
    /// <summary>
    /// Host for the coroutines; GetVerUrl reuses it to start the second download, so it must stay
    /// active until loading finishes.
    /// </summary>
    private MonoBehaviour mono;

    /// <summary>
    /// Set at the start of DownLoadVer, so GetLocalVer and GetLocalJson only see a valid path once
    /// a load has begun.
    /// </summary>
    private string LocalSavePath;
    private string VerFileName = "linghunsuolianver.txt";
    private string JsonFileName = "linghunsuolian.json";

    public List<InterMsg.LingHunSuoLianDef> GetList()
    {
        // Returns the live list rather than a copy, so a later BeginLoadJson clears what callers
        // already hold.
        return defList;
    }
    private void LoadLocalJson()
    {
        // Reads the JSON bundled under Resources instead of the download cache, then parses it and
        // fires the callback the same way SetJson does.
        TextAsset textAsset = UnityEngine.Resources.Load("LingHunSuoLian/linghunsuolian") as TextAsset;
        //所有元素
        MakeDefs(textAsset.ToString(), null);

        if (loadJsonDone != null)
        {
            loadJsonDone();
        }
    }
    public void BeginLoadJson(MonoBehaviour mono, LoadJsonDone loadDone)
    {
        this.mono = mono;
        loadJsonDone = loadDone;
        defList.Clear();
        // Only the version download starts here; every later step continues from its result.
        mono.StartCoroutine(DownLoadVer());
    }

    private void MakeDefs(object retVal, object param)
    {
        // A null input adds nothing and returns quietly; when called from SetJson the callback
        // still runs afterwards.
        if (retVal == null)
        {
            return;
        }
        try
        {
            // Anything other than a top-level JSON array adds no records. If an element fails to
            // parse, the catch ends the loop, so elements before it stay in the list and later
            // ones are skipped.
            JsonData datas = JsonMapper.ToObject((string)retVal);
            if (datas != null && datas.IsArray)
            {
                for (int i = 0; i < datas.Count; i++)
                {
                    InterMsg.LingHunSuoLianDef def = MakeDef(datas[i]);
                    defList.Add(def);
                }
            }
        }
        catch (Exception err)
        {
            UnityEngine.Debug.LogError(err.Message + "\n" + (string)retVal);
        }
    }

    private InterMsg.LingHunSuoLianDef MakeDef(JsonData jd)
    {
        // Each field goes through ToString and int.Parse, so a missing key or non-numeric value
        // throws into the catch in MakeDefs.
        InterMsg.LingHunSuoLianDef def = new LingHunSuoLianDef()
        {
            selfPos = int.Parse(jd["self"].ToString()),
            needPos = int.Parse(jd["needpos"].ToString()),
            needName = jd["needname"].ToString()
        };
        return def;
    }

    //技能攻击参数服务器返回的数据特殊处理下
    private int[] MakeSkillParams(JsonData jd)
    {
        string str = jd.ToString();
        // Splits a '#'-separated string, drops empty pieces and truncates each float toward zero,
        // e.g. "1.5#2##3.9" gives [1, 2, 3].
        string[] arr = str.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
        int[] paramArr = new int[arr.Length];
        for (int i = 0; i < arr.Length; i++)
        {
            paramArr[i] = (int)float.Parse(arr[i]);
        }
        return paramArr;
    }

    private void SetJson(string text)
    {
        MakeDefs(text, null);
        // Runs whether or not any records were parsed, so the callback signals that loading ended,
        // not that it produced data.
        if (loadJsonDone != null)
        {
            loadJsonDone();
        }
    }

    private System.Collections.IEnumerator DownLoadVer()
    {
        LocalSavePath = Global.APP_Path + "/cache1/data/linghunsuolian/";
        string ip = Global.GetBestIP();
        // Only the small version file is fetched first; the JSON itself is downloaded later, and
        // only when the server version is newer.
        string url = "http://" + ip + "/asset/qmsf/data/json/linghunsuolian/" + this.VerFileName;
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error + "\nURL = " + url);
            string json = GetLocalJson();
            // When the cached JSON is empty or missing, nothing is parsed and the callback is not
            // invoked on this path.
            if (!string.IsNullOrEmpty(json)) SetJson(json);
        }
        else
        {
            GetVerUrl(www.text);
        }
    }

    private void GetVerUrl(string msg)
    {
        msg = msg.Trim();
        int netver = 0;
        // A non-integer reply raises an alert and ends the chain without invoking the callback.
        if (int.TryParse(msg, out netver))
        {
            int localver = GetLocalVer();

            // Example: server "5" with cached "3" downloads; server "3" with cached "3" reuses the
            // cache. With no cache the local version is 0, so any positive server version
            // downloads.
            if (netver > localver)
            {
                // The trimmed version text is kept as bytes so it can be written to the cache
                // together with the JSON once that arrives.
                byte[] netverbytes = System.Text.Encoding.UTF8.GetBytes(msg);
                mono.StartCoroutine(GetNetJson(netverbytes));
            }
            else
            {
                string json = GetLocalJson();
                // Unlike the failure paths, this calls SetJson even with an empty string; MakeDefs
                // then adds nothing but the callback still runs.
                SetJson(json);
            }
        }
        else
        {
            Global.Alert("服务器异常，请联系管理员！");
        }
    }

    private int GetLocalVer()
    {
        int res = 0;

        // Both files must exist or 0 is returned, so a version file without its JSON cannot block
        // a fresh download. An unreadable or non-numeric version file also yields 0.
        if (System.IO.File.Exists(LocalSavePath + VerFileName) && System.IO.File.Exists(LocalSavePath + JsonFileName))
        {
            try
            {
                byte[] b = Global.ReadBytes(LocalSavePath + VerFileName);
                string ver = System.Text.Encoding.UTF8.GetString(b);
                int.TryParse(ver, out res);
            }
            catch (Exception err)
            {
                Debug.Log(err.Message);
            }
        }
        return res;
    }

    private string GetLocalJson()
    {
        string res = string.Empty;
        // Returns an empty string, never null, when the file is absent or reading fails.
        if (System.IO.File.Exists(LocalSavePath + JsonFileName))
        {
            try
            {
                byte[] b = Global.ReadBytes(LocalSavePath + JsonFileName);
                res = System.Text.Encoding.UTF8.GetString(b);
            }
            catch (Exception err)
            {
                Debug.Log(err.Message);
            }
        }
        return res;
    }

    private System.Collections.IEnumerator GetNetJson(byte[] netverbytes)
    {
        string ip = Global.GetBestIP();
        string url = "http://" + ip + "/asset/qmsf/data/json/linghunsuolian/" + this.JsonFileName;
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error + "\nURL = " + url);
            string json = GetLocalJson();
            if (!string.IsNullOrEmpty(json)) SetJson(json);
        }
        else
        {
            // The version and JSON bytes are cached from the same response before the text is
            // parsed.
            SaveNetParam(netverbytes, www.bytes);
            string text = System.Text.Encoding.UTF8.GetString(www.bytes);
            if (!string.IsNullOrEmpty(text))
            {
                SetJson(text);
            }
            else
            {
                // An empty body leaves the list empty and skips the callback.
                Debug.Log("NetJsonIsNullOrEmpty");
            }
        }
    }

    private void SaveNetParam(byte[] netverbytes, byte[] netjsonbytes)
    {
        // Write failures are only logged; the caller still parses the downloaded text.
        try
        {
            Global.WriteBytes(LocalSavePath + VerFileName, netverbytes);
            Global.WriteBytes(LocalSavePath + JsonFileName, netjsonbytes);
        }
        catch (Exception err)
        {
            Debug.Log(err.Message);
        }
    }
}
/// <summary>
/// Same download-and-cache chain as LingHunSuoLianDefLoader, but with its own version and JSON file
/// names inside the same cache folder, so the two caches are kept apart.
/// </summary>
public class LingHunSuoLianMaxDefLoader
{
    List<InterMsg.LingHunSuoLianMaxDef> defList = new List<LingHunSuoLianMaxDef>();
    public delegate void LoadJsonDone();
    private LoadJsonDone loadJsonDone;
    private MonoBehaviour mono;

    private string LocalSavePath;
    private string VerFileName = "linghunsuolianmaxattributever.txt";
    private string JsonFileName = "linghunsuolianmaxattribute.json";

    public List<InterMsg.LingHunSuoLianMaxDef> GetList()
    {
        return defList;
    }
    private void LoadLocalJson()
    {
        // Bundled fallback for this table, parsed and reported exactly like the downloaded JSON.
        TextAsset textAsset = UnityEngine.Resources.Load("LingHunSuoLian/linghunsuolianmaxattribute") as TextAsset;
        //所有元素
        MakeDefs(textAsset.ToString(), null);

        if (loadJsonDone != null)
        {
            loadJsonDone();
        }
    }
    public void BeginLoadJson(MonoBehaviour mono, LoadJsonDone loadDone)
    {
        this.mono = mono;
        loadJsonDone = loadDone;
        // Clearing here means GetList returns an empty list until the new data has been parsed.
        defList.Clear();
        mono.StartCoroutine(DownLoadVer());
    }

    private void MakeDefs(object retVal, object param)
    {
        if (retVal == null)
        {
            return;
        }
        try
        {
            // Same rule as the other loader: a failing element stops the loop and keeps the
            // records already added.
            JsonData datas = JsonMapper.ToObject((string)retVal);
            if (datas != null && datas.IsArray)
            {
                for (int i = 0; i < datas.Count; i++)
                {
                    InterMsg.LingHunSuoLianMaxDef def = MakeDef(datas[i]);
                    defList.Add(def);
                }
            }
        }
        catch (Exception err)
        {
            UnityEngine.Debug.LogError(err.Message + "\n" + (string)retVal);
        }
    }

    private InterMsg.LingHunSuoLianMaxDef MakeDef(JsonData jd)
    {
        // "group" and "flag" are parsed as integers, while "value_dic" must be a JSON object that
        // MakeDicIntInt converts.
        InterMsg.LingHunSuoLianMaxDef def = new LingHunSuoLianMaxDef()
        {
            group = int.Parse(jd["group"].ToString()),
            flag = int.Parse(jd["flag"].ToString()),
            valueDic = MakeDicIntInt(jd["value_dic"])
        };
        return def;
    }

    private Dictionary<int, int> MakeDicIntInt(JsonData jd)
    {
        Dictionary<int, int> res = new Dictionary<int, int>();
        // Object keys arrive as strings and are parsed to int, as are the values; e.g. {"1": 10,
        // "2": "20"} gives {1: 10, 2: 20}. Two keys that parse to the same number, such as "1" and
        // "01", make Add throw, and MakeDefs catches that.
        System.Collections.IDictionary dic = jd as System.Collections.IDictionary;
        foreach (System.Collections.DictionaryEntry de in dic)
        {
            int key = int.Parse(de.Key.ToString());
            int value = int.Parse(de.Value.ToString());
            res.Add(key, value);
        }
        return res;
    }

    //技能攻击参数服务器返回的数据特殊处理下
    private int[] MakeSkillParams(JsonData jd)
    {
        string str = jd.ToString();
        // Same '#'-split and float truncation as in the other loader.
        string[] arr = str.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
        int[] paramArr = new int[arr.Length];
        for (int i = 0; i < arr.Length; i++)
        {
            paramArr[i] = (int)float.Parse(arr[i]);
        }
        return paramArr;
    }

    private void SetJson(string text)
    {
        MakeDefs(text, null);
        if (loadJsonDone != null)
        {
            loadJsonDone();
        }
    }

    private System.Collections.IEnumerator DownLoadVer()
    {
        // Same folder as the other loader; only the file names below differ.
        LocalSavePath = Global.APP_Path + "/cache1/data/linghunsuolian/";
        string ip = Global.GetBestIP();
        string url = "http://" + ip + "/asset/qmsf/data/json/linghunsuolian/" + this.VerFileName;
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error + "\nURL = " + url);
            string json = GetLocalJson();
            if (!string.IsNullOrEmpty(json)) SetJson(json);
        }
        else
        {
            GetVerUrl(www.text);
        }
    }

    private void GetVerUrl(string msg)
    {
        msg = msg.Trim();
        int netver = 0;
        if (int.TryParse(msg, out netver))
        {
            int localver = GetLocalVer();

            // A missing cached JSON makes the local version 0, forcing a download whenever the
            // server version is positive.
            if (netver > localver)
            {
                byte[] netverbytes = System.Text.Encoding.UTF8.GetBytes(msg);
                mono.StartCoroutine(GetNetJson(netverbytes));
            }
            else
            {
                string json = GetLocalJson();
                SetJson(json);
            }
        }
        else
        {
            Global.Alert("服务器异常，请联系管理员！");
        }
    }

    private int GetLocalVer()
    {
        int res = 0;

        // The version counts only when its JSON file is also present.
        if (System.IO.File.Exists(LocalSavePath + VerFileName) && System.IO.File.Exists(LocalSavePath + JsonFileName))
        {
            try
            {
                byte[] b = Global.ReadBytes(LocalSavePath + VerFileName);
                string ver = System.Text.Encoding.UTF8.GetString(b);
                int.TryParse(ver, out res);
            }
            catch (Exception err)
            {
                Debug.Log(err.Message);
            }
        }
        return res;
    }

    private string GetLocalJson()
    {
        string res = string.Empty;
        if (System.IO.File.Exists(LocalSavePath + JsonFileName))
        {
            try
            {
                byte[] b = Global.ReadBytes(LocalSavePath + JsonFileName);
                res = System.Text.Encoding.UTF8.GetString(b);
            }
            catch (Exception err)
            {
                Debug.Log(err.Message);
            }
        }
        return res;
    }

    private System.Collections.IEnumerator GetNetJson(byte[] netverbytes)
    {
        string ip = Global.GetBestIP();
        string url = "http://" + ip + "/asset/qmsf/data/json/linghunsuolian/" + this.JsonFileName;
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error + "\nURL = " + url);
            string json = GetLocalJson();
            if (!string.IsNullOrEmpty(json)) SetJson(json);
        }
        else
        {
            // The cache is updated before parsing, so on the next start the version comparison
            // uses this download.
            SaveNetParam(netverbytes, www.bytes);
            string text = System.Text.Encoding.UTF8.GetString(www.bytes);
            if (!string.IsNullOrEmpty(text))
            {
                SetJson(text);
            }
            else
            {
                Debug.Log("NetJsonIsNullOrEmpty");
            }
        }
    }

    private void SaveNetParam(byte[] netverbytes, byte[] netjsonbytes)
    {
        try
        {
            Global.WriteBytes(LocalSavePath + VerFileName, netverbytes);
            Global.WriteBytes(LocalSavePath + JsonFileName, netjsonbytes);
        }
        catch (Exception err)
        {
            Debug.Log(err.Message);
        }
    }
}
