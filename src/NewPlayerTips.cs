/*
 * Runs the welcome panel for a new player: it fills in the character name and intro text and
 * animates a looping shine sprite. After StartGame it fades the panel out and then sends RESTORE
 * to the UI receiver.
 */
using UnityEngine;
using InterMsg;

public class NewPlayerTips : MonoBehaviour
{
    public UILabel mNameLabel;
    public UILabel mDesp;
    public UILabel mTips;
    public UITexture mLogo;
    public BoxCollider mBgBoxCollider;
    public Transform mHeiDi;
    public Transform mContent;

    public UISprite XiaoGuo;
    float ShinePicx = 0;
    int ShinePicState = 0;


    bool mIsQuit = false;
    UIPanel mUiPanel;
    void Awake()
    {
        mUiPanel = GetComponent<UIPanel>();
        // The collider spans four screens and the dark backdrop two, so both cover the view.
        mBgBoxCollider.size = new Vector3(Screen.width * 4, Screen.height * 4, 1.0f);
        mHeiDi.localScale = new Vector3(Screen.width * 2, Screen.height * 2, 1);
        mNameLabel.text = Global.mInterClient.mMainCharacter.mName;
        mDesp.text = "千年的浩劫让人类被命运奴役，\n我一直在等待那位逆天改命的王者。\n\n你一定会在这块大陆上书写自己的历史！";
        mTips.text = "点击按钮 - 开始游戏\n";
        mContent.localPosition = new Vector3(-57.58f, -46, 0);
    }

    void Start()
    {
        Global.SetLogo("NewPlayerTip", mLogo);
    }

    void Update()
    {
        ShinePicx += Time.deltaTime / Time.timeScale;
        // Every 0.14 unscaled seconds the shine moves to the next sprite, "00" through "05", then
        // back to "00".
        if (ShinePicx >= 0.14f)
        {
            ShinePicx = 0;
            ShinePicState++;
            if (ShinePicState > 5)
            {
                ShinePicState = 0;
            }
            if (XiaoGuo != null)
            {
                XiaoGuo.spriteName = "0" + ShinePicState.ToString();
            }
        }

        if (mIsQuit)
        {
            if (mUiPanel != null)
            {
                mUiPanel.alpha -= Time.deltaTime;
                // Fades over about one second; RESTORE is sent once, because mIsQuit is cleared
                // when alpha reaches 0.
                if (mUiPanel.alpha <= 0)
                {
                    mUiPanel.alpha = 0;
                    mIsQuit = false;

                    InterSource.Msgparam param = new InterSource.Msgparam();
                    param.msgType = InterSource.MsgCode.RESTORE;
                    Global.mUIReceive.SendMessage("uiToui", param);
                }
            }
        }
    }

    public void StartGame()
    {
        mIsQuit = true;
        // The welcome sound plays only when the product name contains one of these strings.
        if (Application.productName.Contains("全民SF") || Application.productName.Contains("全民sf") || Application.productName.Contains("全民私服"))
        {
            Global.uiMsgReceive.PlayWelcomeSound();
        }
    }
}
