/*
 * Holds one task entry's data, copied in by SetTaskData. It swaps the background sprite according
 * to the state of its UIToggle.
 */
using UnityEngine;

public class Task : MonoBehaviour {
	public UILabel mNameLabel;
	public UISprite bg;
	public string mName;
	public string mDesp;
	public int mTaskID;
	public int mState;
	public int mParam_1;
	public int mParam_2;
	public int mParam_3;
	public int mParam_4;
	public UIToggle toggle;

	public void SetTaskData(string desp,string name,int id, int state, int param_1, int param_2, int param_3, int param_4){
		mDesp = desp;
		mName = name;
		mTaskID = id;
		mState = state;
		mParam_1 = param_1;
		mParam_2 = param_2;
		mParam_3 = param_3;
		mParam_4 = param_4;
	}

	public void BgChangeToSelect(){
		bg.spriteName = "zuoan_hong";
	}

	/// <summary>
	/// Reads the toggle's current value, so the sprite follows whatever state the toggle is already
	/// in.
	/// </summary>
	public void TaskClick(){
		if(toggle.value){
		  BgChangeToSelect();
		}else{
		  UnSelect();
		}
	}

	/// <summary>
	/// Only sets the toggle. The sprite changes here only if TaskClick is wired to the toggle's
	/// change event.
	/// </summary>
	public void SelectThis(){
		toggle.Set(true);
	}

	void UnSelect(){
		bg.spriteName = "zuoan_hei";
	}
}
