/*
 * Entry and exit picture addresses for ZTE, targeted at SR1. Request wraps one element with the
 * plate, image URL, upload time, order id, lot id, and inOuts as the string "1" or "2".
 */
namespace PMS.Model.ThirdService.ZTE
{
    /// <summary>
    /// 进出场图片地址
    /// </summary>
    public class handlepictures : InfoBase_ZTE
    {
        public class Request
        {
            public element elements { get; set; }

            public class element
            {
                public string vehicleNo { get; set; }
                public string imagesUrl { get; set; }
                public string uploadTime { get; set; }
                public string orderId { get; set; }
                public string parkinglotId { get; set; }
                /// <summary>
                /// 1 入场，2 出场
                /// </summary>
                public string inOuts { get; set; }
            }
        }
    }
}
