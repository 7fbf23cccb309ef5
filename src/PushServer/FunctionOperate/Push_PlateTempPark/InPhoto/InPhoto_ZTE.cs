/*
 * Fills a ZTE handlepictures request from the entry photo of one temporary-park record. It stores
 * the request, with the park id, on the InfoModel created in the constructor. It mirrors
 * OutPhoto_ZTE, using the entry picture and time, inOuts "1" and vehicleNo taken from cd_id. Any
 * exception is logged and returns false.
 */
using CommunicationThirdService.Common;
using PMS.Model.PushInfo;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.InPhoto
{
    public class InPhoto_ZTE : InPhotoBase
    {
        /// <summary>
        /// 構造函數
        /// </summary>
       



        public InPhoto_ZTE()
        {
            this.InfoModel = new PMS.Model.ThirdService.ZTE.handlepictures();            
        }

        //模型实体赋值事件
        protected override bool GetInfoModel(PushInfo_TmpCdInOutInfoTemp PushInfo_TmpCdInOutInfoTempmodel,string ParkID)
        {
            bool b = false;
            try
            {
                PMS.Model.ThirdService.ZTE.handlepictures s = (PMS.Model.ThirdService.ZTE.handlepictures)this.InfoModel;
                PMS.Model.ThirdService.ZTE.handlepictures.Request request = new PMS.Model.ThirdService.ZTE.handlepictures.Request();
                PMS.Model.ThirdService.ZTE.handlepictures.Request.element ele = new PMS.Model.ThirdService.ZTE.handlepictures.Request.element();

                ele.vehicleNo = PushInfo_TmpCdInOutInfoTempmodel.cd_id;
                // GetPictureURL receives the ParkID parameter, while parkinglotId below takes the
                // record's own ParkID.
                ele.imagesUrl = Common.GetPictureURL(PushInfo_TmpCdInOutInfoTempmodel.inPic,ParkID);
                // inTm.Value throws when the entry time is null, and the catch turns that into
                // false.
                ele.uploadTime = PushInfo_TmpCdInOutInfoTempmodel.inTm.Value.ToString("yyyy-MM-dd HH:mm:ss");

                ele.orderId = PushInfo_TmpCdInOutInfoTempmodel.serialNum;
                ele.parkinglotId = PushInfo_TmpCdInOutInfoTempmodel.ParkID;
                ele.inOuts = "1";

                request.elements = ele;
                s.request = request;
                s.ParkID = ParkID;
                b = true;
            }
            catch (System.Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return b;
        }

        
    }
}
