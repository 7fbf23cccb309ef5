/*
 * Lot base info for ZTE, targeted at SR1. Request wraps a single element under elements, not a
 * list. The element holds the lot id, name, coordinates and phone as strings, plus address,
 * province, city, area, start and end times, and the counts total, free, inNum and outNum. The
 * counts are int?, so a count that is never assigned stays null instead of 0.
 */
namespace PMS.Model.ThirdService.ZTE
{
    /// <summary>
    /// 停车场基本信息
    /// </summary>
    public class baseinfo : InfoBase_ZTE
    {
        public class Request
        {
            public element elements { get; set; }

            public class element
            {
                public string parkinglotId { get; set; }
                public string name { get; set; }
                public string longitude { get; set; }
                public string latitude { get; set; }
                public string servicephone { get; set; }
                public string address { get; set; }
                public string province { get; set; }
                public string city { get; set; }
                public string area { get; set; }
                public int? total { get; set; }
                public int? free { get; set; }
                public int? inNum { get; set; }
                public int? outNum { get; set; }
                public string startTime { get; set; }
                public string endTime { get; set; }
            }
        }
    }
}
