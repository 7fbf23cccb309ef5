namespace PMS.Model.ThirdService.SHLZJ
{
    /// <summary>
    /// 公共请求信息
    /// </summary>
    public class commRequest
    {
    }
}
