using UnityEngine;
using InterMsg;


public class ActivateTips : MonoBehaviour
{

    public UILabel NameLabel;
    public UITexture SkillTex;
    public ChatMessage _ChatMessage;
    float time = 0;
    InterSkill mInterSkill = null;
    int mSkilltype;
    public void GetSkillActive(object msg)
    {
        int mSkillType = (int)msg;
        Invoke("StartAnim", 2.5f);
        lock (Global.mInterClient.mMainCharacter.mSkills)
        {
            foreach (object mKey in Global.mInterClient.mMainCharacter.mSkills.Keys)
            {
                InterSkill mSkillLocal = (InterSkill)Global.mInterClient.mMainCharacter.mSkills[mKey];
                if (mSkillLocal.mTypeID == mSkillType)
                {
                    //设置技能图片
                    string tempTexName = "data/s/skill" + mSkillLocal.mTypeID.ToString() + ".jpg";
                    Global.netload.LoadData(tempTexName, new AFEngine.LoadCallback(LoadDone), null);
                    NameLabel.text = SkillParam.SkillName[((int)mSkillLocal.mTypeID).ToString()];
                    if (mSkillLocal.mTypeID == 401 || mSkillLocal.mTypeID == 504 || mSkillLocal.mTypeID == 405)
                    {
                        DisplayMap.mTarget.SetDefaultSkill(mSkillLocal.mTypeID);
                        DisplayMap.mOneSkill = mSkillLocal.mTypeID;
                    }

                    mInterSkill = mSkillLocal;
                    ///技能类型保存！1101
                    mSkilltype = mSkillType;
                    break;
                }
            }
        }

        if (SkillParam.data != null && mInterSkill != null)
        {
            for (int i = 0; i < SkillParam.data.GetLength(0); i++)
            {
                if ((SkillParam.data[i, 0] == mInterSkill.mTypeID) && (SkillParam.data[i, 1] == 0))
                {
                    InterSource.Msgparam mMsgparam = new InterSource.Msgparam();
                    mMsgparam.msgType = InterSource.MsgCode.HPSKILLSHOW;
                    System.Collections.Generic.Dictionary<string, object> mdicLocal = new System.Collections.Generic.Dictionary<string, object>();
                    mdicLocal["SkillID"] = mSkilltype;//技能类型1101
                    mdicLocal["Pos"] = SkillTex.transform.position;
                    mMsgparam.param = mdicLocal;
                    Global.mUIReceive.SendMessage("uiToui", mMsgparam);
                    break;
                }
            }
        }

        if (SkillUtil.IsUtimateSkill(mSkillType))
        {
            Destroy(this.gameObject);
        }
    }

    void LoadDone(object retValue, object param)
    {
        byte[] tempPicBytes = (byte[])retValue;
        if (tempPicBytes != null)
        {
            Texture2D _TempTex = Global.byte2texture(tempPicBytes);
            if (_TempTex!=null)
            {
                SkillTex.mainTexture = _TempTex;
            }
        }
    }

    void StartAnim()
    {
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", new Vector3(0.001f, 0.001f, 1f),
                       "time", 0.4f,
                       "easeType", iTween.EaseType.linear,
                       "islocal", true,
                       "oncomplete", "CloseActivate",
                       "oncompleteparams", true,
                       "oncompletetarget", this.gameObject));
    }

    public void CloseActivate(bool gc_clean = true)
    {
        iTween.Stop(this.gameObject);
        InterSource.Msgparam mMsgparam = new InterSource.Msgparam();
        mMsgparam.msgType = InterSource.MsgCode.CloseActivate;
        mMsgparam.param = gc_clean;
        Global.mUIReceive.SendMessage("uiToui",mMsgparam);
    }
    void OnDestroy()
    {
        iTween.Stop(this.gameObject);
        _ChatMessage.IsShowSkillTip = false;
    }
}
