/*
 * Maps a local park and target platform to that park's platform-side ID and a token.
 */
namespace PMS.Model.PushInfo
{
    /// <summary>
    /// 本地车场与平台车场的对应（PushParkInfo 表）
    /// </summary>
    public class PushParkInfo
    {
        public string ParkID { get; set; }
        public string ServerID { get; set; }
        /// <summary>
        /// 平台上的车场编号
        /// </summary>
        public string ParkinglotId { get; set; }
        public string Token { get; set; }
    }
}
