/*
 * Fills fixed captions for the help title and the description panel's level and point labels when
 * the component starts. The attribute, help content, current-amount and buy labels are not written
 * here.
 */
using UnityEngine;

public class SpiritTextShow : MonoBehaviour {

    //元神panel
    public UILabel spiritATNLabel;
    public UILabel spiritINTLabel;
    public UILabel spiritTITLabel;
    public UILabel spiritDEFLabel;
    public UILabel spiritRESLabel;
    public UILabel spiritLIFELabel;
    public UILabel curHasLabel;

    //帮助说明
    public UILabel spiritHelpTitle;
    public UILabel spiritHelpContent;

    //描述panel
    public UILabel descPanelCurLevel;
    public UILabel descPanelNextLevel;
    public UILabel descPanelLevel1;
    public UILabel descPanelLevel2;
    public UILabel descPanelDian1;
    public UILabel descPanelDian2;

    //购买panel
    public UILabel buyPanelNotEnough;

    void Start()
    {
        this.InitializeCharacter();
    }

    /// <summary>
    /// Only static captions are set. Both level-suffix labels get the same text, and so do both
    /// point-suffix labels.
    /// </summary>
    private void InitializeCharacter()
    {
        spiritHelpTitle.text = "元神境界帮助说明";
        descPanelCurLevel.text = "当前等级:";
        descPanelNextLevel.text = "下一等级:";
        descPanelLevel1.text = "级";
        descPanelLevel2.text = "级";
        descPanelDian1.text = "点";
        descPanelDian2.text = "点";
    }
}
