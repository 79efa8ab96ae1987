/*
 * Stand-alone code redemption: the button handler rejects empty input, then posts the character
 * name, trimmed code and session id to the gift script beside Global.server. On code 1 it passes
 * the code to Recieve.ExchangeGiftCode before asking for a gift refresh 0.1 s later. Any other
 * code shows the returned message.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using InterMsg;
public class Jihuoma : MonoBehaviour {
	
	public UIInput uiInput;
	
	public GameObject jihuoBtn;
	
	private Recieve mRecieve;
	
	void Start () {
		
		UIEventListener.Get(jihuoBtn).onClick = OnJihuoClick;
		// Recieve is looked up once, by object name, when the component starts.
		mRecieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
	}
	
	private void OnJihuoClick(GameObject obj)
	{
		Global.OpenCloseSound();
		
		if(string.IsNullOrEmpty(uiInput.value))
		{
			Global.Alert("请输入激活码");
			return;
		}
		
		StartCoroutine(GET());
	}
	
	IEnumerator GET()
	{
		WWWForm form = new WWWForm();
		form.AddField("name",((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mName);
		form.AddField("code",uiInput.value.Trim());
		form.AddField("sid",Global.mInterClient.SessionID());

		// Upload to a cgi script
		string gotourl = string.Empty;
		if (!string.IsNullOrEmpty(Global.server) && Global.server.Contains("/")) {
			gotourl = Global.server.Substring (0, Global.server.LastIndexOf ("/")) + "/newgetgift.php";
		} else {
			gotourl = "http://" + Global.GetBestIP()+ "/newgetgift.php";
		}
		
		WWW GETTalk = new WWW(gotourl,form);
		yield return GETTalk;
		if (GETTalk.error != null)
		{
			Global.Alert("礼包领取失败!");
		}
		else
		{
			string data = GetBetween(GETTalk.text,"{","}");
			JsonData sbytjson = JsonMapper.ToObject(data);
			int code = (int)sbytjson["code"];
			string msg = (string)sbytjson["msg"];
			
			if(code==1)
			{
				// The input is read again here, so the code passed on is the field's value when
				// the response arrives.
				if(mRecieve != null && !string.IsNullOrEmpty(uiInput.value))
				{
					mRecieve.ExchangeGiftCode(uiInput.value.Trim());
				}
				
				Invoke("RefreshGift",0.1f);
				//礼包兑换成功
			}
			else
			{
				Global.Alert(msg);
			}
			
			if (GETTalk != null && GETTalk.assetBundle != null) GETTalk.assetBundle.Unload(false);
		}
		GETTalk = null;
	}
	
	/// <summary>
	/// Returns the span from the first start to the last end, inclusive, or null when either is
	/// missing.
	/// </summary>
	string GetBetween(string src, string start, string end)
	{
		string vRetVal = null;
		int srcIdx, endIdx;
		srcIdx = src.IndexOf(start);
		if (srcIdx > -1)
		{
			endIdx = src.LastIndexOf(end);
			if (endIdx > -1)
			{
				int length = endIdx - srcIdx + 1;
				if (length > 0)
					vRetVal = src.Substring(srcIdx, length);
			}
		}
		return vRetVal;
	}
	
	public void RefreshGift()
	{
		Global.mInterClient.FreshGift();
	}
}
