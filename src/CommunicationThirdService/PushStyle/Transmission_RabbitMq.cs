/*
 * Sends requests over RabbitMQ and waits for their replies, and runs long-lived listeners that
 * answer requests with a handler's result. SendMsg opens a connection per call, makes sure the
 * exchange and reply queue exist, consumes the reply queue, publishes, and waits up to
 * ReplyTimeout for its reply. Receive leaves its connection open in receivers until Close shuts
 * them all. Requests and replies are paired through the reply-to queue and the correlation id.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using CommunicationThirdService.Common;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using RabbitMQ.Client.Exceptions;

namespace CommunicationThirdService.PushStyle
{
    /// <summary>
    /// RabbitMQ 收发
    /// </summary>
    public static class Transmission_RabbitMq
    {
        /// <summary>
        /// 等待应答的时间（毫秒）
        /// </summary>
        public static int ReplyTimeout = 10000;

        /// <summary>
        /// 接收方的连接，保持到 Close
        /// </summary>
        private static readonly List<IConnection> receivers = new List<IConnection>();

        /// <summary>
        /// A Port of zero or below keeps the factory's default port.
        /// </summary>
        private static IConnection Open(PushStyleModel_Mq mq)
        {
            var factory = new ConnectionFactory { HostName = mq.HostName };
            if (mq.Port > 0)
                factory.Port = mq.Port;
            return factory.CreateConnection();
        }

        /// <summary>
        /// 已存在的交换机/队列照原样使用，不存在时才声明
        /// </summary>
        private static void Declare(IConnection conn, Action<IModel> passive, Action<IModel> declare)
        {
            // A passive declare of a missing entity makes the broker close the channel, and the
            // client throws OperationInterruptedException, so the probe uses a throwaway channel
            // and the real declare gets a new one; existing entities keep their own settings.
            try
            {
                using (IModel probe = conn.CreateModel())
                    passive(probe);
            }
            catch (OperationInterruptedException)
            {
                using (IModel m = conn.CreateModel())
                    declare(m);
            }
        }

        private static void DeclareQueue(IConnection conn, string queue)
        {
            Declare(conn, m => m.QueueDeclarePassive(queue), m => m.QueueDeclare(queue, false, false, false, null));
        }

        /// <summary>
        /// 把 jsondata 发到 exchange/routingKey，应答队列为 replyQueueName；返回应答内容，超时返回空串
        /// </summary>
        public static string SendMsg(PushStyleModel_Mq mq)
        {
            // Any failure is logged and ends in the same empty string as a timeout.
            try
            {
                using (IConnection conn = Open(mq))
                using (IModel channel = conn.CreateModel())
                {
                    if (!string.IsNullOrEmpty(mq.exchange))
                        Declare(conn, m => m.ExchangeDeclarePassive(mq.exchange), m => m.ExchangeDeclare(mq.exchange, ExchangeType.Direct, true));
                    DeclareQueue(conn, mq.replyQueueName);

                    // A new id per call lets this call pick its own reply from a queue that other
                    // senders may share.
                    string correlationId = Guid.NewGuid().ToString();
                    var replies = new BlockingCollection<string>();
                    var consumer = new EventingBasicConsumer(channel);
                    consumer.Received += (s, ea) =>
                    {
                        // A reply without a correlation id is also taken as this call's reply.
                        if (ea.BasicProperties.CorrelationId == null || ea.BasicProperties.CorrelationId == correlationId)
                            replies.Add(Encoding.UTF8.GetString(ea.Body.ToArray()));
                    };
                    // Auto-ack removes every delivery as it arrives, so messages the filter above
                    // rejects are gone from the queue.
                    channel.BasicConsume(mq.replyQueueName, true, consumer);

                    IBasicProperties props = channel.CreateBasicProperties();
                    props.ReplyTo = mq.replyQueueName;
                    props.CorrelationId = correlationId;
                    channel.BasicPublish(mq.exchange ?? "", mq.routingKey ?? "", props, Encoding.UTF8.GetBytes(mq.jsondata ?? ""));
                    MyLog.Instance.CommunicationLog("MQ -> " + mq.exchange + "/" + mq.routingKey + ": " + mq.jsondata);

                    // The first kept reply wins; the caller blocks at most ReplyTimeout
                    // milliseconds, 10000 by default.
                    if (replies.TryTake(out string reply, ReplyTimeout))
                    {
                        MyLog.Instance.CommunicationLog("MQ <- " + mq.replyQueueName + ": " + reply);
                        return reply;
                    }
                    MyLog.Instance.ExceptionLog("MQ " + mq.routingKey + " 无应答");
                }
            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return string.Empty;
        }

        /// <summary>
        /// 关闭所有接收方的连接
        /// </summary>
        public static void Close()
        {
            // Locked against Receive adding connections meanwhile; a failed close is logged and
            // the rest are still closed.
            lock (receivers)
            {
                foreach (IConnection conn in receivers)
                {
                    try { conn.Close(); }
                    catch (Exception ex) { MyLog.Instance.ExceptionLog(ex.ToString()); }
                }
                receivers.Clear();
            }
        }

        /// <summary>
        /// 监听 replyQueueName 队列，每条消息用 handler 的返回值应答到消息的 reply-to
        /// </summary>
        internal static void Receive(PushStyleModel_Mq settings, Func<string, string> handler)
        {
            // The copy pins the queue name the closures use even if the caller later changes its
            // settings object.
            PushStyleModel_Mq mq = settings.Copy();
            try
            {
                // Not disposed here: the connection and its channel stay open for the listener's
                // lifetime.
                IConnection conn = Open(mq);
                DeclareQueue(conn, mq.replyQueueName);
                IModel channel = conn.CreateModel();
                var consumer = new EventingBasicConsumer(channel);
                consumer.Received += (s, ea) =>
                {
                    try
                    {
                        string body = Encoding.UTF8.GetString(ea.Body.ToArray());
                        MyLog.Instance.CommunicationLog("MQ <- " + mq.replyQueueName + ": " + body);
                        string reply = handler(body) ?? string.Empty;
                        if (!string.IsNullOrEmpty(ea.BasicProperties.ReplyTo))
                        {
                            IBasicProperties props = channel.CreateBasicProperties();
                            props.CorrelationId = ea.BasicProperties.CorrelationId;
                            // The default exchange with reply-to as routing key delivers straight
                            // to that queue; the copied correlation id is what SendMsg's filter
                            // matches.
                            channel.BasicPublish("", ea.BasicProperties.ReplyTo, props, Encoding.UTF8.GetBytes(reply));
                            MyLog.Instance.CommunicationLog("MQ -> " + ea.BasicProperties.ReplyTo + ": " + reply);
                        }
                    }
                    catch (Exception ex)
                    {
                        MyLog.Instance.ExceptionLog(ex.ToString());
                    }
                    // Acked even when the handler threw, so a failing message is not redelivered.
                    channel.BasicAck(ea.DeliveryTag, false);
                };
                channel.BasicConsume(mq.replyQueueName, false, consumer);
                lock (receivers)
                    receivers.Add(conn);
                MyLog.Instance.CommunicationLog("MQ 监听 " + mq.replyQueueName);
            }
            catch (Exception ex)
            {
                // Receive never throws; a listener that failed to start shows only in the log.
                MyLog.Instance.ExceptionLog("MQ 监听 " + mq.replyQueueName + " 失败: " + ex.Message);
            }
        }
    }
}
