/*
 * Drives the BC type server end to end against peers on the loopback address: a TcpPeer for the
 * SR3 cloud, a TcpPeer on the configured LocalServerPort for the local server's channel, an
 * HttpPeer for the whitelist download and a TcpPeer for the sensor board. The constructor calls
 * TestDb.Create and seeds a park, lanes IN1 and OUT1, OUT1's PC and an open record S1. Each test
 * then inserts the SR3 PushServerInfo row and builds the server through Start or OpenBoard.
 * Messages are JSON lines of cmd and data. Received reads a peer's lines until one carries the
 * wanted cmd, and drops the rest. Database effects are read with TestDb.Scalar, through WaitFor
 * where they come later.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ThirdServiceLib.ThirdServiceServer.TypeServer;
using Xunit;

namespace ThirdServiceLib.Tests
{
    /// <summary>
    /// Commands from the platforms: the BC cloud (SR3 over TCP, whitelist over HTTP), the local
    /// server's channel and the loop/gate sensor board, each played by a peer on 127.0.0.1.
    /// </summary>
    public class CommandTests : IDisposable
    {
        /// <summary>
        /// The cloud peer takes no port argument, while the local peer must listen on the
        /// LocalServerPort app setting; int.Parse throws if that setting is absent, so every test
        /// in the class then fails while being constructed.
        /// </summary>
        readonly TcpPeer cloud = new TcpPeer(), local = new TcpPeer(int.Parse(ConfigurationManager.AppSettings["LocalServerPort"]));
        /// <summary>
        /// Stays null until Start or OpenBoard, which is why Dispose checks it and why StoredPay
        /// uses it to start the server only once per test.
        /// </summary>
        TypeServer_BC server;

        public CommandTests()
        {
            TestDb.Create();
            // DevConnDevInfo gives lane IN1 the cdDevAdr 7, the id of area row 7 with leaveTm 15,
            // and OUT1 belongs to PC 2. S1 owes shouldPay 12.5 with realPay 2 and ptickets 0.5
            // already counted: 12.5 − 2 − 0.5 = 10, the 1000 fen that GetPayInfo expects.
            TestDb.Exec(@"insert into Park(PMSID, name) values ('P01', 'Lot');
                insert into AreaKd2(id, name, leaveTm) values (7, 'Out', 15);
                insert into DevConnDevInfo(devAdr, cdDevAdr) values ('IN1', '7');
                insert into PcPlateIdentify(devAdr, pcAdr) values ('OUT1', '2');
                insert into PcInfo(pcAdr, devCom, videoModel) values ('2', '127.0.0.1', 0);
                insert into TmpCdInOutInfoTemp(serialNum, inCarNo, inTm, inDevAdr, outDevAdr, shouldPay, realPay, ptickets)
                    values ('S1', 'A12345', '2024-05-01 10:00:00', 'IN1', 'OUT1', 12.5, 2, 0.5)");
        }

        public void Dispose()
        {
            // Stops the server before disposing the peers, and only when a test created one.
            if (server != null)
            {
                server.Stop();
            }
            cloud.Dispose();
            local.Dispose();
        }

        /// <summary>
        /// Starts the BC type server with SR3 at port and the local channel at the local peer,
        /// and opens the SR3 link as its login does.
        /// </summary>
        void Start(int port, bool link = true)
        {
            // The SR3 row's Port is the given peer's port, so this points SR3 at the cloud peer
            // or, from Download, at the HTTP peer. The row is inserted before the server is
            // constructed.
            TestDb.Exec("insert into PushServerInfo(ServerID, IPAddress, Port, DataStatus, AddMessage1) values ('SR3', '127.0.0.1', '" + port + "', 1, '1.0')");
            server = new TypeServer_BC();
            server.Start();
            // Download passes link false, so no SR3 Connect is made or asserted there.
            if (link)
                Assert.True(server.IPushInfoWork.Connect());
        }

        /// <summary>
        /// The data of the next line with this cmd that the peer receives, or null.
        /// </summary>
        static JToken Received(TcpPeer peer, string cmd, int ms = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            string line;
            // Each Next call gets only what remains before the shared deadline, clamped to 0 once
            // it has passed; the loop ends only when Next gives null.
            while ((line = peer.Next(Math.Max(0, (int)(end - DateTime.Now).TotalMilliseconds))) != null)
            {
                // A line with another cmd is parsed and dropped, so a later Received on the same
                // peer cannot see it. A line that is not a JSON object makes JObject.Parse throw
                // and fails the test. A matching line without data also yields null.
                JObject jo = JObject.Parse(line);
                if ((string)jo["cmd"] == cmd)
                    return jo["data"];
            }
            return null;
        }

        /// <summary>
        /// The cloud sends a command and gets its reply.
        /// </summary>
        JToken Command(string cmd, object data)
        {
            // The anonymous object serializes with the property names cmd and data, the line shape
            // every peer uses here. Any unrelated line the cloud gets before the reply is consumed
            // by Received.
            cloud.Send(JsonConvert.SerializeObject(new { cmd, data }));
            return Received(cloud, cmd);
        }

        static bool WaitFor(Func<bool> done, int ms = 5000)
        {
            // Polls every 50 ms until the deadline. The call after the loop lets a condition that
            // turns true right at the deadline still pass.
            for (DateTime end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(50))
                if (done()) return true;
            return done();
        }

        // ---- BC GetPayInfo ----

        [Fact]
        public void GetPayInfoAnswersWhatTheOpenRecordOwesInFen()
        {
            Start(cloud.Port);
            JToken reply = Command("GetPayInfo", new { plateId = "A12345", recordId = "" });
            // recordId is serial S1 joined by a hyphen to the park's PMSID P01, the form the
            // AfterPay and ModifyDealType requests below also use.
            Assert.Equal("S1-P01", (string)reply["recordId"]);
            Assert.Equal(1000, (int)reply["payCharge"]);
            Assert.Equal("2024-05-01 10:00:00", (string)reply["inTime"]);
        }

        [Fact]
        public void GetPayInfoForAPlateWithNoOpenRecordGetsTheFailReply()
        {
            // S2 exists but carries dealTag 1, and the test expects it not to count as open. The
            // reply therefore only echoes the request's recordId R9 and has no payCharge.
            TestDb.Exec("insert into TmpCdInOutInfoTemp(serialNum, inCarNo, inTm, dealTag) values ('S2', 'B2', '2024-05-01 09:00:00', 1)");
            Start(cloud.Port);
            JToken reply = Command("GetPayInfo", new { plateId = "B2", recordId = "R9" });
            Assert.Equal("R9", (string)reply["recordId"]);
            Assert.Null(reply["payCharge"]);
        }

        // ---- BC AfterPay ----

        static object AfterPay(string recordId) => new
        {
            recordId, getTimes = "2024-05-01 11:00:00", payTime = "2024-05-01 10:59:00",
            orderNo = "ORD1", realCharge = 1000, profitCharge = 50, profitTime = 5
        };

        [Fact]
        public void AfterPayOpensTheExitOnTheLocalChannelAndRecordsThePayment()
        {
            Start(cloud.Port);
            JToken reply = Command("AfterPay", AfterPay("S1-P01"));
            Assert.Equal("success", (string)reply["status"]);
            Assert.Equal("ORD1", (string)reply["orderNo"]);

            JToken open = Received(local, "OpenDoor");
            Assert.Equal("OUT1", (string)open["devAddress"]);
            Assert.Equal("1", (string)open["PCAdress"]);
            var record = new PMS.BLL.parkCharges.TmpCdInOutInfoTemp().GetModelBySerialNum("S1");
            // The expected values match the request and seed rows. realPay 2 plus realCharge 1000
            // fen gives 12, ptickets 0.5 plus profitCharge 50 fen gives 1, and other is profitTime
            // 5. leaveTm 60 is the minutes from inTm 10:00 to getTimes 11:00, and the deadline
            // 11:14 is payTime 10:59 plus area 7's leaveTm of 15 minutes.
            Assert.Equal(new object[] { 12m, 1m, 5m, "ORD1", 8, 60, DateTime.Parse("2024-05-01 11:14:00") },
                new object[] { record.realPay, record.ptickets, record.other, record.remarks, record.payTag, record.leaveTm, record.deadline });
            // Exactly one payment row of 10, the 1000 fen, with Remark 8, the same value the
            // record's payTag gets.
            Assert.Equal(1L, TestDb.Scalar("select count(*) from AddMonToTmpDealTemp where serialNum='S1' and Remark='8' and addMonReal=10"));
        }

        [Fact]
        public void AfterPayFailsForAnUnknownSerialAndForALaneWithoutController()
        {
            Start(cloud.Port);
            // No record S9 exists in either table.
            Assert.Equal("fail", (string)Command("AfterPay", AfterPay("S9-P01"))["status"]);

            // With every PcInfo row gone, OUT1's PC 2 has none, and S1 must then fail too. No
            // payment row is written, and no OpenDoor arrives within 300 ms.
            TestDb.Exec("delete from PcInfo");
            Assert.Equal("fail", (string)Command("AfterPay", AfterPay("S1-P01"))["status"]);
            Assert.Equal(0L, TestDb.Scalar("select count(*) from AddMonToTmpDealTemp"));
            Assert.Null(Received(local, "OpenDoor", 300));
        }

        [Fact]
        public void AfterPayForARecordAlreadyMovedToTheBackupTableRecordsItThereWithoutOpening()
        {
            // S3 exists only in MonCdInOutInfoTemp, with an empty outDevAdr.
            TestDb.Exec(@"insert into MonCdInOutInfoTemp(serialNum, inCarNo, inTm, inDevAdr, outDevAdr, shouldPay)
                values ('S3', 'C3', '2024-05-01 10:00:00', 'IN1', '', 12.5)");
            Start(cloud.Port);
            Assert.Equal("success", (string)Command("AfterPay", AfterPay("S3-P01"))["status"]);
            Assert.Equal(8L, TestDb.Scalar("select payTag from MonCdInOutInfoTemp where serialNum='S3'"));
            Assert.Null(Received(local, "OpenDoor", 300));
        }

        // ---- BC WhiteList ----

        [Fact]
        public void WhiteListMarksEachPlateByItsStatus()
        {
            // W3 starts as cdType 1. Statuses 1 and 2 give cdType 1 to the new plates W1 and W2,
            // and status 3 turns W3 to -1.
            TestDb.Exec("insert into AllCdInfo(cdId, cdType) values ('W3', '1')");
            Start(cloud.Port);
            JToken reply = Command("WhiteList", new { datas = new[] { new { status = "1", plateId = "W1" }, new { status = "2", plateId = "W2" }, new { status = "3", plateId = "W3" } } });
            Assert.Equal("success", (string)reply["status"]);
            Assert.Equal("W1=1,W2=1,W3=-1", TestDb.Scalar("select group_concat(cdId || '=' || cdType, ',') from (select * from AllCdInfo order by cdId)"));
        }

        [Fact]
        public void WhiteListWithNoPlatesOrAnEmptyItemGetsTheParameterError()
        {
            Start(cloud.Port);
            // An empty datas array alone is enough for errorCode 100003.
            JToken reply = Command("WhiteList", new { datas = new object[0] });
            Assert.Equal("fail", (string)reply["status"]);
            Assert.Equal("100003", (string)reply["errorCode"]);

            // an empty first item fails the request though the last plate is marked
            reply = Command("WhiteList", new { datas = new object[] { null, new { status = "1", plateId = "W1" } } });
            Assert.Equal("fail", (string)reply["status"]);
            Assert.Equal("100003", (string)reply["errorCode"]);
            Assert.Equal("1", TestDb.Scalar("select cdType from AllCdInfo where cdId='W1'"));
        }

        // ---- BC ModifyDealType ----

        [Fact]
        public void ModifyDealTypeSavesTheTypePerRecordAndReplacesAnEarlierOne()
        {
            // The earlier S2 row (userType 1, value 5) must be replaced rather than duplicated.
            // Each recordId must be stored as its serial without the -P01 suffix. Sorting by
            // serialNum before group_concat keeps the expected string independent of insert order.
            TestDb.Exec("insert into TempDealUserTypeInfo(serialNum, cd_id, userType, value) values ('S2', 'B2', '1', '5')");
            Start(cloud.Port);
            JToken reply = Command("ModifyDealType", new
            {
                datas = new[]
                {
                    new { recordId = "S1-P01", plateId = "A12345", userType = "2", value = "30" },
                    new { recordId = "S2-P01", plateId = "B2", userType = "3", value = "0.8" }
                }
            });
            Assert.Equal("success", (string)reply["status"]);
            Assert.Equal("S1:A12345:2:30,S2:B2:3:0.8", TestDb.Scalar("select group_concat(serialNum || ':' || cd_id || ':' || userType || ':' || value, ',') from (select * from TempDealUserTypeInfo order by serialNum)"));
        }

        [Fact]
        public void ModifyDealTypeWithARecordIdMissingItsParkGetsTheParameterError()
        {
            Start(cloud.Port);
            // recordId S1 lacks the park suffix, so the whole request fails with 100003 and no row
            // is saved.
            JToken reply = Command("ModifyDealType", new { datas = new[] { new { recordId = "S1", plateId = "A12345", userType = "2", value = "30" } } });
            Assert.Equal("fail", (string)reply["status"]);
            Assert.Equal("100003", (string)reply["errorCode"]);
            Assert.Equal(0L, TestDb.Scalar("select count(*) from TempDealUserTypeInfo"));
        }

        // ---- Local OnlineStoredPay ----

        /// <summary>
        /// The local server asks to settle serial from the cloud balance; the cloud answers
        /// OnlinePay leaving cloudPayCharge due.
        /// </summary>
        void StoredPay(string serial, int cloudPayCharge)
        {
            // Reply maps each line the cloud peer receives to an answer. Only the OnlinePay
            // request is answered, with datas.payCharge as the amount the cloud leaves due; any
            // other line maps to null.
            cloud.Reply = line => line.Contains("\"OnlinePay\"")
                ? JsonConvert.SerializeObject(new { cmd = "OnlinePay", data = new { datas = new { payCharge = cloudPayCharge, cloudCharge = 1000, msg = "ORD7" } } })
                : null;
            // A second StoredPay in the same test reuses the running server and only swaps the
            // cloud's reply.
            if (server == null)
                Start(cloud.Port);
            local.Send(JsonConvert.SerializeObject(new
            {
                cmd = "OnlineStoredPay",
                data = new { TranSerNum = serial, LicenseNumber = "A12345", Charge = "10", StayTm = "60", PayTime = "2024-05-01 10:59:00" }
            }));
        }

        [Fact]
        public void OnlineStoredPayPaidByTheCloudOpensTheExitRecordsItAndAcks()
        {
            // A prior payment row of 2 with Remark 1 and an other value of 5 are seeded, so the
            // checks below can tell the new Remark 8 row of 10 apart from them.
            TestDb.Exec("insert into AddMonToTmpDealTemp(serialNum, addMonReal, Remark) values ('S1', 2, '1'); update TmpCdInOutInfoTemp set other = 5 where serialNum='S1'");
            StoredPay("S1", 0);
            // Received drops lines with other cmds. Reading OpenDoor first and the ack second
            // therefore also requires the OpenDoor to arrive before the ack.
            Assert.Equal("OUT1", (string)Received(local, "OpenDoor")["devAddress"]);
            JToken reply = Received(local, "OnlineStoredPay");
            Assert.Equal("ACK", (string)reply["Verdict"]);
            // CloudPaid equals the request's Charge of 10 when the cloud leaves 0 due.
            Assert.Equal("10", (string)reply["CloudPaid"]);

            // The OnlinePay sent to the cloud carries the record id, payCharge 1000 fen for the
            // Charge of 10, and offLineCharge 200 fen, the 2 already paid.
            JToken pay = Received(cloud, "OnlinePay", 1000);
            Assert.Equal("S1-P01", (string)pay["recordId"]);
            Assert.Equal(1000, (int)pay["payCharge"]);
            Assert.Equal(200, (int)pay["offLineCharge"]);
            Assert.Equal(1L, TestDb.Scalar("select count(*) from AddMonToTmpDealTemp where serialNum='S1' and Remark='8' and addMonReal=10"));
            Assert.Equal("ORD7", TestDb.Scalar("select remarks from TmpCdInOutInfoTemp where serialNum='S1'"));
            // the discount sent to the cloud was the record's own and stays as it was
            Assert.Equal("0.5|5", TestDb.Scalar("select ptickets || '|' || other from TmpCdInOutInfoTemp where serialNum='S1'"));
        }

        [Fact]
        public void OnlineStoredPayNacksWithoutOpeningWhenTheCloudLeavesAnAmountDueOrTheSerialIsUnknown()
        {
            // One server serves both passes. S1 is known, but the cloud leaves 300 fen due, giving
            // RemainCharge 3. S9 is unknown and gets back the whole Charge of 10.
            foreach (var serial in new[] { "S1", "S9" })
            {
                StoredPay(serial, 300);
                // Reading the very next local line, rather than calling Received, proves that no
                // OpenDoor came before the NACK.
                JObject first = JObject.Parse(local.Next());
                Assert.Equal("OnlineStoredPay", (string)first["cmd"]);
                Assert.Equal("NACK", (string)first["data"]["Verdict"]);
                Assert.Equal(serial == "S1" ? "3" : "10", (string)first["data"]["RemainCharge"]);
            }
            Assert.Equal(0L, TestDb.Scalar("select count(*) from AddMonToTmpDealTemp"));
        }

        // ---- BC whitelist download ----

        /// <summary>
        /// The BC type server starts its whitelist download against an HTTP peer that lists
        /// plates; returns once the peer has been polled.
        /// </summary>
        KeyValuePair<string, string> Download(HttpPeer http, object datas)
        {
            // Park P01 gets token T1 for SR3, which the poll must carry. OLD1 and W1 have a
            // DownTime and LOCAL has none, so the tests can tell downloaded cards from local ones.
            TestDb.Exec(@"insert into PushParkInfo(ParkID, ServerID, Token) values ('P01', 'SR3', 'T1');
                insert into MonCdBscInfo(cdId, DownTime) values ('OLD1', '2024-01-01 00:00:00'), ('W1', '2024-01-01 00:00:00');
                insert into MonCdBscInfo(cdId) values ('LOCAL')");
            // Every poll gets status 200 and the given datas, whatever its path or body.
            http.Reply = (path, body) => Tuple.Create(200, JsonConvert.SerializeObject(new { datas }));
            Start(http.Port, false);
            return http.Next().Value;
        }

        void StopDownload()
        {
            server.Stop();
            // let a poll already answered finish on this test's database
            Thread.Sleep(300);
        }

        [Fact]
        public void WhitelistDownloadMarksListedPlatesAndDeletesDownloadedOnesNoLongerListed()
        {
            using (var http = new HttpPeer())
            {
                var poll = Download(http, new[] { new { type = "1", plateId = "W1" }, new { type = "1", plateId = "W3" } });
                Assert.Equal("WhiteList_Http", poll.Key);
                Assert.Equal("P01", (string)JObject.Parse(poll.Value)["parkId"]);
                Assert.Equal("T1", (string)JObject.Parse(poll.Value)["token"]);
                // Listed W1 and W3 must become cdType 1, and OLD1, downloaded but no longer
                // listed, must be deleted. Both come after the poll, hence WaitFor.
                Assert.True(WaitFor(() => TestDb.Scalar("select count(*) from AllCdInfo where cdType='1'").Equals(2L)
                    && TestDb.Scalar("select count(*) from MonCdBscInfo where cdId='OLD1'").Equals(0L)));
                StopDownload();
                // LOCAL stays because it has no DownTime, and W1 stays because it is listed. W3 is
                // marked in AllCdInfo but not added to MonCdBscInfo.
                Assert.Equal("LOCAL,W1", TestDb.Scalar("select group_concat(cdId, ',') from (select cdId from MonCdBscInfo order by cdId)"));
            }
        }

        [Fact]
        public void WhitelistDownloadOfAnEmptyListDeletesNothingAndSkipsAnOffPeakCardWithoutHours()
        {
            using (var http = new HttpPeer())
            {
                Download(http, new object[0]);
                StopDownload();
                // The empty list deleted none of OLD1, W1 and LOCAL.
                Assert.Equal(3L, TestDb.Scalar("select count(*) from MonCdBscInfo"));

                // A type 2 plate with an empty staggeringTime. The same server instance is started
                // again after StopDownload.
                http.Reply = (path, body) => Tuple.Create(200, "{\"datas\":[{\"type\":\"2\",\"plateId\":\"W2\",\"staggeringTime\":\"\"}]}");
                server.Start();
                // Waits for a poll from the restarted download, so the item without hours has been
                // served before the download stops.
                Assert.NotNull(http.Next());
                StopDownload();
                Assert.Null(TestDb.Scalar("select cdType from AllCdInfo where cdId='W2'"));
            }
        }

        // ---- Loop and gate sensors ----

        /// <summary>
        /// The BC type server opens the board of this PC's lane IN1, played by board.
        /// </summary>
        void OpenBoard(TcpPeer board)
        {
            // SR3 points at the cloud peer, with no AddMessage1, and PC 1 owns lane IN1. The
            // lane's AlarmIP is written host:port, so the board's port rides in the address.
            // PressInfo holds loopType 1 for IN1 and loopType 2 for OUT1, both with state 0.
            TestDb.Exec("insert into PushServerInfo(ServerID, IPAddress, Port, DataStatus) values ('SR3', '127.0.0.1', '" + cloud.Port + @"', 1);
                insert into PcPlateIdentify(devAdr, pcAdr) values ('IN1', '1');
                update DevConnDevInfo set AlarmIP = '127.0.0.1:" + board.Port + @"' where devAdr = 'IN1';
                insert into PressInfo(loopType, devAdr, state) values (1, 'IN1', 0), (2, 'OUT1', 0)");
            // The server is only constructed here; unlike in Start, no Start call or SR3 Connect
            // is made.
            server = new TypeServer_BC();
        }

        [Fact]
        public void ALoopGoingOnIsKeptAndPushedToBC()
        {
            using (var board = new TcpPeer())
            {
                OpenBoard(board);
                board.Send("LoopState 1");
                JToken status = Received(cloud, "Status_DAM");
                Assert.Equal("IN1", (string)status["devAdr"]);
                Assert.Equal("1", (string)status["status_type"]);
                Assert.Equal(1L, TestDb.Scalar("select state from PressInfo where loopType=1"));
            }
        }

        [Fact]
        public void ALoopGoingOffIsKeptUnpushedAndTheGateGoingDownIsPushedForTheLastLoop()
        {
            using (var board = new TcpPeer())
            {
                OpenBoard(board);
                board.Send("DoorOpen 0");
                // The loopType 2 row already has state 0, so its doTm being set is what shows that
                // the off state was written.
                Assert.True(WaitFor(() => TestDb.Scalar("select doTm from PressInfo where loopType=2") != null));
                Assert.Equal(0L, TestDb.Scalar("select state from PressInfo where loopType=2"));
                // A loop going off must send nothing to the cloud within 300 ms.
                Assert.Null(cloud.Next(300));

                board.Send("BarrierGateState 0");
                // The gate going down is pushed as status_type 3 for OUT1, the lane of the last
                // loop that changed.
                JToken status = Received(cloud, "Status_DAM");
                Assert.Equal("OUT1", (string)status["devAdr"]);
                Assert.Equal("3", (string)status["status_type"]);
            }
        }
    }
}
