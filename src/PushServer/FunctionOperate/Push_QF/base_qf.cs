/*
 * Computes the lowercase hex MD5 signature of a string with the app secret appended, hashing the
 * UTF-8 bytes.
 */
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using CommunicationThirdService.Common;
using Newtonsoft.Json;
using PMS.BLL.parkCharges;
using PMS.Model.PushInfo;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_QF
{
    public class base_qf
    {
        /// <summary>
        /// 签名方式 MD5(str='appkey Value1Value2Value3… +appsecret’)
        /// </summary>
        public static string Md532(string str, string appsecret)
        {
            // The secret goes at the end, so "abc" with secret "key" hashes "abckey".
            str = str + appsecret;
            MD5 md5 = new MD5CryptoServiceProvider();
            var bytes = Encoding.UTF8.GetBytes(str);
            //加密
            var md5Val = md5.ComputeHash(bytes);
            //字符串拼接
            var sign = "";
            for (var i = 0; i < md5Val.Length; i++)
            {
                // Each of the 16 bytes becomes two lowercase hex digits, giving 32 characters,
                // unlike the uppercase file hash in CarParkBill.
                sign += md5Val[i].ToString("x2");
            }

            return sign;
        }
    }

}
