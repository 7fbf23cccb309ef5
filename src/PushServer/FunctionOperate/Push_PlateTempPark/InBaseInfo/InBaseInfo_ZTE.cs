/*
 * Builds a ZTE inoutinfo entry request (inOuts "1") from one temporary-park record. It stores the
 * request, with the park id, on the InfoModel created in the constructor. Vehicle colour and
 * vehicle type are fixed values, and orderId and recordId both carry the serial number. Any
 * exception is logged and returns false.
 */
using System;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.InBaseInfo
{
    public class InBaseInfo_ZTE : InBaseInfoBase
    {
        /// <summary>
        /// 構造函數
        /// </summary>
       


        public InBaseInfo_ZTE()
        {
            this.InfoModel = new PMS.Model.ThirdService.ZTE.inoutinfo();
        }

        //模型实体赋值事件 单条
        protected override bool GetInfoModel(PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp PushInfo_TmpCdInOutInfoTempmodel, string ParkID)
        {
            bool b = false;
            try
            {
                PMS.Model.ThirdService.ZTE.inoutinfo s = (PMS.Model.ThirdService.ZTE.inoutinfo)this.InfoModel;
                PMS.Model.ThirdService.ZTE.inoutinfo.Request request = new PMS.Model.ThirdService.ZTE.inoutinfo.Request();
                PMS.Model.ThirdService.ZTE.inoutinfo.Request.element ele = new PMS.Model.ThirdService.ZTE.inoutinfo.Request.element();
                ele.vehicleNo = PushInfo_TmpCdInOutInfoTempmodel.cd_id;
                ele.vehicleColor = "蓝";
                ele.inOuts = "1";
                // inTm.Value throws on a null entry time, which ends in the catch with false.
                ele.inTime = PushInfo_TmpCdInOutInfoTempmodel.inTm.Value.ToString("yyyy-MM-dd HH:mm:ss");  
                ele.vehicleType = "1";
                // inImageName gets the stored inPic value unchanged, unlike InBaseInfo_BC, which
                // keeps only the file name.
                ele.inImageName = PushInfo_TmpCdInOutInfoTempmodel.inPic;
                ele.parkinglotId = PushInfo_TmpCdInOutInfoTempmodel.ParkID;
                ele.inVideoId = PushInfo_TmpCdInOutInfoTempmodel.inDevAdr;
                ele.orderId = PushInfo_TmpCdInOutInfoTempmodel.serialNum;
                ele.recordId = PushInfo_TmpCdInOutInfoTempmodel.serialNum;
                
                // free is the remaining-space count; a null RemainSpace also throws here.
                ele.free = PushInfo_TmpCdInOutInfoTempmodel.RemainSpace.Value;

                request.elements = ele;
                s.request = request;
                s.ParkID = ParkID;
                b = true;
            }
            catch (Exception ex)
            {
                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return b;
        }
    }
}
