/*
 * Describes uploading entry and exit pictures to BlackCat. Each PicPara carries a name, time and
 * Base64 image. The reply's Data list reports a status for each picture, which is matched back by
 * name.
 */
using System.Collections.Generic;

namespace PMS.Model.ThirdService.BlackCat
{
    /// <summary>
    /// 进出场图片
    /// </summary>
    public class InoutPic : InfoBase_BlackCat
    {
        public InoutPic()
        {
            result = new Result();
        }

        public class Request
        {
            /// <summary>
            /// Null until assigned, since the constructor creates only Result.
            /// </summary>
            public List<PicPara> list { get; set; }
        }

        public class PicPara
        {
            public string picName { get; set; }
            /// <summary>
            /// 时间戳（毫秒）
            /// </summary>
            public string picTime { get; set; }
            /// <summary>
            /// 图片 Base64
            /// </summary>
            public string picStr { get; set; }
        }

        public class Result : ResultBase
        {
            /// <summary>
            /// Null until a reply fills it.
            /// </summary>
            public List<Data> data { get; set; }
        }

        public class Data
        {
            /// <summary>
            /// 0 成功
            /// </summary>
            public int status { get; set; }
            /// <summary>
            /// 图片名（picName）
            /// </summary>
            public string name { get; set; }
        }
    }
}
