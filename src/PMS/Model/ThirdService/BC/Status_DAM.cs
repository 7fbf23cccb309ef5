/*
 * Barrier and loop status message whose Request gives device address, status type and time, all as
 * strings.
 */
namespace PMS.Model.ThirdService.BC
{
    /// <summary>
    /// 道闸地感状态
    /// </summary>
    public class Status_DAM : InfoBase_BC
    {
        public class Request
        {
            public string devAdr { get; set; }
            public string status_type { get; set; }
            public string Time { get; set; }
        }
    }
}
