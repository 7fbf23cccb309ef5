namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 特殊收费标准
    /// </summary>
    public class SpecialRateInfoOne
    {
        public int id { get; set; }
        /// <summary>
        /// 每日免费时长（分钟）
        /// </summary>
        public int freeTm { get; set; }
    }
}
