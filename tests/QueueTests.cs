/*
 * Checks the push queue against a fresh database: rows are picked by table name, push type and
 * server, returned oldest first up to a count, and deleted one at a time.
 */
using System.Linq;
using Xunit;

namespace ThirdServiceLib.Tests
{
    public class QueueTests
    {
        [Fact]
        public void RowsAreReadByTableTypeAndServerOldestFirstAndDeleted()
        {
            TestDb.Create();
            TestDb.Exec(@"insert into PushInfoDetail(PushTableName, PushType, PushKey, ParkID, ServerID) values
                ('TmpCdInOutInfoTemp', 1, 'a', 'P1', 'SR4'), ('TmpCdInOutInfoTemp', 2, 'x', 'P1', 'SR4'),
                ('TmpCdInOutInfoTemp', 1, 'y', 'P1', 'SR1'), ('MonCdInOutInfoTemp', 1, 'z', 'P1', 'SR4'),
                ('TmpCdInOutInfoTemp', 1, 'b', 'P1', 'SR4'), ('TmpCdInOutInfoTemp', 1, 'c', 'P1', 'SR4')");
            var queue = new PMS.BLL.ThirdService.PushInfoDetail();

            // Of the six rows only a, b and c match all three filters, and the limit of 2 cuts the
            // result to a and b.
            var rows = queue.GetModelListByPushType("TmpCdInOutInfoTemp", 1, "SR4", 2);
            Assert.Equal(new[] { "a", "b" }, rows.Select(r => r.PushKey));

            queue.Delete(rows[0]);
            Assert.Equal(new[] { "b", "c" }, queue.GetModelListByPushType("TmpCdInOutInfoTemp", 1, "SR4", 15).Select(r => r.PushKey));
            // The count query returns a 64-bit value, so the expected value is written as a long.
            Assert.Equal(5L, TestDb.Scalar("select count(*) from PushInfoDetail"));
        }
    }
}
