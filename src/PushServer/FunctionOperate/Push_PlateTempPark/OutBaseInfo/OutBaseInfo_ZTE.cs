/*
 * Builds a ZTE inoutinfo exit request (inOuts "2") from one temporary-park record. It carries the
 * entry and exit times, the exit photo and camera, and the charges, and is stored with the park id
 * on the InfoModel created in the constructor. Any exception, such as a null time or a null
 * RemainSpace, is logged and returns false.
 */
using System;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.OutBaseInfo
{
    public class OutBaseInfo_ZTE : OutBaseInfoBase
    {
        /// <summary>
        /// 構造函數
        /// </summary>


        public OutBaseInfo_ZTE()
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
                ele.inOuts = "2";
                // inTm and outTm must both be set; calling .Value on either when it is null
                // throws.
                ele.inTime = PushInfo_TmpCdInOutInfoTempmodel.inTm.Value.ToString("yyyy-MM-dd HH:mm:ss");
                ele.outTime = PushInfo_TmpCdInOutInfoTempmodel.outTm.Value.ToString("yyyy-MM-dd HH:mm:ss");
                ele.vehicleType = "1";
                ele.outImageName = PushInfo_TmpCdInOutInfoTempmodel.outPic;
                ele.parkinglotId = PushInfo_TmpCdInOutInfoTempmodel.ParkID;
                ele.outVideoId = PushInfo_TmpCdInOutInfoTempmodel.outDevAdr;
                // orderId and recordId both carry the serial number, as in InBaseInfo_ZTE.
                ele.orderId = PushInfo_TmpCdInOutInfoTempmodel.serialNum;
                ele.recordId = PushInfo_TmpCdInOutInfoTempmodel.serialNum;

                // payType is always "1", whatever was paid.
                ele.payType = "1";
                // Both amounts go through Common.GetFenMoney: shouldPay becomes payCharge and
                // realPay becomes realCharge.
                ele.payCharge = Common.GetFenMoney(PushInfo_TmpCdInOutInfoTempmodel.shouldPay);
                ele.realCharge = Common.GetFenMoney(PushInfo_TmpCdInOutInfoTempmodel.realPay);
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
