/*
 * Holds one car park's master data from the T_PAK_Parkinglot table for pushing to platforms. It
 * covers identity, contact details, position, space counts, heartbeat and server settings, and
 * region names. Nearly every value-type field is nullable, so a null column reaches callers as
 * null rather than zero.
 */
using System;

namespace PMS.Model.PushInfo
{
    /// <summary>
    /// 车场信息（T_PAK_Parkinglot 表）
    /// </summary>
    public class PushInfo_Parkinglot
    {
        public string ParkinglotID { get; set; }
        public string ParkinglotName { get; set; }
        public string Address { get; set; }
        public string TEL { get; set; }
        public string Mobile { get; set; }
        public string URL { get; set; }
        /// <summary>
        /// Longitude and Latitude are decimals here, but ParkingLot.Request carries them as
        /// strings.
        /// </summary>
        public decimal? Longitude { get; set; }
        public decimal? Latitude { get; set; }
        public int? Status { get; set; }
        public int? Grade { get; set; }
        public DateTime? CTime { get; set; }
        public DateTime? MTime { get; set; }
        public DateTime? LastCommTime { get; set; }
        /// <summary>
        /// TotalSpace and SurplusSpace are nullable, so an unknown count stays null instead of
        /// becoming 0.
        /// </summary>
        public int? TotalSpace { get; set; }
        public int? SurplusSpace { get; set; }
        public string Account { get; set; }
        public int? Redpackets { get; set; }
        /// <summary>
        /// Extend1 to Extend5 are free strings; only Extend2 has a stated meaning.
        /// </summary>
        public string Extend1 { get; set; }
        /// <summary>
        /// 宾客泊位数
        /// </summary>
        public string Extend2 { get; set; }
        public string Extend3 { get; set; }
        public string Extend4 { get; set; }
        public string Extend5 { get; set; }
        /// <summary>
        /// LocalServerIP and LocalServerPort are both strings, so no port range is checked here.
        /// </summary>
        public string LocalServerIP { get; set; }
        public string LocalServerPort { get; set; }
        public int? HeartbeatInterval { get; set; }
        public string FeteDayID { get; set; }
        public string RestDayID { get; set; }
        public string ProvinceName { get; set; }
        public string CityName { get; set; }
        public string DistrictName { get; set; }
        public int? InNum { get; set; }
        public int? OutNum { get; set; }
        /// <summary>
        /// StartTm and EndTm are strings, not DateTime, so their format is not checked by this
        /// type.
        /// </summary>
        public string StartTm { get; set; }
        public string EndTm { get; set; }
    }
}
