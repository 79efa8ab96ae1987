/*
 * Keeps the current login in static fields and saves past logins to a binary file under
 * Global.APP_Path, with password ciphertext kept as Base64 text; it also offers file, timestamp,
 * AES and MD5 helpers. The setters fill the static account fields, then doSaveLoginData encrypts
 * the password, adds a record to the shared LoginDataList and writes the whole list.
 * doGetLoginData reloads that list from disk and replaces the shared copy, so it has to run before
 * a save if earlier records are to stay in the file. The public do-prefixed methods only forward
 * to private versions.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;

public class aifengloginMethod
{

    public static string Aifenglogin_token = null;
    public static string Aifenglogin_Account = null;
    public static string Aifenglogin_Password = null;
    public static string Aifenglogin_UID = null;
    public static int Aifenglogin_Status;

    public static string Now_Account = null;
    public static string Now_Uid = null;
    /// <summary>
    /// This relative path starts with '/', so adding Global.APP_Path in front gives a full path
    /// that still contains a '/' separator.
    /// </summary>
    private const string LoginDataSavePath = "/cache1/data/xml/Logindata";

    public static int AccountNum = 0;

    /// <summary>
    /// Shared in-memory list: SaveLoginData appends to it, and Getserialize replaces it with what
    /// it reads from disk.
    /// </summary>
    private static List<aifengloginData> LoginDataList = new List<aifengloginData>();

    //秘钥，作为AES加密算法的密钥
    private static readonly string aifengkey = "PLACEHOLDER_KEY1";
    /// <summary>
    /// The ASCII bytes of the key string become the AES key, so the string must have 16, 24 or 32
    /// characters for Aes to accept it.
    /// </summary>
    private static readonly byte[] byteArray = Encoding.ASCII.GetBytes(aifengkey);
    /// <summary>
    /// IV used with byteArray by SaveLoginData and Global_Get_AES2; it must be 16 bytes, the AES
    /// block size.
    /// </summary>
    private static readonly byte[] _key1 = Encoding.ASCII.GetBytes("IV_PLACEHOLDER16");
    /// <summary>
    /// 16-byte IV used only by Do_Global_Get_AES, together with byteArray2.
    /// </summary>
    private static readonly byte[] _key2 = new byte[16];

    //本地秘钥，用于本地生成AES加密算法使用
    private static readonly string qkey = "PLACEHOLDER_KEY2";
    private static readonly byte[] byteArray2 = Encoding.ASCII.GetBytes(qkey);

    /// <summary>
    /// These setters only store their argument; SaveLoginData reads the status, account and
    /// password fields, so they must be set before doSaveLoginData is called.
    /// </summary>
    public static void GetLoginStatus(int status)
    {
        aifengloginMethod.Aifenglogin_Status = status;
    }
    public static void GetLoginToken(string token)
    {
        aifengloginMethod.Aifenglogin_token = token;
    }
    public static void GetBrivaniaLogin_Account(string Account)
    {
        aifengloginMethod.Aifenglogin_Account = Account;
    }
    public static void GetBrivaniaLogin_Password(string Password)
    {
        aifengloginMethod.Aifenglogin_Password = Password;
    }

    /// <summary>
    /// 登录成功，保存本次登录成功后登录的帐号密码
    /// </summary>
    public static void doSaveLoginData()
    {
        SaveLoginData();
    }

    /// <summary>
    /// 获取登录缓存数据
    /// </summary>
    public static List<aifengloginData> doGetLoginData()
    {
        // The returned reference is the shared list itself, so changes the caller makes to it show
        // up in the next save.
        LoginDataList = Getserialize(LoginDataSavePath);
        return LoginDataList;
    }

    /// <summary>
    /// 创建用户数据
    /// </summary>
    private static void SaveLoginData()
    {
        // A null or empty password makes EncryptStringToBytes_Aes throw, so the save stops before
        // any record is added.
        byte[] EncryByteArray_Password = EncryptStringToBytes_Aes(
                                 Aifenglogin_Password,
                                 byteArray, _key1);
        // To get the password back, apply Convert.FromBase64String and then
        // DecryptStringFromBytes_Aes with byteArray and _key1.
        string AES_Password = Convert.ToBase64String(EncryByteArray_Password);

        aifengloginData Logindata = new aifengloginData(Aifenglogin_Status, Aifenglogin_Account, AES_Password, Aifenglogin_UID);
        // Nothing checks for duplicates, so saving the same account twice stores two records.
        LoginDataList.Add(Logindata);

        Setserialize(LoginDataSavePath);
    }
    private static void Setserialize(string Path)
    {
        string BackupPath = Global.APP_Path + Path;

        // Removes the file name to leave the folder, which is created when it does not exist.
        string filterPath = BackupPath.Substring(0, BackupPath.LastIndexOf('/'));
        if (!Directory.Exists(filterPath))
            Directory.CreateDirectory(filterPath);

        using (FileStream stream = new FileStream(BackupPath, FileMode.OpenOrCreate))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // BinaryFormatter writes the whole list as one object graph, so aifengloginData has to
            // be marked serializable.
            bf.Serialize(stream, LoginDataList);
        }
    }
    /// <summary>
    /// 直接把当前数据序列化存储
    /// </summary>
    /// <param name="LoginDataList"></param>
    public static void doSetserialize(string Path, List<aifengloginData> LoginDataList)
    {
        // Unlike the one-argument overload, this takes a full path without adding Global.APP_Path
        // and writes the list it is given instead of the shared one.
        Setserialize(Path, LoginDataList);
    }
    private static void Setserialize(string Path, List<aifengloginData> LoginDataList)
    {
        // A path with no '/' makes LastIndexOf return -1, and Substring then throws
        // ArgumentOutOfRangeException.
        string filterPath = Path.Substring(0, Path.LastIndexOf('/'));
        if (!Directory.Exists(filterPath))
            Directory.CreateDirectory(filterPath);


        using (FileStream stream = new FileStream(Path, FileMode.OpenOrCreate))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(stream, LoginDataList);
        }
    }

    public static void Alert(string Text)
    {
        // Passes the text to the platform side through SDKApi under the A_MakeText command name.
        SDKApi.U3D_SendToAndroid("A_MakeText", Text);
    }


    /// <summary>
    /// 判断文件是否存在
    /// </summary>
    /// <param name="path">文件全路径</param>
    /// <returns>true 存在</returns>
    public static bool doSearchFile(string path)
    {
        return SearchFile(path);
    }
    private static bool SearchFile(string path)
    {
        // File.Exists returns false, rather than throwing, for a null or invalid path and for a
        // folder.
        if (File.Exists(path))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 删除文件的方法
    /// </summary>
    /// <param Name="path">文件路径绝对路径加名字及后缀名</param>
    /// <returns>true 删除成功</returns>
    public static bool dodeletefile(string path)
    {
        return deletefile(path);
    }
    private static bool deletefile(string path)
    {
        try
        {
            FileInfo file = new FileInfo(path);
            // A file that is already missing counts as success, so true means the file is gone
            // afterwards; any exception, such as a bad path or denied access, gives false.
            if (file.Exists == false)
            {
                return true;
            }
            file.Delete();
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// 修改文件的名称
    /// </summary>
    /// <param Name="oldpath">需要修改的原始的文件绝对路径</param>
    /// <param Name="newpath">需要修改的终止的文件绝对路径</param>
    public static bool doReSetName(string oldpath, string newpath)
    {
        return ReSetName(oldpath, newpath);
    }
    private static bool ReSetName(string oldpath, string newpath)
    {
        FileInfo NewFile = new FileInfo(newpath);
        try
        {
            // File.Move throws when the source is missing or the target already exists, and both
            // cases return false.
            File.Move(oldpath, newpath);
            return NewFile.Exists;
        }
        catch
        {
            return false;
        }

    }

    /// <summary>
    /// 反序列化读文件
    /// 先判断在反序列化，若文件存在读文件反序列化后返回List 
    /// 如果没有则返回NEW List<aifengloginData> ()
    /// </summary>
    private static List<aifengloginData> Getserialize(string Path)
    {
        string RecoverPath = Global.APP_Path + Path;

        if (File.Exists(RecoverPath) == false)
        {
            // When the file is missing, a new empty list is returned and the shared list is not
            // assigned here.
            return new List<aifengloginData>();
        }

        using (FileStream stream = new FileStream(RecoverPath, FileMode.OpenOrCreate))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The cast throws InvalidCastException if the file holds another type, and
            // deserialization errors are not caught here.
            LoginDataList = (List<aifengloginData>)bf.Deserialize(stream);
            return LoginDataList;
        }
    }

    /// <summary>
    /// 时间转换成时间戳（10位：秒）
    /// </summary>
    /// <param Name="dateTime">需要转换的时间</param>
    /// <returns>返回时间戳</returns>
    public static Int64 DateTimeToUnixTimestamp(DateTime dateTime)//10位数字
    {
        //注意这里有时区问题，用now就要减掉8个小时
        DateTime Begin = new DateTime(1970, 1, 1, 0, 0, 0, dateTime.Kind);
        // Both values share the same Kind and subtraction ignores it, so the result counts seconds
        // from the epoch in the input's own zone; one day after the epoch gives 86400.
        return Convert.ToInt64((dateTime - Begin).TotalSeconds);

    }






    /// <summary>
    /// 对Global_Get_AES2进行封装
    /// </summary>
    public static string Global_Get_AES2(string str)
    {
        // Uses the same key and IV as the saved passwords (byteArray, _key1), while Global_Get_AES
        // uses byteArray2 and _key2.
        string Global_Get_AES_String = Do_Global_Get_AES2(str);
        return Global_Get_AES_String;
    }

    /// <summary>
    /// 全局加密算法AES CBC PKCS#7 128位(本地化)
    /// </summary>
    private static string Do_Global_Get_AES2(string str)
    {
        byte[] EncryByteArray = EncryptStringToBytes_Aes(
                                 str,
                                 byteArray, _key1);
        string AES_String = Convert.ToBase64String(EncryByteArray);
        return AES_String;
    }


    /// <summary>
    /// 对Global_Get_AES进行封装
    /// </summary>
    public static string Global_Get_AES(string str)
    {
        string Global_Get_AES_String = Do_Global_Get_AES(str);

        return Global_Get_AES_String;
    }

    /// <summary>
    /// 全局加密算法AES CBC PKCS#7 128位(本地化)
    /// </summary>
    private static string Do_Global_Get_AES(string str)
    {
        byte[] EncryByteArray = EncryptStringToBytes_Aes(
                                 str,
                                 byteArray2, _key2);
        string AES_String = Convert.ToBase64String(EncryByteArray);

        return AES_String;
    }

    /// <summary>
    /// AES的CBC PKCS#7算法128位
    /// </summary>
    public static byte[] EncryptStringToBytes_Aes(string plainText, byte[] Key, byte[] IV)
    {
        // Empty text is rejected like null, so an empty string cannot be encrypted here.
        if (plainText == null || plainText.Length <= 0)
            throw new ArgumentNullException("plainText");
        if (Key == null || Key.Length <= 0)
            throw new ArgumentNullException("Key");
        if (IV == null || IV.Length <= 0)
            throw new ArgumentNullException("Key");

        byte[] encrypted;
        // Aes.Create defaults to CBC mode with PKCS7 padding, so the output is a whole number of
        // 16-byte blocks: 5 bytes of text give 16 bytes, and 16 bytes give 32.
        using (Aes aesAlg = Aes.Create())
        {
            aesAlg.Key = Key;
            aesAlg.IV = IV;
            ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

            using (MemoryStream msEncrypt = new MemoryStream())
            {
                using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))

                using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                {

                    // StreamWriter encodes the text as UTF-8 without a BOM, which matches the
                    // StreamReader used in DecryptStringFromBytes_Aes.
                    swEncrypt.Write(plainText);
                }

                // The array is read only after the writer and the CryptoStream are closed, because
                // closing them writes the last padded block; reading earlier would cut it off.
                encrypted = msEncrypt.ToArray();
            }
        }

        return encrypted;
    }

    /// <summary>
    /// AES的CBC PKCS#7算法128位
    /// </summary>
    public static string DecryptStringFromBytes_Aes(byte[] cipherText, byte[] Key, byte[] IV)
    {
        if (cipherText == null || cipherText.Length <= 0)
            throw new ArgumentNullException("cipherText");
        if (Key == null || Key.Length <= 0)
            throw new ArgumentNullException("Key");
        if (IV == null || IV.Length <= 0)
            throw new ArgumentNullException("Key");

        string plaintext = null;
        // AesManaged uses the same CBC and PKCS7 defaults, so it decrypts what
        // EncryptStringToBytes_Aes produced with the same key and IV; a wrong key or damaged data
        // usually fails the padding check with a CryptographicException.
        using (AesManaged aesAlg = new AesManaged())
        {
            aesAlg.Key = Key;
            aesAlg.IV = IV;

            ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

            using (MemoryStream msDecrypt = new MemoryStream(cipherText))
            using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
            using (StreamReader srDecrypt = new StreamReader(csDecrypt))
            {
                plaintext = srDecrypt.ReadToEnd();
            }
        }

        return plaintext;
    }
    /// <summary>
    /// MD5算法
    /// </summary>
    public static string GetMd5Hash(MD5 md5Hash, string input)
    {
        // Convert the input string to a byte array and compute the hash.
        byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
        // Create a new Stringbuilder to collect the bytes
        // and create a string.
        StringBuilder sBuilder = new StringBuilder();
        // Loop through each byte of the hashed data
        // and format each one as a hexadecimal string.
        for (int i = 0; i < data.Length; i++)
        {
            // "x2" gives two lowercase hex digits with a leading zero, so byte 10 becomes "0a" and
            // the 16-byte MD5 hash becomes 32 characters.
            sBuilder.Append(data[i].ToString("x2"));
        }
        // Return the hexadecimal string.
        return sBuilder.ToString();
    }
}
