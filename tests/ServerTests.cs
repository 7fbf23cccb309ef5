/*
 * Drives the service's timers by hand. Private timers are read out by reflection, and their
 * elapsed handlers are called directly with a chosen signal time, so each test decides exactly
 * when a tick happens. Each test then watches what the tick sends through a listener or peer, and
 * closes or disposes it in a finally block.
 */
using CommunicationThirdService.PushTargetType;
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Timers;
using ThirdServiceLib.ThirdServiceServer;
using ThirdServiceLib.ThirdServiceServer.TypeServer;
using Xunit;

namespace ThirdServiceLib.Tests
{
    /// <summary>
    /// The service's own timers: the daily jobs, a tick whose push throws, and a type server's stop and start.
    /// </summary>
    public class ServerTests
    {
        /// <summary>
        /// Reads a private instance field declared on the given type. The type is passed separately
        /// because the field can sit on a base class, as OperateTm does on OperateTimerBase.
        /// </summary>
        static T Field<T>(object owner, Type type, string name)
        {
            return (T)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>One tick of a program timer, signalled at the given time, through the handlers the program attached.</summary>
        static void Tick(System.Timers.Timer timer, DateTime at)
        {
            // Calls the Timer's private handler delegate synchronously. ElapsedEventArgs is built
            // through its non-public constructor, which takes the DateTime that becomes the signal
            // time.
            var handlers = Field<ElapsedEventHandler>(timer, typeof(System.Timers.Timer), "onIntervalElapsed");
            handlers(timer, (ElapsedEventArgs)Activator.CreateInstance(typeof(ElapsedEventArgs), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { at }, null));
        }

        [Fact]
        public void DailyQfReconciliationRunsOnceADayThoughTheTicksDrift()
        {
            TestDb.Create();
            TestDb.Exec("insert into PushServerInfo(ServerID, IPAddress, Port, DataStatus, AddMessage1) values ('QF', '127.0.0.1', '5672', 1, 'LOT9')");
            var accountTm = Field<System.Timers.Timer>(new ServiceServer(), typeof(ServiceServer), "accountTm");
            // Disabled so that only the hand-made ticks below run the job.
            accountTm.Enabled = false;
            int uploads = 0;
            var upload = new HttpListener();
            // Listens on the scheme, host and port of the configured upload URL and counts each
            // request it receives.
            upload.Prefixes.Add(new Uri(ConfigurationManager.AppSettings["QfUploadUrl"]).GetLeftPart(UriPartial.Authority) + "/");
            upload.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        // Blocks until a request arrives. Once the listener is closed in the
                        // finally block, this call throws and the empty catch ends the thread.
                        var ctx = upload.GetContext();
                        new StreamReader(ctx.Request.InputStream).ReadToEnd();
                        Interlocked.Increment(ref uploads);
                        ctx.Response.Close();
                    }
                }
                catch { }
            }) { IsBackground = true }.Start();
            try
            {
                DateTime at = DateTime.Today.AddHours(5.5);
                // Ticks at 05:30:00 and 05:30:01 ...
                Tick(accountTm, at);
                Tick(accountTm, at.AddSeconds(1));
                Assert.Equal(1, Volatile.Read(ref uploads));
                // ... and, the next day, a tick at 05:29:59.9 whose successor slips to 05:30:02.
                Tick(accountTm, at.AddDays(1).AddMilliseconds(-100));
                Tick(accountTm, at.AddDays(1).AddSeconds(2));
                // The drifted pair on the next day adds exactly one upload, bringing the total to
                // 2.
                Assert.Equal(2, Volatile.Read(ref uploads));
            }
            finally
            {
                upload.Close();
            }
        }

        [Fact]
        public void DailyBlackCatBillIsPushedOnceADayThoughTheTicksDrift()
        {
            using (var peer = new HttpPeer())
            {
                PushJobs.Platform("SR4", peer.Port, "BP1");
                // Seeds one deal row dated yesterday at 10:00 before the bill job is built.
                TestDb.Exec($"insert into AddMonToTmpDealTemp(serialNum, cd_id, addMonLater, addMonReal, Remark, addmsg3) values ('T1', '粤A1', 8, 8, '1', '{DateTime.Today.AddDays(-1).AddHours(10):yyyy-MM-dd HH:mm:ss}')");
                var job = new ParkRecordBillInfo { ipush = PushJobs.Transport("SR4") };
                var billTm = Field<System.Timers.Timer>(job, typeof(OperateTimerBase), "OperateTm");
                // Today's date combined with the time of day from the RecordBillTm setting. The
                // ticks below are placed around this instant.
                DateTime at = DateTime.Today.Add(Convert.ToDateTime(ConfigurationManager.AppSettings["RecordBillTm"]).TimeOfDay);
                try
                {
                    // Two ticks within the configured second ...
                    Tick(billTm, at.AddMilliseconds(5));
                    Tick(billTm, at.AddMilliseconds(995));
                    PushJobs.Next(peer, "RecordBill");
                    // One RecordBill message is expected and no second one within 300 ms, which
                    // shows the second tick sent nothing.
                    Assert.Null(peer.Next(300));
                    // ... and, the next day, a tick just before it whose successor slips past it.
                    Tick(billTm, at.AddDays(1).AddMilliseconds(-5));
                    // The ticks fall 5 ms before and 1001 ms after the configured instant, and
                    // exactly one more RecordBill must arrive.
                    Tick(billTm, at.AddDays(1).AddMilliseconds(1001));
                    PushJobs.Next(peer, "RecordBill");
                }
                finally
                {
                    billTm.Dispose();
                }
            }
        }

        /// <summary>
        /// A queue push and a space push whose pass throws: here because the log cannot be written
        /// (a file holds the name of its folder).
        /// </summary>
        [Fact]
        public void ATickWhosePushThrowsTurnsItsTimerBackOn()
        {
            PushJobs.Platform("SR5", HttpPeer.FreePort());
            IPushInfo ipush = PushJobs.Transport("SR5");
            string cwd = Environment.CurrentDirectory;
            string dir = Path.Combine(Path.GetTempPath(), "pms_nolog_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // A file named Log takes the name a Log folder would need, so writing the log fails
            // with an IOException.
            File.WriteAllText(Path.Combine(dir, "Log"), "");
            foreach (var handler in new Action<object, ElapsedEventArgs, IPushInfo>[] {
                TimerElapseOperate.Push_PlateTempPark_InBaseInfo_SHLZJ_elapseOperate, TimerElapseOperate.Push_AreaSpaceInfo_BaseInfo_SHLZJ_elapseOperate })
                using (var timer = new System.Timers.Timer(60000) { Enabled = true })
                {
                    // The working directory is process-wide, so it is switched only around the
                    // call and restored in finally.
                    Environment.CurrentDirectory = dir;
                    try
                    {
                        Assert.ThrowsAny<IOException>(() => handler(timer, null, ipush));
                    }
                    finally
                    {
                        Environment.CurrentDirectory = cwd;
                    }
                    // The timer was enabled at construction and must be enabled again after the
                    // failed pass.
                    Assert.True(timer.Enabled);
                }
        }

        [Fact]
        public void BcStopEndsItsHeartbeatAndLoginAndStartBringsThemBack()
        {
            using (var peer = PushJobs.AcceptingTcpPeer())
            {
                PushJobs.Platform("SR3", peer.Port);
                var server = new TypeServer_BC();
                // Read before Start so that the same timer object can be checked across stop and
                // restart.
                var loginTm = Field<System.Timers.Timer>(server, typeof(TypeServer_BC), "LoginTm");
                try
                {
                    server.Start();
                    // A login tick: the version goes out and the timer turns to heartbeats.
                    Tick(loginTm, DateTime.Now);
                    PushJobs.Next(peer, "Version");
                    server.Stop();
                    Assert.False(loginTm.Enabled);
                    server.Start();
                    Assert.True(loginTm.Enabled);
                    // A second Stop after the restart must disable the timer again, which shows
                    // Start really brought it back.
                    server.Stop();
                    Assert.False(loginTm.Enabled);
                }
                finally
                {
                    loginTm.Dispose();
                }
            }
        }
    }
}
