/*
 * Monthly card master record. It holds the card id and code, plate, holder name, phone, id number
 * and address, car type and color, and the card type kd_id. It also holds the validity period
 * st_tm to ov_tm, the last operation, creation and modification times, and flags isOpen, cdTag and
 * devTag. Last come in and out status strings, addMsg2, Spaces and ParkID. DownTime is the only
 * nullable time; it stays null until it is set.
 */
using System;

namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 月卡基础资料
    /// </summary>
    public class MonCdBscInfo
    {
        public string cdId { get; set; }
        public string cdCode { get; set; }
        public string carNum { get; set; }
        public string name { get; set; }
        public string phone { get; set; }
        public string uIdCdNum { get; set; }
        public string uAddr { get; set; }
        public string carType { get; set; }
        public string carColor { get; set; }
        /// <summary>
        /// 月卡类型 MonCdKdInfo.id
        /// </summary>
        public int kd_id { get; set; }
        public DateTime st_tm { get; set; }
        public DateTime ov_tm { get; set; }
        public DateTime lastDoTm { get; set; }
        /// <summary>
        /// 下发时间（云端白名单下载）
        /// </summary>
        public DateTime? DownTime { get; set; }
        public DateTime CTime { get; set; }
        public DateTime MTime { get; set; }
        public int devTag { get; set; }
        /// <summary>
        /// 1 正常，3 黑名单
        /// </summary>
        public int isOpen { get; set; }
        public int cdTag { get; set; }
        public string inStatus { get; set; }
        public string outStatus { get; set; }
        public string addMsg2 { get; set; }
        public int Spaces { get; set; }
        public string ParkID { get; set; }
    }
}
