namespace PMS.Model.ThirdService.WELRERO
{
    /// <summary>
    /// 交易信息（141），同 SHLZJ.AllDealInfo
    /// </summary>
    public class AllDealInfo : PMS.Model.ThirdService.SHLZJ.AllDealInfo
    {
    }
}
