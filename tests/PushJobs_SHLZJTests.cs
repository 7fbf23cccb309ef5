/*
 * Exercises the SR5 push platform against a local HTTP peer. Each test registers the platform at
 * the peer's port, seeds the test database, queues records and runs ticks. It then reads the JSON
 * messages the peer received and checks their fields and how many records stay queued. The last
 * test skips the lot row to show that records whose message cannot be built are kept back.
 */
using System.Linq;
using ThirdServiceLib.ThirdServiceServer;
using ThirdServiceLib.ThirdServiceServer.TypeServer;
using Xunit;

namespace ThirdServiceLib.Tests
{
    /// <summary>
    /// SHLZJ (SR5) over HTTP.
    /// </summary>
    public class PushJobs_SHLZJTests
    {
        /// <summary>
        /// The caller disposes the returned peer. The lot row inserted here supplies the lot fields
        /// and the free-space count that the entry and exit messages need.
        /// </summary>
        static HttpPeer Setup()
        {
            var peer = new HttpPeer();
            PushJobs.Platform("SR5", peer.Port);
            TestDb.Exec(PushJobs.Lot);
            return peer;
        }

        /// <summary>A temporary and a monthly car's entry and exit, queued and pushed by one tick each.</summary>
        static void QueueAndPushEntriesAndExits()
        {
            // T1 has only an entry, while T2 has an entry and an exit 45 minutes apart with
            // leaveTm 45. The M rows repeat this for monthly cars over 60 minutes.
            TestDb.Exec(@"insert into TmpCdInOutInfoTemp(serialNum, cd_id, inCarNo, outCarNo, inTm, outTm, leaveTm, dealTag) values
                ('T1', '苏A1', '苏A1', null, '2024-05-01 08:00:00', null, null, 0),
                ('T2', '苏A2', '苏A2', '苏A2', '2024-05-01 08:00:00', '2024-05-01 08:45:00', 45, 1)");
            TestDb.Exec(@"insert into MonCdInOutInfoTemp(serialNum, cdId, inCarNo, outCarNo, inTm, outTm, leaveTm, dealTag) values
                ('M1', '苏B1', '苏B1', null, '2024-05-01 08:00:00', null, null, 0),
                ('M2', '苏B2', '苏B2', '苏B2', '2024-05-01 08:00:00', '2024-05-01 09:00:00', 60, 1)");
            foreach (var key in new[] { "T1", "T2" })
                PushJobs.Queue("TmpCdInOutInfoTemp", 1, key, "SR5");
            foreach (var key in new[] { "M1", "M2" })
                PushJobs.Queue("MonCdInOutInfoTemp", 1, key, "SR5");

            PushJobs.Tick(TimerElapseOperate.Push_PlateTempPark_InBaseInfo_SHLZJ_elapseOperate);
            PushJobs.Tick(TimerElapseOperate.Push_PlateTempPark_OutBaseInfo_SHLZJ_elapseOperate);
            PushJobs.Tick(TimerElapseOperate.Push_PlateFixPark_InBaseInfo_SHLZJ_elapseOperate);
            PushJobs.Tick(TimerElapseOperate.Push_PlateFixPark_OutBaseInfo_SHLZJ_elapseOperate);
        }

        [Fact]
        public void LotInfoAndAreaVacancy()
        {
            using (var peer = Setup())
            {
                // The lot message is sent by calling TypeServer_SHLZJ.elapseOperate directly with
                // a new Info_SHLZJ and the SR5 transport. The expected code, name and id come from
                // the PushJobs.Lot row.
                TypeServer_SHLZJ.elapseOperate(null, null, new PushServer.FunctionOperate.Push_ParkingLotInfo.BaseInfo.Info_SHLZJ(), PushJobs.Transport("SR5"));
                var lot = PushJobs.Next(peer, "ParkingLot");
                Assert.Equal("011", (string)lot["code"]);
                Assert.Equal("North lot", (string)lot["name"]);
                Assert.Equal("LOT1", (string)lot["parkingSpotId"]);

                // Here the transport is passed to the tick. The 200 total, 150 remaining and 20
                // guest spaces come from the same lot row.
                PushJobs.Tick(TimerElapseOperate.Push_AreaSpaceInfo_BaseInfo_SHLZJ_elapseOperate, PushJobs.Transport("SR5"));
                var space = PushJobs.Next(peer, "SpaceInfo");
                Assert.Equal("161", (string)space["code"]);
                Assert.Equal(200, (int)space["totBerthNum"]);
                Assert.Equal(150, (int)space["totRemainNum"]);
                Assert.Equal(20, (int)space["guesBerthNum"]);
            }
        }

        [Fact]
        public void EntryExitRecordsAndTheSettledDealAfterATemporaryExit()
        {
            using (var peer = Setup())
            {
                QueueAndPushEntriesAndExits();

                var tempIn = PushJobs.Next(peer, "InOutInfo");
                var tempOut = PushJobs.Next(peer, "InOutInfo");
                // The settled-deal message is expected right after the temporary exit and before
                // the monthly entry, because T2 is the only temporary car that left.
                var deal = PushJobs.Next(peer, "AllDealInfo");
                var monIn = PushJobs.Next(peer, "InOutInfo");
                var monOut = PushJobs.Next(peer, "InOutInfo");
                // Each record is reduced to code/batchCode/businessType, so "132/T2/2" is an exit
                // message coded 132 carrying T2 with business type 2.
                Assert.Equal(new[] { "131/T1/1", "132/T2/2", "131/M1/1", "132/M2/2" },
                    new[] { tempIn, tempOut, monIn, monOut }.Select(r => r["code"] + "/" + r["businessLogList"][0]["batchCode"] + "/" + r["businessLogList"][0]["businessType"]));
                Assert.Equal("141", (string)deal["code"]);
                var parking = deal["commParkingRecord"][0];
                Assert.Equal("T2", (string)parking["parkingBatchCode"]);
                Assert.Equal("苏A2", (string)parking["carNumber"]);
                // 2700 seconds is the 45 minutes between T2's 08:00 entry and 08:45 exit: 45 × 60.
                Assert.Equal(2700, (int)parking["parkingTimeLength"]);
                // No further message may arrive within 300 ms, and every queued record is expected
                // to be gone.
                Assert.Null(peer.Next(300));
                Assert.Equal(0L, PushJobs.Queued());
            }
        }

        [Fact]
        public void RecordsWhoseMessageCannotBeBuiltAreNotSentAndStayQueued()
        {
            using (var peer = new HttpPeer())
            {
                // No lot row, so the free-space count is null and no entry or exit message can be built.
                PushJobs.Platform("SR5", peer.Port);
                QueueAndPushEntriesAndExits();

                Assert.Null(peer.Next(300));
                // Nothing reaches the peer, and all four records are expected to stay queued
                // rather than be dropped.
                Assert.Equal(4L, PushJobs.Queued());
            }
        }
    }
}
