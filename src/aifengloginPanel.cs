/*
 * Drives an account login and registration panel that talks to a remote service through form posts
 * and then hands control to the main UI. Public do* and Click_* handlers are UI entry points that
 * forward to private methods; login, registration and guest login each start a coroutine guarded
 * by its own bool flag, so only one request of each kind is pending at a time. A path that
 * receives a non-empty token stores the token and status in aifengloginMethod, then chains into
 * LogintoGetUID, which saves the login data and sends a message to close the panel. Remembered
 * passwords are decrypted in two AES layers to refill the account popup and password box.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using InterSource;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System;
using System.Text;

public class aifengloginPanel : MonoBehaviour
{
    /// <summary>
    /// Its ASCII bytes become byteArray, the key for the server-facing layer: the request sign and
    /// the password form that is posted and saved.
    /// </summary>
    private const string qkey = "PLACEHOLDER_KEY2";
    /// <summary>
    /// Its ASCII bytes become aifengbyteArray, the key for the outer layer that
    /// Get_LocalPassword_String removes from remembered passwords.
    /// </summary>
    private const string aifengkey = "PLACEHOLDER_KEY1";

    public UIInput AccountInput;
    public UIInput PassWordInput;
    public UIPopupList LoginPopupList;
    public UILabel LoginLabel;

    public UIInput RegisterAccountInput;
    public UIInput RegisterPassWordInput;
    public UIInput RegisterRepatPassWordInput;
    public UIInput RegisterPhone;
    public UIInput RegisterName;
    public UIInput RegisterQQ;
    public UIInput RegisterEmail;

    public UILabel iconlabel;//帐号登录/注册帐号
    public UISprite line;

    public UIMsgReceive _UIMsgReceive;
    public GameObject BrivaniaLogin;
    public GameObject BrivaniaRegister;

    private UIPopupList uipopuplist;

    /// <summary>
    /// Passed with byteArray as the third argument in every server-layer encrypt and decrypt call;
    /// it is readonly and nothing here writes to it.
    /// </summary>
    private readonly byte[] _key1 = new byte[16];
    private readonly byte[] byteArray = System.Text.Encoding.ASCII.GetBytes(qkey);
    /// <summary>
    /// Maps account to its stored password string; filled by SetRecondAccount, read by the autofill
    /// methods, cleared in CloseAifengloginPanel.
    /// </summary>
    private Dictionary<string, string> LoginData = new Dictionary<string, string>();

    private readonly byte[] aifengbyteArray = System.Text.Encoding.ASCII.GetBytes(aifengkey);

    /// <summary>
    /// Each flag is set false when its coroutine starts and back to true after the response is
    /// handled, whether it succeeded or failed.
    /// </summary>
    private bool CanTouristsLanding = true;
    private bool CanRegister = true;
    private bool CanLogin = true;
    // Use this for initizlization
    void Start()
    {
        // Must run before SetRecondAccountList, which clears and fills this cached popup.
        uipopuplist = LoginPopupList.GetComponent<UIPopupList>();
        uipopuplist.ambigiousFont = Global.mFont14.dynamicFont;
        uipopuplist.fontSize = 30;
        // Fills the popup and inputs from remembered accounts as soon as the panel starts.
        SetRecondAccountList();
    }
    public void doTouristsLanding()
    {
        StartTouristsLanding();
    }

    /// <summary>
    /// Paired with aifengbyteArray only in Get_LocalPassword_String, for the outer layer on
    /// remembered passwords.
    /// </summary>
    static readonly byte[] _key2 = System.Text.Encoding.ASCII.GetBytes("IV_PLACEHOLDER16");
    /// <summary>
    /// 尝试登录
    /// </summary>
    public void do_Try_Login()
    {
        Start_Try_Login();
    }

    /// <summary>
    /// 注冊页面
    /// </summary>
    public void Click_REGISTER()
    {
        BrivaniaLogin.SetActive(false);
        BrivaniaRegister.SetActive(true);

        iconlabel.text = "注册帐号";
        line.gameObject.SetActive(false);
    }

    /// <summary>
    /// 返回登录页面
    /// </summary>
    public void Click_REGISTER_RETURN()
    {
        BrivaniaRegister.SetActive(false);
        BrivaniaLogin.SetActive(true);

        iconlabel.text = "帐号登录";
        line.gameObject.SetActive(true);
    }

    /// <summary>
    /// 点击注册按钮执行的方法
    /// </summary>
    public void Click_REGISTER_OK()
    {
        Start_Try_Register();
    }


    /// <summary>
    /// 执行判断两次密码事否一直的方法
    /// </summary>
    public void dojudgePassWord()
    {
        judgePassWord();
    }
    /// <summary>
    /// 执行手机号码的方法
    /// </summary>
    public void dojudgePhoneNum()
    {
        judgePhoneNum();
    }

    /// <summary>
    /// 执行邮箱的方法
    /// </summary>
    public void dojudgeEmail()
    {
        judgeEmail();
    }

    public void dojudgeAccount()
    {
        judgeAccount();
    }
    public void doLoginInputChange()
    {
        LoginInputChange();
    }
    public void doSetInputPassword()
    {
        SetInputPassword();
    }

    /// <summary>
    /// 发生游客登录
    /// </summary>
    private void StartTouristsLanding()
    {

        // The sign embeds the current time, so it is rebuilt on every click, even when a guest
        // request is still pending and the click is ignored.
        string Base64sign = Get_Register_key();
        if (CanTouristsLanding == true)
        {
            CanTouristsLanding = false;
            StartCoroutine(TouristsLanding(Base64sign));
        }
    }

    /// <summary>
    /// 快速登陆(游客登录)
    /// </summary>
    /// <param name="sign"></param>
    IEnumerator TouristsLanding(string sign)
    {
        WWWForm sdkForm = new WWWForm();
        sdkForm.AddField("key", sign);

        WWW GetLoginData = new WWW(aifengloginType.QUICKLOGIN_URL, sdkForm);
        yield return GetLoginData;

        // A null error means the request finished; only then is the body parsed as JSON.
        if (GetLoginData.error == null)
        {
            // The empty catch drops parse errors, such as a missing key or a non-integer code,
            // without an alert; CanTouristsLanding is still reset afterwards.
            try
            {
                JsonData quicklogindata = JsonMapper.ToObject(GetLoginData.text.Trim());
                // Any negative code is a failure; zero and positive codes are treated as success.
                int code = (int)quicklogindata["code"];
                string msg = (string)quicklogindata["msg"];

                //如果请求登录失败，弹窗提示，请求成功，存储login_token;
                if (code < 0)
                {
                    aifengloginMethod.Alert(msg);
                }
                else
                {
                    string token = (string)quicklogindata["token"];
                    string user = (string)quicklogindata["user"];
                    string password = (string)quicklogindata["password"];
                    int status = (int)quicklogindata["status"];


                    //快登，存token，user ，password 和账号状态
                    QLoginGet(token, user, password, status);
                    // The server message is shown after QLoginGet has already started the UID
                    // request.
                    aifengloginMethod.Alert(msg);
                }
            }
            catch
            {
            }
        }
        else
        {
            Debug.Log("error>>" + GetLoginData.error);
        }
        CanTouristsLanding = true;

    }

    /// <summary>
    /// Account, password, status and token are stored only when the token is non-empty; otherwise
    /// nothing is saved and a session-failure alert is shown.
    /// </summary>
    private void QLoginGet(string token, string user, string password, int status)
    {
        if (!string.IsNullOrEmpty(token))
        {
            aifengloginMethod.Now_Account = user;
            SaveLoginData(user, password);
            aifengloginMethod.GetLoginStatus(status);
            aifengloginMethod.GetLoginToken(token);
            StartCoroutine(LogintoGetUID(token));
        }
        else
        {
            aifengloginMethod.Alert("会话失败，请重新尝试！");
        }

    }
    /// <summary>
    /// 尝试获取注册
    /// </summary>
    private void Start_Try_Register()
    {
        // The sign is built before validation, so it is made even when CheckRegister rejects the
        // input.
        string Base64sign = Get_Register_key();
        string account = RegisterAccountInput.value;
        string pwd = RegisterPassWordInput.value;

        // Only account and password are validated here; phone and email checks run only through
        // their own do* handlers.
        if (CheckRegister() == true)
        {
            string password = Get_AES_String(pwd);
            // Credentials and Now_Account are set before the request is sent, so they stay set
            // even if the server rejects the registration or a request is already pending.
            SaveLoginData(account, password);
            aifengloginMethod.Now_Account = account;

            if (CanRegister == true)
            {
                CanRegister = false;
                StartCoroutine(Try_Register(Base64sign, account, password));
            }
        }

    }

    /// <summary>
    /// 发生注册操作
    /// </summary>
    /// <param name="account"></param>
    /// <param name="password"></param>
    IEnumerator Try_Register(string sign, string account, string password)
    {
        WWWForm sdkForm = new WWWForm();
        sdkForm.AddField("key", sign);
        // Carries the account plus the AES Base64 password, together with the time-based sign.
        sdkForm.AddField("user", account);
        sdkForm.AddField("password", password);

        WWW GetLoginData = new WWW(aifengloginType.TRY_REGISTER_URL, sdkForm);

        yield return GetLoginData;

        if (GetLoginData.error == null)
        {
            try
            {
                JsonData quicklogindata = JsonMapper.ToObject(GetLoginData.text.Trim());
                int code = (int)quicklogindata["code"];
                string msg = (string)quicklogindata["msg"];
                //如果请求登录失败，弹窗提示，请求成功，存储login_token;
                if (code < 0)
                {
                    aifengloginMethod.Alert(msg);
                }
                else
                {
                    string token = (string)quicklogindata["token"];
                    int status = (int)quicklogindata["status"];
                    //跳转账号注册成功处理界面
                    if (!string.IsNullOrEmpty(token))
                    {
                        aifengloginMethod.GetLoginStatus(status);
                        aifengloginMethod.GetLoginToken(token);
                        StartCoroutine(LogintoGetUID(token));
                    }
                    else
                    {
                        aifengloginMethod.Alert("会话失败，请重新尝试！");
                    }

                }
            }
            catch
            {
            }
        }
        else
        {
            Debug.Log("error>>" + GetLoginData.error);
        }
        CanRegister = true;
    }



    /// <summary>
    /// 开始尝试登陆
    /// </summary>
    private void Start_Try_Login()
    {
        string account = AccountInput.value;

        // Empty account or password stops here with an alert, before any encryption or request.
        if (string.IsNullOrEmpty(account)
            || string.IsNullOrEmpty(PassWordInput.value))
        {
            aifengloginMethod.Alert("帐号或密码输入不能为空!");
            return;
        }
        // Encrypting at this point means the posted and saved password share the form produced by
        // Get_AES_String.
        string password = Get_AES_String(PassWordInput.value);
        if (CanLogin == true)
        {
            CanLogin = false;
            StartCoroutine(Try_Login(account, password));
        }
    }

    /// <summary>
    /// 发生登陆操作
    /// </summary>
    /// <param name="account"></param>
    /// <param name="password"></param>
    IEnumerator Try_Login(string account, string password)
    {
       
        WWWForm sdkForm = new WWWForm();
        // Unlike registration and guest login, this request carries no sign field.
        sdkForm.AddField("user", account);
        sdkForm.AddField("password", password);

        WWW GetLoginData = new WWW(aifengloginType.TRY_LOGIN_URL, sdkForm);

        yield return GetLoginData;

        if (GetLoginData.error == null)
        {
            try
            {
                JsonData login_getuid = JsonMapper.ToObject(GetLoginData.text.Trim());
                int code = (int)login_getuid["code"];
                string msg = (string)login_getuid["msg"];
                if (code < 0)
                {
                    aifengloginMethod.Alert(msg);
                }
                else
                {
                    // Credentials are saved on any non-negative code, even if the token turns out
                    // to be empty.
                    SaveLoginData(account, password);
                    aifengloginMethod.Now_Account = account;

                    string token = (string)login_getuid["token"];
                    int status = (int)login_getuid["status"];
                    if (!string.IsNullOrEmpty(token))
                    {
                        aifengloginMethod.Alert(msg);
                        aifengloginMethod.GetLoginStatus(status);
                        aifengloginMethod.GetLoginToken(token);
                        //获取uid
                        StartCoroutine(LogintoGetUID(token));
                    }
                }
            }
            catch
            {
            }
        }
        else
        {

            Debug.Log("error>>" + GetLoginData.error);
        }
        CanLogin = true;

    }

    /// <summary>
    /// Exchanges the token for a user id; this is the last step of every login path, and only it
    /// closes the panel.
    /// </summary>
    IEnumerator LogintoGetUID(string token)
    {
        WWWForm sdkForm = new WWWForm();
        sdkForm.AddField("token", token);
        sdkForm.AddField("act", "UID");

        WWW GetLoginData = new WWW(aifengloginType.LOGIN_GETUID_URL, sdkForm);

        yield return GetLoginData;

        if (GetLoginData.error == null)
        {
            try
            {
                JsonData login_getuid = JsonMapper.ToObject(GetLoginData.text.Trim());
                int code = (int)login_getuid["code"];

                if (code < 0)
                {
                    aifengloginMethod.Alert("会话失败，请重新尝试！");
                }
                else
                {
                    // The success alert comes before the uid check, so it appears even when the
                    // uid is empty and the panel stays open.
                    aifengloginMethod.Alert("登录成功!");
                    string UID = (string)login_getuid["uid"];

                    if (!string.IsNullOrEmpty(UID))
                    {
                        aifengloginMethod.Aifenglogin_UID = UID;
                        aifengloginMethod.Now_Uid = UID;
                        // Persists data gathered earlier through SaveLoginData, GetLoginStatus and
                        // GetLoginToken, so those calls must come before this one.
                        aifengloginMethod.doSaveLoginData();
                        CloseAifengloginPanel();
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log("e>>" + e);
            }
        }
        else
        {
            Debug.Log("error>>" + GetLoginData.error);
        }
    }


    /// <summary>
    /// Builds sign = MD5 text of Base64(AES(T)) followed by T's decimal digits, where T is the
    /// current Unix timestamp from aifengloginMethod; the readable T on the tail lets the receiver
    /// rebuild and compare the hash.
    /// </summary>
    private string Get_Register_key()
    {
        Int64 timestamp = aifengloginMethod.DateTimeToUnixTimestamp(System.DateTime.Now);
        string timestamp_str = timestamp.ToString();

        byte[] EncryByteArray = aifengloginMethod.EncryptStringToBytes_Aes(
                                 timestamp_str,
                                 byteArray, _key1);
        string Base64Array = Convert.ToBase64String(EncryByteArray);
        using (MD5 md5Hash = MD5.Create())
        {
            //对Base64Array做MD5加密，并对加密后的md5Hash加上timestamp常量
            string sign = aifengloginMethod.GetMd5Hash(md5Hash, Base64Array) + timestamp_str;
            return sign;
        }
    }


    /// <summary>
    /// 获取一个AES加密的字符串
    /// 使用CBC PKCS#7的加密算法
    /// AES 128位
    /// 本地使用IV (0000000000000000)
    /// </summary>
    private string Get_AES_String(string str)
    {
        // Uses the same key pair as Get_Password_String, so the two are inverses:
        // Get_Password_String(Get_AES_String(p)) gives p back.
        byte[] EncryByteArray = aifengloginMethod.EncryptStringToBytes_Aes(
                                 str,
                                 byteArray, _key1);//使用固定IV(0000000000000000)
        string AES_String = Convert.ToBase64String(EncryByteArray);

        return AES_String;
    }

    /// <summary>
    /// 解密并获取当前账户密码的方法
    /// </summary>
    private string Get_Password_String(string str)
    {
        byte[] bytes = Convert.FromBase64String(str);
        string Password = aifengloginMethod.DecryptStringFromBytes_Aes(bytes,
            byteArray, _key1);
        return Password;
    }

    /// <summary>
    /// 解密并获取当前账户密码的方法
    /// </summary>
    private string Get_LocalPassword_String(string str)
    {
        // Removes the outer local layer; callers then pass the result to Get_Password_String, so a
        // remembered value must be the server-layer Base64 text wrapped once more under
        // aifengbyteArray and _key2.
        byte[] bytes = Convert.FromBase64String(str);
        string Password = aifengloginMethod.DecryptStringFromBytes_Aes(bytes,
            aifengbyteArray, _key2);
        return Password;
    }

    /// <summary>
    /// 保存用户登录数据
    /// </summary>
    /// <param Name="Account"></param>
    /// <param Name="password"></param>
    private void SaveLoginData(string Account, string password)
    {
        // Only hands the values to aifengloginMethod; they are persisted later by doSaveLoginData.
        aifengloginMethod.GetBrivaniaLogin_Account(Account);//获取当前登录的用户帐号
        aifengloginMethod.GetBrivaniaLogin_Password(password);//获取当前登录的用户帐号密码
    }

    /// <summary>
    /// 关闭aifenglogin界面的同时发送让主菜单界面接受一个消息
    /// </summary>
    private void CloseAifengloginPanel()
    {
        // Clears the cached passwords before the main menu takes over.
        LoginData.Clear();
        Msgparam msg = new Msgparam();

        // The receiver reads msgType to decide what to show once this panel closes.
        msg.msgType = InterSource.MsgCode.loginOpeousberuserpanel;
        Global.mUIReceive.SendMessage("uiToui", msg);

    }

    /// <summary>
    /// 判断帐号是否符合注册要求
    /// 6-20个字符，由数字、字母、下划线或减号组成 
    /// </summary>
    private bool judgeAccount()
    {
        // Example: "abc_12" passes, "abc12" fails for being only five characters, and "abc 123"
        // fails on the space.
        string my_pattern = @"^[a-zA-Z0-9_\-]{6,20}$";
        string account = RegisterAccountInput.value;
        bool isMatch = Regex.IsMatch(account, my_pattern);

        if (isMatch == false)
        {
            aifengloginMethod.Alert("账号包含有非法字符,账号长度应为6位-20位！");
            return false;
        }
        return true;

    }

    /// <summary>
    /// 判断两次密码是否一致
    /// </summary>
    private bool judgePassWord()
    {
        string password1 = RegisterPassWordInput.value;
        string password2 = RegisterRepatPassWordInput.value;

        // Mismatched and empty passwords show the same alert; the equality test alone would not
        // catch two empty values.
        if (password1 != password2
            || string.IsNullOrEmpty(password1)
            || string.IsNullOrEmpty(password2))
        {
            aifengloginMethod.Alert("两次密码输入不一致！");
            return false;
        }
        return true;
    }

    /// <summary>
    /// 判断手机号码
    /// </summary>
    private bool judgePhoneNum()
    {
        string phone = RegisterPhone.value;
        string flag = string.Empty;
        // A single-character entry leaves flag empty, so it fails the check below.
        if (phone.Length > 1)
        {
            flag = phone.Substring(0, 1);
        }

        //手机号码为11位确定，并且首位为1
        if (phone.Length < 11
            || flag != "1")
        {
            aifengloginMethod.Alert("请检查是否输入手机号码或者号码格式不正确！");
            return false;
        }
        return true;
    }

    /// <summary>
    /// 判断邮箱
    /// </summary>
    private bool judgeEmail()
    {
        string my_pattern = @"^[a-zA-Z0-9_]+([-+.][a-zA-Z0-9_]+)*@[a-zA-Z0-9_]+([-.][a-zA-Z0-9_]+)*\.[a-zA-Z0-9_]+([-.][a-zA-Z0-9_]+)*$";
        string email = RegisterEmail.value;
        bool isMatch = Regex.IsMatch(email, my_pattern);
        if (isMatch == false)
        {
            aifengloginMethod.Alert("请检查是否输入邮箱或者邮箱地址格式不正确！");
            return false;
        }
        return true;
    }

    /// <summary>
    /// 判断所有输入框提交的值
    /// </summary>
    private bool CheckRegister()
    {
        // The && stops after a failed account check, so at most one alert shows per submit.
        if (judgeAccount() == true
            && judgePassWord() == true)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 设置登录成功的账号
    /// </summary>
    private void SetRecondAccount()
    {
        // This local list hides the field of the same name, which is why the loop writes through
        // this.LoginData.
        List<aifengloginData> LoginData = aifengloginMethod.doGetLoginData();

        // The popup is emptied here, but the dictionary is not cleared, so earlier entries remain.
        uipopuplist.Clear();

        if (LoginData.Count > 0)
        {
            string account = string.Empty;

            for (int i = 0; i < LoginData.Count; i++)
            {
                account = LoginData[i].Get_Account();
                string password = LoginData[i].Get_Password();
                // A repeated account keeps only the password of its last entry.
                this.LoginData[account] = password;
            }
            
        }
    }

    /// <summary>
    /// 设置登录账号列表
    /// </summary>
    private void SetRecondAccountList()
    {
        SetRecondAccount();
        foreach (string name in LoginData.Keys)
        {
            uipopuplist.AddItem(name, this);
            // Both the selection and the inputs are overwritten on each pass, so the last key
            // enumerated ends up shown with its decrypted password.
            uipopuplist.value = name;

            AccountInput.value = name;

            string Local_password = Get_LocalPassword_String(LoginData[name]);
            string password = Get_Password_String(Local_password);

            PassWordInput.value = password;
        }
    }

    /// <summary>
    /// 设置输入输入状态下密码输入框的值
    /// </summary>
    private void SetInputPassword()
    {
        foreach (string name in LoginData.Keys)
        {
            // LoginLabel.text holds the popup's chosen item; if no key matches, both inputs keep
            // their current values.
            if (name == LoginLabel.text)
            {
                string Local_password = Get_LocalPassword_String(LoginData[name]);
                string password = Get_Password_String(Local_password);
                AccountInput.value = name;
                PassWordInput.value = password;
                break;
            }
        }
    }

    /// <summary>
    /// 判断登录输入框中是否存在值
    /// </summary>
    private void LoginInputChange()
    {
        // Autofills only when the account box is empty, and then needs the popup's value to be a
        // key in LoginData, since the indexer throws on a missing key.
        if (string.IsNullOrEmpty(AccountInput.value))
        {
            AccountInput.value = uipopuplist.value;
            string Local_password = Get_LocalPassword_String(LoginData[uipopuplist.value]);
            string password = Get_Password_String(Local_password);
            PassWordInput.value = password;
        }
    }

    /// <summary>
    /// 网络检查
    /// </summary>
    private void CheckNET()
    {
        // Only warns through an alert; it does not stop or delay any request.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            aifengloginMethod.Alert("请检测当前网络连接状态！");
        }
    }


}
