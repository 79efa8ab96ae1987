/*
 * Drives a clickable widget whose look is an image fetched by URL, with its role set by Part. On
 * click, Top and Left widgets mark themselves current on the owning ShenQiShenJia and reload their
 * image. A Right widget either spawns a notice copy of the widget prefab, passes a link to
 * XmlDataParse, or sends its message. LoadTex picks a URL by Part and TabState, then resolves it
 * in a fixed order: a "local" URL read from LocalFilePath, a network fetch when TopLoadFromNet is
 * set, a cached file under LocalSavePath, or else a download. GetImgData applies the downloaded
 * bytes and caches them.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class SQSJWidget : MonoBehaviour {
	public UITexture Tex;
	public GameObject XuanZhong;
	public Shader mShader;
	public ShenQiShenJia sqsj;
	public int mIndex;
	public UITexture BuyButton;
	public int BuyButtonPosX = 0;
	public int BuyButtonPosY = 0;
	public string Part = string.Empty;
	public string BTMSG = string.Empty;
	public string unselecturl = string.Empty;
	public string selectedurl = string.Empty;

	public string TabState = string.Empty;

	public string SureBuy = string.Empty;
	public string NoticeUrl = string.Empty;

	public XmlDataParse _XmlDataParse;

	public UILabel BuyTip;
	public GameObject LeftCollider;
	public GameObject RightCollider;
	
	private static Dictionary<string, int> so;
	private static Dictionary<string, int> sq;
	// Use this for initialization
	void Start () {
		// Looked up once here; OnClick reads it for BTMSG values containing "event".
		_XmlDataParse = GameObject.Find ("Game").GetComponent<XmlDataParse>();
	}
	void OnClick(){
		Global.OpenCloseSound();
		switch (Part) {
		case "Top":
			// A click on the index that is already current does nothing, so IconTalk is sent only
			// when the tab changes.
			if (sqsj.TopCurState != mIndex) {
				sqsj.TargetButtonBgChange(Part);
				// TabState is set before LoadTex so that the Top branch loads selectedurl.
				TabState = "1";
				LoadTex();
				sqsj.TopCurState = mIndex;
				Global.mInterClient.IconTalk("hjwq", string.Empty, BTMSG);
			}
			break;
		case "Left":
			if (sqsj.LeftCurState != mIndex) {
				sqsj.TargetButtonBgChange(Part);
				TabState = "1";
				LoadTex();
				sqsj.LeftCurState = mIndex;
				Global.mInterClient.IconTalk("hjwq", string.Empty, BTMSG);
			}
			break;
		case "Right":
			// The notice is a fresh copy of the widget prefab, parented under this widget and
			// restyled, rather than a separate panel type.
			if(BTMSG == "OpenBuyNotice"){
				GameObject NoticePanel = (GameObject)GameObject.Instantiate(sqsj.WidgetPrefab);
				NoticePanel.name = "NoticePanel";
				NoticePanel.transform.parent = this.transform;
				NoticePanel.transform.localScale = Vector3.one;
				NoticePanel.transform.localPosition = new Vector3(-175, 27, -2);
				// Raising the depth by 3 draws the copy above this widget's panel.
				NoticePanel.GetComponent<UIPanel>().depth += 3;
				SQSJWidget nsqsj = NoticePanel.GetComponent<SQSJWidget>();
				nsqsj.XuanZhong.SetActive(false);
				nsqsj.BuyButton.gameObject.SetActive(false);
				nsqsj.LeftCollider.SetActive(true);
				nsqsj.RightCollider.SetActive(true);
				// Part "Notice" matches no case in OnClick or LoadTex, so the copy skips both; its
				// SureBuy is what queding later sends.
				nsqsj.Part = "Notice";
				BoxCollider box = NoticePanel.GetComponent<BoxCollider>();
				box.center = new Vector3(0, 0, 0);
				// The copy's collider spans 1080 by 600 units around its centre.
				box.size = new Vector3(270 * 4, 150 * 4, 0);
				nsqsj.SureBuy = SureBuy;
				nsqsj.BuyTip.text = BuyTip.text;
				nsqsj.BuyTip.fontSize = 28;
				nsqsj.BuyTip.gameObject.transform.localPosition = new Vector3(0,25,-1);
				nsqsj.BuyTip.gameObject.transform.localScale = new Vector3(1f,1,1);
				byte[] data = null; 
				// This follows the LoadTex lookup order without the TopLoadFromNet step. The
				// copy's BuyTip is shown only once its image is set, either here or in GetImgData.
				if(NoticeUrl.Split(':')[0].Contains("local")){
					StartCoroutine(GetImgData(NoticeUrl,0,nsqsj,true)); 
				}else if(File.Exists(sqsj.LocalSavePath+sqsj.GetLastPath(NoticeUrl))){
					data = Global.ReadBytes(sqsj.LocalSavePath+sqsj.GetLastPath(NoticeUrl));
					nsqsj.Tex.shader = mShader;
					nsqsj.Tex.mainTexture = Global.byte2texture(data);
					nsqsj.Tex.MakePixelPerfect();
					nsqsj.BuyTip.gameObject.SetActive(true);
				}else{
					StartCoroutine(GetImgData(NoticeUrl,0,nsqsj,false));                
				}
				return;
			}
			// Link text containing "event" goes to XmlDataParse and sends no IconTalk.
			if(BTMSG.Contains("event")){
				_XmlDataParse.ParseLinkText(BTMSG, string.Empty, false, 0);
				return;
			}else{
				Global.mInterClient.IconTalk("hjwq", string.Empty, BTMSG);
			}
			break;
		}
	}

	/// <summary>
	/// Sends the stored SureBuy message, then destroys this widget through quxiao.
	/// </summary>
	void queding(){
			Global.mInterClient.IconTalk("hjwq",string.Empty,SureBuy);
			quxiao();

	}
	void quxiao(){
		Destroy (this.gameObject);
	}

	public void LoadTex () {
		switch (Part) {
		case "Top":
			XuanZhong.SetActive(false);
			BuyTip.gameObject.SetActive(false);
			BuyButton.gameObject.SetActive(false);
			LeftCollider.SetActive(false);
			RightCollider.SetActive(false);
			if(TabState == "0"){
				// Only the text before the first ':' is tested, so "local:x.png" makes GetImgData
				// read LocalFilePath + "x.png".
				if(unselecturl.Split(':')[0].Contains("local"))
					StartCoroutine(GetImgData(unselecturl,0,null,true));
				else if(sqsj.TopLoadFromNet)
					StartCoroutine(GetImgData(unselecturl,0,null,false));
				else if(File.Exists(sqsj.LocalSavePath+sqsj.GetLastPath(unselecturl))){
					byte[] data1 = Global.ReadBytes(sqsj.LocalSavePath+sqsj.GetLastPath(unselecturl));
					Tex.shader = mShader;
					Tex.mainTexture = Global.byte2texture(data1);
					Tex.MakePixelPerfect();
				}else
					StartCoroutine(GetImgData(unselecturl,0,null,false)); 
			}else{
				if(selectedurl.Split(':')[0].Contains("local"))
					StartCoroutine(GetImgData(selectedurl,0,null,true));
				else if(sqsj.TopLoadFromNet)
					StartCoroutine(GetImgData(selectedurl,0,null,false));
				else if(File.Exists(sqsj.LocalSavePath+sqsj.GetLastPath(selectedurl))){
					byte[] data1 = Global.ReadBytes(sqsj.LocalSavePath+sqsj.GetLastPath(selectedurl));
					Tex.shader = mShader;
					Tex.mainTexture = Global.byte2texture(data1);
					Tex.MakePixelPerfect();
				}else
					StartCoroutine(GetImgData(selectedurl,0,null,false));
			}
			break;
		case "Left":
			if(TabState == "0"){
				// A Left widget always loads unselecturl; TabState only toggles the XuanZhong
				// object.
				XuanZhong.SetActive(false);
			}else{
				XuanZhong.SetActive(true);
			}
			BuyTip.gameObject.SetActive(false);
			BuyButton.gameObject.SetActive(false);
			LeftCollider.SetActive(false);
			RightCollider.SetActive(false);
			if(unselecturl.Split(':')[0].Contains("local"))
				StartCoroutine(GetImgData(unselecturl,0,null,true));
			else if(sqsj.TopLoadFromNet)
				StartCoroutine(GetImgData(unselecturl,0,null,false));
			else if(File.Exists(sqsj.LocalSavePath+sqsj.GetLastPath(unselecturl))){
				byte[] data1 = Global.ReadBytes(sqsj.LocalSavePath+sqsj.GetLastPath(unselecturl));
				Tex.shader = mShader;
				Tex.mainTexture = Global.byte2texture(data1);
				Tex.MakePixelPerfect();
			}else
				StartCoroutine(GetImgData(unselecturl,0,null,false));
			break;
		case "Right":
			XuanZhong.SetActive(false);
			BuyTip.gameObject.SetActive(false);
			LeftCollider.SetActive(false);
			RightCollider.SetActive(false);
			if(unselecturl.Split(':')[0].Contains("local"))
				StartCoroutine(GetImgData(unselecturl,0,null,true));
			else if(sqsj.TopLoadFromNet)
				StartCoroutine(GetImgData(unselecturl,0,null,false));
			else if(File.Exists(sqsj.LocalSavePath+sqsj.GetLastPath(unselecturl))){
				byte[] data1 = Global.ReadBytes(sqsj.LocalSavePath+sqsj.GetLastPath(unselecturl));
				Tex.shader = mShader;
				Tex.mainTexture = Global.byte2texture(data1);
				Tex.MakePixelPerfect();
				// Setting a Right widget's background ends the owner's loading state, just as
				// GetImgData does for the network path.
				sqsj.NodateRes = false;
				sqsj.Loading.SetActive(false);
			}else
				StartCoroutine(GetImgData(unselecturl,0,null,false));
			if(TabState == "0"){
				BuyButton.gameObject.SetActive(false);
			}else{
				// Type 1 routes this image to BuyButton instead of Tex.
				if(selectedurl.Split(':')[0].Contains("local"))
					StartCoroutine(GetImgData(selectedurl,1,null,true));
				else if(sqsj.TopLoadFromNet)
					StartCoroutine(GetImgData(selectedurl,1,null,false));
				else if(File.Exists(sqsj.LocalSavePath+sqsj.GetLastPath(selectedurl))){
					byte[] data1 = Global.ReadBytes(sqsj.LocalSavePath+sqsj.GetLastPath(selectedurl));
					BuyButton.shader = mShader;
					BuyButton.mainTexture = Global.byte2texture(data1);
					BuyButton.MakePixelPerfect();
				}else
					StartCoroutine(GetImgData(selectedurl,1,null,false));
				// The button is placed and shown at once, even while a coroutine is still fetching
				// its image.
				BuyButton.gameObject.transform.localPosition = new Vector3(BuyButtonPosX,BuyButtonPosY,-1);
				BuyButton.gameObject.SetActive(true);
			}
			break;
		}
	}


	/// <summary>
	/// Type 0 sets Tex, or wid's Tex when wid is given; any other type sets BuyButton. When islocal
	/// is set, url is rewritten and the result is not cached.
	/// </summary>
	IEnumerator GetImgData(string url,int type,SQSJWidget wid,bool islocal){
		if(islocal){
			url = sqsj.LocalFilePath+url.Split(':')[1];
		}
		WWW getData = new WWW(url);
		yield return getData;
		// On error the target keeps its previous texture and nothing is written.
		if (getData.error != null) {
			Debug.Log ("GetImgDataError:" + getData.error);
		} else {
			if(type == 0){
				if(wid == null){
					Tex.shader = mShader;
					Tex.mainTexture = Global.byte2texture(getData.bytes);
					Tex.MakePixelPerfect();
					if(Part == "Right"){
						sqsj.NodateRes = false;
						sqsj.Loading.SetActive(false);
					}
				}else{
					wid.Tex.shader = mShader;
					wid.Tex.mainTexture = Global.byte2texture(getData.bytes);
					wid.Tex.MakePixelPerfect();
					wid.BuyTip.gameObject.SetActive(true);
				}
			}else{
				BuyButton.shader = mShader;
				BuyButton.mainTexture = Global.byte2texture(getData.bytes);
				BuyButton.MakePixelPerfect();
			}
			if(!islocal){
				// The file is saved under the same LocalSavePath + GetLastPath(url) name that
				// LoadTex checks, so later loads read it unless TopLoadFromNet forces a fetch.
				Global.WriteBytes(sqsj.LocalSavePath+sqsj.GetLastPath(url),getData.bytes);
			}
		}
	}
}
