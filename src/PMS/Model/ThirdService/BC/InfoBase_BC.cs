/*
 * Base for BC messages; its constructor sets TargetType to "SR3".
 */
namespace PMS.Model.ThirdService.BC
{
    /// <summary>
    /// 博康平台报文基类
    /// </summary>
    public class InfoBase_BC : InfoBase
    {
        public InfoBase_BC()
        {
            TargetType = "SR3";
        }
    }
}
