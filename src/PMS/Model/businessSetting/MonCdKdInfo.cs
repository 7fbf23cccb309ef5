/*
 * Monthly card type: id and name, the psbkSta mode, a shouldPay price per term of months,
 * IntervalTm, holiday and rest-day status flags, and ParkID. MonCdBscInfo.kd_id refers to id.
 */
namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 月卡类型
    /// </summary>
    public class MonCdKdInfo
    {
        public int id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// -2 白名单，-3 错峰
        /// </summary>
        public int psbkSta { get; set; }
        public decimal shouldPay { get; set; }
        public int months { get; set; }
        public int IntervalTm { get; set; }
        public int feteDaySta { get; set; }
        public int restDaySta { get; set; }
        public string ParkID { get; set; }
    }
}
