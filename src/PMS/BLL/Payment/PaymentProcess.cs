/*
 * Looks up what a plate still owes for its current stay and shapes it as a GetPayInfo success
 * result.
 */
using PMS.Common;
using PMS.Model.ThirdService.BC;
using System;

namespace PMS.BLL.Payment
{
    /// <summary>
    /// 缴费查询
    /// </summary>
    public static class PaymentProcess
    {
        /// <summary>
        /// 车牌在场临时车记录尚欠的金额（分）；无在场记录返回 null
        /// </summary>
        public static GetPayInfo.ResultSuc GetFeeInfo(string plateId)
        {
            // Only dealTag=0 records count; among them the latest inTm wins.
            var record = DbHelperSQLite.GetModel<PMS.Model.parkCharges.TmpCdInOutInfoTemp>(
                "SELECT * FROM TmpCdInOutInfoTemp WHERE inCarNo=@plateId AND dealTag=0 ORDER BY datetime(inTm) DESC LIMIT 1", "@plateId", plateId);
            if (record == null)
                return null;
            // Example: shouldPay 15.50, realPay 5, ptickets 0.255 gives 10.245, which times 100 is
            // 1024.5, and Math.Round's to-even rounding makes 1024; zero or negative owed becomes
            // 0.
            decimal owe = record.shouldPay - record.realPay - record.ptickets;
            var park = new PMS.BLL.sysSetting.ParkBusiness().GetModel();
            return new GetPayInfo.ResultSuc
            {
                plateId = plateId,
                recordId = record.serialNum + "-" + (park != null ? park.PMSID : ""),
                inTime = record.inTm.ToString("yyyy-MM-dd HH:mm:ss"),
                payCharge = owe > 0 ? (int)Math.Round(owe * 100) : 0
            };
        }
    }
}
