/*
 * Console entry point. It starts a ServiceServer, logs the start, and blocks on Console.ReadLine
 * until a line is entered or input closes. It then stops the server and logs the stop.
 */
using System;
using ThirdServiceLib.ThirdServiceServer;

namespace ThirdServiceLib
{
    class Program
    {
        /// <summary>
        /// 启动服务，输入一行或标准输入关闭时停止
        /// </summary>
        static void Main(string[] args)
        {
            var server = new ServiceServer();
            server.StartWork();
            CommunicationThirdService.Common.MyLog.Instance.CommunicationLog("服务已启动");
            Console.ReadLine();
            server.StopWork();
            CommunicationThirdService.Common.MyLog.Instance.CommunicationLog("服务已停止");
        }
    }
}
