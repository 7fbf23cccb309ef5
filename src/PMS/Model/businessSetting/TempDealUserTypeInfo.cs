/*
 * Ties a temporary record serialNum and card cd_id to a userType with a string value.
 */
namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 临停记录优惠/用户类型
    /// </summary>
    public class TempDealUserTypeInfo
    {
        public string serialNum { get; set; }
        public string cd_id { get; set; }
        public string userType { get; set; }
        public string value { get; set; }
    }
}
