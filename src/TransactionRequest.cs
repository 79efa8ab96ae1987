/*
 * Shows a prompt with a requester's name and passes accept or decline clicks to the linked player
 * status object.
 */
using UnityEngine;

public class TransactionRequest : MonoBehaviour {
	public OtherPlayerStatus Target;
	public UIButtonMessage Enter;
	public UIButtonMessage Cancel;
	public UILabel mname;

    public void Init( string _name )
    {
        mname.text = _name;
    }

    public void ClickSound()
    {
        Global.OpenCloseSound();
    }
	
	public void EnterRequest()
	{
		Target.EnterRequest();
	}
	
	public void CancelRequest()
	{
		Target.CancelRequest();
	}
}
