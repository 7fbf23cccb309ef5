/*
 * Writes timestamped, kind-tagged lines to the console and a daily file; static Write does the
 * work and the Instance methods only fix the kind.
 */
using System;
using System.IO;

namespace CommunicationThirdService.Common
{
    /// <summary>
    /// 日志：每次一行，写到标准输出和 Log/yyyyMMdd.log
    /// </summary>
    public class MyLog
    {
        public static MyLog Instance { get; } = new MyLog();

        private static readonly object locker = new object();

        public static void Write(string kind, string msg)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + kind + "] " + msg;
            // The shared lock keeps lines from concurrent callers whole and their appends in
            // order; "Log" resolves against the current directory.
            lock (locker)
            {
                Console.WriteLine(line);
                Directory.CreateDirectory("Log");
                File.AppendAllText(Path.Combine("Log", DateTime.Now.ToString("yyyyMMdd") + ".log"), line + Environment.NewLine);
            }
        }

        public void CommunicationLog(string msg)
        {
            Write("Communication", msg);
        }

        public void ExceptionLog(string msg)
        {
            Write("Exception", msg);
        }
    }
}
