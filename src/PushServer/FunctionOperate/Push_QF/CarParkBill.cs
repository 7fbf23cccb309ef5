/*
 * Builds the previous day's reconciliation CSV for the car park set up under the "QF" push-server
 * record, then uploads it over HTTP. GetCarParkBill takes the park id from AddMessage1 and queries
 * QfAccount for the one-day window. It writes a header line plus one comma-joined line per row
 * into the folder named by QfAccountPath. It then passes the path to UploadFileToQf, which reads
 * the finished file for its size, its MD5 and the request body, so the file must be fully written
 * first. Exceptions in GetCarParkBill are logged, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using CommunicationThirdService.Common;
using PMS.BLL.ThirdService;
using PMS.Model.PushInfo;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_QF
{
    public class CarParkBill
    {
        #region 商家-对账文件接口

        public static void GetCarParkBill()
        {
            try
            {
                PMS.Model.PushInfo.PushServerInfo model = new PMS.BLL.ThirdService.PushServerInfo().GetModel("QF");
                // If there is no "QF" record, the method returns without writing a file or sending
                // anything.
                if (model != null)
                {
                    var parkId = model.AddMessage1;
                    #region 获取对账文件
                    var FilesCsv = new PMS.BLL.parkCharges.TmpCdInOutInfoTemp();
                    // The window runs from midnight yesterday to midnight today, whatever the time
                    // of the run. A run at any hour on day D covers all of D-1, and the file is
                    // named after D-1, as parkId_yyyyMMdd.csv.
                    var start = DateTime.Now.AddDays(-1).Date;
                    var end = DateTime.Now.Date;
                    var ds = FilesCsv.QfAccount(start, end);
                    string date = start.ToString("yyyyMMdd");
                    string fileName = parkId + "_" + date + ".csv";
                    string folder = System.Configuration.ConfigurationManager.AppSettings["QfAccountPath"];
                    string path = Path.Combine(folder, fileName);
                    // CreateDirectory also creates any missing parent folders in the configured
                    // path.
                    if (Directory.Exists(folder) == false) //如果不存在就创建file文件夹）
                    {
                        Directory.CreateDirectory(folder);
                    }
                    var lines = new List<string>();
                    foreach (System.Data.DataColumn col in ds.Tables[0].Columns)
                        lines.Add(col.ColumnName);
                    // The column names are joined into a single header line, so columns carNo and
                    // fee give "carNo,fee". Data rows are then appended in the same column order,
                    // with each value in its default text form.
                    lines = new List<string> { string.Join(",", lines) };
                    foreach (System.Data.DataRow row in ds.Tables[0].Rows)
                        lines.Add(string.Join(",", row.ItemArray));
                    // WriteAllLines replaces any file with the same name, so a second run on the
                    // same day overwrites that day's export.
                    File.WriteAllLines(path, lines);
                    #endregion
                    UploadFileToQf(path, parkId, date, fileName);
                }
            }
            catch (Exception ex)
            {
                global::Common.ExLog.ExceptionLog(ex.ToString());
            }
        }

        /// <summary>
        /// 上传对账文件
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <param name="parkId">场库ID</param>
        /// <param name="date">日期</param>
        /// <param name="fileName">文件名</param>
        private static void UploadFileToQf(string path, string parkId, string date, string fileName)
        {
            using (HttpClient client = new HttpClient())
            {
                using (var content = new MultipartFormDataContent())
                {
                    // The size is the file's byte length from FileInfo, sent as the text form of a
                    // double.
                    var fileTotalSize = GetFile(path);
                    var md5= GetMD5HashFromFile(path);
                    var values = new[]
                    {
                        new KeyValuePair<string, string>("carParkCode", parkId),
                        new KeyValuePair<string, string>("fileSize", fileTotalSize.ToString()),
                        new KeyValuePair<string, string>("fileMd5", md5),
                        new KeyValuePair<string, string>("date", date)
                    };
                    foreach (var keyValuePair in values)
                    {
                        // Each field name is wrapped in double quotes in its Content-Disposition
                        // header, as multipart form fields expect.
                        content.Add(new StringContent(keyValuePair.Value), string.Format("\"{0}\"", keyValuePair.Key));
                    }

                    // The whole file is read into memory and sent as the part named "file",
                    // carrying the CSV file name.
                    content.Add(new ByteArrayContent(File.ReadAllBytes(path)), "\"file\"", fileName);
                    var url = System.Configuration.ConfigurationManager.AppSettings["QfUploadUrl"];
                    // The call blocks on both the POST and the response body through Result. The
                    // response text is only logged, so an upload the server rejects still ends
                    // without an exception.
                    var result = client.PostAsync(url, content).Result.Content.ReadAsStringAsync().Result;
                    MyLog.Instance.CommunicationLog("上传对账文件返回" + result); //写入日志
                }
            }
        }


        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="fileName">文件名称</param>
        private static void Gzip(string fileName)
        {
            // Writes a compressed copy beside the source, named source + ".gz", replacing any
            // existing one and reading through a 1 MiB buffer.
            using (FileStream inStream = File.OpenRead(fileName))
            {
                using (FileStream outStream = File.Create(fileName + ".gz"))
                {
                    using (GZipStream gzs = new GZipStream(outStream, CompressionMode.Compress))
                    {
                        byte[] bytArray = new byte[1048576];
                        int bytesRead = inStream.Read(bytArray, 0, bytArray.Length);
                        while (bytesRead > 0)
                        {
                            gzs.Write(bytArray, 0, bytesRead);
                            bytesRead = inStream.Read(bytArray, 0, bytesRead);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取文件的MD5
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
		public static string GetMD5HashFromFile(string fileName)
        {
            // Hashes the file's contents with MD5 and returns the 16 bytes as 32 uppercase hex
            // characters. Any failure, such as a missing file, is logged and returns an empty
            // string.
            try
            {
                //创建一个哈希算法对象 
                FileStream file = new FileStream(fileName, FileMode.Open);
                var md5 = new MD5CryptoServiceProvider();
                byte[] hash = md5.ComputeHash(file);
                file.Close();
                //使用System.Text.StringBuilder类把数组转换成字符串类型
                var hashedDataStringBuilder = new System.Text.StringBuilder();
                for (int i = 0; i < hash.Length; i++)
                {
                    // "x2" writes two lowercase hex digits per byte, and the whole string is
                    // uppercased at the return.
                    hashedDataStringBuilder.Append(hash[i].ToString("x2"));
                }
                return hashedDataStringBuilder.ToString().ToUpper();
            }
            catch (Exception ex)
            {
                global::Common.ExLog.ExceptionLog(ex.ToString());
            }
            return "";
        }
        /// <summary>
        ///获取文件大小
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
		public static double GetFile(string fileName)
        {
            FileInfo fileInfo = null;
            try
            {
                // The size returned is FileInfo's byte length, widened to double.
                fileInfo = new FileInfo(fileName);

            }
            catch (Exception ex)
            {
                global::Common.ExLog.ExceptionLog(ex.ToString());
            }
            return fileInfo.Length;
        }
        #endregion
    }
}
