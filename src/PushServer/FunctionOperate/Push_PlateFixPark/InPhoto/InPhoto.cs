/*
 * Builds entry-photo push requests for two platforms from PushInfo_MonCdInOutInfoTemp records.
 * InPhotoBase sets pushType 4; the BlackCat class embeds each picture as Base64 in one batch
 * request, while the ZTE class sends one record with a picture URL. Both return true only after
 * assigning a new request to InfoModel, and otherwise log any exception and return false.
 */
using System;
using System.Collections.Generic;
using CommunicationThirdService.Common;
using PMS.Model;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.InPhoto
{
    public abstract class InPhotoBase : Push_PlateFixParkBase
    {
        public InPhotoBase()
        {
            pushType = 4;
        }
    }

    /// <summary>
    /// 黑猫
    /// </summary>
    public class InPhoto_BlackCat : InPhotoBase
    {
        /// <summary>
        /// pushMode and pushNumber are both set to 1, whereas InBaseInfo_BlackCat sets only
        /// pushMode.
        /// </summary>
        public InPhoto_BlackCat()
        {
            InfoModel = new PMS.Model.ThirdService.BlackCat.InoutPic();
            pushMode = 1;
            pushNumber = 1;
        }
        /// <summary>
        /// Each record yields one PicPara holding the full inPic path as picName, the entry
        /// timestamp, and the Base64 string that Common_BlackCat.ImageToBase64String returns for
        /// that path; a null inTm or a failure inside that call throws and the whole batch returns
        /// false.
        /// </summary>
        protected override bool GetInfoModel(List<PMS.Model.PushInfo.PushInfo_MonCdInOutInfoTemp> T_PAK_ParkinglotmodelList, List<string> ParkID)
        {
            bool IsTrue = false;
            try
            {
                PMS.Model.ThirdService.BlackCat.InoutPic InfoModel_Temp = (PMS.Model.ThirdService.BlackCat.InoutPic)this.InfoModel;
                PMS.Model.ThirdService.BlackCat.InoutPic.Request temp = new PMS.Model.ThirdService.BlackCat.InoutPic.Request();
                temp.list = new List<PMS.Model.ThirdService.BlackCat.InoutPic.PicPara>();
                PMS.Model.ThirdService.BlackCat.InoutPic.PicPara picPara = null;
                foreach (var l in T_PAK_ParkinglotmodelList)
                {
                    picPara = new PMS.Model.ThirdService.BlackCat.InoutPic.PicPara();
                    picPara.picName = l.inPic;
                    picPara.picTime = Common.GetTimeStamp(l.inTm.Value);
                    picPara.picStr = Common_BlackCat.ImageToBase64String(l.inPic);
                    temp.list.Add(picPara);
                }
                // With no records the request is left as it was and false is returned.
                if (temp.list.Count > 0)
                {
                    InfoModel_Temp.request = temp;                    
                    IsTrue = true;
                }
            }
            catch (Exception ex)
            {
                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return IsTrue;
        }
        /// <summary>
        /// Replies are checked with the photo variant of the BlackCat checker rather than the
        /// record one used by the in/out record builders.
        /// </summary>
        protected override List<PMS.Model.PushInfo.PushInfoDetail> CheckResult(List<PMS.Model.PushInfo.PushInfoDetail> detail, PMS.Model.ThirdService.ResultBase model)
        {
            return Common_BlackCat.CheckResult_BlackCat_MonPhoto(detail, model);
        }
    }
    /// <summary>
    /// 兆通
    /// </summary>
    public class InPhoto_ZTE : InPhotoBase
    {
        public InPhoto_ZTE()
        {
            InfoModel = new PMS.Model.ThirdService.ZTE.handlepictures();
        }
        /// <summary>
        /// Sends one picture per call: imagesUrl comes from Common.GetPictureURL with the ParkID
        /// parameter, while parkinglotId is the record's own ParkID; inOuts "1" matches the entry
        /// inoutinfo builder.
        /// </summary>
        protected override bool GetInfoModel(PMS.Model.PushInfo.PushInfo_MonCdInOutInfoTemp PushInfo_MonCdInOutInfoTempmodel, string ParkID)
        {
            bool IsTrue = false;
            try
            {
                PMS.Model.ThirdService.ZTE.InfoBase_ZTE InfoModel_Temp = (PMS.Model.ThirdService.ZTE.handlepictures)this.InfoModel;
                PMS.Model.ThirdService.ZTE.handlepictures.Request temp = new PMS.Model.ThirdService.ZTE.handlepictures.Request();
                PMS.Model.ThirdService.ZTE.handlepictures.Request.element handlepictures = new PMS.Model.ThirdService.ZTE.handlepictures.Request.element();
                handlepictures.vehicleNo = PushInfo_MonCdInOutInfoTempmodel.cdId;
                handlepictures.imagesUrl = Common.GetPictureURL(PushInfo_MonCdInOutInfoTempmodel.inPic, ParkID);
                handlepictures.uploadTime = PushInfo_MonCdInOutInfoTempmodel.inTm.Value.ToString("yyyy-MM-dd HH:mm:ss");
                handlepictures.orderId = PushInfo_MonCdInOutInfoTempmodel.serialNum;
                handlepictures.parkinglotId = PushInfo_MonCdInOutInfoTempmodel.ParkID;
                handlepictures.inOuts = "1";
                temp.elements = handlepictures;                
                InfoModel_Temp.request = temp;
                InfoModel_Temp.ParkID = ParkID;
                IsTrue = true;
            }
            catch (Exception ex)
            {
                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return IsTrue;
        }
    }
}
