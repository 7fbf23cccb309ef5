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
            File.WriteAllText(Path.Combine(dir, "Log"), "");
            foreach (var handler in new Action<object, ElapsedEventArgs, IPushInfo>[] {
                TimerElapseOperate.Push_PlateTempPark_InBaseInfo_SHLZJ_elapseOperate, TimerElapseOperate.Push_AreaSpaceInfo_BaseInfo_SHLZJ_elapseOperate })
                using (var timer = new System.Timers.Timer(60000) { Enabled = true })
                {
                    Environment.CurrentDirectory = dir;
                    try
                    {
                        Assert.ThrowsAny<IOException>(() => handler(timer, null, ipush));
                    }
                    finally
                    {
                        Environment.CurrentDirectory = cwd;
                    }
                    Assert.True(timer.Enabled);
                }
        }
    }
}
