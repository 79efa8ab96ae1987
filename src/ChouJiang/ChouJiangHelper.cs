/*
 * Builds the pieces of a signed ChouJiang request: the endpoint URLs, a percent-encoder for query
 * values, a Unix timestamp and an uppercase MD5 hex digest, which ChouJiangPanel combines into one
 * query string.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

namespace ChouJiang
{
	public class ChouJiangHelper
	{
		/// <summary>
		/// 秘钥
		/// </summary>
		public const string KEY = "YOUR_SIGN_KEY";

		public const string TIP_ERROE = "系统繁忙，请稍候再试。";
		
		public const string TIP_ALREADY = "抽奖次数不足，无法抽奖。";
		
		public static string URL_CJ = "http://" + config.PHPIP + "/choujiang/cj.php";
		public static string URL_NEW = "http://" + config.PHPIP + "/choujiang/new.txt";
		public static string URL_MY = "http://" + config.PHPIP + "/choujiang/my.php";
		
		
		
		/// <summary>
		/// Percent-encodes every UTF-8 byte, letters included, as % followed by the byte's hex from
		/// Convert.ToString, so "A" (0x41) becomes "%41" and a three-byte Chinese character yields
		/// three escapes.
		/// </summary>
		public string UrlEncode(string str)
        {

            StringBuilder sb = new StringBuilder();
            byte[] byStr = System.Text.Encoding.UTF8.GetBytes(str); //默认是System.Text.Encoding.Default.GetBytes(str)

            for (int i = 0; i < byStr.Length; i++)
            {

                sb.Append(@"%" + Convert.ToString(byStr[i], 16));
            }


            return (sb.ToString());
        }

		/// <summary>
        /// 时间戳Timestamp
        /// </summary>
        /// <param name="flag">true为秒，false为毫秒</param>
        public string GetTimeStamp(bool flag = true)
        {
            // Counts seconds, or milliseconds when flag is false, since the Unix epoch in UTC;
            // Convert.ToInt64 rounds the fraction to the nearest whole number rather than
            // truncating it.
            TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            string ret = string.Empty;
            if (flag)
                ret = Convert.ToInt64(ts.TotalSeconds).ToString();
            else
                ret = Convert.ToInt64(ts.TotalMilliseconds).ToString();

            return ret;
        }

        /// <summary>
        /// md5
        /// </summary>
        public string GetMD5(string source)
        {
            MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();
            byte[] data = Encoding.UTF8.GetBytes(source);
            byte[] result = md5Hasher.ComputeHash(data);
            md5Hasher.Clear();
            string ret = string.Empty;
            for (int i = 0; i < result.Length; i++)
            {
                // PadLeft keeps two digits per byte, so 0x0F gives "0F" rather than "F", and the
                // 16-byte hash always yields 32 characters.
                ret += result[i].ToString("X").PadLeft(2, '0');
            }
            return ret.ToUpper();
        }
	}
}
