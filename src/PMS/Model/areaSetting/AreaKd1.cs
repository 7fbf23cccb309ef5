namespace PMS.Model.areaSetting
{
    /// <summary>
    /// 一级区域
    /// </summary>
    public class AreaKd1
    {
        public int id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// 车位数
        /// </summary>
        public int maxCarNum { get; set; }
    }
}
