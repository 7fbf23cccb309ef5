/*
 * Transaction message, code 141, that goes to SR5 through PushBase. Request adds a list of
 * commParkingRecord to the sequence number, code and commRequest block it inherits. Each record is
 * one complete parking: spot, berth and extra-berth ids, plate and car type, entry and exit act
 * types, batch codes, serials and times, and the due, actual, pay, prepay, discount and
 * compensation amounts as decimals. parkingTimeLength counts seconds, so a 90-minute stay is 5400.
 * WELRERO.AllDealInfo derives from this class without changes.
 */
using System.Collections.Generic;

namespace PMS.Model.ThirdService.SHLZJ
{
    /// <summary>
    /// 交易信息（141）
    /// </summary>
    public class AllDealInfo : PushBase
    {
        public class Request : RequestBase_SHLZJ
        {
            public List<AllDealInfo.commParkingRecord> commParkingRecord { get; set; }
        }

        public class commParkingRecord
        {
            public string parkingSpotId { get; set; }
            public string berthId { get; set; }
            public string addBerth { get; set; }
            public string bizSn { get; set; }
            public string carNumber { get; set; }
            public int carType { get; set; }
            public decimal compensateMoney { get; set; }
            public decimal dueBalance { get; set; }
            public decimal dueMoney { get; set; }
            public decimal factDiscount { get; set; }
            public decimal factMoney { get; set; }
            public int leavingActType { get; set; }
            public string leavingBatchCode { get; set; }
            public int leavingBizSn { get; set; }
            public string leavingTime { get; set; }
            public int parkingActType { get; set; }
            public string parkingBatchCode { get; set; }
            /// <summary>
            /// Entry and exit each carry their own act type, batch code and serial, so one record
            /// links both events of a parking.
            /// </summary>
            public int parkingBizSn { get; set; }
            public int parkingRecordType { get; set; }
            public string parkingTime { get; set; }
            /// <summary>
            /// 停车时长（秒）
            /// </summary>
            public int parkingTimeLength { get; set; }
            public decimal payDiscount { get; set; }
            public decimal payMoney { get; set; }
            public decimal prepayDiscount { get; set; }
            public decimal prepayMoney { get; set; }
            public int prepayTimeLength { get; set; }
        }
    }
}
