/*
 * Limited hours per weekday for card type kd_id, one string per day in "end|start" form. For
 * example, "18|8" covers hours 8 to 18.
 */
namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 月卡类型限时段，每天 "结束|开始" 小时
    /// </summary>
    public class MonCdLimitTmInfo
    {
        public int kd_id { get; set; }
        public string Monday { get; set; }
        public string Tuesday { get; set; }
        public string Wednesday { get; set; }
        public string Thursday { get; set; }
        public string Friday { get; set; }
        public string Saturday { get; set; }
        public string Sunday { get; set; }
        public string ParkID { get; set; }
    }
}
