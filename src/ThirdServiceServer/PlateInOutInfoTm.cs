/*
 * Sets up the periodic push jobs for each push target type. Most classes give the inherited timer
 * a period and subscribe TimerElapseOperate handlers that each push one kind of record. Every
 * lambda reads ipush when it fires, so whatever value the property holds at that moment is the one
 * passed. Nothing runs until Start enables the timer; on each tick the handlers run in the order
 * added, one after another on one thread pool thread, and a handler that throws skips those after
 * it for that tick. ParkRecordBillInfo instead gates its 1 s tick to once a day at a configured
 * time.
 */
using CommunicationThirdService.Common;
using System;
using ThirdServiceLib.PushServer.FunctionOperate;

namespace ThirdServiceLib.ThirdServiceServer
{
    /// <summary>
    /// 车牌收费记录定时器 中兴
    /// </summary>
    class PlateInOutInfoTm : OperateTimerBase
    {
        /// <summary>
        /// Each tick pushes four record kinds in this order: fixed-lot entry, fixed-lot exit,
        /// temporary-lot entry, then temporary-lot exit.
        /// </summary>
        internal PlateInOutInfoTm()
        {
            // 5000 ms gives 12 ticks a minute.
            Interval = 5000;
            //固定停车场车辆入场
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateFixPark_InBaseInfo_ZTE_elapseOperate(s,e,ipush); };
            //固定停车场车辆出场
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateFixPark_OutBaseInfo_ZTE_elapseOperate(s, e, ipush); };
            //临时停车场车辆入场
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateTempPark_InBaseInfo_ZTE_elapseOperate(s, e, ipush); };
            //临时停车场车辆出场
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateTempPark_OutBaseInfo_ZTE_elapseOperate(s, e, ipush); };
        }

    }
    /// <summary>
    /// 车牌收费记录定时器
    /// </summary>
    class PlateInOutInfoBCTm : OperateTimerBase
    {
        /// <summary>
        /// Same four-step order as PlateInOutInfoTm, but through the BC variant of each push.
        /// </summary>
        internal PlateInOutInfoBCTm()
        {
            Interval = 5000;
            //固定停车场车辆入场
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateFixPark_InBaseInfo_BC_elapseOperate(s, e, ipush); };
            //固定停车场车辆出场
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateFixPark_OutBaseInfo_BC_elapseOperate(s, e, ipush); };
            //临时停车场车辆入场
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateTempPark_InBaseInfo_BC_elapseOperate(s, e, ipush); };
            //临时停车场车辆出场
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateTempPark_OutBaseInfo_BC_elapseOperate(s, e, ipush); };
        }

    }
    /// <summary>
    /// 车牌收费记录定时器
    /// </summary>
    class PlateInOutInfoTm_SHLZJ : OperateTimerBase
    {
        internal PlateInOutInfoTm_SHLZJ()
        {
            // 15000 ms gives four ticks a minute, three times slower than the other plate-record
            // timers.
            Interval = 15000;
            //固定停车场车辆入场（出场）
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateTempPark_InBaseInfo_SHLZJ_elapseOperate(s, e, ipush); };
            //固定停车场车辆出场（出场）
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateTempPark_OutBaseInfo_SHLZJ_elapseOperate(s, e, ipush); };
            //临时停车场车辆入场（入场）
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateFixPark_InBaseInfo_SHLZJ_elapseOperate(s, e, ipush); };
            //临时停车场车辆出场（入场）
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateFixPark_OutBaseInfo_SHLZJ_elapseOperate(s, e, ipush); };
        }

    }
    /// <summary>
    /// 停车场心跳定时器
    /// </summary>
    class ParkfingLotInfoBCTm : OperateTimerBase
    {
        internal ParkfingLotInfoBCTm()
        {
            // A single handler, so each 5 s tick sends one parking-lot base-info push through the
            // BC variant.
            Interval = 5000;
            //切换心跳
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_ParkingLotInfo_BaseInfo_BC_elapseOperate(s, e, ipush); };
        }
    }
    /// <summary>
    /// 包场状态
    /// </summary>
    class MonCardInfoBCTm : OperateTimerBase
    {
        internal MonCardInfoBCTm()
        {
            // On each tick the add push runs before the delete push, because handlers run in the
            // order they were added.
            Interval = 5000;
            //包场状态添加
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_MontCardInfo_BaseInfo_BC_elapseOperate(s, e, ipush); };
            //包场状态删除
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_MontCardInfo_DeleteInfo_BC_elapseOperate(s, e, ipush); };
        }
    }
    /// <summary>
    /// 着慧达相机插入数据
    /// </summary>
    class PlateInOutInfoZXDZTm : OperateTimerBase
    {
        internal PlateInOutInfoZXDZTm()
        {
            Interval = 5*1000;
        }

    }
    /// <summary>
    /// 出入场照片定时器
    /// </summary>
    class PlateInOutPhotoTm : OperateTimerBase
    {
        /// <summary>
        /// Runs all four ZTE photo pushes on one timer; each of the four classes below runs just
        /// one of these same pushes on its own timer.
        /// </summary>
        internal PlateInOutPhotoTm()
        {
            Interval = 5000;
            //临时停车场车辆入场
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateTempPark_InPhoto_ZTE_elapseOperate(s,e,ipush); };
            //固定停车场车辆入场
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateFixPark_InPhoto_ZTE_elapseOperate(s, e, ipush); };
            //临时停车场车辆出场
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateTempPark_OutPhoto_ZTE_elapseOperate(s, e, ipush); };
            //固定停车场车辆出场
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateFixPark_OutPhoto_ZTE_elapseOperate(s, e, ipush); };
        }

    }
    /// <summary>
    /// 入场照片定时器
    /// </summary>
    class PlateTempInPhotoTm : OperateTimerBase
    {
        internal PlateTempInPhotoTm()
        {
            Interval = 5000;
            //临时停车场车辆入场
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateTempPark_InPhoto_ZTE_elapseOperate(s, e, ipush); };
        }
    }
    /// <summary>
    /// 入场照片定时器
    /// </summary>
    class PlateFixInPhotoTm : OperateTimerBase
    {
        internal PlateFixInPhotoTm()
        {
            Interval = 5000;
            //固定停车场车辆入场
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateFixPark_InPhoto_ZTE_elapseOperate(s, e, ipush); };
        }
    }
    /// <summary>
    /// 出场照片定时器
    /// </summary>
    class PlateTempOutPhotoTm : OperateTimerBase
    {
        internal PlateTempOutPhotoTm()
        {
            Interval = 5000;
            //临时停车场车辆出场
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateTempPark_OutPhoto_ZTE_elapseOperate(s, e, ipush); };
        }
    }
    /// <summary>
    /// 出场照片定时器
    /// </summary>
    class PlateFixOutPhotoTm : OperateTimerBase
    {
        internal PlateFixOutPhotoTm()
        {
            Interval = 5000;
            //固定停车场车辆出场
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateFixPark_OutPhoto_ZTE_elapseOperate(s, e, ipush); };
        }
    }
    /// <summary>
    /// 停车场锁车信息定时器
    /// </summary>
    class ParkLockTempInfoTm : OperateTimerBase
    {
        /// <summary>
        /// Each 5 s tick sends the lock-car entry data, then the payment data, then the exit data,
        /// in that order.
        /// </summary>
        internal ParkLockTempInfoTm()
        {
            Interval = 5000;
            //临停车场锁车入场数据上送
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_Push_ParkLockTemp_InBaseInfo_SPT_elapseOperate(s, e, ipush); };
            //临停车场锁车缴费数据上送
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_Push_ParkLockTemp_PayBaseInfo_SPT_elapseOperate(s, e, ipush); };
            //临停车场锁车出场数据上送
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_Push_ParkLockTemp_OutBaseInfo_SPT_elapseOperate(s, e, ipush); };

        }
    }
    /// <summary>
    /// 未支付未放行定时器
    /// </summary>
    class NoPassPay : OperateTimerBase
    {
        /// <summary>
        /// Subscribes only the lock-car entry push, the same handler that ParkLockTempInfoTm runs
        /// first on its ticks.
        /// </summary>
        internal NoPassPay()
        {
            Interval = 5000;
            //临停车场锁车入场数据上送
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_Push_ParkLockTemp_InBaseInfo_SPT_elapseOperate(s, e, ipush); };

        }
    }
    /// <summary>
    /// 空位信息推送定时器
    /// </summary>
    class ParkLeftSpace : OperateTimerBase
    {
        internal ParkLeftSpace()
        {
            // 60000 ms, so the free-space push goes out once a minute.
            Interval = 60000;
            //空位信息推送
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_AreaSpaceInfo_BaseInfo_SHLZJ_elapseOperate(s, e, ipush); };
        }
    }
    /// <summary>
    /// 黑猫出入口识别信息推送定时器
    /// </summary>
    class ParkCatInOutInfo : OperateTimerBase
    {
        internal ParkCatInOutInfo()
        {
            // At 2000 ms each tick runs four parse-and-save pushes; System.Timers.Timer raises
            // each tick on a thread pool thread, so if the four take longer than 2 s, the next
            // tick can start while they still run.
            Interval = 2000;
            //临停车场入车辆入场数据上送（解析保存）
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateTempPark_InBaseInfo_BlackCat_elapseOperate(s, e, ipush); };
            //临停车场车辆出场数据上送（解析保存）
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateTempPark_OutBaseInfo_BlackCat_elapseOperate(s, e, ipush); };
            //固定停车场车辆入场数据上送（解析保存）
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateFixPark_InBaseInfo_BlackCat_elapseOperate(s, e, ipush); };
            //固定停车场车辆出场数据上送（解析保存）
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateFixPark_OutBaseInfo_BlackCat_elapseOperate(s, e, ipush); };
        }
    }
    /// <summary>
    /// 黑猫出入口识别信息推送图片定时器
    /// </summary>
    class ParkCatInOutPhotoInfo : OperateTimerBase
    {
        internal ParkCatInOutPhotoInfo()
        {
            // 500 ms gives two ticks a second for the four photo pushes; the same overlap rule
            // holds, so handlers may run on two threads at once.
            Interval = 500;
            //入场图片
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateTempPark_InPhoto_BlackCat_elapseOperate(s, e, ipush); };
            //出场图片
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateTempPark_OutPhoto_BlackCat_elapseOperate(s, e, ipush); };
            //临停车辆入场图片
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateFixPark_InPhoto_BlackCat_elapseOperate(s, e, ipush); };
            //临停车辆出场图片
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateFixPark_OutPhoto_BlackCat_elapseOperate(s, e, ipush); };
        }
    }
    /// <summary>
    /// 黑猫缴费信息推送定时器
    /// </summary>
    class ParkCatPayInfo : OperateTimerBase
    {
        internal ParkCatPayInfo()
        {
            // Also 500 ms; per tick the four handlers run in order: payment records, forced
            // barrier open, monthly card info, then plate certificate info.
            Interval = 500;
            //缴费记录
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PayBaseInfo_BlackCat_elapseOperate(s, e, ipush); };
            //深圳地区空闲状态下更改显示界面状态,下发开闸指令
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_ForceOpenBanister_BlackCat_elapseOperate(s, e, ipush); };
            //月卡信息
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_MontCardInfo_BlackCat_elapseOperate(s, e, ipush); };
            //车牌信息
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_CertificateInfo_BlackCat_elapseOperate(s, e, ipush); };
        }
    }
    /// <summary>
    /// 临停车计费记录数据上送定时器
    /// </summary>
    class ParkCatCountFee : OperateTimerBase
    {
        internal ParkCatCountFee()
        {
            // 1000 ms; the fee record push runs before the prepayment push on every tick.
            Interval = 1000;
            //临停车计费记录数据上送
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_CountFee_BlackCat_elapseOperate(s, e, ipush); };
            //深圳地区中央服务器推送预收费
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PayNote_BlackCat_elapseOperate(s, e, ipush); };
        }
    }
    /// <summary>
    /// 临停车计费记录数据上送定时器
    /// </summary>
    class ParkRecordBillInfo : OperateTimerBase
    {
        /// <summary>
        /// Day of the last bill push, so that it runs once a day.
        /// </summary>
        DateTime billDay;
        /// <summary>
        /// billDay starts as default(DateTime), whose date never matches a real tick date, so the
        /// first tick inside the window on the first day runs the push.
        /// </summary>
        internal ParkRecordBillInfo()
        {
           // The 1000 ms period puts a tick in the minute after the configured time.
           Interval = 1000;
            try
            {
                // RecordBillTm must be present and parse as a date/time; only its hour, minute and
                // second are used. If it is missing or unparsable, the catch below leaves the
                // timer with no handler at all, and logs why.
                string time = System.Configuration.ConfigurationManager.AppSettings["RecordBillTm"].ToString();
                // Only the TimeOfDay of the parsed value is read below, so any date part in the
                // setting has no effect.
                DateTime billTime = Convert.ToDateTime(time);
                OperateTm.Elapsed += (s, e) =>
                {
                    // SignalTime is the local time the tick was raised; it is read once, so the
                    // date and the time of day in the test come from the same instant.
                    DateTime d = e.SignalTime;
                    // Fires on the first tick in the minute from the configured time, once a day,
                    // e.g. "05:30:00" runs between 05:30:00 and 05:31:00, however the ticks drift.
                    TimeSpan late = d.TimeOfDay - billTime.TimeOfDay;
                    // With a setting of 05:30:00, a tick at 05:30:00.4 gives late = 0.4 s while
                    // billDay is still yesterday, so it runs. The tick at 05:30:01.4 has the same
                    // date and is skipped, and one at 05:29:59.9 gives a negative late. A setting
                    // of 23:59:30 shrinks the window to 30 s, because TimeOfDay restarts at zero
                    // after midnight.
                    if (d.Date != billDay && late >= TimeSpan.Zero && late < TimeSpan.FromMinutes(1))
                    {
                        // The day is stored before the push is called, so if the push throws, the
                        // day still counts as done and is not retried until the next day.
                        billDay = d.Date;
                        TimerElapseOperate.Push_RecordBill_BlackCat_elapseOperate(s, e, ipush);
                    }
                };
    
            }
            catch (Exception ex)
            {
                // A missing key makes the indexer return null, so ToString throws
                // NullReferenceException; a value that is not a date makes Convert.ToDateTime
                // throw FormatException; both end here.
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
        }
    }
    /// <summary>
    /// 黑猫白名单黑名单文件推送定时器
    /// </summary>
    class ParkCatLocalFileInfo : OperateTimerBase
    {
        internal ParkCatLocalFileInfo()
        {
            // 2000 ms; per tick the white/black list push runs first, then fee rate changes, then
            // blank card additions.
            Interval = 2000;
            //白名单及车牌直接生成
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_WhiteAndBlack_BlackCat_elapseOperate(s, e, ipush); };
            //车牌费率修改
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_CardFeeChange_BlackCat_elapseOperate(s, e, ipush); };
            //空卡添加
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_CardAdd_BlackCat_elapseOperate(s, e, ipush); };
        }
    }
    /// <summary>
    /// 车牌收费记录定时器 千方
    /// </summary>
    class PlateInOutInfoTm_QF : OperateTimerBase
    {
        internal PlateInOutInfoTm_QF()
        {
            // 5000 ms; each tick sends temporary entry records before temporary exit records.
            Interval = 5000;
            //0-2 临时入场记录
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateTempPark_InBaseInfo_QF_elapseOperate(s, e, ipush); };
            //0-6 临时出场记录
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_PlateTempPark_OutBaseInfo_QF_elapseOperate(s, e, ipush); };                      
        }
    }
    /// <summary>
    /// 空位信息定时器 千方
    /// </summary>
    class Spaces_QF : OperateTimerBase
    {
        internal Spaces_QF()
        {
            // 60000 ms, one free-space query push a minute.
            Interval = 60000;
            //空位信息查询
            OperateTm.Elapsed += (s, e) => { TimerElapseOperate.Push_Spaces_QF_elapseOperate(s, e, ipush); };
        }
    }
}
