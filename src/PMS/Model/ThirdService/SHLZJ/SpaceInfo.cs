/*
 * Berth availability message, code 161, sent to SR5. Request gives the lot id, serial, batch code
 * and time. It then gives total and remaining counts for all berths, for guest berths and for
 * monthly berths.
 */
namespace PMS.Model.ThirdService.SHLZJ
{
    /// <summary>
    /// 车位信息（161）
    /// </summary>
    public class SpaceInfo : PushBase
    {
        public class Request : RequestBase_SHLZJ
        {
            public string parkingSpotId { get; set; }
            public string bizSn { get; set; }
            public string batchCode { get; set; }
            public string actTime { get; set; }
            public int totBerthNum { get; set; }
            public int totRemainNum { get; set; }
            public int guesBerthNum { get; set; }
            public int guestRemainNum { get; set; }
            public int monthlyBerthNum { get; set; }
            public int monthlyRemainNum { get; set; }
        }
    }
}
