/*
 * Static helpers that scale money amounts, build and download photos, move folder contents,
 * decrypt DES text and convert between DateTime and millisecond timestamps. The photo helpers form
 * a chain: GetPictureString gets an address from GetPictureURL, downloads and re-encodes the image
 * through GetPictureData and PhotoImageInsert, then Base64-encodes the bytes. ConvertDateTimeToInt
 * and ConvertStringToDateTime reverse each other over the same local epoch, and GetTimeStamp
 * returns the first one's result as text. Several helpers catch exceptions and return 0, an empty
 * string, null or false instead of throwing.
 */
using Common;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace ThirdServiceLib.PushServer.FunctionOperate
{
    public class Common
    {
        /// <summary>
        /// Multiplies by 100 and returns a double, so 12.34 becomes 1234.0. A null amount gives 0.
        /// An exception during the multiply or the conversion, such as a decimal overflow, is
        /// swallowed and also gives 0.
        /// </summary>
        public static double GetFenMoney(decimal? money)
        {
            int BaseFactor = 100;
            double reMoney = 0;

            try
            {
                if (money != null)
                {
                    decimal? s = (money * Convert.ToDecimal(BaseFactor));
                    reMoney = Convert.ToDouble(s);
                }
            }
            catch
            { }

            return reMoney;
        }
        public static string GetPictureURL(string urlstr, string ParkID)
        {
            string photoUrl = string.Empty;
            string url = string.Empty;
            if (!string.IsNullOrEmpty(urlstr))
            {

                // ParkID is joined with no separator, and every backslash in urlstr becomes "//".
                // With ParkID "P1" and urlstr "\in\a.jpg" the result is PhotoHost +
                // "//CloundPhotos//P1//in//a.jpg".
                url = System.Configuration.ConfigurationManager.AppSettings["PhotoHost"] + @"//CloundPhotos//" + ParkID + urlstr.Replace(@"\", "//");

                if (!string.IsNullOrEmpty(url))
                {
                    photoUrl = url;

                }
            }
            return photoUrl;
        }

        /// <summary>
        /// Returns an empty string when urlstr is empty or when the download or decoding yields no
        /// bytes.
        /// </summary>
        public static string GetPictureString(string urlstr, string ParkID)
        {
            string Pic = string.Empty;
            byte[] bytePic = null;
            if (!string.IsNullOrEmpty(urlstr))
            {
                var urlStr = GetPictureURL(urlstr, ParkID);
                bytePic = GetPictureData(urlStr);

                if (bytePic != null && bytePic.Length > 0)
                {
                    Pic = Convert.ToBase64String(bytePic);
                }
            }
            return Pic;
        }

        /// <summary>
        /// Any failure in the request, the response or the image decoding returns null instead of
        /// throwing.
        /// </summary>
        public static byte[] GetPictureData(string url)
        {
            try
            {
                System.Drawing.Image image;
                using (var stream = WebRequest.Create(url).GetResponse().GetResponseStream())
                {
                    image = System.Drawing.Image.FromStream(stream);

                    if (image != null)
                    {
                        // The bytes are made inside the stream's using block because an Image
                        // created by FromStream needs its source stream open while it is in use.
                        // The image is disposed once the bytes are made.
                        using (image)
                            return PhotoImageInsert(image);
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// The output is BMP whatever the source format was, so it is usually much larger than the
        /// downloaded file.
        /// </summary>
        public static byte[] PhotoImageInsert(System.Drawing.Image imgPhoto) //将图片转化为byte[]
        {
            MemoryStream mstream = new MemoryStream();
            //创建一个内存流（用来存储二进制文件）
            imgPhoto.Save(mstream, System.Drawing.Imaging.ImageFormat.Bmp);
            //把Image对象按指定格式存到MemoryStream中(我在这里存为bmp)
            byte[] byData = new Byte[mstream.Length];
            //定义一个和内存流等长度的字节数组
            mstream.Position = 0;
            //设置指针的位置为0
            mstream.Read(byData, 0, byData.Length);
            //把MemoryStream的数据写到字节数组中去
            mstream.Close();
            //关闭内存流
            return byData;           //返回二进制数组
        }

        //移动文件夹和文件
        public static bool MoveFolder(string sourcePath, string destPath)
        {
            // Returns false when sourcePath does not exist, when destPath cannot be created (that
            // error is also logged), or when a file operation throws. Only files are moved; the
            // source directories themselves are not removed.
            bool flag = true;
            try
            {
                if (System.IO.Directory.Exists(sourcePath))
                {
                    if (!System.IO.Directory.Exists(destPath))
                    {
                        // 目标目录不存在则创建
                        try
                        {
                            System.IO.Directory.CreateDirectory(destPath);
                        }
                        catch (Exception ex)
                        {
                            ExLog.ExceptionLog(ex.ToString());
                            return false;

                        }
                    }
                    // 获得源文件下所有文件
                    List<string> files = new List<string>(System.IO.Directory.GetFiles(sourcePath));
                    files.ForEach(c =>
                                      {
                                          string destFile = System.IO.Path.Combine(new string[] { destPath, System.IO.Path.GetFileName(c) });
                                          // File.Move does not overwrite, so an existing file with
                                          // the same name is deleted first and the source file
                                          // takes its place.
                                          if (System.IO.File.Exists(destFile))
                                          {

                                              System.IO.File.Delete(destFile);

                                          }
                                          System.IO.File.Move(c, destFile);
                                      });
                    // 获得目录文件夹下所有文件夹
                    List<string> folders = new List<string>(System.IO.Directory.GetDirectories(sourcePath));
                    folders.ForEach(c =>
                    {
                        // Each subfolder keeps its own name and is moved into destPath by
                        // recursion.
                        string destDir = System.IO.Path.Combine(new string[] { destPath, System.IO.Path.GetFileName(c) });
                        MoveFolder(c, destDir);
                    });
                }
                else
                {
                    flag = false;
                }
            }
            catch
            {
                flag = false;
            }

            return flag;
        }

        /// <summary>
        /// Base64-decodes the input, then decrypts it with DES in ECB mode with PKCS7 padding,
        /// using the UTF-8 bytes of sKey as the key. The plaintext is read back as UTF-8. Errors
        /// such as a key that is not 8 bytes, bad Base64 or bad padding are swallowed, and whatever
        /// reached ms, possibly nothing, is decoded and returned.
        /// </summary>
        public static string DesDecrypt(string pToDecrypt, string sKey)
        {

            MemoryStream ms = new MemoryStream();
            try
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                des.Mode = CipherMode.ECB;

                des.Padding = PaddingMode.PKCS7;

                byte[] inputByteArray = Convert.FromBase64String(pToDecrypt);

                des.Key = System.Text.Encoding.UTF8.GetBytes(sKey); //UTF8


                // 设置向量密钥

                des.IV = System.Text.Encoding.UTF8.GetBytes(sKey);



                CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);

                cs.Write(inputByteArray, 0, inputByteArray.Length);

                // FlushFinalBlock processes the last block and removes its padding. Without this
                // call, the final plaintext bytes would not reach ms.
                cs.FlushFinalBlock();
            }
            catch
            {

            }
            return System.Text.Encoding.UTF8.GetString(ms.ToArray());
        }
        /// <summary>
        /// 获取时间标签
        /// </summary>
        /// <returns></returns>
        public static string GetTimeStamp(DateTime time)
        {
            return ConvertDateTimeToInt(time).ToString();
        }
        /// <summary>
        /// 转换指定时间为毫秒数
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static long ConvertDateTimeToInt(DateTime time)
        {
            // The epoch is treated as UTC and shifted by the machine's current offset, so time
            // should be local. A tick is 100 ns, so a time one second after that epoch gives
            // 10,000,000 ticks, which returns 1000.
            System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
            long t = (time.Ticks - startTime.Ticks) / 10000;   //除10000调整为13位
            return t;
        }

        public static DateTime ConvertStringToDateTime(string timeStamp)
        {
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            // Appending "0000" turns milliseconds into ticks, so "1000" gives 10,000,000 ticks,
            // one second after the same local epoch used by ConvertDateTimeToInt. Text that is not
            // numeric makes long.Parse throw, and nothing here catches it.
            long lTime = long.Parse(timeStamp + "0000");
            TimeSpan toNow = new TimeSpan(lTime);
            return dtStart.Add(toNow);
        }
    }
}
