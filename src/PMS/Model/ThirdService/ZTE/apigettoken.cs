/*
 * Token request for ZTE, targeted at SR1. Request sends the lot id, name and password. The
 * constructor presets result to a new Result, so result is not null on a fresh instance and offers
 * the token field.
 */
namespace PMS.Model.ThirdService.ZTE
{
    /// <summary>
    /// 获取令牌
    /// </summary>
    public class apigettoken : InfoBase_ZTE
    {
        public apigettoken()
        {
            result = new Result();
        }

        public class Request
        {
            public string parkinglotId { get; set; }
            public string parkinglotname { get; set; }
            public string password { get; set; }
        }

        public class Result : ResultBase
        {
            public string token { get; set; }
        }
    }
}
