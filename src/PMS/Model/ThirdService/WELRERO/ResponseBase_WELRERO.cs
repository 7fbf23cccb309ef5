namespace PMS.Model.ThirdService.WELRERO
{
    /// <summary>
    /// 应答基类，同 SHLZJ.ResponseBase_SHLZJ
    /// </summary>
    public class ResponseBase_WELRERO : PMS.Model.ThirdService.SHLZJ.ResponseBase_SHLZJ
    {
    }
}
