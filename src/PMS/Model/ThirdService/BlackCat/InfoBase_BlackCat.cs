/*
 * Base for BlackCat messages; its constructor sets TargetType to "SR4".
 */
namespace PMS.Model.ThirdService.BlackCat
{
    /// <summary>
    /// 黑猫报文基类（SR4）
    /// </summary>
    public class InfoBase_BlackCat : InfoBase
    {
        public InfoBase_BlackCat()
        {
            TargetType = "SR4";
        }
    }
}
