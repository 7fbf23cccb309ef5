/*
 * Vehicle exit message. Request carries park, record and plate IDs, user type, entry and exit
 * times as strings, exit channel and image, and the charges.
 */
namespace PMS.Model.ThirdService.BC
{
    /// <summary>
    /// 车辆出场信息（金额单位：分）
    /// </summary>
    public class OutInfo : InfoBase_BC
    {
        public class Request
        {
            public string parkId { get; set; }
            public string recordId { get; set; }
            public string plateId { get; set; }
            public string userType { get; set; }
            public string inTime { get; set; }
            public string outTime { get; set; }
            public string outChannel { get; set; }
            public string outImage { get; set; }
            /// <summary>
            /// Charges are integer fen, so a 20.00 charge with 5.00 off is sent as payCharge 2000
            /// and discountCharge 500.
            /// </summary>
            public int payCharge { get; set; }
            public int realCharge { get; set; }
            public int discountCharge { get; set; }
            public int parkSpaceNum { get; set; }
            public string lanKaParkNo { get; set; }
            public string memo { get; set; }
        }
    }
}
