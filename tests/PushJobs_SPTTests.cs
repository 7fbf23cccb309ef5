/*
 * Checks the SR2 push platform against a local HTTP peer. It covers the lot message and three
 * parking-lock trades (entry, payment and exit), each pushed by its own tick and read back from
 * the peer. A second test blanks the lot's address and phone to show that the lot is still pushed,
 * with a null Address.
 */
using System.Linq;
using ThirdServiceLib.ThirdServiceServer;
using Xunit;

namespace ThirdServiceLib.Tests
{
    /// <summary>
    /// SPT (SR2) over HTTP.
    /// </summary>
    public class PushJobs_SPTTests
    {
        [Fact]
        public void LotInfoAndParkingLockEntryPaymentAndExitRecords()
        {
            using (var peer = new HttpPeer())
            {
                // The third argument, SP1, is what every trade carries as ParkID, even though the
                // rows hold P1.
                PushJobs.Platform("SR2", peer.Port, "SP1");
                TestDb.Exec(PushJobs.Lot);
                TestDb.Exec(@"insert into TempTradingInfo(TradingInfoID, ParkID, ParkLockNum, InTm, PayTm, OutTm, LeaveTm, ShouldPay, RealPay, PayMode, PayState, DealTag) values
                    ('L1', 'P1', 'K7', '2024-05-01 08:00:00', null, null, 0, 0, 0, '3', 0, 0),
                    ('L2', 'P1', 'K8', '2024-05-01 08:00:00', '2024-05-01 09:00:00', null, 60, 6, 6, '3', 1, 0),
                    ('L3', 'P1', 'K9', '2024-05-01 08:00:00', '2024-05-01 09:00:00', '2024-05-01 09:05:00', 65, 6, 6, '2', 1, 1)");
                // Queue types 1, 2 and 3 line up with L1's entry, L2's payment and L3's exit,
                // matching the three ticks below.
                PushJobs.Queue("TempTradingInfo", 1, "L1", "SR2");
                PushJobs.Queue("TempTradingInfo", 2, "L2", "SR2");
                PushJobs.Queue("TempTradingInfo", 3, "L3", "SR2");

                PushJobs.Tick(TimerElapseOperate.Push_ParkingLotInfo_BaseInfo_SPT_elapseOperate);
                var lot = PushJobs.Next(peer, "uploadParkingLot");
                Assert.Equal("LOT1", (string)lot["ParkinglotID"]);
                // 150 is the free-space count from the PushJobs.Lot row, the same figure the other
                // platforms report.
                Assert.Equal(150, (int)lot["SurplusSpace"]);

                PushJobs.Tick(TimerElapseOperate.Push_Push_ParkLockTemp_InBaseInfo_SPT_elapseOperate);
                PushJobs.Tick(TimerElapseOperate.Push_Push_ParkLockTemp_PayBaseInfo_SPT_elapseOperate);
                PushJobs.Tick(TimerElapseOperate.Push_Push_ParkLockTemp_OutBaseInfo_SPT_elapseOperate);
                var trades = Enumerable.Range(0, 3).Select(i => PushJobs.Next(peer, "uploadTradingInfo")).ToList();
                Assert.Equal(new[] { "L1/K7", "L2/K8", "L3/K9" }, trades.Select(t => t["TradingInfoID"] + "/" + t["ParkLockNum"]));
                Assert.All(trades, t => Assert.Equal("SP1", (string)t["ParkID"]));
                // The rows' PayMode codes '3', '3' and '2' are expected to come out as these three
                // names, in row order.
                Assert.Equal(new[] { "微信", "微信", "支付宝" }, trades.Select(t => (string)t["PayMode"]));
                Assert.Equal(0L, PushJobs.Queued());
            }
        }

        [Fact]
        public void LotWithNoAddressOrPhoneIsStillPushed()
        {
            using (var peer = new HttpPeer())
            {
                PushJobs.Platform("SR2", peer.Port, "SP1");
                // Swaps the two address and phone values in the lot insert for nulls, leaving the
                // rest of the row as it is.
                TestDb.Exec(PushJobs.Lot.Replace("'Road 1', '0571'", "null, null"));

                PushJobs.Tick(TimerElapseOperate.Push_ParkingLotInfo_BaseInfo_SPT_elapseOperate);
                var lot = PushJobs.Next(peer, "uploadParkingLot");
                Assert.Equal("LOT1", (string)lot["ParkinglotID"]);
                Assert.Null((string)lot["Address"]);
            }
        }
    }
}
