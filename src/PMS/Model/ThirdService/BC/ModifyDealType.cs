/*
 * Describes the platform's discount-change notice and the reply. Request holds a list of data
 * items, each with record, plate, user type and value, and Result returns status and errorCode.
 */
using System.Collections.Generic;

namespace PMS.Model.ThirdService.BC
{
    /// <summary>
    /// 车辆优惠变更（平台下发）
    /// </summary>
    public class ModifyDealType : InfoBase_BC
    {
        public class Request
        {
            /// <summary>
            /// Each item changes one record.
            /// </summary>
            public List<data> datas { get; set; }
        }

        public class data
        {
            /// <summary>
            /// 流水号-车场编号
            /// </summary>
            public string recordId { get; set; }
            public string plateId { get; set; }
            public string userType { get; set; }
            public string value { get; set; }
        }

        public class Result : ResultBase
        {
            public string status { get; set; }
            public string errorCode { get; set; }
        }
    }
}
