/*
 * Plain holder for one task's name, description, id, state and four integer parameters.
 * SetTaskData copies all eight arguments, with the description before the name.
 */
using UnityEngine;

public class TaskData {
	public string mName;
	public string mDesp;
	public int mTaskID;
	public int mState;
	public int mParam_1;
	public int mParam_2;
	public int mParam_3;
	public int mParam_4;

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
}
