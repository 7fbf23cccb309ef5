/*
 * Drives the SR3 platform's type server and TCP push handlers against an accepting TcpPeer. A
 * nested subclass of TypeServer_BC exposes its login and heartbeat handlers as plain methods, so a
 * test can fire them directly. The login test checks that the transport reports not working before
 * the login tick and working after the Version message. The upload test fills entry, exit, lot,
 * area and monthly-card rows and queues them. It then fires each handler once with the same
 * transport, checking each message's command and fields and finally that the queue is empty.
 */
using System;
using ThirdServiceLib.ThirdServiceServer;
using ThirdServiceLib.ThirdServiceServer.TypeServer;
using Xunit;

namespace ThirdServiceLib.Tests
{
    /// <summary>
    /// BC (SR3) over TCP.
    /// </summary>
    public class PushJobs_BCTests
    {
        /// <summary>The BC type server with its login and heartbeat ticks callable.</summary>
        class BcServer : TypeServer_BC
        {
            /// <summary>
            /// Passes a real but unstarted timer as the sender, as PushJobs.Tick does.
            /// </summary>
            public void LoginTick()
            {
                using (var timer = new System.Timers.Timer(60000))
                    LoginTm_Elapsed(timer, EventArgs.Empty);
            }

            public void HeartbeatTick()
            {
                HeartBeat(null, EventArgs.Empty);
            }
        }

        [Fact]
        public void LoginWithTheVersionThenHeartbeat()
        {
            // Every command gets an echoed reply, so the server sees each message accepted.
            using (var peer = PushJobs.AcceptingTcpPeer())
            {
                PushJobs.Platform("SR3", peer.Port);
                var server = new BcServer();
                server.Start();
                try
                {
                    Assert.False(server.IPushInfoWork.IsWork);
                    server.LoginTick();
                    // v1.2 is the AddMessage1 value that Platform stores.
                    Assert.Equal("v1.2", (string)PushJobs.Next(peer, "Version")["version"]);
                    Assert.True(server.IPushInfoWork.IsWork);

                    server.HeartbeatTick();
                    PushJobs.Next(peer, "HeartBeat");
                }
                finally
                {
                    // Stopped in finally so a failed assertion does not leave the server running.
                    server.Stop();
                }
            }
        }

