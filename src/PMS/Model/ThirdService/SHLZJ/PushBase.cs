/*
 * Every derived message is constructed with TargetType already set to SR5.
 */
namespace PMS.Model.ThirdService.SHLZJ
{
    /// <summary>
    /// 上海蓝之杰报文基类（SR5）
    /// </summary>
    public class PushBase : InfoBase
    {
        public PushBase()
        {
            TargetType = "SR5";
        }
    }
}
