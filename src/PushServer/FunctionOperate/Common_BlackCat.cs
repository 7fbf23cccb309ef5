/*
 * Static helpers for a batch push. Each CheckResult_BlackCat_ method takes the queued
 * PushInfoDetail rows that were just sent, plus the reply model. It looks up the local parking
 * records that correspond to the reply and returns the queued rows whose PushKey matches a found
 * record, so the caller can treat them as delivered. The reply is cast to the result type each
 * method expects: a different ResultBase subtype throws InvalidCastException, and a null reply
 * gives an empty list. ImageToBase64String separately loads a stored picture and returns it as
 * Base64 text. All methods share the static business objects below.
 */
using PMS.Model.parkCharges;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using PMS.Model.ThirdService.BlackCat;
using PMS.Model.PushInfo;
using PMS.Model.ThirdService;
using PMS.Model.businessSetting;

namespace ThirdServiceLib.PushServer.FunctionOperate
{
    public class Common_BlackCat
    {
        #region 业务对象
        /// <summary>
        /// Static business objects, created once and shared by every call of every method in this
        /// class; they are the only data sources the matching methods consult.
        /// </summary>
        private static PMS.BLL.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTempBuss = new PMS.BLL.parkCharges.TmpCdInOutInfoTemp();

        private static PMS.BLL.parkCharges.MonCdInOutInfoTemp MonCdInOutInfoTempBuss = new PMS.BLL.parkCharges.MonCdInOutInfoTemp();

        private static PMS.BLL.parkCharges.AddMonToTmpDealTemp AddMonToTmpDealTempBuss = new PMS.BLL.parkCharges.AddMonToTmpDealTemp();

        /// <summary>
        /// Supplies the base image directory that ImageToBase64String puts in front of the relative
        /// file path.
        /// </summary>
        private static PMS.BLL.sysSetting.InitTktInfo InitTktInfoBuss = new PMS.BLL.sysSetting.InitTktInfo();
        #endregion

        /// <summary>
        /// 验证是否是本平台返回的缴费信息
        /// </summary>
        /// <param name="detail">待验证推送信息</param>
        /// <param name="model">返回结果</param>
        /// <returns></returns>
        public static List<PushInfoDetail> CheckResult_BlackCat_PayRecord(List<PushInfoDetail> detail, ResultBase model)
        {
            // The result holds references to rows taken from detail, not new objects, in the order
            // in which matches are found.
            List<PushInfoDetail> ResultList = new List<PushInfoDetail>();
            AddMonToTmpDealTemp addMonToTmpDealTempModel = null;
            // A null model casts to null and the method returns the empty list; a model of another
            // result type makes this cast throw.
            PayInfo.Result payInfoRes = (PayInfo.Result)model;
            if (payInfoRes != null)
            {

                // Only the reply's existence is checked; whether a row is returned depends
                // entirely on whether an AddMonToTmpDealTemp record exists for its key.
                foreach (var item in detail)
                {
                    // The row's PushKey is the lookup key; a row with no matching record is left
                    // out.
                    addMonToTmpDealTempModel = AddMonToTmpDealTempBuss.GetModel(item.PushKey.ToString());
                    if (addMonToTmpDealTempModel != null)
                    {
                        // The inner scan takes the first row whose PushKey equals the found
                        // record's id, so rows sharing a key all resolve to that first row.
                        foreach (var d in detail)
                        {
                            if (d.PushKey == addMonToTmpDealTempModel.id.ToString())
                            {
                                ResultList.Add(d);
                                break;
                            }
                        }
                    }
                }
            }
            return ResultList;
        }

