/*
 * Plays the QF side against a RabbitMQ broker and checks the program's order reports, free-space
 * reports, fee queries, payments and daily bill. Each test instance gets its own lot code and
 * queue suffix, which the constructor writes into the QF row of PushServerInfo. QfPeer filters
 * reports by that lot, and Queue names the pay queues that this instance's receivers listen on.
 * Reports are read through QfPeer, while requests go through Ask, which publishes to a pay queue
 * and waits on a private reply queue. Dispose restores the static settings that tests change and
 * deletes the pay queues.
 */
using CommunicationThirdService.PushStyle;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PMS.Common;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using ThirdServiceLib.PushServer.FunctionOperate.Push_QF;
using ThirdServiceLib.ThirdServiceServer;
using ThirdServiceLib.ThirdServiceServer.TypeServer;
using Xunit;

namespace ThirdServiceLib.Tests
{
    /// <summary>
    /// QF over the RabbitMQ server on 127.0.0.1:5672: the test plays QF.
    /// </summary>
    public class QfTests : IDisposable
    {
        /// <summary>
        /// The durable direct exchange the reports go to. QfPeer declares it as well, so its binds
        /// succeed before the program has published anything.
        /// </summary>
        const string Exchange = "garnerio.report.directExchange.json";
        /// <summary>
        /// The order follows IsInPower's first four characters, and Dispose deletes each of these
        /// under this instance's suffix.
        /// </summary>
        static readonly string[] PayQueues = { "get.pay", "cost.pay", "costCar.pay", "getout.pay" };
        /// <summary>
        /// Unique per test instance; QfPeer keeps only reports whose parkingLotSeq equals it, so
        /// other tests' reports on the same broker are ignored.
        /// </summary>
        readonly string lot = "LOT" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Appended to every queue name, so each instance's receivers and requests use their own
        /// queues.
        /// </summary>
        readonly string suffix = Guid.NewGuid().ToString("N");
        /// <summary>
        /// Both are static settings that StartReceivers and some tests overwrite. They are saved
        /// here and put back in Dispose.
        /// </summary>
        readonly string isInPower = MyVar.config.IsInPower;
        readonly int replyTimeout = Transmission_RabbitMq.ReplyTimeout;

        public QfTests()
        {
            TestDb.Create();
            // The QF row carries the broker's host and port, this instance's lot code and its
            // queue suffix.
            TestDb.Exec($"insert into PushServerInfo values ('QF', '127.0.0.1', '5672', 1, '{lot}', 'Lot', '{suffix}')");
            // The -P1 in record numbers such as T4-P1 matches this park's id.
            TestDb.Exec("insert into Park(PMSID, name) values ('P1', 'Park')");
        }

        public void Dispose()
        {
            MyVar.config.IsInPower = isInPower;
            Transmission_RabbitMq.ReplyTimeout = replyTimeout;
            // Deleting the pay queues keeps queues named with this instance's suffix from staying
            // on the broker.
            using (var conn = Connect())
            using (var ch = conn.CreateModel())
                foreach (string q in PayQueues)
                    ch.QueueDelete(Queue(q));
        }

        static IConnection Connect()
        {
            return new ConnectionFactory { HostName = "127.0.0.1", Port = 5672 }.CreateConnection();
        }

        /// <summary>
        /// For example, "get.pay" becomes garnerio.get.pay.json followed by a dot and the suffix.
        /// </summary>
        string Queue(string name)
        {
            return "garnerio." + name + ".json." + suffix;
        }

        /// <summary>
        /// QF's report side: a queue bound to the report exchange; keeps the messages of this
        /// test's lot and answers each on its reply-to with Reply(body), or not when null.
        /// </summary>
        sealed class QfPeer : IDisposable
        {
            /// <summary>
            /// Holds the routing key and parsed body of each kept report, in arrival order; Next
            /// takes from it.
            /// </summary>
            public readonly BlockingCollection<Tuple<string, JObject>> Received = new BlockingCollection<Tuple<string, JObject>>();
            /// <summary>
            /// The default answer, code 000000, is wrapped as a JSON string holding JSON, the same
            /// wrapping the reports arrive in.
            /// </summary>
            public Func<JObject, string> Reply = body => JsonConvert.SerializeObject("{\"code\":\"000000\"}");
            readonly IConnection conn = Connect();

