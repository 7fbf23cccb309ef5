/*
 * Parking lot message, code 011, sent to SR5 through PushBase. Request adds the lot id, address,
 * name, longitude, latitude, batch code, opening time and price, all as strings.
 */
namespace PMS.Model.ThirdService.SHLZJ
{
    /// <summary>
    /// 车场信息（011）
    /// </summary>
    public class ParkingLot : PushBase
    {
        public class Request : RequestBase_SHLZJ
        {
            public string parkingSpotId { get; set; }
            public string address { get; set; }
            public string name { get; set; }
            public string longi { get; set; }
            public string lati { get; set; }
            public string batchCode { get; set; }
            public string opentime { get; set; }
            public string price { get; set; }
        }
    }
}
