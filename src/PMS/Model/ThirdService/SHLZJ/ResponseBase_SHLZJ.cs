namespace PMS.Model.ThirdService.SHLZJ
{
    /// <summary>
    /// 应答基类
    /// </summary>
    public class ResponseBase_SHLZJ : ResultBase
    {
    }
}
