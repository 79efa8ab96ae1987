/*
 * Prepares the attack-mode panel spawned by LeftTopController.ShowModePanel: Init points all six
 * LeftTopSendMsg buttons at the controller and moves the mTips marker under the button for the
 * character's current mode.
 */
using UnityEngine;
using AFEngine;

public class LeftTopOther : MonoBehaviour {


    public GameObject leftTop_Panel;
	public LeftTopSendMsg AllButton;
	public LeftTopSendMsg CampButton;
	public LeftTopSendMsg Evilutton;
	public LeftTopSendMsg Guildutton;
	public LeftTopSendMsg PeaceButton;
	public LeftTopSendMsg TeamButton;
    //攻击模式左界面的提示
    public Transform mTips;
	public void Init(){
        AllButton.Target = leftTop_Panel;
        CampButton.Target = leftTop_Panel;
        Evilutton.Target = leftTop_Panel;
        Guildutton.Target = leftTop_Panel;
        PeaceButton.Target = leftTop_Panel;
        TeamButton.Target = leftTop_Panel;
		
        // These codes match the ones LeftTopController.modeButton sends; an unknown mode leaves
        // mTips under its current parent but still applies the offset.
        switch (Global.mInterClient.mMainCharacter.mAttackMode)
        {
            case 100:
                mTips.transform.parent = AllButton.transform;
                break;
            case 101:
                mTips.transform.parent = PeaceButton.transform;
                break;
            case 102:
                mTips.transform.parent = TeamButton.transform;
                break;
            case 103:
                mTips.transform.parent = Guildutton.transform;
                break;
            case 104:
                mTips.transform.parent = Evilutton.transform;
                break;
            case 105:
                mTips.transform.parent = CampButton.transform;
                break;
        }
        // The offset is set after reparenting, so it is relative to the chosen button.
        mTips.transform.localPosition = new Vector3(143f, -29f, 0);
	}

	private void ClickSound(){
		Global.OpenCloseSound();
	}
}
