namespace PMS.Model.ThirdService.WELRERO
{
    /// <summary>
    /// 公共请求信息，同 SHLZJ.commRequest
    /// </summary>
    public class commRequest : PMS.Model.ThirdService.SHLZJ.commRequest
    {
    }
}
