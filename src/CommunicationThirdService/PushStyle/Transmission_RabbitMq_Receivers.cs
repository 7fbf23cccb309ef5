namespace CommunicationThirdService.PushStyle
{
    /// <summary>
    /// 千方 取支付信息 队列
    /// </summary>
    public static class Transmission_RabbitMq_getpay
    {
        public static void ReceiveGetPay(PushStyleModel_Mq mq)
        {
            Transmission_RabbitMq.Receive(mq, HandleGetPay);
        }

        /// <summary>
        /// 处理钩子：收到的消息 -> 应答内容（千方消息处理待补）
        /// </summary>
        public static string HandleGetPay(string body)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// 千方 缴费 队列
    /// </summary>
    public static class Transmission_RabbitMq_costpay
    {
        public static void ReceiveCostPay(PushStyleModel_Mq mq)
        {
            Transmission_RabbitMq.Receive(mq, HandleCostPay);
        }

        /// <summary>
        /// 处理钩子：收到的消息 -> 应答内容（千方消息处理待补）
        /// </summary>
        public static string HandleCostPay(string body)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// 千方 车辆缴费 队列
    /// </summary>
    public static class Transmission_RabbitMq_costcar
    {
        public static void ReceiveCostCar(PushStyleModel_Mq mq)
        {
            Transmission_RabbitMq.Receive(mq, HandleCostCar);
        }

        /// <summary>
        /// 处理钩子：收到的消息 -> 应答内容（千方消息处理待补）
        /// </summary>
        public static string HandleCostCar(string body)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// 千方 出场缴费 队列
    /// </summary>
    public static class Transmission_RabbitMq_getoutpay
    {
        public static void ReceiveGetOutPay(PushStyleModel_Mq mq)
        {
            Transmission_RabbitMq.Receive(mq, HandleGetOutPay);
        }

        /// <summary>
        /// 处理钩子：收到的消息 -> 应答内容（千方消息处理待补）
        /// </summary>
        public static string HandleGetOutPay(string body)
        {
            return string.Empty;
        }
    }
}
