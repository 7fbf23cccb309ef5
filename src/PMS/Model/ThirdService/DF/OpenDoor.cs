/*
 * Gate-open command for the local channel; Request names the device address and the PC address.
 */
namespace PMS.Model.ThirdService.DF
{
    /// <summary>
    /// 开闸指令（Local 通道）
    /// </summary>
    public class OpenDoor : InfoBase_DF
    {
        public class Request
        {
            public string devAddress { get; set; }
            public string PCAdress { get; set; }
        }
    }
}
