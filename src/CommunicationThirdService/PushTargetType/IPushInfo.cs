/*
 * Defines what every push target provides: connect, push one message and get back a Rsp, and raise
 * events for incoming commands, lost connections and rejected tokens, together with the result and
 * send-mode enums.
 */
using PMS.Model.ThirdService;
using System;

namespace CommunicationThirdService.PushTargetType
{
    /// <summary>
    /// 推送目标的连接
    /// </summary>
    public interface IPushInfo
    {
        bool IsWork { get; set; }

        bool Connect();

        Rsp InfoPush(InfoBase info, InfoSendTypes sendType);

        /// <summary>
        /// 收到对方命令，sender 为收到的报文对象
        /// </summary>
        event EventHandler RecMsgEvent;

        /// <summary>
        /// 连接断开
        /// </summary>
        event EventHandler ConnectOverEvent;

        /// <summary>
        /// 令牌失效
        /// </summary>
        event EventHandler<TokenInvalidEventArgs> TokenInvalidEvent;
    }

    public class TokenInvalidEventArgs : EventArgs
    {
        public string parkID { get; set; }
        public string serverID { get; set; }
    }

    /// <summary>
    /// 推送结果
    /// </summary>
    public class Rsp
    {
        /// <summary>
        /// Starts as Fail; both shown implementations set SUCCESS only on a completed push and fill
        /// errorMsg only on failure.
        /// </summary>
        public RspResultTypes result { get; set; } = RspResultTypes.Fail;
        public ResultBase resultModel { get; set; }
        public string errorMsg { get; set; }
    }

    public enum RspResultTypes
    {
        /// <summary>
        /// Several names share the value 1, so any of them compares equal to SUCCESS.
        /// </summary>
        Fail = 0,
        SUCCESS = 1,
        Success = SUCCESS,
        成功 = SUCCESS,
        body = SUCCESS,
    }

    public enum InfoSendTypes
    {
        /// <summary>
        /// 发送并等待应答
        /// </summary>
        Confirm = 0,
        NoFormat = Confirm,
        主动发送 = Confirm,
        /// <summary>
        /// 只发送，不等应答
        /// </summary>
        NotConfirm = 1,
        Normal = NotConfirm,
    }
}
