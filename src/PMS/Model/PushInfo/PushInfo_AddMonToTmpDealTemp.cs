/*
 * Wraps one park's payment records for a single daily-bill push.
 */
namespace PMS.Model.PushInfo
{
    /// <summary>
    /// 日账单：一天的缴费记录
    /// </summary>
    public class PushInfo_AddMonToTmpDealTemp
    {
        public string parkingId { get; set; }
        public AddMonToTmpDealTemp[] list { get; set; }
    }
}
