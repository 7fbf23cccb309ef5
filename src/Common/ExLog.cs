/*
 * Forwards messages to MyLog.Write tagged "Exception" or "DAM", so they share MyLog's console
 * output and daily file.
 */
using CommunicationThirdService.Common;

namespace Common
{
    /// <summary>
    /// 异常与传感器日志
    /// </summary>
    public static class ExLog
    {
        public static void ExceptionLog(string msg)
        {
            MyLog.Write("Exception", msg);
        }

        public static void DAMLog(string msg)
        {
            MyLog.Write("DAM", msg);
        }
    }
}
