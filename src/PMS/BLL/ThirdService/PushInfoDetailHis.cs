namespace PMS.BLL.ThirdService
{
    /// <summary>
    /// 推送历史（代码只创建，未使用）
    /// </summary>
    public class PushInfoDetailHis
    {
    }
}
