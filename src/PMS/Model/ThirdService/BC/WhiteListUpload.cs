/*
 * Describes uploading whitelist (monthly-card) entries. The constructor creates Request, but its
 * datas list starts null and must be assigned before items are added.
 */
using System.Collections.Generic;

namespace PMS.Model.ThirdService.BC
{
    /// <summary>
    /// 白名单（月卡）上传
    /// </summary>
    public class WhiteListUpload : InfoBase_BC
    {
        public WhiteListUpload()
        {
            request = new Request();
        }

        public class Request
        {
            public List<data> datas { get; set; }
        }

        /// <summary>
        /// Status codes differ from WhiteList.data: here 2 covers both add and modify.
        /// </summary>
        public class data
        {
            public string plateId { get; set; }
            public string owner { get; set; }
            public string certificate { get; set; }
            public string phone { get; set; }
            public string address { get; set; }
            /// <summary>
            /// Spelled effectieTime, as in WhiteList_Http.data, so a serializer maps it under that
            /// exact name.
            /// </summary>
            public string effectieTime { get; set; }
            public string expiredTime { get; set; }
            public string carColor { get; set; }
            /// <summary>
            /// Every field is a string, including times and codes, so no format is checked by this
            /// type.
            /// </summary>
            public string recordId { get; set; }
            public string carPos { get; set; }
            public string memo { get; set; }
            /// <summary>
            /// 2 新增/修改，3 删除
            /// </summary>
            public string status { get; set; }
            /// <summary>
            /// 1 白名单，2 错峰月票
            /// </summary>
            public string type { get; set; }
            public string staggeringTime { get; set; }
        }
    }
}