            public QfPeer(string lot, params string[] routingKeys)
            {
                IModel ch = conn.CreateModel();
                ch.ExchangeDeclare(Exchange, ExchangeType.Direct, true);
                // A server-named queue, so each QfPeer gets its own copy of every report routed
                // with one of its keys.
                string q = ch.QueueDeclare().QueueName;
                foreach (string key in routingKeys)
                    ch.QueueBind(q, Exchange, key);
                var consumer = new EventingBasicConsumer(ch);
                consumer.Received += (s, ea) =>
                {
                    // The report travels as a JSON string holding the report's JSON.
                    var body = JObject.Parse((string)JToken.Parse(Encoding.UTF8.GetString(ea.Body.ToArray())));
                    // Reports for other lots are neither recorded nor answered.
                    if ((string)body["parkingLotSeq"] != lot)
                        return;
                    Received.Add(Tuple.Create(ea.RoutingKey, body));
                    // Reply runs only after the report is recorded. Returning null sends nothing,
                    // so the program waits out its reply timeout.
                    string reply = Reply(body);
                    if (reply == null)
                        return;
                    IBasicProperties props = ch.CreateBasicProperties();
                    // The answer carries the report's correlation id and goes through the default
                    // exchange straight to the reply-to queue.
                    props.CorrelationId = ea.BasicProperties.CorrelationId;
                    ch.BasicPublish("", ea.BasicProperties.ReplyTo, props, Encoding.UTF8.GetBytes(reply));
                };
                // Auto-acknowledge, so reports leave the queue as they are delivered.
                ch.BasicConsume(q, true, consumer);
            }

            public Tuple<string, JObject> Next(int ms = 5000)
            {
                // Fails the test if nothing arrives within ms milliseconds, five seconds by
                // default.
                Assert.True(Received.TryTake(out var item, ms), "QF received no report");
                return item;
            }

            public void Dispose()
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Starts the receivers as the program does, from the QF row, with the timers off.
        /// </summary>
        static void StartReceivers(string power = "1111")
        {
            // Each of the four characters switches one receiver, in PayQueues order, so "1001"
            // opens get.pay and getout.pay only. The appended fifth character is the one that
            // keeps the timers off.
            MyVar.config.IsInPower = power + "0";
            new TypeServer_QF().Start();
        }

        /// <summary>
        /// QF's request side: publishes to one of the four queues and returns the reply.
        /// </summary>
        JObject Ask(string queue, object request)
        {
            using (var conn = Connect())
            using (var ch = conn.CreateModel())
            {
                // The reply queue is consumed before the request is published, so the answer
                // always has a listener.
                string replyQueue = ch.QueueDeclare().QueueName;
                var replies = new BlockingCollection<string>();
                var consumer = new EventingBasicConsumer(ch);
                consumer.Received += (s, ea) => replies.Add(Encoding.UTF8.GetString(ea.Body.ToArray()));
                ch.BasicConsume(replyQueue, true, consumer);
                IBasicProperties props = ch.CreateBasicProperties();
                props.ReplyTo = replyQueue;
                props.CorrelationId = Guid.NewGuid().ToString();
                // Publishing on the default exchange with the queue's full name as routing key
                // delivers the request straight to that receiver's queue.
                ch.BasicPublish("", Queue(queue), props, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(request)));
                // Waits ten seconds for the answer. The server-named reply queue is removed with
                // the connection when the using blocks end.
                Assert.True(replies.TryTake(out string reply, 10000), "no reply on " + queue);
                return JObject.Parse(reply);
            }
        }

        static void Enqueue(string table, string key)
        {
            // Every queued row is type 1, for park P1 and server QF; the key is the record's
            // serialNum.
            TestDb.Exec($"insert into PushInfoDetail(PushTableName, PushType, PushKey, ParkID, ServerID) values ('{table}', 1, '{key}', 'P1', 'QF')");
        }

        static void PushOrders()
        {
            // This one call on the temporary-entry timer is expected to report both temporary and
            // monthly orders, entries and exits alike.
            TimerElapseOperate.Push_PlateTempPark_InBaseInfo_QF_elapseOperate(null, null, null);
        }

