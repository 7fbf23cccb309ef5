/*
 * Base for the push timers: it owns one System.Timers.Timer that subclasses give a period and
 * handlers, keeps the push target those handlers receive, and switches the timer on or off through
 * Start and Stop.
 */
using CommunicationThirdService.PushTargetType;

namespace ThirdServiceLib.ThirdServiceServer
{
    /// <summary>
    /// 定时器操作基类
    /// </summary>
    abstract class OperateTimerBase
    {
        /// <summary>
        /// 操作定时器
        /// </summary>
        protected System.Timers.Timer OperateTm = new System.Timers.Timer();

        private double _Interval = 5000;
        /// <summary>
        /// 时间间隔
        /// </summary>
        internal double Interval
        {
            get
            {
                // Reads back from the timer, so the 5000 initializer is never returned; until a
                // subclass sets Interval, the timer keeps its 100 ms default.
                _Interval = OperateTm.Interval;
                return _Interval;
            }
            set
            {
                _Interval = value; OperateTm.Interval = _Interval;
            }
        }

        private IPushInfo _ipush;
        /// <summary>
        /// 推送接口
        /// </summary>
        public IPushInfo ipush
        {
            get
            {
                return _ipush;
            }
            set
            {
                _ipush = value;
            }
        }

        internal virtual void Start()
        {
            // AutoReset stays at its default of true, so the handlers repeat every Interval until
            // Stop.
            OperateTm.Enabled = true;
        }
        internal virtual void Stop()
        {
            OperateTm.Enabled = false;
        }

    }
}
