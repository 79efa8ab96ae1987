/*
 * Holds the server endpoint URLs, each made by adding a script name to config.aifengURL, and the
 * integer result codes returned for each kind of request. Each result-code group uses 0 for
 * success and distinct negative numbers for failures. A code only means something inside its own
 * group: -1 is a missing account for login but an empty field for registration. Account status
 * values are a separate set that starts at 1.
 */
using UnityEngine;


public class aifengloginType  {

    /// <summary>
    /// Each URL is concatenated once, when the class is first used, so later changes to
    /// config.aifengURL do not reach these fields.
    /// </summary>
    public static readonly string QUICKLOGIN_URL = config.aifengURL + "quick_login.php";//用于检测游客登录
    public static readonly string LOGIN_GETUID_URL = config.aifengURL + "act.php";
    public static readonly string TRY_LOGIN_URL = config.aifengURL + "login.php";
    public static readonly string TRY_REGISTER_URL = config.aifengURL + "sign.php";

    /// <summary>
    /// 快登返回值
    /// </summary>
    public const int QUICK_LOGIN_CODE_SUCCESS = 0;
    public const int QUICK_LOGIN_CODE_FAILD = -1;
    public const int QUICK_LOGIN_CODE_FAILD2 = -2;
    /// <summary>
    /// Unlike the other quick-login failures, this code falls outside the small -1, -2 range.
    /// </summary>
    public const int QUICK_LOGIN_CODE_ERROR = -100;

    /// <summary>
    /// 登录返回值
    /// </summary>
    public const int LOGIN_CODE_SUCCESS = 0;
    public const int LOGIN_CODE_ACCOUNTABSENT = -1;
    public const int LOGIN_CODE_PASSWORDERROR = -2;
    public const int LOGIN_CODE_SESSIONCREATEFAILED = -3;
    public const int LOGIN_CODE_LENGTH = -4;
    public const int LOGIN_CODE_FORBID = -5;

    /// <summary>
    /// GETUID返回值
    /// </summary>
    public const int GETUID_CODE_SUCCESS = 0;
    public const int GETUID_CODE_ABSENT = -1;
    public const int GETUID_CODE_OVERDUE = -2;

    /// <summary>
    /// 密码修改
    /// </summary>
    public const int CHANGE_CODE_SUCCESS = 0;
    public const int CHANGE_CODE_ABSENT = -1;
    public const int CHANGE_CODE_OVERDUE = -2;
    public const int CHANGE_CODE_NULL = -3;
    public const int CHANGE_CODE_ERROR = -4;
    public const int CHANGE_CODE_FAILD = -5;



    /// <summary>
    /// 退出
    /// </summary>
    public const int EXIT_CODE_SUCCESS = 0;
    public const int EXIT_CODE_ABSENT = -1;
    public const int EXIT_CODE_OVERDUE = -2;
    public const int EXIT_CODE_FAILD = -3;

    /// <summary>
    /// 绑定
    /// </summary>
    public const int GETINFO_CODE_SUCCESS = 0;
    public const int GETINFO_CODE_ABSENT = -1;
    public const int GETINFO_CODE_OVERDUE = -2;
    public const int GETINFO_CODE_EMAILERROR = -3;
    public const int GETINFO_CODE_ACCOUNTLENGTHERROR = -4;
    public const int GETINFO_CODE_PHONEERROR = -5;
    public const int GETINFO_CODE_ACCOUNTEXIT = -6;
    public const int GETINFO_CODE_BINDERROD = -7;


    /// <summary>
    /// Registration codes run from 0 to -7, and their meanings differ from the login codes that
    /// share the same numbers.
    /// </summary>
    public const int REGISTER_CODE_SUCCESS = 0;
    public const int REGISTER_CODE_NULL = -1;
    public const int REGISTER_CODE_FAILD = -2;
    public const int REGISTER_CODE_EXIT = -3;
    public const int REGISTER_CODE_SESSIONCREATEFAILED = -4;
    public const int REGISTER_CODE_ILLEGAL = -5;
    public const int REGISTER_CODE_EMAILFAILD = -6;
    public const int REGISTER_CODE_PHONEFAILD = -7;

    /// <summary>
    /// 账号当前状态
    /// </summary>
    public const int ACCOUNT_STATUS_NULL = 1;
    /// <summary>
    /// Account status uses positive values, so it cannot be mistaken for a success code of 0.
    /// </summary>
    public const int ACCOUNT_STATUS_BIND = 2;
}
