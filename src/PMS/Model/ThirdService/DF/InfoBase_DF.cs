namespace PMS.Model.ThirdService.DF
{
    /// <summary>
    /// 本地服务（Local 通道）报文基类
    /// </summary>
    public class InfoBase_DF : InfoBase
    {
    }
}
