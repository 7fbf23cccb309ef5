/*
 * Builds one push server per target type in a fixed order and starts or stops them together as one
 * unit.
 */
using CommunicationThirdService.Common;
using System.Collections.Generic;

namespace ThirdServiceLib.ThirdServiceServer
{
    class PushInfoOperate
    {
        /// <summary>
        /// 推送服务处理列表
        /// </summary>
        readonly List<ThirdServiceLib.ThirdServiceServer.TypeServer.TypeServerBase> pushServerList = new List<ThirdServiceLib.ThirdServiceServer.TypeServer.TypeServerBase>();

        internal PushInfoOperate()
        {
            // Start and Stop walk the list in this order, so the ZTE server is started first and
            // the QF server last.
            pushServerList.Add(new TypeServer.TypeServer_ZTE());
            pushServerList.Add(new TypeServer.TypeServer_SPT());
            pushServerList.Add(new TypeServer.TypeServer_BC());
            pushServerList.Add(new TypeServer.TypeServer_BlackCat());
            pushServerList.Add(new TypeServer.TypeServer_SHLZJ());
            pushServerList.Add(new TypeServer.TypeServer_QF());
        }

        /// <summary>
        /// 开启服务
        /// </summary>
        internal virtual void Start()
        {
            if (pushServerList != null && pushServerList.Count > 0)
            {
                foreach (ThirdServiceLib.ThirdServiceServer.TypeServer.TypeServerBase ser in pushServerList)
                {
                    // If one server's Start throws, the loop ends there and the servers after it
                    // in the list are not started.
                    ser.Start();
                }
            }
        }

        /// <summary>
        /// 关闭服务
        /// </summary>
        internal virtual void Stop()
        {
            if (pushServerList != null && pushServerList.Count > 0)
            {
                foreach (ThirdServiceLib.ThirdServiceServer.TypeServer.TypeServerBase ser in pushServerList)
                {
                    // Stop runs in the same order as Start, not the reverse.
                    ser.Stop();
                }
            }
        }


    }
}
