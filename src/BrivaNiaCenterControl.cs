/*
 * Drives a UI panel for binding an account and editing its profile and password, talking to the
 * server at aifengloginType.LOGIN_GETUID_URL through WWWForm posts. Public button handlers route
 * to private methods that read UIInput fields, validate them and start a coroutine. Each coroutine
 * sends an act field plus aifengloginMethod.Aifenglogin_token, parses the reply as JSON, treats
 * code 0 as success and otherwise alerts the server's msg. The shared Aifenglogin_Status picks the
 * path in DataBanding, and do_ShowInterface chooses which panel is visible. After a successful
 * bind or password change, ChangLocalLoginData rewrites the cached login list through a second
 * file that replaces the first.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.IO;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class BrivaNiaCenterControl:MonoBehaviour
{
	/// <summary>
	/// Path of the cached login list, relative to Global.APP_Path; ChangLocalLoginData replaces
	/// this file.
	/// </summary>
	const string LoginDataSavePath="/cache1/data/xml/Logindata";
	/// <summary>
	/// The updated list is written here first, then renamed over LoginDataSavePath once the old
	/// file has been deleted.
	/// </summary>
	const string LoginDataSavePath1="/cache1/data/xml/Logindata1";
	const string aifengkey="YOUR_KEY_HERE";
	/// <summary>
	/// Bangding Interface
	/// </summary>
	public UIInput PasswordInput;
	public UIInput PhoneInput;
	public UIInput EmailInput;
	public UIInput NameInput;
	public UIInput QQInput;
	public UIInput AccountInput;
	public UISprite AccountBg;
	public UISprite PasswordBg;
	public GameObject Bangding;
	public GameObject Center;
	//Binding prompt information list;
	public GameObject List1;
	public GameObject List2;
	/// <summary>
	/// Sprite
	/// </summary>
	public UISprite Sprite1;
	public UISprite Sprite2;
	/// <summary>
	/// UILabel
	/// </summary>
	public UILabel label1;
	public UILabel label2;
	public UILabel TopTittle;
	public UILabel MsgTittle;
	public UILabel NameText;
	public UILabel EmailText;
	public UILabel PhoneText;
	public UILabel QQText;
	//center Interface
	public GameObject AccoutCenter;
	public GameObject ChangePassword;
	public GameObject EditInfo;
	public UIInput E_NameInput;
	public UIInput E_EmailInput;
	public UIInput E_PhoneInput;
	public UIInput E_QQInput;
	public UIInput C_OldPassword;
	public UIInput C_NewPassword;
	public UIInput C_RepeatPassword;
	//Manager
	public SettingPanelController SettingPanelController_;
	/// <summary>
	/// Binding 
	/// </summary>
	public void DataBanding()
	{
		// Status 1 checks and sends the full bind form with account and password; status 2 sends
		// only the profile fields; any other status does nothing.
		if (aifengloginMethod.Aifenglogin_Status.Equals(1)) {
			doDataBanding ();
		} else if (aifengloginMethod.Aifenglogin_Status.Equals(2)) {
			fillinInfo ();
		}
	}
	public void Close_BrivaniaCenter()
	{
		Close();
	}
	public void do_gotoChangePassword()
	{
		gotoChangePassword ();
	}
	public void do_ChangeInfo()
	{
		ChangeInfo ();
	}
	public void do_ChangePassword()
	{
		Changepassword ();
	}
	public void do_goback()
	{
		goback ();
	}
	/// <summary>
	/// Shows the first prompt list and marks tab 1 active with the grey sprite and a white label;
	/// BandingChange2 is the mirror image, so the two must stay in sync.
	/// </summary>
	public void BandingChange()
	{
		List1.SetActive (true);
		List2.SetActive (false);
		Sprite1.spriteName="anniu_hui";
		Sprite2.spriteName="anniu_bai";
		label1.color=Color.white;
		label2.color=Color.black;
	}
	public void BandingChange2()
	{
		List1.SetActive (false);
		List2.SetActive (true);
		Sprite1.spriteName="anniu_bai";
		Sprite2.spriteName="anniu_hui";
		label1.color=Color.black;
		label2.color=Color.white;
	}
	/// <summary>
	/// PhoneNum Judge
	/// </summary>
	public void do_judgePhoneNum()
	{
		judgePhoneNum();
	}
	public void do_judgeEmail()
	{
		judgeEmail();
	}
	/// <summary>
	/// Email,phone,account,password Can't be null only after second data Binding;
	/// </summary>
	private void doDataBanding()
	{
		// judgeInput stops at the first empty required field, and only after that is the password
		// passed through Global_Get_AES, so the coroutine and the local cache receive the
		// transformed value, not the typed text.
		string Account=AccountInput.value;
		string Password=PasswordInput.value;
		string Phone=PhoneInput.value;
		string Email=EmailInput.value;
		string Name=NameInput.value;
		string QQ=QQInput.value;
		if (!judgeInput(Email,Phone,Account,Password)) {
			return;
		}
		string AesPassword=aifengloginMethod.Global_Get_AES(Password);
		StartCoroutine (Try_DataBanding(Account,AesPassword,Phone,Email,Name,QQ));
	}
	/// <summary>
	/// Judge input
	/// </summary>
	private bool judgeInput(string Email,string phone_num,string account="need to exist",string new_password="need to exist")
	{
		// The defaults for account and new_password are non-empty, so fillinInfo can pass only
		// email and phone and these two checks pass. Checks run in the order account, password,
		// phone, email, and only the first failure is alerted.
		if (string.IsNullOrEmpty(account)) {
			aifengloginMethod.Alert("新帐号的输入不能为空!");
			return false;
		}
		if (string.IsNullOrEmpty(new_password)) {
			aifengloginMethod.Alert("新密码的输入不能为空!");
			return false;
		}
		if (string.IsNullOrEmpty(phone_num)) {
			aifengloginMethod.Alert("手机号码的输入不能为空!");
			return false;
		}
		if (string.IsNullOrEmpty(Email)) {
			aifengloginMethod.Alert("邮箱的输入不能为空!");
			return false;
		}
		return true;
	}
	/// <summary>
	/// Posts act ADD_INFO. On code 0 it records the account as current, sets status 3, closes the
	/// panel, updates the local cache and switches to the center view. Network errors and parse or
	/// cast failures are only logged, so the user sees nothing in those cases.
	/// </summary>
	private IEnumerator Try_DataBanding(string account,string password,string phone,string Email,string name,string qq)
	{
		WWWForm DataBanding=new WWWForm();
		DataBanding.AddField("act","ADD_INFO");
		DataBanding.AddField("user",account);
		DataBanding.AddField("token",aifengloginMethod.Aifenglogin_token);
		DataBanding.AddField("password",password);
		DataBanding.AddField("phone",phone);
		DataBanding.AddField("email",Email);
		DataBanding.AddField("name",name);
		DataBanding.AddField("qq",qq);
		WWW Result=new WWW(aifengloginType.LOGIN_GETUID_URL,DataBanding);
		yield return Result;
		if (Result.error==null) {
			try
			{
				JsonData bandding_result=JsonMapper.ToObject(Result.text.Trim());
				// A missing code or msg key, or a code that is not an int, throws here and lands
				// in the catch below.
				int code=(int)bandding_result["code"];
				string msg=(string)bandding_result["msg"];
				if (code==0) {
					aifengloginMethod.Now_Account=account;
					aifengloginMethod.Aifenglogin_Status=3;
					Close();
					// Password here is already the Global_Get_AES output; ChangLocalLoginData
					// applies Global_Get_AES2 to it before storing.
					ChangLocalLoginData(account,password);
					// ShowInterface(3) shows Center and, through SetTittle, starts Try_Get_Info to
					// fill it.
					ShowInterface(3);
				} else {
					aifengloginMethod.Alert(msg);
				}
			}catch(Exception e){
				UnityEngine.Debug.Log ("e>>>" + e);
			}
		} else {
			UnityEngine.Debug.Log("error>>"+Result.error);
		}
	}
	/// <summary>
	/// Get the user's information;
	/// </summary>
	private void do_Try_Get_Info()
	{
		StartCoroutine (Try_Get_Info());
	}
	/// <summary>
	/// Posts act GET_INFO with only the token. On code 0 all five fields are cast to string and
	/// shown by SetInfo; a field that fails the cast throws into the catch, and the labels stay
	/// unchanged.
	/// </summary>
	private IEnumerator Try_Get_Info()
	{
		WWWForm info=new WWWForm();
		info.AddField("act","GET_INFO");
		info.AddField("token",aifengloginMethod.Aifenglogin_token);
		WWW Result=new WWW(aifengloginType.LOGIN_GETUID_URL,info);
		yield return Result;
		if (Result.error==null) {
			try
			{
				JsonData bandding_result=JsonMapper.ToObject(Result.text.Trim());
				int code=(int)bandding_result["code"];
				string msg=(string)bandding_result["msg"];
				if (code==0) {
					string user=(string)bandding_result["user"];
					string name=(string)bandding_result["name"];
					string email=(string)bandding_result["email"];
					string phone=(string)bandding_result["phone"];
					string qq=(string)bandding_result["qq"];
					SetInfo(user,name,email,phone,qq);
				} else {
					aifengloginMethod.Alert(msg);
				}
			}catch(Exception e){
				UnityEngine.Debug.Log ("e>>>" + e);
			}
		} else {
			UnityEngine.Debug.Log("error>>"+Result.error);
		}
	}
	/// <summary>
	/// Receive the data and set the information;
	/// </summary>
	private void SetInfo(string user,string name,string email,string phone,string qq)
	{
		MsgTittle.text="游戏账号:"+user;
		NameText.text=name;
		EmailText.text=email;
		PhoneText.text=phone;
		QQText.text=qq;
	}
	/// <summary>
	/// Stores the caller's controller before showing the panel for Type.
	/// </summary>
	public void do_ShowInterface(int Type,SettingPanelController SettingPanelController_)
	{
		this.SettingPanelController_=SettingPanelController_;
		ShowInterface (Type);
	}
	/// <summary>
	/// Shows the interface change.
	/// 1:No First；2:Binding Center；3:Not Binding Center;
	/// </summary>
	private void ShowInterface(int Type)
	{
		// Types 1 and 2 share the bind panel and differ only in SetTittle; type 3 shows Center;
		// other values leave both panels as they are.
		switch (Type) {
		case 1:
		case 2:
			Bangding.SetActive (true);
			Center.SetActive (false);
			SetTittle (Type);
			break;
		case 3:
			Bangding.SetActive (false);
			Center.SetActive (true);
			SetTittle (Type);
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Change the user's infomation without First Binding;
	/// </summary>
	private void ChangeInfo()
	{
		// No field is checked for emptiness here, unlike fillinInfo; format checks are left to the
		// separate do_judgePhoneNum and do_judgeEmail handlers.
		string Name=E_NameInput.value;
		string Phone=E_PhoneInput.value;
		string Email=E_EmailInput.value;
		string QQ=E_QQInput.value;
		StartCoroutine (Try_ChangeInfo (Name,Phone,Email,QQ));
	}
	/// <summary>
	/// PhoneNum Judge
	/// </summary>
	private bool judgePhoneNum()
	{
		// Accepts input of at least 11 characters that starts with 1, so "1" followed by ten
		// digits passes and longer strings also pass. Only the length and the first character are
		// checked. A lone "1" leaves HeaderNum empty and fails on length anyway.
		string Phone_Num=E_PhoneInput.value;
		string HeaderNum=string.Empty;
		if (Phone_Num.Length>1) {
			HeaderNum=Phone_Num.Substring(0,1);
		}
		if (Phone_Num.Length<11||HeaderNum!="1") {
			aifengloginMethod.Alert("请检查是否输入手机号码或者号码格式不正确！");
			return false;
		}
		return true;
	}
	private bool judgeEmail()
	{
		string Reg="^[a-zA-Z0-9_]+([-+.][a-zA-Z0-9_]+)*@[a-zA-Z0-9_]+([-.][a-zA-Z0-9_]+)*\\.[a-zA-Z0-9_]+([-.][a-zA-Z0-9_]+)*$";
		string Email=E_EmailInput.value;
		if (!Regex.IsMatch(Email,Reg)) {
			aifengloginMethod.Alert("请检查是否输入邮箱或者邮箱地址格式不正确！");
			return false;
		}
		return true;
	}
	/// <summary>
	/// Fill in Infomation;
	/// </summary>
	private void fillinInfo()
	{
		// This is the status-2 path. The account and password are already bound, so judgeInput
		// runs with its default account and password, and only phone and email must be filled.
		string Name=NameInput.value;
		string Phone=PhoneInput.value;
		string Email=EmailInput.value;
		string QQ=QQInput.value;
		if (!judgeInput (Email, Phone)) {
			return;
		}
		StartCoroutine(Try_ChangeInfo(Name,Phone,Email,QQ));
	}
	/// <summary>
	/// Posts act EDIT_INFO. On code 0 it shows the server msg, sets Aifenglogin_Status to status (3
	/// unless given) and closes. The local login cache is left alone because neither the account
	/// nor the password changes.
	/// </summary>
	private IEnumerator Try_ChangeInfo(string name,string phone,string email,string qq,int status=3)
	{
		WWWForm Edit_info=new WWWForm();
		Edit_info.AddField("act","EDIT_INFO");
		Edit_info.AddField("token",aifengloginMethod.Aifenglogin_token);
		Edit_info.AddField("name",name);
		Edit_info.AddField("phone",phone);
		Edit_info.AddField("email",email);
		Edit_info.AddField("qq",qq);
		WWW Result=new WWW(aifengloginType.LOGIN_GETUID_URL,Edit_info);
		yield return Result;
		if (Result.error==null) {
			try
			{
				JsonData bandding_result=JsonMapper.ToObject(Result.text.Trim());
				int code=(int)bandding_result["code"];
				string msg=(string)bandding_result["msg"];
				if (code==0) {
					aifengloginMethod.Alert(msg);
					aifengloginMethod.Aifenglogin_Status=status;
					Close();
				} else {
					aifengloginMethod.Alert(msg);
				}
			}catch(Exception e){
				UnityEngine.Debug.Log ("e>>>" + e);
			}
		} else {
			UnityEngine.Debug.Log("error>>"+Result.error);
		}
	}
	/// <summary>
	/// Change password in the centerInterface
	/// </summary>
	private void Changepassword()
	{
		// Only the new and repeated passwords are checked for emptiness, and they must match
		// exactly; the old and new passwords are then both passed through Global_Get_AES before
		// sending.
		string OldPassword=C_OldPassword.value;
		string NewPassword=C_NewPassword.value;
		string RepeatPassword=C_RepeatPassword.value;
		if (string.IsNullOrEmpty(NewPassword)||string.IsNullOrEmpty(RepeatPassword)) {
			aifengloginMethod.Alert("请输入密码");
			return;
		}
		if (NewPassword!=RepeatPassword) {
			aifengloginMethod.Alert("2次密码输入不一致");
			return;
		}
		string Old_=aifengloginMethod.Global_Get_AES(OldPassword);
	    string New_=aifengloginMethod.Global_Get_AES(NewPassword);
		StartCoroutine (Try_Changepassword(Old_,New_));
	}
	/// <summary>
	/// On code 0 the cache is updated with a null account, which ChangLocalLoginData skips, so only
	/// the password and status change; the cache is written before Close runs.
	/// </summary>
	private IEnumerator Try_Changepassword(string old_,string new_)
	{
		WWWForm Change_password=new WWWForm();
		Change_password.AddField("act","PASSWORD");
		Change_password.AddField("token",aifengloginMethod.Aifenglogin_token);
		Change_password.AddField("old",old_);
		Change_password.AddField("new",new_);
		WWW Result=new WWW(aifengloginType.LOGIN_GETUID_URL,Change_password);
		yield return Result;
		if (Result.error==null) {
			try
			{
				JsonData bandding_result=JsonMapper.ToObject(Result.text.Trim());
				int code=(int)bandding_result["code"];
				string msg=(string)bandding_result["msg"];
				if (code==0) {
					ChangLocalLoginData(null,new_);
					Close();
					aifengloginMethod.Alert(msg);
				} else {
					aifengloginMethod.Alert(msg);
				}
			}catch(Exception e){
				UnityEngine.Debug.Log ("e>>>" + e);
			}
		} else {
			UnityEngine.Debug.Log("error>>"+Result.error);
		}
	}
	/// <summary>
	/// Change from center to changepassword without binding
	/// </summary>
	private void gotoChangePassword()
	{
		// The three center sub-panels are shown one at a time; goback restores AccoutCenter and
		// rewrites MsgTittle with the current account, which this method replaced.
		AccoutCenter.SetActive (false);
		ChangePassword.SetActive(true);
		EditInfo.SetActive (false);
		TopTittle.text = "个人中心";
		MsgTittle.text = "修改密码";
	}
	/// <summary>
	/// Change from Changepassword  to center without binding
	/// </summary>
	private void goback()
	{
		AccoutCenter.SetActive (true);
		ChangePassword.SetActive(false);
		EditInfo.SetActive (false);
		TopTittle.text = "个人中心";
		MsgTittle.text = "游戏账号:"+aifengloginMethod.Now_Account;
	}
	/// <summary>
	/// Reset for no first binding
	/// </summary>
	private void Reset()
	{
		// Sends a CLOSE_BINDINGINTERFACE message with param 3 to uiToui on Global.mUIReceive.
		// Unity also calls a MonoBehaviour's Reset in the editor when the component is added or
		// reset.
		InterSource.Msgparam msgparam = new InterSource.Msgparam ();
		msgparam.msgType = (int)InterSource.ProConst.CLOSE_BINDINGINTERFACE;
		msgparam.param = 3;
		Global.mUIReceive.SendMessage ("uiToui",msgparam);
	}
	/// <summary>
	/// Sets the tittle.
	/// </summary>
	private void SetTittle(int Type)
	{
		// Type 3 sets only the top title and starts Try_Get_Info, whose SetInfo later fills
		// MsgTittle. Type 2 disables the BoxColliders of the account and password inputs, fills
		// the account from Now_Account, masks the password and greys both backgrounds. Type 1 only
		// sets the titles, so the inputs stay editable.
		switch (Type) {
		    case 3:
				TopTittle.text = "个人中心";
				do_Try_Get_Info ();
				break;
		    case 2:
				TopTittle.text = "绑定账号";
				MsgTittle.text="绑定资料";
				AccountInput.gameObject.GetComponent<BoxCollider>().enabled=false;
				PasswordInput.gameObject.GetComponent<BoxCollider>().enabled=false;
				AccountInput.value=aifengloginMethod.Now_Account;
				PasswordInput.value="***********";
				AccountBg.color=new Color(223/255f,221/255f,220/255f);
				PasswordBg.color=new Color(223/255f,221/255f,220/255f);
				break;
		    case 1:
				TopTittle.text = "绑定账号";
				MsgTittle.text="绑定资料";
				break;
		    default:
				break;
		}
	}
	/// <summary>
	/// Close Interface
	/// </summary>
	private void Close()
	{
		// Closes the panel indirectly by sending CLOSE_AIFENGCENTERINTERFACE to uiToui on
		// Global.mUIReceive.
		InterSource.Msgparam msgparam = new InterSource.Msgparam ();
		msgparam.msgType = (int)InterSource.ProConst.CLOSE_AIFENGCENTERINTERFACE;
		Global.mUIReceive.SendMessage ("uiToui",msgparam);
	}
	/// <summary>
	/// Change data now;
	/// </summary>
	/// <param name="Account">Account.</param>
	/// <param name="Password">Password.</param>
	private void ChangLocalLoginData(string Account,string Password,int status = 3)
	{
		// Loads the saved list and changes every entry whose UID equals Now_Uid. The whole list is
		// written back even if nothing matched or the list is empty. An empty Account or Password
		// leaves that field alone, and each matched entry gets status 3.
		List<aifengloginData> dataList = aifengloginMethod.doGetLoginData ();
		if (dataList.Count>0) {
            for(int i=0,length=dataList.Count;i<length;i++){
                string UID = dataList[i].Get_UID();
				if (UID == aifengloginMethod.Now_Uid) {
					if(!string.IsNullOrEmpty(Account)){
						dataList[i].Change_Account(Account);
					}
					if (!string.IsNullOrEmpty(Password)) {
						// Global_Get_AES2 is applied to the value passed in, which both callers
						// have already run through Global_Get_AES.
						string Changepassword=aifengloginMethod.Global_Get_AES2(Password);
						dataList[i].Change_Password(Changepassword);
					}
					dataList[i].Change_Status(3);
				}
			}
		}
        // The list goes to the second path, and DeleteOld_ReName then moves it over the first.
        aifengloginMethod.doSetserialize(Global.APP_Path + LoginDataSavePath1,dataList);
		DeleteOld_ReName (Global.APP_Path+LoginDataSavePath,Global.APP_Path + LoginDataSavePath1);
	}
	/// <summary>
	/// Delete the Old File,then rename the New file
	/// </summary>
	private void DeleteOld_ReName(string oldpath,string newpath)
	{
		// The rename runs only after the old file is deleted. If the delete or the rename fails,
		// the user is told to clear the cache and restart the game.
		if (aifengloginMethod.dodeletefile (oldpath)) {
			if (!aifengloginMethod.doReSetName(newpath,oldpath)) {
				aifengloginMethod.Alert("写入数据失败!请清除缓存重新进入游戏!");
			}

		} else {
			aifengloginMethod.Alert("写入数据失败!请清除缓存重新进入游戏!");
		}
	}
}
