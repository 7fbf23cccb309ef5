/*
 * Describes uploading registered-vehicle details to BlackCat. Request holds a list of licensePlate
 * entries, every field a string, including dates and weights. The reply gives a string code plus a
 * Data list whose items have no fields.
 */
using System.Collections.Generic;

namespace PMS.Model.ThirdService.BlackCat
{
    /// <summary>
    /// 证件车（车牌登记）信息
    /// </summary>
    public class LicensePlate : InfoBase_BlackCat
    {
        public LicensePlate()
        {
            result = new Result();
        }

        public class Request
        {
            public List<licensePlate> list { get; set; }
        }

        public class licensePlate
        {
            public string address { get; set; }
            public string agency { get; set; }
            public string cardNo { get; set; }
            public string carNo { get; set; }
            public string carNoPicUrl { get; set; }
            public string carPicUrl { get; set; }
            public string checkRecord { get; set; }
            public string CheCode { get; set; }
            public string City { get; set; }
            /// <summary>
            /// Numbers such as curbWeight and limitDriveNum are strings, so no numeric format is
            /// enforced.
            /// </summary>
            public string curbWeight { get; set; }
            public string engineNo { get; set; }
            /// <summary>
            /// 时间戳（毫秒）
            /// </summary>
            public string expireEnd { get; set; }
            /// <summary>
            /// Only expireEnd is marked as a millisecond timestamp; expireStart and issueTime have
            /// no stated format.
            /// </summary>
            public string expireStart { get; set; }
            public string issueTime { get; set; }
            public string fileCode { get; set; }
            public string insurance { get; set; }
            public string limitDriveNum { get; set; }
            public string mobilePhone { get; set; }
            public string name { get; set; }
            public string picUrl { get; set; }
            public string Remark { get; set; }
            public string sex { get; set; }
            public string type { get; set; }
        }

        /// <summary>
        /// code is a string, so success is compared against "0".
        /// </summary>
        public class Result : ResultBase
        {
            /// <summary>
            /// "0" 成功
            /// </summary>
            public string code { get; set; }
            public List<Data> data { get; set; }
        }

        /// <summary>
        /// Has no members, so reply items say nothing beyond how many there are.
        /// </summary>
        public class Data
        {
        }
    }
}
