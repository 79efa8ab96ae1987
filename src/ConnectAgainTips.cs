/*
 * Fills the reconnect screen: on start it loads the login loading image into the background and
 * scales the black cover to the distance between the message receiver's left/right and top/bottom
 * anchors.
 */
using UnityEngine;

public class ConnectAgainTips : MonoBehaviour 
{
    public UITexture mLoadBg;
    public GameObject BlackBG;
    public UIMsgReceive _uiMsgRec;
	void Start () 
    {
        mLoadBg.mainTexture = Global.TextAssetToTexture("Login/login_loading");
        _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        BlackBG.transform.localScale = new Vector3(_uiMsgRec.rightAnchor.transform.localPosition.x - _uiMsgRec.leftAnchor.transform.localPosition.x, _uiMsgRec.TopAnchor.transform.localPosition.y - _uiMsgRec.DownAnchor.transform.localPosition.y, 1);
	}
}
