/*
 * Every ZTE message is constructed with TargetType already set to SR1.
 */
namespace PMS.Model.ThirdService.ZTE
{
    /// <summary>
    /// 中兴平台报文基类
    /// </summary>
    public class InfoBase_ZTE : InfoBase
    {
        public InfoBase_ZTE()
        {
            TargetType = "SR1";
        }
    }
}
