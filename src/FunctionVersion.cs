/*
 * Tracks a version number for each feature to tell whether a feature has something new. Start
 * loads the bundled XML into ApkVerions, and RequestNetVersion loads the server copy into
 * NewVerions. HasNew compares the server number with the one stored in PlayerPrefs, falling back
 * to the bundled number; UpdateVersion stores the server number so that HasNew turns false. Both
 * loads are asynchronous, so the static lookups need their dictionary filled first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using AFEngine;

public class FunctionVersion : MonoBehaviour {
	/// <summary>
	/// Set in Awake; RequestNetVersion calls through it, reaching the most recently awakened
	/// instance.
	/// </summary>
	public static FunctionVersion instance;

	//新版本将覆盖老版本
	//玩家cache的老版本，每次进入游戏检查
	private static Dictionary<string, int> NewVerions;
	private static Dictionary<string, int> ApkVerions;

	string apkVersionXmlPath = string.Empty;
	string NewFunctionXmlURL = string.Empty;

	void Awake ()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		apkVersionXmlPath = Global.ASSERT_PATH + "xml/FunctionVersion.xml";
		Global.netload.LoadText(apkVersionXmlPath, LoadApkVersionXml, null, false);
	}
	
	void LoadApkVersionXml(System.Object retVal, System.Object param)
	{
		ApkVerions = loadVersionXml(retVal as string);
	}
	public static void RequestNetVersion()
	{
		instance.GetNewVersion ();
	}
	public void GetNewVersion()
	{
		NewFunctionXmlURL = InterSource.StaticData.MAINURL + "data/xml/FunctionVersion.xml";
		Global.netload.LoadText(NewFunctionXmlURL, LoadNewVersionXml, null, false);
	}
	
	void LoadNewVersionXml(System.Object retVal, System.Object param)
	{
		NewVerions = loadVersionXml (retVal as string);
	}
	public static int getCachedVersion(string functionName)
	{
		// The PlayerPrefs key is the feature name, and the bundled version is only its default; a
		// name missing from the bundled file throws.
		return PlayerPrefs.GetInt (functionName, ApkVerions [functionName]);
	}
	
	public static int getNewVersion(string functionName)
	{
		return NewVerions [functionName];
	}
	public static void UpdateVersion(string functionName)
	{
		PlayerPrefs.SetInt(functionName,NewVerions[functionName]);
	}
	public static bool HasNew(string functionName)
	{
		return getNewVersion(functionName) > getCachedVersion(functionName);
	}
	private Dictionary<string, int> loadVersionXml(string xml)
	{
		Dictionary<string, int> funCfg = new Dictionary<string, int>(50);
		string functionName;
		int functionVersion;
		

		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(xml);							
		
		XmlNodeList functionlist = xmlDoc.DocumentElement.ChildNodes;
		// Only the first attribute of each child is read: its name is the feature and its value
		// the version, so <f chat="3"/> maps chat to 3. Non-numeric values become 0, and a
		// repeated name makes Add throw.
		for (int i = functionlist.Count - 1; i >= 0 ; i--)
		{
			XmlNode fnode = functionlist[i];
			XmlAttributeCollection flist = fnode.Attributes;
			functionName = flist.Item(0).Name; 
			if (!int.TryParse(flist.Item(0).Value, out functionVersion))
			{
				functionVersion = 0;
			}
			funCfg.Add(functionName, functionVersion);
		}
		return funCfg;
	}
}
