/*
 * Describes reporting abnormal barrier openings to BlackCat. Request holds ExpOpenPara entries
 * with plate, record, reason, direction, station, lane, time and picture URL. The constructor
 * creates only Result.
 */
using System.Collections.Generic;

namespace PMS.Model.ThirdService.BlackCat
{
    /// <summary>
    /// 异常开闸记录
    /// </summary>
    public class ExpOpenRecord : InfoBase_BlackCat
    {
        public ExpOpenRecord()
        {
            result = new Result();
        }

        public class Request
        {
            public List<ExpOpenPara> list { get; set; }
        }

        public class ExpOpenPara
        {
            public string carNo { get; set; }
            public string recordId { get; set; }
            /// <summary>
            /// exReason, kinds and scheduling are integer codes, 0 when unset.
            /// </summary>
            public int exReason { get; set; }
            /// <summary>
            /// 0 入口，1 出口
            /// </summary>
            public int inoutType { get; set; }
            public string stationId { get; set; }
            public string laneId { get; set; }
            public int kinds { get; set; }
            /// <summary>
            /// 时间戳（毫秒）
            /// </summary>
            public string expOpenTime { get; set; }
            /// <summary>
            /// A URL, unlike InoutPic, which sends the picture itself as Base64.
            /// </summary>
            public string picUrl { get; set; }
            public int scheduling { get; set; }
        }

        /// <summary>
        /// code is a string, so success is "0", not the number 0.
        /// </summary>
        public class Result : ResultBase
        {
            /// <summary>
            /// "0" 成功
            /// </summary>
            public string code { get; set; }
        }
    }
}
