/*
 * Shows equipment tip text and, 30 seconds later or when called directly, asks the shared UI
 * receiver to close the tip with a CloseEquip message.
 */
using UnityEngine;
using InterMsg;

public class EquipTips : MonoBehaviour 
{
    public UILabel EquipTipLabel;

	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
    void Update () 
    {

    }

    public void ShowEquipTips(object msg)
    {
        string mString = (string)msg;
        EquipTipLabel.text = mString;
        Invoke("CloseShowEquipTipsTimed", 30);
    }

    private void CloseShowEquipTipsTimed()
    {
        CloseShowEquipTips(true);
    }

	/// <summary>
	/// gc_clean is passed along as the message parameter.
	/// </summary>
	public void  CloseShowEquipTips(bool gc_clean=true)
	{
		InterSource.Msgparam param = new InterSource.Msgparam();
		param.msgType = InterSource.MsgCode.CloseEquip; 
		param.param=gc_clean;
		Global.mUIReceive.SendMessage("uiToui", param);
		
		param = null;
	}
}
