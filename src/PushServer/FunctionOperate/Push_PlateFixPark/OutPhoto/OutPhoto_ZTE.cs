/*
 * Fills a ZTE handlepictures request from the exit photo of one fixed-park record. It stores the
 * request, with the park id, on the InfoModel created in the constructor. It returns true once the
 * request is stored. Any exception, such as a null exit time reaching outTm.Value, is logged and
 * yields false.
 */
using System;
using Newtonsoft.Json;
using CommunicationThirdService.Communicate;
using CommunicationThirdService.Common;
using PMS.Model.PushInfo;
using PMS.Model.BaseDataInInfo;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.OutPhoto
{
    public class OutPhoto_ZTE : OutPhotoBase
    {
        /// <summary>
        /// 構造函數
        /// </summary>
        
        public OutPhoto_ZTE()
        {
            this.InfoModel = new PMS.Model.ThirdService.ZTE.handlepictures();
        }

        //模型实体赋值事件
        protected override bool GetInfoModel(PushInfo_MonCdInOutInfoTemp PushInfo_MonCdInOutInfoTempmodel, string ParkID)
        {
            bool b = false;
            try
            {
                PMS.Model.ThirdService.ZTE.handlepictures s = (PMS.Model.ThirdService.ZTE.handlepictures)this.InfoModel;
                PMS.Model.ThirdService.ZTE.handlepictures.Request request = new PMS.Model.ThirdService.ZTE.handlepictures.Request();
                PMS.Model.ThirdService.ZTE.handlepictures.Request.element ele = new PMS.Model.ThirdService.ZTE.handlepictures.Request.element();

                ele.vehicleNo = PushInfo_MonCdInOutInfoTempmodel.cdId;
                // The picture URL is built by Common.GetPictureURL from the stored exit picture
                // path and the ParkID parameter, not from the record's own ParkID.
                ele.imagesUrl = Common.GetPictureURL(PushInfo_MonCdInOutInfoTempmodel.outPic, ParkID);
                ele.uploadTime = PushInfo_MonCdInOutInfoTempmodel.outTm.Value.ToString("yyyy-MM-dd HH:mm:ss");

                ele.orderId = PushInfo_MonCdInOutInfoTempmodel.serialNum;
                ele.parkinglotId = PushInfo_MonCdInOutInfoTempmodel.ParkID;
                // The exit classes here send "2" and the entry classes send "1".
                ele.inOuts = "2";

                request.elements = ele;
                s.request = request;
                s.ParkID = ParkID;
                b = true;
            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return b;
        }

        
    }
}
