/*
 * Heartbeat message for the BC platform; its Request has no fields.
 */
namespace PMS.Model.ThirdService.BC
{
    /// <summary>
    /// 心跳
    /// </summary>
    public class HeartBeat : InfoBase_BC
    {
        public class Request
        {
        }
    }
}
