/*
 * Carries one month-card operation. plateId serves as card id, card code and plate number, and
 * effectieTime and expiredTime are text parsed with Convert.ToDateTime. The staggering hours are
 * read only for StaggeringPark, and datas lists the area ids to link, with null or empty meaning
 * every area.
 */
using System;

namespace ThirdServiceLib.RecOperate.CommonOperate
{
    public partial class MonCardOperateModel
    {
        private string[] _datas;

        /// <summary>
        /// 操作类型
        /// </summary>
        public MonCardOperateTypes operateType { get; set; }

        /// <summary>
        /// 月卡类型
        /// </summary>
        public MonCardTypes type { get; set; }

        public String plateId { get; set; }

        public String owner { get; set; }

        public string certificate { get; set; }

        public string address { get; set; }

        public string phone { get; set; }

        public string carColor { get; set; }

        public string effectieTime { get; set; }

        public string expiredTime { get; set; }


        /// <summary>
        /// 错峰开始时间
        /// </summary>
        public int staggeringStartTm { get; set; }

        /// <summary>
        /// 错峰结束时间
        /// </summary>
        public int staggeringEndTm { get; set; }


        public string[] datas
        {
            get { return _datas; }
            set { _datas = value; }
        }

        /// <summary>
        /// 停车场编号
        /// </summary>
        public string ParkID { get; set; }
    }
}
