/*
 * Adds a shared commRequest block to the inherited sequence number and code.
 */
namespace PMS.Model.ThirdService.SHLZJ
{
    /// <summary>
    /// 请求基类
    /// </summary>
    public class RequestBase_SHLZJ : CommBase
    {
        public commRequest commRequest { get; set; }
    }
}
