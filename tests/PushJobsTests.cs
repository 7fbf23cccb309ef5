/*
 * Shared helpers and end-to-end tests for the push jobs. Each test first builds a fresh database
 * with a platform row aimed at a local peer. It then adds data rows and PushInfoDetail queue rows,
 * fires one timer handler or starts the whole ServiceServer, and checks what the peer received and
 * how many queue rows remain. Tick hands a handler an unstarted timer, and Transport builds the
 * IPushInfo that some handlers take from the stored platform row. The Next helpers fail the test
 * when nothing arrives in time or the message goes to another path or command.
 */
using CommunicationThirdService.PushTargetType;
using Newtonsoft.Json.Linq;
using System;
using System.Threading;
using ThirdServiceLib.ThirdServiceServer;
using Xunit;

namespace ThirdServiceLib.Tests
{
    /// <summary>
    /// Shared setup for the push-job tests: platform rows, queue rows, one timer tick.
    /// </summary>
    static class PushJobs
    {
        /// <summary>
        /// One parking-lot row whose values reappear in pushed messages, for example SurplusSpace
        /// 150 as parkSpaceNum and LOT1 as parkId in the TCP tests.
        /// </summary>
        public const string Lot = @"insert into T_PAK_Parkinglot(ParkinglotID, ParkinglotName, Address, TEL, Mobile, URL, Longitude, Latitude,
            Status, Grade, MTime, TotalSpace, SurplusSpace, Redpackets, HeartbeatInterval, Extend1, Extend2)
            values ('LOT1', 'North lot', 'Road 1', '0571', '138', 'u', 120.1, 30.2, 1, 2, '2024-05-01 08:00:00', 200, 150, 0, 60, '5', '20')";

        /// <summary>A fresh database with one platform row pointing at 127.0.0.1:port.</summary>
        public static void Platform(string serverID, int port, string parkinglotId = null)
        {
            // Runs before any insert, so data rows must be added after Platform.
            TestDb.Create();
            // AddMessage1 holds the version that the login message sends, v1.2 in the login test.
            TestDb.Exec($"insert into PushServerInfo(ServerID, IPAddress, Port, DataStatus, AddMessage1) values ('{serverID}', '127.0.0.1', '{port}', 1, 'v1.2')");
            // The optional row links park P1, the ParkID every queued row carries, to the platform
            // and a parking-lot id.
            if (parkinglotId != null)
                TestDb.Exec($"insert into PushParkInfo(ParkID, ServerID, ParkinglotId) values ('P1', '{serverID}', '{parkinglotId}')");
        }

        public static void Queue(string table, int type, string key, string serverID)
        {
            // PushKey names the data row to push, such as a serialNum or a card id.
            TestDb.Exec($"insert into PushInfoDetail(PushTableName, PushType, PushKey, ParkID, ServerID) values ('{table}', {type}, '{key}', 'P1', '{serverID}')");
        }

        public static long Queued()
        {
            // Tests compare against 0L or 1L to see whether a handler removed its queue rows.
            return (long)TestDb.Scalar("select count(*) from PushInfoDetail");
        }

        /// <summary>One tick of a TimerElapseOperate handler, as the program's timers call it.</summary>
        public static void Tick(Action<object, System.Timers.ElapsedEventArgs, IPushInfo> handler, IPushInfo ipush = null)
        {
            // The timer is never started, so only this one call happens; it is disposed once the
            // handler returns.
            using (var timer = new System.Timers.Timer(60000))
                handler(timer, null, ipush);
        }

        public static IPushInfo Transport(string serverID)
        {
            // Reads the platform row that Platform stored, so it must follow that call.
            return IPushInfoFactory.CreateIPushInfo(serverID, new PMS.BLL.ThirdService.PushServerInfo().GetModel(serverID));
        }

        /// <summary>The next HTTP request, which must go to path; its body as JSON.</summary>
        public static JObject Next(HttpPeer peer, string path)
        {
            var req = peer.Next();
            Assert.True(req.HasValue, "nothing arrived for " + path);
            Assert.Equal(path, req.Value.Key);
            return JObject.Parse(req.Value.Value);
        }

