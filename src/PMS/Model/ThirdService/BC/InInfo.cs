/*
 * Vehicle entry message. Request carries park, record and plate IDs, plate colour, user type,
 * entry time, image and channel, all as strings except parkSpaceNum.
 */
namespace PMS.Model.ThirdService.BC
{
    /// <summary>
    /// 车辆入场信息
    /// </summary>
    public class InInfo : InfoBase_BC
    {
        public class Request
        {
            public string parkId { get; set; }
            public string recordId { get; set; }
            public string plateId { get; set; }
            public string plateColor { get; set; }
            public string userType { get; set; }
            public string inTime { get; set; }
            public string inImage { get; set; }
            public string inChannel { get; set; }
            /// <summary>
            /// The only integer field in Request.
            /// </summary>
            public int parkSpaceNum { get; set; }
            public string lanKaParkNo { get; set; }
            public string memo { get; set; }
        }
    }
}