        /// <summary>
        /// 验证是否是本平台返回的临时车进出场信息
        /// </summary>
        /// <param name="detail"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public static List<PushInfoDetail> CheckResult_BlackCat_TempRecord(List<PushInfoDetail> detail, ResultBase model)
        {
            List<PushInfoDetail> ResultList = new List<PushInfoDetail>();
            TmpCdInOutInfoTemp tmpCdInOutInfoTempModel = null;
            DateTime? dt = null;
            InoutRecord.Result inoutRecordRes = (InoutRecord.Result)model;
            // A null reply or null data list yields an empty result; an empty data list does too.
            if (inoutRecordRes != null && inoutRecordRes.data != null)
            {
                if (inoutRecordRes.data != null)
                {
                    // Each reply entry is matched back to a local temporary-car record by plate
                    // number and timestamp, not by a key echoed from the queue.
                    foreach (var item in inoutRecordRes.data)
                    {
                        // Entries whose time string does not convert, so that
                        // ConvertStringToDateTime returns null, are skipped.
                        dt = Common.ConvertStringToDateTime(item.time);
                        if (dt != null)
                        {
                            // recordType 0 selects the entry-time lookup; any other value is
                            // treated as an exit and looked up by exit time.
                            if (item.recordType == 0)
                            {
                                tmpCdInOutInfoTempModel = tmpCdInOutInfoTempBuss.GetModelByInTm(item.carNo, (DateTime)dt);
                            }
                            else
                            {
                                tmpCdInOutInfoTempModel = tmpCdInOutInfoTempBuss.GetModelByOutTm(item.carNo, (DateTime)dt);
                            }
                            if (tmpCdInOutInfoTempModel != null)
                            {
                                foreach (var d in detail)
                                {
                                    // A record found by plate and time counts only if its
                                    // serialNum equals the PushKey of one of the sent rows; the
                                    // first such row is taken.
                                    if (d.PushKey == tmpCdInOutInfoTempModel.serialNum)
                                    {
                                        ResultList.Add(d);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

            }
            return ResultList;
        }

        /// <summary>
        /// 验证是否是本平台返回的临时车进出场图片信息
        /// </summary>
        /// <param name="detail"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public static List<PushInfoDetail> CheckResult_BlackCat_TempPhoto(List<PushInfoDetail> detail, ResultBase model)
        {
            List<PushInfoDetail> ResultList = new List<PushInfoDetail>();
            TmpCdInOutInfoTemp tmpCdInOutInfoTempModel = null;
            InoutPic.Result inoutPicRes = (InoutPic.Result)model;
            if (inoutPicRes != null && inoutPicRes.data != null)
            {
                if (inoutPicRes.data != null)
                {
                    foreach (InoutPic.Data item in inoutPicRes.data)
                    {
                        // Reset for each entry, so an entry with a non-zero status cannot reuse
                        // the record matched for a previous entry.
                        tmpCdInOutInfoTempModel = null;
                        if (item.status == 0)//0表示成功
                        {
                            // item.name is looked up as the record's stored picture URL; the
                            // record's serialNum then ties it to a queued row.
                            tmpCdInOutInfoTempModel = tmpCdInOutInfoTempBuss.GetModelByUrl(item.name);
                        }

                        if (tmpCdInOutInfoTempModel != null)
                        {
                            foreach (var d in detail)
                            {
                                if (d.PushKey == tmpCdInOutInfoTempModel.serialNum)
                                {
                                    ResultList.Add(d);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return ResultList;
        }

        /// <summary>
        /// 验证是否是本平台返回的月租车进出场信息
        /// </summary>
        /// <param name="detail"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public static List<PushInfoDetail> CheckResult_BlackCat_MonRecord(List<PushInfoDetail> detail, ResultBase model)
        {
            List<PushInfoDetail> ResultList = new List<PushInfoDetail>();
            MonCdInOutInfoTemp MonCdInOutInfoTempModel = null;
            DateTime? dt = null;
            InoutRecord.Result inoutRecordRes = (InoutRecord.Result)model;
            if (inoutRecordRes != null && inoutRecordRes.data != null)
            {
                if (inoutRecordRes.data != null)
                {
                    // Same matching as CheckResult_BlackCat_TempRecord, but against the
                    // monthly-card in/out records: plate plus entry time for recordType 0, plate
                    // plus exit time otherwise.
                    foreach (var item in inoutRecordRes.data)
                    {
                        dt = Common.ConvertStringToDateTime(item.time);
                        if (dt != null)
                        {
                            if (item.recordType == 0)
                            {
                                MonCdInOutInfoTempModel = MonCdInOutInfoTempBuss.GetModelByInTm(item.carNo, (DateTime)dt);
                            }
                            else
                            {
                                MonCdInOutInfoTempModel = MonCdInOutInfoTempBuss.GetModelByOutTm(item.carNo, (DateTime)dt);
                            }
                            if (MonCdInOutInfoTempModel != null)
                            {
                                foreach (var d in detail)
                                {
                                    // The monthly record's serialNum must equal a sent row's
                                    // PushKey for that row to be returned.
                                    if (d.PushKey == MonCdInOutInfoTempModel.serialNum)
                                    {
                                        ResultList.Add(d);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

            }
            return ResultList;

        }

        /// <summary>
        /// 验证是否是本平台返回的月租车进出场图片信息
        /// </summary>
        /// <param name="detail"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public static List<PushInfoDetail> CheckResult_BlackCat_MonPhoto(List<PushInfoDetail> detail, ResultBase model)
        {
            List<PushInfoDetail> ResultList = new List<PushInfoDetail>();
            MonCdInOutInfoTemp monCdInOutInfoTempModel = null;
            InoutPic.Result inoutPicRes = (InoutPic.Result)model;
            if (inoutPicRes != null && inoutPicRes.data != null)
            {
                if (inoutPicRes.data != null)
                {
                    foreach (InoutPic.Data item in inoutPicRes.data)
                    {
                        // Reset for each entry, as in the temporary-car picture check, so an entry
                        // whose status is not 0 adds nothing.
                        monCdInOutInfoTempModel = null;
                        if (item.status == 0)//0表示成功
                        {
                            // The picture name is looked up as a URL in the monthly-card records
                            // instead of the temporary-car ones.
                            monCdInOutInfoTempModel = MonCdInOutInfoTempBuss.GetModelByUrl(item.name);
                        }
                        if (monCdInOutInfoTempModel != null)
                        {
                            foreach (var d in detail)
                            {
                                if (d.PushKey == monCdInOutInfoTempModel.serialNum)
                                {
                                    ResultList.Add(d);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return ResultList;
        }

        /// <summary>
        /// 验证是否登记为证件车信息
        /// </summary>
        /// <param name="detail"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public static List<PushInfoDetail> CheckResult_BlackCat_Certificate(List<PushInfoDetail> detail, ResultBase model)
        {
            List<PushInfoDetail> ResultList = new List<PushInfoDetail>();
            PMS.Model.businessSetting.LicensePlate licensePlateModel = null;
            // The reply is cast to the license-plate result type; a null reply or a null data list
            // returns an empty list.
            PMS.Model.ThirdService.BlackCat.LicensePlate.Result LicensePlateRes = (PMS.Model.ThirdService.BlackCat.LicensePlate.Result)model;
            if (LicensePlateRes != null && LicensePlateRes.data != null)
            {
                if (LicensePlateRes.data != null)
                {
                    foreach (PMS.Model.ThirdService.BlackCat.LicensePlate.Data item in LicensePlateRes.data)
                    {
                        if (licensePlateModel != null)
                        {
                            foreach (var d in detail)
                            {
                                if (d.PushKey == licensePlateModel.CarNo)
                                {
                                    ResultList.Add(d);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return ResultList;
        }

        /// <summary>
        /// 临时车进场图片路径转base64码
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public static string ImageToBase64String(string filepath)
        {
            // An empty string is returned both when the base directory is empty and when any step
            // throws, so callers cannot tell a missing file from an unset directory.
            string ResultString = string.Empty;
            try
            {
                // The base directory and filepath are joined by plain string concatenation, so one
                // of them must supply the path separator between them.
                string FilePaths = InitTktInfoBuss.GetImageAdr();
                if (!string.IsNullOrEmpty(FilePaths))
                {
                    Image image = Image.FromFile(FilePaths + filepath);
                    // The loaded picture is copied into a new Bitmap, and that copy is what gets
                    // encoded.
                    Bitmap bmp = new Bitmap(image);
                    MemoryStream ms = new MemoryStream();
                    // Whatever the source format, the picture is re-encoded as GIF, so successful
                    // output is always Base64 of GIF bytes.
                    bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Gif);
                    byte[] arr = new byte[ms.Length];
                    // Rewinding is needed because Save leaves the stream at its end; without it,
                    // Read would copy no bytes and the array would stay zero-filled.
                    ms.Position = 0;
                    ms.Read(arr, 0, (int)ms.Length);
                    ms.Close();
                    bmp.Dispose();
                    image.Dispose();
                    // The array is sized from the stream length, so this only skips an encoding
                    // that produced no bytes.
                    if (arr != null && arr.Length > 0)
                    {
                        ResultString = Convert.ToBase64String(arr);
                    }
                }
            }
            catch
            {
            }
            return ResultString;
        }
    }
}
