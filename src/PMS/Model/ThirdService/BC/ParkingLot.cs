/*
 * Describes the upload of a car park and its areas. Request holds park identity, position as text,
 * charge plan, space counts, a timestamp and a signature. It also holds a list of Data areas, each
 * with its own charge plan, space count and parking positions.
 */
using System.Collections.Generic;

namespace PMS.Model.ThirdService.BC
{
    /// <summary>
    /// 车场及区域信息上传
    /// </summary>
    public class ParkingLot : InfoBase_BC
    {
        public class Request
        {
            public string parkId { get; set; }
            public string parkName { get; set; }
            /// <summary>
            /// Text here, while PushInfo_Parkinglot holds the same values as decimals.
            /// </summary>
            public string longitude { get; set; }
            public string latitude { get; set; }
            public string chargePlan { get; set; }
            public string chargePlanImg { get; set; }
            /// <summary>
            /// tmpSpaceCount and spaceCount are integers, while Data.areaSpaceCount is a string.
            /// </summary>
            public int tmpSpaceCount { get; set; }
            public int spaceCount { get; set; }
            public string address { get; set; }
            public string lanKaParkNo { get; set; }
            public string timeStamp { get; set; }
            public string signature { get; set; }
            /// <summary>
            /// Null unless assigned, since no constructor creates it.
            /// </summary>
            public List<Data> datas { get; set; }
            public string memo { get; set; }
        }

        /// <summary>
        /// 区域信息
        /// </summary>
        public class Data
        {
            public string areaName { get; set; }
            public string areaNo { get; set; }
            public string chargePlan { get; set; }
            public string areaSpaceCount { get; set; }
            public string parentParkNo { get; set; }
            public string memo { get; set; }
            /// <summary>
            /// Each entry is one position as a string.
            /// </summary>
            public List<string> carPosList { get; set; }
        }
    }
}
