/*
 * Runs the SR1 platform against a local HTTP peer. Setup registers it with parking-lot id ZP1 and
 * inserts the lot plus two temporary and two monthly records. Each test queues keys, fires ticks
 * and reads the JSON under each message's elements field. The last test scripts the peer to refuse
 * pushes until the newest token it saw is the one it issued, so a refused push must fetch a token
 * and succeed on the next tick.
 */
using System;
using System.Linq;
using ThirdServiceLib.ThirdServiceServer;
using Xunit;

namespace ThirdServiceLib.Tests
{
    /// <summary>
    /// ZTE (SR1) over HTTP.
    /// </summary>
    public class PushJobs_ZTETests
    {
        static HttpPeer Setup()
        {
            var peer = new HttpPeer();
            PushJobs.Platform("SR1", peer.Port, "ZP1");
            TestDb.Exec(PushJobs.Lot);
            // T1 and M1 have only an entry and an entry photo, while T2 and M2 have an exit and an
            // exit photo. T2 owes 12.5 and has paid 10.
            TestDb.Exec(@"insert into TmpCdInOutInfoTemp(serialNum, cd_id, inTm, outTm, inPic, outPic, shouldPay, realPay, dealTag) values
                ('T1', '浙A1', '2024-05-01 08:00:00', null, '\in\t1.jpg', null, 0, 0, 0),
                ('T2', '浙A2', '2024-05-01 08:00:00', '2024-05-01 09:00:00', null, '\out\t2.jpg', 12.5, 10, 1)");
            TestDb.Exec(@"insert into MonCdInOutInfoTemp(serialNum, cdId, inTm, outTm, inPic, outPic, dealTag) values
                ('M1', '浙B1', '2024-05-01 08:00:00', null, '\in\m1.jpg', null, 0),
                ('M2', '浙B2', '2024-05-01 08:00:00', '2024-05-01 09:00:00', null, '\out\m2.jpg', 1)");
            return peer;
        }

        [Fact]
        public void LotInfoAndTemporaryAndMonthlyEntryExitRecords()
        {
            using (var peer = Setup())
            {
                // Types 1 and 2 are queued for the records without and with an exit. The photo
                // test queues the same rows with types 4 and 5.
                PushJobs.Queue("TmpCdInOutInfoTemp", 1, "T1", "SR1");
                PushJobs.Queue("TmpCdInOutInfoTemp", 2, "T2", "SR1");
                PushJobs.Queue("MonCdInOutInfoTemp", 1, "M1", "SR1");
                PushJobs.Queue("MonCdInOutInfoTemp", 2, "M2", "SR1");

                PushJobs.Tick(TimerElapseOperate.Push_ParkingLotInfo_BaseInfo_ZTE_elapseOperate);
                var lot = PushJobs.Next(peer, "baseinfo")["elements"];
                Assert.Equal("LOT1", (string)lot["parkinglotId"]);
                Assert.Equal(150, (int)lot["free"]);

                PushJobs.Tick(TimerElapseOperate.Push_PlateTempPark_InBaseInfo_ZTE_elapseOperate);
                PushJobs.Tick(TimerElapseOperate.Push_PlateTempPark_OutBaseInfo_ZTE_elapseOperate);
                PushJobs.Tick(TimerElapseOperate.Push_PlateFixPark_InBaseInfo_ZTE_elapseOperate);
                PushJobs.Tick(TimerElapseOperate.Push_PlateFixPark_OutBaseInfo_ZTE_elapseOperate);
                var records = Enumerable.Range(0, 4).Select(i => PushJobs.Next(peer, "inoutinfo")["elements"]).ToList();
                // inOuts is 1 for the entries T1 and M1, and 2 for the exits T2 and M2.
                Assert.Equal(new[] { "T1/1", "T2/2", "M1/1", "M2/2" }, records.Select(r => r["orderId"] + "/" + r["inOuts"]));
                Assert.Equal(new[] { "浙A1", "浙A2", "浙B1", "浙B2" }, records.Select(r => (string)r["vehicleNo"]));
                // 1250 is T2's shouldPay of 12.5 times 100.
                Assert.Equal(1250, (double)records[1]["payCharge"]);
                Assert.Equal(0L, PushJobs.Queued());
            }
        }

        [Fact]
        public void EntryAndExitPhotos()
        {
            using (var peer = Setup())
            {
                PushJobs.Queue("TmpCdInOutInfoTemp", 4, "T1", "SR1");
                PushJobs.Queue("TmpCdInOutInfoTemp", 5, "T2", "SR1");
                PushJobs.Queue("MonCdInOutInfoTemp", 4, "M1", "SR1");
                PushJobs.Queue("MonCdInOutInfoTemp", 5, "M2", "SR1");

                PushJobs.Tick(TimerElapseOperate.Push_PlateTempPark_InPhoto_ZTE_elapseOperate);
                PushJobs.Tick(TimerElapseOperate.Push_PlateTempPark_OutPhoto_ZTE_elapseOperate);
                PushJobs.Tick(TimerElapseOperate.Push_PlateFixPark_InPhoto_ZTE_elapseOperate);
                PushJobs.Tick(TimerElapseOperate.Push_PlateFixPark_OutPhoto_ZTE_elapseOperate);

                var photos = Enumerable.Range(0, 4).Select(i => PushJobs.Next(peer, "handlepictures")["elements"]).ToList();
                Assert.Equal(new[] { "T1/1", "T2/2", "M1/1", "M2/2" }, photos.Select(r => r["orderId"] + "/" + r["inOuts"]));
                // The expected URL ends with the park P1 and T1's stored path \in\t1.jpg, with
                // each backslash written as a double slash.
                Assert.Equal("http://127.0.0.1:18081//CloundPhotos//P1//in//t1.jpg", (string)photos[0]["imagesUrl"]);
                Assert.Equal(0L, PushJobs.Queued());
            }
        }

        [Fact]
        public void UnauthorisedPushFetchesATokenAndTheRetryCarriesIt()
        {
            string token = Guid.NewGuid().ToString("N");
            using (var peer = Setup())
            {
                // Token requests get the fresh token. Every other path answers 200 only when the
                // last token the peer recorded is that one, and 401 otherwise.
                peer.Reply = (path, body) =>
                {
                    if (path == "apigettoken")
                        return Tuple.Create(200, "{\"token\":\"" + token + "\"}");
                    // The lock guards peer.Tokens, which the test body also reads under the same
                    // lock.
                    lock (peer.Tokens)
                        return Tuple.Create(peer.Tokens.Last() == token ? 200 : 401, "{}");
                };
                PushJobs.Queue("TmpCdInOutInfoTemp", 1, "T1", "SR1");

                PushJobs.Tick(TimerElapseOperate.Push_PlateTempPark_InBaseInfo_ZTE_elapseOperate);
                PushJobs.Next(peer, "inoutinfo");
                // After the 401, the platform asks for a token with parkinglotId ZP1, and the
                // record stays queued.
                Assert.Equal("ZP1", (string)PushJobs.Next(peer, "apigettoken")["parkinglotId"]);
                Assert.Equal(1L, PushJobs.Queued());

                // The retry is expected to carry the fetched token, so the push is accepted and
                // the queue empties.
                PushJobs.Tick(TimerElapseOperate.Push_PlateTempPark_InBaseInfo_ZTE_elapseOperate);
                PushJobs.Next(peer, "inoutinfo");
                lock (peer.Tokens)
                    Assert.Equal(token, peer.Tokens.Last());
                Assert.Equal(0L, PushJobs.Queued());
            }
        }
    }
}
