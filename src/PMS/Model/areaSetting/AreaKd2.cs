namespace PMS.Model.areaSetting
{
    /// <summary>
    /// 二级区域
    /// </summary>
    public class AreaKd2
    {
        public int id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// 车位数
        /// </summary>
        public int maxCarNum { get; set; }
        public int areaKd1_id { get; set; }
        /// <summary>
        /// 缴费后允许离场时长（分钟）
        /// </summary>
        public int leaveTm { get; set; }
    }
}
