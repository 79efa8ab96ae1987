/*
 * On click, for QUITOTHERPANEL, it closes panels through _UIMSG.PanelOut(true, false), then always
 * sends a new, unfilled Msgparam to Global.mUIReceive as "uiToui".
 */
using UnityEngine;
using InterMsg;

public class GamePanelOut : MonoBehaviour
{

    public enum PanelName
    {
        QUITOTHERPANEL = 0,
    }

    public PanelName OutTarget;


    public UIMsgReceive _UIMSG;



    private void OnClick()
    {
        InterSource.Msgparam uiMsg = new InterSource.Msgparam();

        switch (OutTarget)
        {
            case PanelName.QUITOTHERPANEL:
                _UIMSG.PanelOut(true, false);
                break;
            default:
                break;
        }

        Global.mUIReceive.SendMessage("uiToui", uiMsg);
    }

}
