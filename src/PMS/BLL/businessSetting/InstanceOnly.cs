namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// 收费标准2（代码只创建实例）
    /// </summary>
    public class RateInfoList2Business { }

    /// <summary>
    /// 特殊收费关联（代码只创建实例）
    /// </summary>
    public class SpecialRateOneConnInfoBusiness { }

    /// <summary>
    /// 月卡新增（代码只创建实例）
    /// </summary>
    public class AddMonCdBscInfoBusiness { }
}
