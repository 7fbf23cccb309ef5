/*
 * Records a monthly card top-up, then moves the card's validity window in MonCdBscInfo to the new
 * start and end times.
 */
using PMS.Common;
using PMS.Model.businessSetting;
using System;

namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// 月卡充值记录（表 MonCdAddMonInfoTemp）
    /// </summary>
    public class MonCdAddMonInfoTempBusiness
    {
        /// <summary>
        /// 记录充值并把月卡有效期改为 startTime 至 endTime，成功返回 0
        /// </summary>
        public int Add(MonCdAddMonInfoTemp model, DateTime startTime, DateTime endTime)
        {
            // st_tm and ov_tm are taken from the arguments, not the model, so the record and the
            // card carry the same window.
            DbHelperSQLite.ExecuteSql(
                "INSERT INTO MonCdAddMonInfoTemp (cdId,dealStyle,cashierCode,doTm,payPcAdr,shouldPay,realPay,PresentPay,st_tm,ov_tm) " +
                "VALUES (@cdId,@dealStyle,@cashierCode,@doTm,@payPcAdr,@shouldPay,@realPay,@PresentPay,@st_tm,@ov_tm)",
                "@cdId", model.cdId, "@dealStyle", model.dealStyle, "@cashierCode", model.cashierCode, "@doTm", model.doTm,
                "@payPcAdr", model.payPcAdr, "@shouldPay", model.shouldPay, "@realPay", model.realPay,
                "@PresentPay", model.PresentPay, "@st_tm", startTime, "@ov_tm", endTime);
            // Runs as a separate command on its own connection; if no card has this cdId nothing
            // is updated, yet the inserted record remains.
            DbHelperSQLite.ExecuteSql("UPDATE MonCdBscInfo SET st_tm=@st_tm, ov_tm=@ov_tm WHERE cdId=@cdId",
                "@st_tm", startTime, "@ov_tm", endTime, "@cdId", model.cdId);
            // Returns 0 once both statements finish; an error from either one surfaces as an
            // exception from the helper.
            return 0;
        }
    }
}
