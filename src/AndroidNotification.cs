/*
 * Schedules local notifications through SDKApi: four daily reminders at fixed hour and minute on
 * start, and a one-time reminder after a delay on quit. Static helpers call static methods by name
 * on a Java support class.
 */
using UnityEngine;

public class AndroidNotification : MonoBehaviour {

	private const string SUPPORT_CLASS = "com.brivania.library.SupportClass";
	private string mGame;

	// Use this for initialization
	void Start () {
		mGame = Application.productName;
		SendInit(mGame ,"混沌魔王再临人世，各路豪杰已在路上，速来除魔夺宝！", 11 , 06);
		SendInit(mGame ,"武林争霸即将开启！谁能问鼎武林，技压群雄？", 12 , 20);
		SendInit(mGame ,"巨额经验，熊熊烈火，快来把酒言欢吧！", 12 , 30);
		SendInit(mGame ,"皇城争霸即将开启！皇城之巅，谁才是真正王者？", 20 , 06);
	}

	private void SendInit(string title,string message,int hour,int minute)
	{
		SDKApi.addNotifyAt(hour , minute , title , message);
	}

	/// <summary>
	/// Unity passes true when the app is paused and false when it resumes, so notifications are
	/// enabled only while the app is in the background.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		SDKApi.setNotifyEnabled(pauseStatus);
	}
	
	void OnApplicationQuit()
	{
		AddOfflineExpNotify();
	}

	private void AddOfflineExpNotify()
	{
		SDKApi.clearOnceTimeNotify();

		int time = 450;

		SDKApi.addNotifyAfter(mGame,"经验大餐已经备好，是时候上线领取离线经验啦！", time);
	}

	public static void U3D_SendToLibrary(string method, params object[] args) 
	{ 
	    // A new Java class handle is created for each call and released by the using block, so
	    // nothing is cached between calls.
	    using(AndroidJavaClass obj_Class = new AndroidJavaClass(SUPPORT_CLASS)) 
		{ 
	        obj_Class.CallStatic(method, args); 
	    } 
	} 

	public static T U3D_GetFromLibrary<T>(string method, params object[] args) 
	{ 
	    using(AndroidJavaClass obj_Class = new AndroidJavaClass(SUPPORT_CLASS)) 
		{ 
			return obj_Class.CallStatic<T>(method , args);
	    } 
	} 
		
	
}
