/*
 * Starts one RabbitMQ listener per queue, each passing a RecOperate_QF handler to
 * Transmission_RabbitMq.Receive; every call opens its own connection, kept until
 * Transmission_RabbitMq.Close.
 */
namespace CommunicationThirdService.PushStyle
{
    /// <summary>
    /// 千方 取支付信息 队列
    /// </summary>
    public static class Transmission_RabbitMq_getpay
    {
        public static void ReceiveGetPay(PushStyleModel_Mq mq)
        {
            Transmission_RabbitMq.Receive(mq, ThirdServiceLib.RecOperate.QF.RecOperate_QF.GetPay);
        }
    }

    /// <summary>
    /// 千方 缴费 队列
    /// </summary>
    public static class Transmission_RabbitMq_costpay
    {
        public static void ReceiveCostPay(PushStyleModel_Mq mq)
        {
            Transmission_RabbitMq.Receive(mq, ThirdServiceLib.RecOperate.QF.RecOperate_QF.CostPay);
        }
    }

    /// <summary>
    /// 千方 车辆缴费 队列
    /// </summary>
    public static class Transmission_RabbitMq_costcar
    {
        public static void ReceiveCostCar(PushStyleModel_Mq mq)
        {
            // Uses CostPay, the same handler as ReceiveCostPay, so both queues are answered by it.
            Transmission_RabbitMq.Receive(mq, ThirdServiceLib.RecOperate.QF.RecOperate_QF.CostPay);
        }
    }

    /// <summary>
    /// 千方 出场缴费 队列
    /// </summary>
    public static class Transmission_RabbitMq_getoutpay
    {
        public static void ReceiveGetOutPay(PushStyleModel_Mq mq)
        {
            // Uses GetPay, the same handler as ReceiveGetPay.
            Transmission_RabbitMq.Receive(mq, ThirdServiceLib.RecOperate.QF.RecOperate_QF.GetPay);
        }
    }
}
