namespace PMS.Model.ThirdService.SHLZJ
{
    /// <summary>
    /// 进出场信息（131/132）；字段与嵌套类型在 WELRERO.InOutInfo，
    /// 这样推送成功后的 (WELRERO.InOutInfo) 转换对本类成立
    /// </summary>
    public class InOutInfo : PMS.Model.ThirdService.WELRERO.InOutInfo
    {
    }
}
