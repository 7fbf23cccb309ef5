/*
 * Applies an online payment to a parking record and confirms it. DealEnd_OnlinePay looks the
 * record up by serial number, first through tmpCdInOutInfoTemp and otherwise through
 * monCdInOutInfoTemp's temporary-car lookup. It adds the payment's amounts to that record and
 * sends it to the confirm method of whichever business object found it. GetAreaId2 maps a device
 * address to the area ID that fills the confirmation and supplies the area's leave-time allowance.
 * The business objects are static fields shared by every call.
 */
using PMS.BLL.businessSetting;
using PMS.BLL.hardwareSetting;
using PMS.BLL.parkCharges;
using PMS.BLL.areaSetting;
using PMS.Model;
using PMS.Model.parkCharges;
using System;
using PMS.Common;
using PMS.Model.hardwareSetting;
using PMS.Model.businessSetting;
using PMS.Model.areaSetting;

namespace ThirdServiceLib.RecOperate
{
    class CommonRecOperate
    {
        /// <summary>
        /// Each business object is created once, when the class is first used, and is reused by all
        /// later calls.
        /// </summary>
        protected static PMS.BLL.parkCharges.TmpCdInOutInfoTemp tmpCdInOutInfoTemp = new PMS.BLL.parkCharges.TmpCdInOutInfoTemp();
        protected static PMS.BLL.parkCharges.MonCdInOutInfoTemp monCdInOutInfoTemp = new PMS.BLL.parkCharges.MonCdInOutInfoTemp();
        protected static AreaKd2Business area2 = new AreaKd2Business();
        protected static AreaKd1Business area1 = new AreaKd1Business();
        protected static PMS.BLL.hardwareSetting.DevConnDevInfo M_devConnDevInfo = new PMS.BLL.hardwareSetting.DevConnDevInfo();
        protected static RateInfoList1Business rate1 = new RateInfoList1Business();
        protected static RateInfoList2Business rate2 = new RateInfoList2Business();
        protected static SpecialRateInfoOneBusiness spRate1 = new SpecialRateInfoOneBusiness();
        protected static SpecialRateOneConnInfoBusiness spRate2 = new SpecialRateOneConnInfoBusiness();
        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="Error"></param>
        public static void WriteExLog(string Error)
        {
            Common.ExLog.ExceptionLog(Error.ToString());
        }

        /// <summary>
        /// 完成线上支付
        /// </summary>
        /// <param name="RecModel"></param>
        /// <returns></returns>
        internal static bool DealEnd_OnlinePay(OnlinePayModel RecModel)
        {
            // Stays false unless every step up to the confirm call completes; any exception is
            // logged and the caller gets false.
            bool RealResult = false;
            try
            {
                // "0" marks a record from the first lookup and selects TmpCdPayConfirm; "1" marks
                // the fallback lookup and selects MonCdPayConfirm. The same value goes into
                // payop.userType.
                string UserType = "0";
                //查找订单
                PMS.Model.parkCharges.TmpCdInOutInfoTemp ParkInfo = tmpCdInOutInfoTemp.GetModelBySerialNum(RecModel.SerialNum);
                if (ParkInfo == null)
                {
                    //通过车辆进出场记录错表备份表查询临时车 即已经离场 又进行了补缴费
                    UserType = "1";
                    ParkInfo = monCdInOutInfoTemp.GetModelBySerialNumAsTmp(RecModel.SerialNum);
                }
                //对应出口分区ID
                int AreaCode = GetAreaId2(ParkInfo.inDevAdr);
                AreaKd2 outAreModel = area2.GetModel(AreaCode);
                //硬件架构版本改动  出口分区为线上支付固定写法
                PMS.BLL.parkCharges.TmpCdInOutInfoTemp.PayConfirm payop = new PMS.BLL.parkCharges.TmpCdInOutInfoTemp.PayConfirm
                {
                    areaKd2ID = AreaCode.ToString(),
                    userCode = "001",
                    userType = UserType
                };
                // leaveTm is overwritten, while realPay, ptickets and other accumulate, so a
                // second payment adds to the first; e.g. realPay 5 plus realCharge 3 gives 8.
                ParkInfo.leaveTm = RecModel.tmSum;
                ParkInfo.realPay += RecModel.realCharge;
                ParkInfo.payTm = RecModel.PayTm;
                ParkInfo.ptickets += RecModel.profitCharge;
                ParkInfo.other += RecModel.profitTime;
                ParkInfo.remarks = RecModel.OrderId;
                // The deadline is the payment time plus the area's leaveTm in minutes; e.g. paid
                // at 10:00 with leaveTm 15 gives 10:15.
                ParkInfo.deadline = ParkInfo.payTm.AddMinutes(outAreModel.leaveTm);
                //添加客户端机号、订单号（微信或支付宝）
                ParkInfo.payPcAdr = "服务器";
                ParkInfo.payTag = 8;
                if (UserType == "0")
                {
                    tmpCdInOutInfoTemp.TmpCdPayConfirm(RecModel.profitCharge, RecModel.realCharge, ParkInfo, payop, false, "");
                }
                else
                {
                    monCdInOutInfoTemp.MonCdPayConfirm(RecModel.profitCharge, RecModel.realCharge, ParkInfo, payop);
                }
                RealResult = true;
            }
            catch (Exception ex)
            {
                WriteExLog(ex.ToString());
            }
            return RealResult;
        }

        /// <summary>
        /// 获取分区ID
        /// </summary>
        /// <param name="devAdr"></param>
        /// <returns></returns>
        public static int GetAreaId2(string devAdr)
        {
            // Stays 0 when no device connection row matches devAdr.
            int ScuurenatAreaId = 0;
            PMS.Model.hardwareSetting.DevConnDevInfo M_DevConnDevInfo = M_devConnDevInfo.GetModel(devAdr);
            if (M_DevConnDevInfo != null)
            {
                // int.Parse throws on a non-numeric cdDevAdr; inside DealEnd_OnlinePay that
                // exception is logged and the method returns false.
                ScuurenatAreaId = int.Parse(M_DevConnDevInfo.cdDevAdr);
            }
            return ScuurenatAreaId;
        }
    }

    /// <summary>
    /// Input for DealEnd_OnlinePay: tmSum replaces leaveTm, realCharge, profitCharge and profitTime
    /// are added to the record, and OrderId becomes its remarks.
    /// </summary>
    class OnlinePayModel
    {
        public string SerialNum { get; set; }
        public int tmSum { get; set; }
        public DateTime PayTm { get; set; }
        public decimal realCharge { get; set; }
        public decimal profitCharge { get; set; }
        public decimal profitTime { get; set; }
        public string OrderId { get; set; }
    }
}
