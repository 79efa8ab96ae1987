/*
 * Shows a tip panel for a skill ID by sending open and close requests as UI messages through
 * Global.uiMsgReceive instead of touching the panel directly. Init receives the OpenParam built by
 * Open, starts an asynchronous icon load and fills the labels. When the panel object is destroyed,
 * the stored callback runs with its parameter, so the caller learns that the panel closed.
 */
using UnityEngine;
using InterSource;

public class UtimateSkillTipPanel : MonoBehaviour
{
    public delegate void CloseCallBack(object param);
    public class OpenParam
    {
        public int skillID;
        public CloseCallBack callBack;
        public object callBackParam;
    }
    public UILabel labelSkillTitle;
    public UILabel labelSkillName;
    public UILabel labelSkillDesc;
    public UITexture skillIcon;
    public GameObject mLoading;

    public Shader skillIconShader;
    public Texture2D maskTex;

    OpenParam openParam;


    /// <summary>
    /// Packs the arguments into an OpenParam and sends it as the message payload; Init later casts
    /// that payload back, so the two types must match.
    /// </summary>
    public static void Open(int skillID,CloseCallBack callBack,object callBackParam)
    {
        OpenParam param=new OpenParam();
        param.skillID=skillID;
        param.callBack=callBack;
        param.callBackParam=callBackParam;
        Msgparam temp = new Msgparam();
        temp.msgType = InterSource.MsgCode.NewUtimateSkillTipOpen;
        temp.param = param;
        Global.uiMsgReceive.uiToui(temp);
    }
    public static void Close()
    {
        Msgparam temp = new Msgparam();
        temp.msgType = InterSource.MsgCode.NewUtimateSkillTipClose;
        Global.uiMsgReceive.uiToui(temp);
    }

    public void Init(object param)
    {

        // Stored so that OnDestroy can read the callback from it.
        openParam=(OpenParam)param;
        LoadSKillIcon(openParam.skillID);
        LoadText(openParam.skillID);

    }

    void LoadText(int skillID)
    {
        // Only IDs 106, 414 and 514 set text; any other ID leaves the labels as they were.
        switch (skillID)
        {
            case 106:
                labelSkillTitle.text = "恭喜你，获得终极技能！";
                labelSkillName.text = "烈火斩";
                labelSkillDesc.text = "战士终极技能：放弃技巧尽全力的一击，\n对目标造成大量物理伤害。";
                break;
            case 414:
                labelSkillTitle.text = "恭喜你，获得终极技能！";
                labelSkillName.text = "大冰咆哮";
                labelSkillDesc.text = "召唤强大的冰龙，对范围内的敌人造成魔\n法伤害。";
                break;
            case 514:
                labelSkillTitle.text = "恭喜你，获得终极技能！";
                labelSkillName.text = "群体蛊毒术";
                labelSkillDesc.text = "道士终极技能：使范围内敌人中毒，\n持续15秒对目标造成道攻20%点\n道术伤害；并降低道攻6%点防御。";
                break;
        }

    }

    void LoadSKillIcon(int skillID)
    {
        // For skill 106 this gives data/s/skill106.jpg.
        string icon_path = "data/s/skill"+skillID + ".jpg";
        Global.netload.LoadData( icon_path, LoadIconDone, null, true );
    }

    void LoadIconDone(object retValue,object param)
    {
        byte[] mBytes = ( byte[] )retValue;

        // A failed load or an image that cannot be decoded returns early and leaves the loading
        // indicator visible.
        if( mBytes == null )
        {
            return;
        }

        Texture2D mTexture = Global.byte2texture( mBytes );
        if( mTexture == null )
        {
            return;
        }

        skillIcon.mainTexture = mTexture;
        TransformUtil.SetScale(skillIcon.transform,0.5f);
        mLoading.SetActive(false);
    }

    public void OnClose()
    {
        // Sends the close message instead of destroying the object here.
        Close();
    }

    void OnDestroy()
    {
        if (openParam.callBack != null)
            openParam.callBack(openParam.callBackParam);
    }
    
}
