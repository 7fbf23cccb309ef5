namespace PMS.Model.ThirdService.BlackCat
{
    /// <summary>
    /// 车位信息（黑猫，未推送）
    /// </summary>
    public class spaceInfo : InfoBase_BlackCat
    {
    }
}
