/*
 * Identity message whose Request carries an appId and a secret; TargetType comes from InfoBase_BC.
 */
namespace PMS.Model.ThirdService.BC
{
    /// <summary>
    /// 身份认证
    /// </summary>
    public class Identity : InfoBase_BC
    {
        public class Request
        {
            public string appId { get; set; }
            public string secret { get; set; }
        }
    }
}