        /// <summary>The next TCP line, which must carry cmd; its data.</summary>
        public static JToken Next(TcpPeer peer, string cmd)
        {
            string line = peer.Next();
            Assert.NotNull(line);
            var jo = JObject.Parse(line);
            Assert.Equal(cmd, (string)jo["cmd"]);
            return jo["data"];
        }

        /// <summary>A TCP platform that accepts every message by echoing its cmd.</summary>
        public static TcpPeer AcceptingTcpPeer()
        {
            // Echoes the command with empty data, so {"cmd":"InInfo",...} is answered by
            // {"cmd":"InInfo","data":{}}; Formatting.None keeps the reply on one line, which the
            // line-based peer needs.
            return new TcpPeer { Reply = line => new JObject { ["cmd"] = JObject.Parse(line)["cmd"], ["data"] = new JObject() }.ToString(Newtonsoft.Json.Formatting.None) };
        }
    }

    public class PushJobsTests
    {
        [Fact]
        public void ServiceServerStartsTheConfiguredPlatformAndItsTimersPushTheQueue()
        {
            using (var peer = new HttpPeer())
            {
                PushJobs.Platform("SR4", peer.Port, "BP1");
                // Queue key 7 points at this row's id; the test expects its devAdr D01 back as
                // stationId.
                TestDb.Exec("insert into ForceOpenBanister(id, devTag, devAdr, doTm) values (7, '出票机', 'D01', '2024-05-01 08:00:00')");
                PushJobs.Queue("ForceOpenBanister", 1, "7", "SR4");
                var server = new ServiceServer();
                // No tick is called by hand: the server's own timers must push the row within the
                // 5 s that Next waits.
                server.StartWork();
                try
                {
                    var body = PushJobs.Next(peer, "ExpOpenRecord");
                    Assert.Equal("D01", (string)body["list"][0]["stationId"]);
                }
                finally
                {
                    // A tick in flight turns its timer back on when it ends: stop again after it.
                    server.StopWork();
                    Thread.Sleep(300);
                    server.StopWork();
                }
                // Checked after the server is stopped, since a successful push removes the queue
                // row.
                Assert.Equal(0L, PushJobs.Queued());
            }
        }

        [Fact]
        public void RowRefusedOverHttpStaysQueued()
        {
            using (var peer = new HttpPeer { Reply = (p, b) => Tuple.Create(500, "busy") })
            {
                PushJobs.Platform("SR1", peer.Port);
                TestDb.Exec(PushJobs.Lot);
                TestDb.Exec("insert into TmpCdInOutInfoTemp(serialNum, cd_id, inTm) values ('T1', '浙A1', '2024-05-01 08:00:00')");
                PushJobs.Queue("TmpCdInOutInfoTemp", 1, "T1", "SR1");

                PushJobs.Tick(TimerElapseOperate.Push_PlateTempPark_InBaseInfo_ZTE_elapseOperate);

                // The request still reaches the peer; only the refusal keeps the row queued.
                PushJobs.Next(peer, "inoutinfo");
                Assert.Equal(1L, PushJobs.Queued());
            }
        }

        [Fact]
        public void RowUnansweredOverTcpStaysQueued()
        {
            // ReplyTimeout is static, so it is restored in finally to keep later tests at the
            // usual value.
            int timeout = TargetType_BC.ReplyTimeout;
            // Nothing answers, since TcpPeer's default Reply sends nothing; a short timeout keeps
            // the wait for an answer brief.
            TargetType_BC.ReplyTimeout = 300;
            try
            {
                using (var peer = new TcpPeer())
                {
                    PushJobs.Platform("SR3", peer.Port);
                    TestDb.Exec(PushJobs.Lot);
                    TestDb.Exec("insert into MonCdInOutInfoTemp(serialNum, cdId, inTm) values ('M1', '浙B1', '2024-05-01 08:00:00')");
                    PushJobs.Queue("MonCdInOutInfoTemp", 1, "M1", "SR3");

                    PushJobs.Tick(TimerElapseOperate.Push_PlateFixPark_InBaseInfo_BC_elapseOperate, PushJobs.Transport("SR3"));

                    PushJobs.Next(peer, "InInfo");
                    Assert.Equal(1L, PushJobs.Queued());
                }
            }
            finally
            {
                TargetType_BC.ReplyTimeout = timeout;
            }
        }
    }
}
