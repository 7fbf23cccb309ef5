/*
 * Vehicle entry and exit message for ZTE, targeted at SR1. Request wraps one element per event. It
 * gives plate and color, direction in inOuts, in and out times, vehicle type, and image names and
 * video ids for both ends. It also gives lot, order and record ids, payment type, the charged and
 * realized amounts, and the remaining berths in free.
 */
namespace PMS.Model.ThirdService.ZTE
{
    /// <summary>
    /// 车辆进出场信息（金额单位：分）
    /// </summary>
    public class inoutinfo : InfoBase_ZTE
    {
        public class Request
        {
            public element elements { get; set; }

            public class element
            {
                public string vehicleNo { get; set; }
                public string vehicleColor { get; set; }
                /// <summary>
                /// 1 入场，2 出场
                /// </summary>
                public string inOuts { get; set; }
                public string inTime { get; set; }
                public string outTime { get; set; }
                public string vehicleType { get; set; }
                public string inImageName { get; set; }
                public string outImageName { get; set; }
                public string parkinglotId { get; set; }
                public string inVideoId { get; set; }
                public string outVideoId { get; set; }
                public string orderId { get; set; }
                public string recordId { get; set; }
                public string payType { get; set; }
                /// <summary>
                /// Amounts are doubles in fen, so a 12.50 yuan charge is sent as 1250.
                /// </summary>
                public double payCharge { get; set; }
                public double realCharge { get; set; }
                /// <summary>
                /// 剩余车位
                /// </summary>
                public int free { get; set; }
            }
        }
    }
}
