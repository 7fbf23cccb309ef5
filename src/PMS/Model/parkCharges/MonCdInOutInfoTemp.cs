/*
 * One monthly card vehicle visit: serial, card id, the plate read at entry and at exit, times,
 * pictures and device addresses for each end, and a dealTag.
 */
using System;

namespace PMS.Model.parkCharges
{
    /// <summary>
    /// 月卡车进出记录（MonCdInOutInfoTemp 表）
    /// </summary>
    public class MonCdInOutInfoTemp
    {
        public string serialNum { get; set; }
        public string cdId { get; set; }
        public string inCarNo { get; set; }
        public string outCarNo { get; set; }
        public DateTime inTm { get; set; }
        public DateTime outTm { get; set; }
        public string inPic { get; set; }
        public string outPic { get; set; }
        public string inDevAdr { get; set; }
        public string outDevAdr { get; set; }
        public int dealTag { get; set; }
    }
}
