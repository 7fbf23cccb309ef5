/*
 * Describes uploading monthly-rental vehicles to BlackCat. Request holds a list of MonthCardPara.
 * The constructor creates only Result, so request is left for the caller to set.
 */
using System.Collections.Generic;

namespace PMS.Model.ThirdService.BlackCat
{
    /// <summary>
    /// 月租车信息
    /// </summary>
    public class CarInfo : InfoBase_BlackCat
    {
        public CarInfo()
        {
            result = new Result();
        }

        public class Request
        {
            /// <summary>
            /// Null until assigned, since no constructor creates it.
            /// </summary>
            public List<MonthCardPara> monthCarList { get; set; }
        }

        public class MonthCardPara
        {
            public string carNo { get; set; }
            /// <summary>
            /// carType, carNoColor, carColor and carMaker are integer codes; the others are
            /// strings.
            /// </summary>
            public int carType { get; set; }
            public int carNoColor { get; set; }
            public int carColor { get; set; }
            public int carMaker { get; set; }
            public string carMakerType { get; set; }
            public string certificateId { get; set; }
            public string custCode { get; set; }
            public string propertyCode { get; set; }
            /// <summary>
            /// 时间戳（毫秒）
            /// </summary>
            public string startTime { get; set; }
            /// <summary>
            /// A string like startTime, so its format is not checked by this type.
            /// </summary>
            public string endTime { get; set; }
            public string monthTypeId { get; set; }
        }

        /// <summary>
        /// code is a string, so success is compared against "0", not the number 0.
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
