/*
 * Describes the long-polling whitelist download over HTTP. The constructor creates Request,
 * holding parkId and token, and Result, whose datas list arrives with the reply. Each data entry
 * gives a plate, owner details, validity times, vehicle colour and allowed channels.
 */
using System.Collections.Generic;

namespace PMS.Model.ThirdService.BC
{
    /// <summary>
    /// 白名单长轮询下载（HTTP）
    /// </summary>
    public class WhiteList_Http : InfoBase_BC
    {
        public WhiteList_Http()
        {
            request = new Request();
            result = new Result();
        }

        public class Request
        {
            public string parkId { get; set; }
            public string token { get; set; }
        }

        public class Result : ResultBase
        {
            /// <summary>
            /// Not created by the constructor, so it is null until a reply is read.
            /// </summary>
            public List<data> datas { get; set; }
        }

        /// <summary>
        /// Has no status field, unlike WhiteListUpload.data, so entries carry no add or delete
        /// code.
        /// </summary>
        public class data
        {
            /// <summary>
            /// 1 白名单，2 错峰月票
            /// </summary>
            public string type { get; set; }
            public string plateId { get; set; }
            public string owner { get; set; }
            public string certificate { get; set; }
            public string phone { get; set; }
            public string address { get; set; }
            public string carColor { get; set; }
            public string effectieTime { get; set; }
            public string expiredTime { get; set; }
            public string staggeringTime { get; set; }
            /// <summary>
            /// 授权通道
            /// </summary>
            public string[] inOuts { get; set; }
            /// <summary>
            /// Capitalised, unlike the other fields, so name-based mapping must match it exactly.
            /// </summary>
            public string ParkID { get; set; }
        }
    }
}
