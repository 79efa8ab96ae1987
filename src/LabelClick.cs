/*
 * Click handlers for a UILabel that take a link path out of NGUI [url=...] markup and pass it to
 * XmlDataParse.ParseLinkText. UrlLabelClick uses the link under the last touch, and UrlLabelParse
 * uses the first marker in the text.
 */
using UnityEngine;

public class LabelClick : MonoBehaviour {
	public const string URL_TITLE = "[url=";
	public const string URL_TAIL = "]";
	void UrlLabelClick()
	{
		UILabel url = GetComponent<UILabel>();
		string urlpath = url.GetUrlAtPosition(UICamera.lastWorldPosition);
		XmlDataParse.mInstance.ParseLinkText(urlpath,string.Empty,false,0);
	}
	
	void UrlLabelParse(GameObject sender)
	{
		UILabel label = GetComponent<UILabel>();
		string text = label.text;
		int index = text.IndexOf(URL_TITLE);
		if(index >= 0)
		{   // click closes the on-screen messages, to prevent waiting to close them later
			NewFunctionNoticeClose(sender);
			string urlEmbeded = text.Substring(index);
			int tailIndex = urlEmbeded.IndexOf(URL_TAIL);
			// Takes the text between the first "[url=" and the next "]", e.g. "see [url=abc]here"
			// gives "abc".
			string urlpath = urlEmbeded.Substring(URL_TITLE.Length,tailIndex-URL_TITLE.Length);
			XmlDataParse.mInstance.ParseLinkText(urlpath,string.Empty,false,0);			
		}
	}
	
	private static void NewFunctionNoticeClose(GameObject sender) 
	{		
		NewFunctionNotice notice = sender.GetComponentInParent<NewFunctionNotice>();
		if (notice) notice.Close ();		
	}
}
