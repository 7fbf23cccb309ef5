/*
 * Version message used at login; Request carries only the version string.
 */
namespace PMS.Model.ThirdService.BC
{
    /// <summary>
    /// 版本信息（登录）
    /// </summary>
    public class Version : InfoBase_BC
    {
        public class Request
        {
            public string version { get; set; }
        }
    }
}