        [Fact]
        public void EntryExitRecordsLotInfoAndMonthlyCardUploads()
        {
            using (var peer = PushJobs.AcceptingTcpPeer())
            {
                PushJobs.Platform("SR3", peer.Port, "BC1");
                TestDb.Exec(PushJobs.Lot);
                // Area 11 sits under area 1, and the ParkingLot message must list 11 as its first
                // areaNo.
                TestDb.Exec("insert into AreaKd1(id, name, maxCarNum) values (1, 'A', 100)");
                TestDb.Exec("insert into AreaKd2(id, name, maxCarNum, areaKd1_id) values (11, 'A-1', 40, 1)");
                // T1 stores a full picture path but inImage carries only t1.jpg; T2's shouldPay
                // 5.5 becomes payCharge 550, a factor of 100.
                TestDb.Exec(@"insert into TmpCdInOutInfoTemp(serialNum, cd_id, inTm, outTm, outDevAdr, inPic, shouldPay, realPay, dealTag) values
                    ('T1', '沪A1', '2024-05-01 08:00:00', null, null, 'c:\pic\t1.jpg', 0, 0, 0),
                    ('T2', '沪A2', '2024-05-01 08:00:00', '2024-05-01 09:00:00', 'D2', null, 5.5, 5.5, 1)");
                TestDb.Exec(@"insert into MonCdInOutInfoTemp(serialNum, cdId, inTm, outTm, outDevAdr, shouldPay, realPay) values
                    ('M1', '沪B1', '2024-05-01 08:00:00', null, null, 0, 0),
                    ('M2', '沪B2', '2024-05-01 08:00:00', '2024-05-01 09:00:00', 'D2', 0, 0)");
                // Card type 3 backs the kd_id of the monthly card inserted next.
                TestDb.Exec("insert into MonCdKdInfo(id, name, psbkSta) values (3, 'month', 1)");
                // expiredTime carries only the date part of ov_tm, and the upload reports status 2
                // and type 1 for this card.
                TestDb.Exec("insert into MonCdBscInfo(cdId, ParkID, name, kd_id, st_tm, ov_tm) values ('沪C1', 'P1', 'Li', 3, '2024-05-01 00:00:00', '2024-06-01 00:00:00')");
                PushJobs.Queue("TmpCdInOutInfoTemp", 1, "T1", "SR3");
                PushJobs.Queue("TmpCdInOutInfoTemp", 2, "T2", "SR3");
                PushJobs.Queue("MonCdInOutInfoTemp", 1, "M1", "SR3");
                PushJobs.Queue("MonCdInOutInfoTemp", 2, "M2", "SR3");
                PushJobs.Queue("MonCdBscInfo", 1, "沪C1", "SR3");
                // No card row exists for this plate; the delete still goes out with its plateId
                // and status 3.
                PushJobs.Queue("MonCdBscInfo", 2, "沪D9", "SR3");
                // One transport serves every tick, so all messages share the peer's single
                // connection and arrive in tick order.
                var tcp = PushJobs.Transport("SR3");

                PushJobs.Tick(TimerElapseOperate.Push_PlateTempPark_InBaseInfo_BC_elapseOperate, tcp);
                Assert.Equal("T1-P1/沪A1/t1.jpg", Record(PushJobs.Next(peer, "InInfo"), "inImage"));
                PushJobs.Tick(TimerElapseOperate.Push_PlateTempPark_OutBaseInfo_BC_elapseOperate, tcp);
                var tempOut = PushJobs.Next(peer, "OutInfo");
                Assert.Equal("T2-P1/沪A2/D2", Record(tempOut, "outChannel"));
                Assert.Equal(550, (int)tempOut["payCharge"]);
                PushJobs.Tick(TimerElapseOperate.Push_PlateFixPark_InBaseInfo_BC_elapseOperate, tcp);
                Assert.Equal("M1-P1/沪B1/150", Record(PushJobs.Next(peer, "InInfo"), "parkSpaceNum"));
                PushJobs.Tick(TimerElapseOperate.Push_PlateFixPark_OutBaseInfo_BC_elapseOperate, tcp);
                Assert.Equal("M2-P1/沪B2/D2", Record(PushJobs.Next(peer, "OutInfo"), "outChannel"));

                PushJobs.Tick(TimerElapseOperate.Push_ParkingLotInfo_BaseInfo_BC_elapseOperate, tcp);
                var lot = PushJobs.Next(peer, "ParkingLot");
                Assert.Equal("LOT1", (string)lot["parkId"]);
                Assert.Equal("11", (string)lot["datas"][0]["areaNo"]);

                PushJobs.Tick(TimerElapseOperate.Push_MontCardInfo_BaseInfo_BC_elapseOperate, tcp);
                var add = PushJobs.Next(peer, "WhiteListUpload")["datas"][0];
                Assert.Equal("沪C1/2/1/2024-06-01", add["plateId"] + "/" + add["status"] + "/" + add["type"] + "/" + add["expiredTime"]);
                PushJobs.Tick(TimerElapseOperate.Push_MontCardInfo_DeleteInfo_BC_elapseOperate, tcp);
                var delete = PushJobs.Next(peer, "WhiteListUpload")["datas"][0];
                Assert.Equal("沪D9/3", delete["plateId"] + "/" + delete["status"]);

                // All six queue rows are removed once each message is accepted.
                Assert.Equal(0L, PushJobs.Queued());
            }
        }

        /// <summary>
        /// Joins recordId, plateId and one field with slashes; recordId is serialNum-ParkID, so T1
        /// in park P1 gives T1-P1/沪A1/t1.jpg.
        /// </summary>
        static string Record(Newtonsoft.Json.Linq.JToken data, string field)
        {
            return data["recordId"] + "/" + data["plateId"] + "/" + data[field];
        }
    }
}
