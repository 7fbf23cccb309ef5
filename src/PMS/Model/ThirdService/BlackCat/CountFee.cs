/*
 * Temporary-parking fee summary for BlackCat; Request holds an array of feeInfo, each with only
 * carNo.
 */
namespace PMS.Model.ThirdService.BlackCat
{
    /// <summary>
    /// 临停收费汇总
    /// </summary>
    public class CountFee : InfoBase_BlackCat
    {
        public class Request
        {
            public feeInfo[] list { get; set; }
        }

        public class feeInfo
        {
            public string carNo { get; set; }
        }
    }
}
