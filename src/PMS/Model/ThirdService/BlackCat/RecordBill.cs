/*
 * Daily bill message for the BlackCat target. Request holds an array of payment records; each
 * record gives a record id, plate, full and paid fee as ints, pay time as text, pay type and pay
 * reason.
 */
namespace PMS.Model.ThirdService.BlackCat
{
    /// <summary>
    /// 每日账单记录
    /// </summary>
    public class RecordBill : InfoBase_BlackCat
    {
        public class Request
        {
            public AddMonToTmpDealTemp[] list { get; set; }
        }

        /// <summary>
        /// 缴费记录
        /// </summary>
        public class AddMonToTmpDealTemp
        {
            public string recordId { get; set; }
            public string carNo { get; set; }
            public int fullFee { get; set; }
            public int payFee { get; set; }
            public string payTime { get; set; }
            public int payType { get; set; }
            public int payReason { get; set; }
        }
    }
}