        [Fact]
        public void EntryAndExitOrdersAreReportedAndRowsDeletedOnReply()
        {
            // T1 is an open entry. M1 is a monthly record that left at 09:00 after 120 minutes.
            TestDb.Exec("insert into TmpCdInOutInfoTemp(serialNum, inCarNo, inTm, inDevAdr, dealTag, payTag) values ('T1', 'A111', '2024-05-01 08:00:00', 'IN1', 0, 0)");
            TestDb.Exec("insert into MonCdInOutInfoTemp(serialNum, inCarNo, inTm, outTm, inDevAdr, outDevAdr, dealTag, leaveTm) values ('M1', 'B222', '2024-05-01 07:00:00', '2024-05-01 09:00:00', 'IN1', 'OUT1', 1, 120)");
            Enqueue("TmpCdInOutInfoTemp", "T1");
            Enqueue("MonCdInOutInfoTemp", "M1");
            // Bound to both order keys before the push, so both reports have a queue to land in.
            using (var qf = new QfPeer(lot, "garnerio.inOrder.report.json", "garnerio.outOrder.report.json"))
            {
                PushOrders();

                var entry = qf.Next();
                Assert.Equal("garnerio.inOrder.report.json", entry.Item1);
                Assert.Equal(new[] { "A111", "T1", "2024-05-01 08:00:00" },
                    new[] { (string)entry.Item2["carNum"], (string)entry.Item2["recordNum"], (string)entry.Item2["enterTime"] });
                var exit = qf.Next();
                Assert.Equal("garnerio.outOrder.report.json", exit.Item1);
                Assert.Equal(new[] { "B222", "M1", "2024-05-01 09:00:00", "3" },
                    new[] { (string)exit.Item2["carNum"], (string)exit.Item2["recordNum"], (string)exit.Item2["leaveTime"], (string)exit.Item2["cardType"] });
            }
            // Both queued rows are deleted once QF answers code 000000.
            Assert.Equal(0L, TestDb.Scalar("select count(*) from PushInfoDetail"));
        }

