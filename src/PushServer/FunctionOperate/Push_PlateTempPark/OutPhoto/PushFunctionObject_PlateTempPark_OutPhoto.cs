/*
 * Builds exit-picture requests from temporary-parking records under pushType 5. OutPhoto_BlackCat
 * batches the records it is given, embedding each picture as a Base64 string and leaving reply
 * checks to Common_BlackCat, while OutPhoto_ZTE maps one record per call and sends a picture URL
 * instead. Both catch and log any exception and report it as a false return.
 */
using System;
using System.Collections.Generic;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.OutPhoto
{
    /// <summary>
    /// 临停出口数据推送，基类
    /// </summary>
    public abstract class OutPhotoBase : Push_PlateTempParkBase
    {
        public OutPhotoBase()
        {
            pushType = 5;
        }
    }

    /// <summary>
    /// 临停出口---图片
    /// </summary>
    public class OutPhoto_BlackCat : OutPhotoBase
    {
        public OutPhoto_BlackCat()
        {
            InfoModel = new PMS.Model.ThirdService.BlackCat.InoutPic();
            pushMode = 1;
            // Of the classes shown, only this one also sets pushNumber, to 1.
            pushNumber = 1;
        }
        /// <summary>
        /// Builds one InoutPic request with an entry per record, in input order.
        /// </summary>
        protected override bool GetInfoModel(List<PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp> T_PAK_ParkinglotmodelList, List<string> ParkID)
        {
            bool blnIsTrue = false;
            try
            {
                PMS.Model.ThirdService.BlackCat.InoutPic IModel = (PMS.Model.ThirdService.BlackCat.InoutPic)InfoModel;
                PMS.Model.ThirdService.BlackCat.InoutPic.Request r = new PMS.Model.ThirdService.BlackCat.InoutPic.Request();
                r.list = new List<PMS.Model.ThirdService.BlackCat.InoutPic.PicPara>();


                PMS.Model.ThirdService.BlackCat.InoutPic.PicPara info = null;
                foreach (PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp T_PAK_Parkinglotmodel in T_PAK_ParkinglotmodelList)
                {
                    info = new PMS.Model.ThirdService.BlackCat.InoutPic.PicPara();
                    ///待推送
                    info.picName = T_PAK_Parkinglotmodel.outPic;
                    // A missing outTm throws on .Value, so one bad record drops the whole batch to
                    // false.
                    info.picTime = Common.GetTimeStamp(T_PAK_Parkinglotmodel.outTm.Value);
                    info.picStr = Common_BlackCat.ImageToBase64String(T_PAK_Parkinglotmodel.outPic);
                    r.list.Add(info);

                }
                if (r.list.Count > 0)
                {
                    IModel.request = r;
                    blnIsTrue = true;
                }
            }
            catch (Exception ex) { CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString()); }
            return blnIsTrue;
        }
        /// <summary>
        /// Delegates to the TempPhoto check in Common_BlackCat rather than the TempRecord one used
        /// for exit info.
        /// </summary>
        protected override List<PMS.Model.PushInfo.PushInfoDetail> CheckResult(List<PMS.Model.PushInfo.PushInfoDetail> detail, PMS.Model.ThirdService.ResultBase model)
        {
            return Common_BlackCat.CheckResult_BlackCat_TempPhoto(detail, model);
        }
    }

    /// <summary>
    /// 中兴科技------临时车出口图片信息
    /// </summary>
    public class OutPhoto_ZTE : OutPhotoBase
    {
        public OutPhoto_ZTE()
        {
            InfoModel = new PMS.Model.ThirdService.ZTE.handlepictures();
        }
        /// <summary>
        /// Sends one record per call and has no outDevAdr or dealTag gate, so it returns true for
        /// any record that maps without an exception.
        /// </summary>
        protected override bool GetInfoModel(PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp PushInfo_TmpCdInOutInfoTempmodel, string ParkID)
        {
            bool blnIsTrue = false;
            try
            {
                // The model is held through its InfoBase_ZTE type, which is enough to set request
                // and ParkID.
                PMS.Model.ThirdService.ZTE.InfoBase_ZTE IModel = (PMS.Model.ThirdService.ZTE.handlepictures)InfoModel;

                PMS.Model.ThirdService.ZTE.handlepictures.Request r = new PMS.Model.ThirdService.ZTE.handlepictures.Request();

                PMS.Model.ThirdService.ZTE.handlepictures.Request.element e = new PMS.Model.ThirdService.ZTE.handlepictures.Request.element();

                //待推送
                e.vehicleNo = PushInfo_TmpCdInOutInfoTempmodel.cd_id;
                // The picture goes out as a URL built by Common.GetPictureURL from the stored path
                // and the ParkID argument, not as image data.
                e.imagesUrl = Common.GetPictureURL(PushInfo_TmpCdInOutInfoTempmodel.outPic, ParkID);
                e.uploadTime = PushInfo_TmpCdInOutInfoTempmodel.outTm.Value.ToString("yyyy-MM-dd HH:mm:ss");
                e.orderId = PushInfo_TmpCdInOutInfoTempmodel.serialNum;
                e.parkinglotId = PushInfo_TmpCdInOutInfoTempmodel.ParkID;
                e.inOuts = "2";
                // elements holds a single element, not a list.
                r.elements = e;


                IModel.request = r;
                IModel.ParkID = ParkID;

                blnIsTrue = true;
            }
            catch (Exception ex) { CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString()); }

            return blnIsTrue;
        }
    }
}
