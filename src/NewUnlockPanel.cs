/*
 * Shows one unlocked feature from a NewUnlockDef. Open and Close send UI messages that create or
 * remove the panel, and Init fills in the labels and starts loading the icon. The OK button closes
 * the panel and asks the loader for the next unlockable definition.
 */
using UnityEngine;
using InterSource;
using InterMsg;
using AFEngine;

public class NewUnlockPanel : MonoBehaviour
{
    public UITexture textureIcon;
    public UILabel labelUp;
    public UILabel labelText;
    public UILabel labelDown;
	public GameObject TeXiao;
	
    public GameObject objLoading;

    public static void Open(NewUnlockDef def)
    {
        Msgparam param = new Msgparam();
        param.msgType = InterSource.MsgCode.NewUnlockPanelOpen;
        param.param = def;
        Global.uiMsgReceive.uiToui(param);
    }

    public static void Close()
    {
        Msgparam param = new Msgparam();
        param.msgType = InterSource.MsgCode.NewUnlockPanelClose;
        Global.uiMsgReceive.uiToui(param);
    }
	
	void Start()
	{
		TeXiaoTween();
	}

    public void Init(object param)
    {
        NewUnlockDef def = (NewUnlockDef)param;

        // The loading indicator stays visible until LoadTextureDone gets a texture.
        string path = "data/i/" + ToolsID2String.tran(def.icon) + ".png";
        objLoading.SetActive(true);
        Global.netload.LoadData(path, LoadTextureDone, null);

        labelUp.text = "恭喜你，新" + def.name + "解锁！";
        labelText.text = def.text;
        labelDown.text = "快去搜集材料，升级" + def.name + "吧！";
    }

    void LoadTextureDone(object retValue, object param)
    {
        byte[] retVal = (byte[])retValue;
        // With no data or a texture that fails to build, the icon stays empty and the loading
        // indicator remains shown.
        if (retVal == null)
        {
            return; ;
        }
        Texture2D tmpText = Global.byte2texture(retVal);
        if (tmpText == null)
        {
            return;
        }
        textureIcon.mainTexture = tmpText;
        textureIcon.MakePixelPerfect();
		
		objLoading.SetActive(false);
    }
	
	void TeXiaoTween()
	{
		Quaternion start = new Quaternion(0,0,360,0);
		Quaternion end = new Quaternion(0,0,0,0);
		TeXiao.transform.localRotation = start;
		// Spins the effect from 360 to 0 degrees over 20 seconds, looping.
		TweenRotation tr = TweenRotation.Begin(TeXiao,20,end);
		tr.from = new Vector3(0,0,360);
		tr.to = new Vector3(0, 0, 0);
		tr.style = UITweener.Style.Loop;
	}

    public void OnOkClick()
    {
        Close();
        // The panel is closed first and the next unlockable definition is opened, so panels appear
        // one at a time.
        Global.uiMsgReceive._DisplayGround.newUnlockDefLoader.TryShowNewUnlockPanel();
    }
}
