/*
 * Describes the platform's whitelist change and the reply. Request holds data items, each a plate
 * with a status code. Result returns status and errorCode.
 */
using System.Collections.Generic;

namespace PMS.Model.ThirdService.BC
{
    /// <summary>
    /// 白名单操作（平台下发）
    /// </summary>
    public class WhiteList : InfoBase_BC
    {
        public class Request
        {
            public List<data> datas { get; set; }
        }

        public class data
        {
            /// <summary>
            /// 1 新增，2 修改，3 删除
            /// </summary>
            public string status { get; set; }
            /// <summary>
            /// A plate may appear once per item; the list itself does not stop duplicates.
            /// </summary>
            public string plateId { get; set; }
        }

        public class Result : ResultBase
        {
            public string status { get; set; }
            public string errorCode { get; set; }
        }
    }
}