        [Fact]
        public void TemporaryExitReportsOnlyItsOwnPayments()
        {
            TestDb.Exec("insert into TmpCdInOutInfoTemp(serialNum, inCarNo, inTm, outTm, payTm, dealTag) values ('T2', 'C333', '2024-05-01 08:00:00', '2024-05-01 10:00:00', '2024-05-01 09:55:00', 1)");
            // T2 has two payments: 10 billed with 8 paid and 2 in tickets, and 5 billed with 5
            // paid. X9 belongs to another record and must not count.
            TestDb.Exec(@"insert into AddMonToTmpDealTemp(serialNum, addMonLater, addMonReal, ptickets, Remark, addMonUserCode, addmsg3) values
                ('T2', 10, 8, 2, '3', '001', '2024-05-01 09:00:00'), ('T2', 5, 5, 0, '8', '002', '2024-05-01 09:55:00'),
                ('X9', 99, 99, 0, '1', '001', '2024-05-01 09:30:00')");
            Enqueue("TmpCdInOutInfoTemp", "T2");
            using (var qf = new QfPeer(lot, "garnerio.outOrder.report.json"))
            {
                PushOrders();

                JObject exit = qf.Next().Item2;
                // 15.00 = 10 + 5, 13.00 = 8 + 5 and 2.00 = 2 + 0, which leaves X9's 99 out of
                // every total.
                Assert.Equal(new[] { "15.00", "13.00", "2.00" },
                    new[] { (string)exit["totalAmount"], (string)exit["actualReceivable"], (string)exit["discountAmount"] });
                // Remarks '3' and '8' come out as payment modes "5" and "8", in row order.
                Assert.Equal(new[] { "5", "8" }, exit["paymentRecordList"].Select(p => (string)p["paymentMode"]));
            }
        }

        [Fact]
        public void UnansweredOrderStaysQueuedAndRowOfMissingRecordIsDropped()
        {
            // Cuts the wait for QF's reply to one second, so the unanswered report gives up
            // quickly.
            Transmission_RabbitMq.ReplyTimeout = 1000;
            TestDb.Exec("insert into TmpCdInOutInfoTemp(serialNum, inCarNo, inTm, dealTag) values ('T3', 'D444', '2024-05-01 08:00:00', 0)");
            Enqueue("TmpCdInOutInfoTemp", "T3");
            // GONE has no monthly row at all, so no report can be built for it.
            Enqueue("MonCdInOutInfoTemp", "GONE");
            using (var qf = new QfPeer(lot, "garnerio.inOrder.report.json") { Reply = body => null })
            {
                PushOrders();

                Assert.Equal("T3", (string)qf.Next().Item2["recordNum"]);
            }
            // T3 was sent but never answered, so it stays queued. The GONE row is deleted even
            // though nothing was sent for it.
            Assert.Equal("T3", TestDb.Scalar("select group_concat(PushKey) from PushInfoDetail"));
        }

        [Fact]
        public void RefusedOrderStaysQueued()
        {
            TestDb.Exec("insert into TmpCdInOutInfoTemp(serialNum, inCarNo, inTm, dealTag) values ('T7', 'D777', '2024-05-01 08:00:00', 0)");
            Enqueue("TmpCdInOutInfoTemp", "T7");
            // Any code other than 000000, here 000001, counts as refused.
            using (var qf = new QfPeer(lot, "garnerio.inOrder.report.json") { Reply = body => JsonConvert.SerializeObject("{\"code\":\"000001\"}") })
            {
                PushOrders();

                Assert.Equal("T7", (string)qf.Next().Item2["recordNum"]);
            }
            Assert.Equal("T7", TestDb.Scalar("select group_concat(PushKey) from PushInfoDetail"));
        }

        [Fact]
        public void FreeSpacesAreReported()
        {
            TestDb.Exec("insert into T_PAK_Parkinglot(ParkinglotID, TotalSpace, SurplusSpace) values ('P1', 100, 30)");
            using (var qf = new QfPeer(lot, "garnerio.upCarSpaces.report.json"))
            {
                TimerElapseOperate.Push_Spaces_QF_elapseOperate(null, null, null);

                var spaces = qf.Next();
                Assert.Equal(new[] { "100", "30" }, new[] { (string)spaces.Item2["totalParkingSpace"], (string)spaces.Item2["totalRemainingParkingSpace"] });
            }
        }

        [Fact]
        public void FreeSpacesSucceedOnlyOnCode000000()
        {
            TestDb.Exec("insert into T_PAK_Parkinglot(ParkinglotID, TotalSpace, SurplusSpace) values ('P1', 100, 30)");
            Transmission_RabbitMq.ReplyTimeout = 1000;
            var qfRow = new PMS.BLL.ThirdService.PushServerInfo().GetModel("QF");
            string code = "000000";
            // The reply lambda reads code each time a report arrives, so changing code between
            // calls scripts success, refusal and silence in turn.
            using (var qf = new QfPeer(lot, "garnerio.upCarSpaces.report.json") { Reply = body => code == null ? null : JsonConvert.SerializeObject("{\"code\":\"" + code + "\"}") })
            {
                Assert.True(new garnerio_upCarSpaces_json().garnerio_upCarSpaces(qfRow));
                code = "000001";
                Assert.False(new garnerio_upCarSpaces_json().garnerio_upCarSpaces(qfRow));
                // With no reply at all, the call returns false once the one-second timeout set
                // above runs out.
                code = null;
                Assert.False(new garnerio_upCarSpaces_json().garnerio_upCarSpaces(qfRow));
            }
        }

        [Fact]
        public void FeeQueriesOnGetPayAndGetOutPayAnswerTheOwedAmount()
        {
            // T4 owes 10, with 2 already paid and 1 in tickets.
            TestDb.Exec("insert into TmpCdInOutInfoTemp(serialNum, inCarNo, inTm, dealTag, shouldPay, realPay, ptickets) values ('T4', 'E555', '2024-05-01 08:00:00', 0, 10, 2, 1)");
            StartReceivers("1001");

            foreach (string queue in new[] { "get.pay", "getout.pay" })
            {
                JObject reply = Ask(queue, new { carNum = "E555" });
                // The owed 700 is (10 − 2 − 1) × 100, and recordNum joins serialNum T4 to park P1.
                Assert.Equal(new[] { "000000", "E555", "T4-P1", "2024-05-01 08:00:00", "700" },
                    new[] { (string)reply["code"], (string)reply["carNum"], (string)reply["recordNum"], (string)reply["enterTime"], (string)reply["totalAmount"] });
                // The sign is base_qf.Md532 over lot, plate and record number run together, with
                // an empty second argument, upper-cased.
                Assert.Equal(base_qf.Md532(lot + "E555T4-P1", "").ToUpper(), (string)reply["sign"]);
            }
            // Characters 1 and 2 of IsInPower are 0: no payment queue was started.
            using (var conn = Connect())
            using (var ch = conn.CreateModel())
                Assert.ThrowsAny<Exception>(() => ch.QueueDeclarePassive(Queue("cost.pay")));
        }

        [Fact]
        public void FeeQueryForPlateWithoutOpenRecordGetsFailCode()
        {
            // T5 has dealTag 1, while the queries that succeed use rows with 0, and NOPE matches
            // no row at all; both queries expect code 000001.
            TestDb.Exec("insert into TmpCdInOutInfoTemp(serialNum, inCarNo, inTm, dealTag, shouldPay) values ('T5', 'F666', '2024-05-01 08:00:00', 1, 10)");
            StartReceivers();

            Assert.Equal("000001", (string)Ask("get.pay", new { carNum = "F666" })["code"]);
            Assert.Equal("000001", (string)Ask("getout.pay", new { carNum = "NOPE" })["code"]);
        }

        /// <summary>
        /// Two cars at the exit pay, one on cost.pay and one on costCar.pay: each payment opens the
        /// exit barrier through the local server and is recorded on the car's record.
        /// </summary>
        [Fact]
        public async Task PaymentsOnCostPayAndCostCarPayOpenTheExitAndAreRecorded()
        {
            // T6 owes 10 with nothing paid, and T7 owes 6 with 1 paid. Both entered at IN1 and
            // wait at exit OUT1.
            TestDb.Exec(@"insert into TmpCdInOutInfoTemp(serialNum, inCarNo, inTm, inDevAdr, outDevAdr, dealTag, shouldPay, realPay) values
                ('T6', 'G777', '2024-05-01 08:00:00', 'IN1', 'OUT1', 0, 10, 0), ('T7', 'H888', '2024-05-01 09:00:00', 'IN1', 'OUT1', 0, 6, 1)");
            // IN1 maps to area 2, whose leaveTm of 15 gives the 15 minutes added to the pay time
            // to form the deadline.
            TestDb.Exec("insert into DevConnDevInfo(devAdr, cdDevAdr) values ('IN1', '2')");
            TestDb.Exec("insert into AreaKd2(id, name, leaveTm) values (2, 'A', 15)");
            TestDb.Exec("insert into PcPlateIdentify(devAdr, pcAdr) values ('OUT1', '5')");
            TestDb.Exec("insert into PcInfo(pcAdr, devCom, videoModel) values ('5', '127.0.0.1', 0)");
            var local = new TcpListener(IPAddress.Loopback, int.Parse(ConfigurationManager.AppSettings["LocalServerPort"]));
            local.Start();
            try
            {
                // Accepting starts before the receivers run, so the first opening finds a waiting
                // listener.
                var accepted = local.AcceptTcpClientAsync();
                StartReceivers();

                // 900 received plus 100 discount settles T6's 10. T7's payment on costCar.pay
                // carries 500 and no discount.
                JObject paid = Ask("cost.pay", new { carNum = "G777", recordNum = "T6-P1", billNumber = "B1", payTime = "2024-05-01 10:00:00", actualReceivable = 900, discountAmount = 100 });
                JObject paidCar = Ask("costCar.pay", new { carNum = "H888", recordNum = "T7-P1", billNumber = "B2", payTime = "2024-05-01 10:30:00", actualReceivable = 500 });

                Assert.Equal(new[] { "000000", "T6-P1" }, new[] { (string)paid["code"], (string)paid["recordNum"] });
                Assert.Equal(base_qf.Md532(lot + "G777T6-P1", "").ToUpper(), (string)paid["sign"]);
                Assert.Equal("000000", (string)paidCar["code"]);
                using (TcpClient client = await Within(accepted, 5000))
                {
                    client.ReceiveTimeout = 5000;
                    var reader = new StreamReader(client.GetStream());
                    // Both openings arrive as lines on the one accepted connection, and each names
                    // exit OUT1.
                    for (int i = 0; i < 2; i++)
                        Assert.Equal("OUT1", (string)JObject.Parse(reader.ReadLine())["data"]["devAddress"]);
                }
            }
            finally
            {
                local.Stop();
            }
            // realPay 9 and ptickets 1 are 900 and 100 divided by 100. The 10:15 deadline is the
            // 10:00 pay time plus area 2's 15 minutes.
            Assert.Equal("9|1|8|B1|2024-05-01 10:15:00", TestDb.Scalar("select realPay || '|' || ptickets || '|' || payTag || '|' || remarks || '|' || datetime(deadline) from TmpCdInOutInfoTemp where serialNum = 'T6'"));
            // T7's 1 already paid plus 500 / 100 gives 6.
            Assert.Equal("6", TestDb.Scalar("select realPay from TmpCdInOutInfoTemp where serialNum = 'T7'").ToString());
            // Each payment adds one deal row with the amount received in that payment: 9 for T6
            // and 5 for T7.
            Assert.Equal("T6:9,T7:5", TestDb.Scalar("select group_concat(serialNum || ':' || addMonReal) from AddMonToTmpDealTemp"));
        }

        /// <summary>
        /// Payments at exits on two controllers: each opening goes to its own controller's local
        /// server, not over the channel opened for the first one.
        /// </summary>
        [Fact]
        public async Task PaymentsAtExitsOfTwoControllersOpenEachOnItsOwnController()
        {
            TestDb.Exec(@"insert into TmpCdInOutInfoTemp(serialNum, inCarNo, inTm, inDevAdr, outDevAdr, dealTag, shouldPay, realPay) values
                ('T6', 'G777', '2024-05-01 08:00:00', 'IN1', 'OUT1', 0, 10, 0), ('T7', 'H888', '2024-05-01 09:00:00', 'IN1', 'OUT2', 0, 6, 0);
                insert into DevConnDevInfo(devAdr, cdDevAdr) values ('IN1', '2');
                insert into AreaKd2(id, name, leaveTm) values (2, 'A', 15);
                insert into PcPlateIdentify(devAdr, pcAdr) values ('OUT1', '5'), ('OUT2', '6');
                insert into PcInfo(pcAdr, devCom, videoModel) values ('5', '127.0.0.1', 0), ('6', '127.0.0.2', 0)");
            int port = int.Parse(ConfigurationManager.AppSettings["LocalServerPort"]);
            // Two listeners on the same port but different loopback addresses stand for the two
            // controllers.
            var controllers = new[] { new TcpListener(IPAddress.Loopback, port), new TcpListener(IPAddress.Parse("127.0.0.2"), port) };
            try
            {
                foreach (var c in controllers)
                    c.Start();
                var accepted = controllers.Select(c => c.AcceptTcpClientAsync()).ToArray();
                StartReceivers();

                Assert.Equal("000000", (string)Ask("cost.pay", new { carNum = "G777", recordNum = "T6-P1", billNumber = "B1", payTime = "2024-05-01 10:00:00", actualReceivable = 1000 })["code"]);
                Assert.Equal("000000", (string)Ask("cost.pay", new { carNum = "H888", recordNum = "T7-P1", billNumber = "B2", payTime = "2024-05-01 10:30:00", actualReceivable = 600 })["code"]);
                // Each listener must receive its own connection carrying its own exit: OUT1 on the
                // first, OUT2 on the second.
                for (int i = 0; i < 2; i++)
                    using (TcpClient client = await Within(accepted[i], 5000))
                    {
                        client.ReceiveTimeout = 5000;
                        Assert.Equal("OUT" + (i + 1), (string)JObject.Parse(new StreamReader(client.GetStream()).ReadLine())["data"]["devAddress"]);
                    }
            }
            finally
            {
                foreach (var c in controllers)
                    c.Stop();
            }
        }

        [Fact]
        public void PaymentForUnknownRecordOrExitWithoutControllerGetsFailCodeAndRecordsNothing()
        {
            // Exit NOCTRL has no PcPlateIdentify row, so no controller can be found for it.
            TestDb.Exec("insert into TmpCdInOutInfoTemp(serialNum, inCarNo, inTm, inDevAdr, outDevAdr, dealTag, shouldPay) values ('T8', 'J999', '2024-05-01 08:00:00', 'IN1', 'NOCTRL', 0, 10)");
            TestDb.Exec("insert into AreaKd2(id, name, leaveTm) values (0, 'A', 15)");
            StartReceivers();

            // NONE-P1 names no record.
            Assert.Equal("000001", (string)Ask("cost.pay", new { carNum = "Z000", recordNum = "NONE-P1", billNumber = "B3", payTime = "2024-05-01 10:00:00", actualReceivable = 100 })["code"]);
            Assert.Equal("000001", (string)Ask("costCar.pay", new { carNum = "J999", recordNum = "T8-P1", billNumber = "B4", payTime = "2024-05-01 10:00:00", actualReceivable = 100 })["code"]);
            // Neither failure may leave a deal row or change T8's realPay of 0.
            Assert.Equal(0L, TestDb.Scalar("select count(*) from AddMonToTmpDealTemp"));
            Assert.Equal("0", TestDb.Scalar("select realPay from TmpCdInOutInfoTemp").ToString());
        }

        [Fact]
        public async Task DailyBillIsWrittenAndUploadedWithItsMd5()
        {
            // Y1 and Y2 fall yesterday and N1 today, and only yesterday's rows belong in the bill.
            DateTime yesterday = DateTime.Today.AddDays(-1);
            TestDb.Exec($@"insert into AddMonToTmpDealTemp(serialNum, addMonLater, addMonReal, ptickets, Remark, addmsg3) values
                ('Y1', 10, 10, 0, '8', '{yesterday.AddHours(9):yyyy-MM-dd HH:mm:ss}'), ('Y2', 6, 5, 1, '1', '{yesterday.AddHours(23):yyyy-MM-dd HH:mm:ss}'),
                ('N1', 7, 7, 0, '1', '{DateTime.Today.AddHours(1):yyyy-MM-dd HH:mm:ss}')");
            string date = yesterday.ToString("yyyyMMdd");
            // The bill is expected under QfAccountPath as lot_yyyyMMdd.csv, dated yesterday.
            string file = Path.Combine(ConfigurationManager.AppSettings["QfAccountPath"], lot + "_" + date + ".csv");
            var upload = new HttpListener();
            // Listens on QfUploadUrl's scheme, host and port with a root prefix, so any path on
            // that address is caught.
            upload.Prefixes.Add(new Uri(ConfigurationManager.AppSettings["QfUploadUrl"]).GetLeftPart(UriPartial.Authority) + "/");
            upload.Start();
            string body;
            try
            {
                var request = upload.GetContextAsync();
                // Runs on the thread pool so this method can serve the upload while the bill is
                // produced.
                var bill = Task.Run(() => CarParkBill.GetCarParkBill());
                HttpListenerContext ctx = await Within(request, 10000);
                body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                // Closing the response lets the upload call inside the bill finish before the bill
                // task is awaited.
                ctx.Response.Close();
                await Within(bill, 10000);
            }
            finally
            {
                upload.Close();
            }

            string[] lines = File.ReadAllLines(file);
            // The first line is skipped as a header; field 1 of each later line is the serialNum.
            Assert.Equal(new[] { "Y1", "Y2" }, lines.Skip(1).Select(l => l.Split(',')[1]));
            string md5;
            using (var m = MD5.Create())
                md5 = string.Concat(m.ComputeHash(File.ReadAllBytes(file)).Select(b => b.ToString("X2")));
            Assert.Equal(md5, Field(body, "fileMd5"));
            Assert.Equal(lot, Field(body, "carParkCode"));
            Assert.Equal(date, Field(body, "date"));
            // The file's full text must also appear in the multipart body.
            Assert.Contains(File.ReadAllText(file), body);
        }

        /// <summary>
        /// Waits at most ms milliseconds for task and returns its result.
        /// </summary>
        static async Task<T> Within<T>(Task<T> task, int ms)
        {
            await Within((Task)task, ms);
            return await task;
        }

        static async Task Within(Task task, int ms)
        {
            // Task.Delay sets the deadline, and awaiting task afterwards rethrows any exception it
            // ended with.
            Assert.True(await Task.WhenAny(task, Task.Delay(ms)) == task, "timed out");
            await task;
        }

        /// <summary>
        /// The value of one form field in a multipart body.
        /// </summary>
        static string Field(string body, string name)
        {
            // Finds the part header that names the field. The value starts after the blank line
            // ending the headers and runs to the next CRLF, so only one-line values are read.
            int at = body.IndexOf("name=\"" + name + "\"");
            Assert.True(at >= 0, name + " missing from the upload");
            int start = body.IndexOf("\r\n\r\n", at) + 4;
            return body.Substring(start, body.IndexOf("\r\n", start) - start);
        }
    }
}
