/*
 * Describes uploading vehicle entry and exit records to BlackCat. Request batches RecordPara items
 * with a packet type. The reply's Data list names the records the platform accepted by carNo, time
 * and recordType. The constructor creates only Result.
 */
using System.Collections.Generic;

namespace PMS.Model.ThirdService.BlackCat
{
    /// <summary>
    /// 车辆进出场记录
    /// </summary>
    public class InoutRecord : InfoBase_BlackCat
    {
        public InoutRecord()
        {
            result = new Result();
        }

        public class Request
        {
            /// <summary>
            /// Null until assigned, since the constructor does not create Request.
            /// </summary>
            public List<RecordPara> list { get; set; }

            /// <summary>
            /// 包序号：0 实时记录，1 最后一个包
            /// </summary>
            public int type { get; set; }
        }

        /// <summary>
        /// Has no record ID, so carNo, time and recordType together identify an entry.
        /// </summary>
        public class RecordPara
        {
            /// <summary>
            /// 车辆种类
            /// </summary>
            public int kinds { get; set; }
            public string carNo { get; set; }
            /// <summary>
            /// carType, carNoColor, carColor and carMaker are integer codes, 0 when unset.
            /// </summary>
            public int carType { get; set; }
            /// <summary>
            /// 0 进场，1 出场
            /// </summary>
            public int recordType { get; set; }
            /// <summary>
            /// 时间戳（毫秒）
            /// </summary>
            public string time { get; set; }
            public string laneId { get; set; }
            public int carNoColor { get; set; }
            public int carColor { get; set; }
            public int carMaker { get; set; }
            public string carMakerType { get; set; }
            /// <summary>
            /// picUrl, carNoPicUrl and driverPicUrl are URLs, not image data.
            /// </summary>
            public string picUrl { get; set; }
            public string carNoPicUrl { get; set; }
            public string driverPicUrl { get; set; }
        }

        public class Result : ResultBase
        {
            /// <summary>
            /// 平台已接收的记录
            /// </summary>
            public List<Data> data { get; set; }
        }

        /// <summary>
        /// Holds only the three identifying fields, so any record not listed here was not reported
        /// as received.
        /// </summary>
        public class Data
        {
            public string carNo { get; set; }
            public string time { get; set; }
            public int recordType { get; set; }
        }
    }
}
