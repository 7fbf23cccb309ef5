/*
 * Every SPT message is constructed with TargetType already set to SR2.
 */
namespace PMS.Model.ThirdService.SPT
{
    /// <summary>
    /// SPT 平台报文基类
    /// </summary>
    public class InfoBase_SPT : InfoBase
    {
        public InfoBase_SPT()
        {
            TargetType = "SR2";
        }
    }
}
