/*
 * Vehicle entry and exit message for SR5, with codes 131 and 132. ReqCode marks direction (1
 * entry, 2 exit). For entry, request holds a Request with entry records; for exit, it holds a
 * Request_Out with exit records. ReqCode is a field separate from request, so whoever builds the
 * message must set the two to match. SHLZJ.InOutInfo derives from this class, so a SHLZJ message
 * can be cast back to this type. The SHLZJ import supplies PushBase and RequestBase_SHLZJ.
 */
using System.Collections.Generic;
using PMS.Model.ThirdService.SHLZJ;

namespace PMS.Model.ThirdService.WELRERO
{
    /// <summary>
    /// 进出场信息（131 进场 / 132 出场）；SHLZJ.InOutInfo 从此派生
    /// </summary>
    public class InOutInfo : PushBase
    {
        /// <summary>
        /// 1 进场，2 出场
        /// </summary>
        public int ReqCode { get; set; }

        /// <summary>
        /// 进场请求（131）
        /// </summary>
        public class Request : RequestBase_SHLZJ
        {
            /// <summary>
            /// Entry records list; the exit request exposes a list under the same property name.
            /// </summary>
            public List<InOutInfo.businessLogList> businessLogList { get; set; }
        }

        /// <summary>
        /// 出场请求（132）
        /// </summary>
        public class Request_Out : RequestBase_SHLZJ
        {
            /// <summary>
            /// Same property name as in Request, but typed as a list of exit records; only the
            /// element type tells the two requests apart.
            /// </summary>
            public List<InOutInfo.businessLogList_Out> businessLogList { get; set; }
        }

        /// <summary>
        /// 进场业务记录
        /// </summary>
        public class businessLogList
        {
            public string parkingSpotId { get; set; }
            public string batchCode { get; set; }
            /// <summary>
            /// bizSn exists only on entry records; businessLogList_Out has no serial field.
            /// </summary>
            public string bizSn { get; set; }
            public string berthId { get; set; }
            public string addBerth { get; set; }
            public int businessType { get; set; }
            public int actType { get; set; }
            public string actTime { get; set; }
            public string carNumber { get; set; }
            public int carType { get; set; }
            /// <summary>
            /// Remaining counts at the moment of the event, for all, monthly and guest berths; exit
            /// records repeat these three fields.
            /// </summary>
            public int totRemainNum { get; set; }
            public int monthlyRemainNum { get; set; }
            public int guestRemainNum { get; set; }
            public string monthlyCertNumber { get; set; }
            public int voucherType { get; set; }
            public string voucherNo { get; set; }
        }

        /// <summary>
        /// 出场业务记录
        /// </summary>
        public class businessLogList_Out
        {
            public string parkingSpotId { get; set; }
            public string batchCode { get; set; }
            public string berthId { get; set; }
            public string addBerth { get; set; }
            public int businessType { get; set; }
            public int actType { get; set; }
            public string actTime { get; set; }
            public string carNumber { get; set; }
            public int carType { get; set; }
            public int totRemainNum { get; set; }
            public int monthlyRemainNum { get; set; }
            public int guestRemainNum { get; set; }
            public string monthlyCertNumber { get; set; }
            public int voucherType { get; set; }
            public string voucherNo { get; set; }
            /// <summary>
            /// Exit-only fields: stay length, payment type and paid amount, which are appended to
            /// the entry record's fields.
            /// </summary>
            public int parkingTimeLength { get; set; }
            public int paymentType { get; set; }
            public decimal payMoney { get; set; }
        }
    }
}
