/*
 * Certified vehicle record. It holds the plate, name, sex, phone and address, the agency and card
 * number, and engine number, curb weight and type. It also holds picture URLs, check and insurance
 * notes, the issue time and the validity window ExpireStart to ExpireEnd, and the ParkID it
 * belongs to. The dates are non-nullable, so an absent date reads as DateTime.MinValue.
 */
using System;

namespace PMS.Model.businessSetting
{
    /// <summary>
    /// 证件车信息
    /// </summary>
    public class LicensePlate
    {
        public string CarNo { get; set; }
        public string Address { get; set; }
        public string Agency { get; set; }
        public string CardNo { get; set; }
        public string CarNoPicUrl { get; set; }
        public string CarPicUrl { get; set; }
        public string CheckRecord { get; set; }
        public string CheCode { get; set; }
        public string City { get; set; }
        public string CurbWeight { get; set; }
        public string EngineNo { get; set; }
        public DateTime ExpireEnd { get; set; }
        public DateTime ExpireStart { get; set; }
        public DateTime IssueTime { get; set; }
        public string FileCode { get; set; }
        public string Insurance { get; set; }
        public string LimitDriveNum { get; set; }
        public string MobilePhone { get; set; }
        public string Name { get; set; }
        public string PicUrl { get; set; }
        public string Remark { get; set; }
        public string Sex { get; set; }
        public string Type { get; set; }
        public string ParkID { get; set; }
    }
}
