/*
 * Lists the coupons applied to a parking serial number, read from table CouponBargainInfoTemp.
 */
using PMS.Common;
using System.Data;

namespace PMS.BLL.parkCharges
{
    /// <summary>
    /// 记录使用的优惠券（CouponBargainInfoTemp 表）
    /// </summary>
    public class CouponBargainInfoTemp
    {
        /// <summary>
        /// 某流水号的优惠券，含 name 列
        /// </summary>
        public DataTable GetCouponList(string serialNum)
        {
            // Returns the filled table directly; it has no rows when the serial number has no
            // coupons.
            return DbHelperSQLite.Query(
                "SELECT * FROM CouponBargainInfoTemp WHERE serialNum=@serialNum ORDER BY id", "@serialNum", serialNum).Tables[0];
        }
    }
}
