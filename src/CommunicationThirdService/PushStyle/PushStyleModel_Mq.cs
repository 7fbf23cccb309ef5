/*
 * Holds broker address, routing, reply queue and payload for one RabbitMQ send or receive.
 */
namespace CommunicationThirdService.PushStyle
{
    /// <summary>
    /// RabbitMQ 发送/接收参数
    /// </summary>
    public class PushStyleModel_Mq
    {
        public string HostName { get; set; }
        public int Port { get; set; }
        public string exchange { get; set; }
        public string routingKey { get; set; }
        /// <summary>
        /// 应答队列（接收方为所监听的队列）
        /// </summary>
        public string replyQueueName { get; set; }
        public string jsondata { get; set; }

        /// <summary>
        /// Shallow copy; the members are strings and an int, so later edits to the original don't
        /// reach the copy.
        /// </summary>
        public PushStyleModel_Mq Copy()
        {
            return (PushStyleModel_Mq)MemberwiseClone();
        }
    }
}
