/*
 * Timer Elapsed handlers that turn each tick into one outbound push. Each handler builds a fresh
 * push operation object and passes it to one of two shared runners, along with the timer as sender
 * and the IPushInfo channel. elapseOperate calls Function() on a FunctionOperateBase.
 * elapseSpaceOperate calls SpaceFunction() on a SpaceOperateBase, and only when the channel is
 * non-null and its IsWork is true. Both runners switch the timer off while the send runs and back
 * on afterwards, so the timer raises no new ticks during a send. The QF handlers bypass both
 * runners: they load the "QF" push server record on each tick, call the operation directly and
 * discard any exception.
 */
using System;
using System.Threading;
using System.Timers;
using ThirdServiceLib.PushServer.FunctionOperate.Push_AreaSpaceInfo.BaseInfo;
using PMS.Model.PushInfo;
using CommunicationThirdService.Common;
using CommunicationThirdService.PushTargetType;
using PMS.BLL.ThirdService;
using ThirdServiceLib.PushServer.FunctionOperate.Push_CountFee;
using ThirdServiceLib.PushServer.FunctionOperate.Push_PayNote;
using ThirdServiceLib.PushServer.FunctionOperate;
using ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.InBaseInfo;
using ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.OutBaseInfo;
using ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.InPhoto;
using ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.OutPhoto;
using ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.InBaseInfo;
using ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.OutBaseInfo;
using ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.InPhoto;
using ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.OutPhoto;
using ThirdServiceLib.PushServer.FunctionOperate.Push_PayInfo;
using ThirdServiceLib.PushServer.FunctionOperate.Push_ForceOpenBanister.BaseInfo;
using ThirdServiceLib.PushServer.FunctionOperate.Push_MontCardInfo.BaseInfo;
using ThirdServiceLib.PushServer.FunctionOperate.Push_CertificateInfo;
using ThirdServiceLib.PushServer.FunctionOperate.Push_RecordBill;
using ThirdServiceLib.PushServer.FunctionOperate.Push_WhiteAndBlack;
using ThirdServiceLib.PushServer.FunctionOperate.Push_CardFeeChange;
using ThirdServiceLib.PushServer.FunctionOperate.Push_CardAdd;
using PMS.Common;
using ThirdServiceLib.PushServer.FunctionOperate.Push_ParkingLotInfo.BaseInfo;
using ThirdServiceLib.PushServer.FunctionOperate.Push_ParkLockTemp.InBaseInfo;
using ThirdServiceLib.PushServer.FunctionOperate.Push_ParkLockTemp.PayBaseInfo;
using ThirdServiceLib.PushServer.FunctionOperate.Push_ParkLockTemp.OutBaseInfo;
using System.Drawing.Imaging;
using ThirdServiceLib.PushServer.FunctionOperate.Push_QF;
using PMS.Model.ThirdService.QF;
using ThirdServiceLib.ThirdServiceServer.TypeServer;
using ThirdServiceLib.PushServer.FunctionOperate.Push_MontCardInfo.DeleteInfo;

namespace ThirdServiceLib.ThirdServiceServer
{
    /// <summary>
    /// 定时触发事件公共类
    /// </summary>
    class TimerElapseOperate
    {

        /// <summary>
        /// This is a space-style handler: it runs through elapseSpaceOperate, so nothing is sent
        /// while ipush is null or its IsWork is false. A new Info_BlackCat is created on each tick,
        /// so no state on the operation object carries over from one tick to the next.
        /// </summary>
        internal static void Push_AreaSpace_BlackCat_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            Info_BlackCat functionOperate = new Info_BlackCat();
            TimerElapseOperate.elapseSpaceOperate(sender, e, functionOperate, ipush);
        }

        /// <summary>
        /// This takes the same space-style path as the handler above, so the fee-count push is
        /// skipped entirely on ticks where the channel is not working.
        /// </summary>
        internal static void Push_CountFee_BlackCat_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            Push_CountFee functionOperate = new Push_CountFee();
            TimerElapseOperate.elapseSpaceOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_PayNote_BlackCat_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            Push_PayNote functionOperate = new Push_PayNote();
            TimerElapseOperate.elapseSpaceOperate(sender, e, functionOperate, ipush);
        }

        /// <summary>
        /// Unlike the space-style handlers above, this one goes through elapseOperate, which has no
        /// IsWork check: Function() runs on every tick the timer raises. The full type name is
        /// needed because both Push_PlateFixPark.InBaseInfo and Push_PlateTempPark.InBaseInfo are
        /// imported and each declares an InBaseInfo_BlackCat.
        /// </summary>
        internal static void Push_PlateFixPark_InBaseInfo_BlackCat_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.InBaseInfo.InBaseInfo_BlackCat functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.InBaseInfo.InBaseInfo_BlackCat();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_PlateFixPark_OutBaseInfo_BlackCat_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.OutBaseInfo.OutBaseInfo_BlackCat functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.OutBaseInfo.OutBaseInfo_BlackCat();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_PlateFixPark_InPhoto_BlackCat_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.InPhoto.InPhoto_BlackCat functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.InPhoto.InPhoto_BlackCat();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_PlateFixPark_OutPhoto_BlackCat_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.OutPhoto.OutPhoto_BlackCat functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.OutPhoto.OutPhoto_BlackCat();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_PlateTempPark_InBaseInfo_BlackCat_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.InBaseInfo.InBaseInfo_BlackCat functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.InBaseInfo.InBaseInfo_BlackCat();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_PlateTempPark_OutBaseInfo_BlackCat_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.OutBaseInfo.OutBaseInfo_BlackCat functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.OutBaseInfo.OutBaseInfo_BlackCat();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_PlateTempPark_InPhoto_BlackCat_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.InPhoto.InPhoto_BlackCat functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.InPhoto.InPhoto_BlackCat();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_PlateTempPark_OutPhoto_BlackCat_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.OutPhoto.OutPhoto_BlackCat functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.OutPhoto.OutPhoto_BlackCat();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        /// <summary>
        /// Pay base info goes through elapseOperate, so it is not gated on IsWork. The pay-note
        /// handler above is gated, because it uses elapseSpaceOperate.
        /// </summary>
        internal static void Push_PayBaseInfo_BlackCat_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            PayInfoBase_BlackCat functionOperate = new PayInfoBase_BlackCat();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        /// <summary>
        /// Push_ForceOpenBanister.BaseInfo, Push_MontCardInfo.BaseInfo and Push_CertificateInfo
        /// each declare an InfoBase_BlackCat, hence the full names here and in the next two
        /// handlers.
        /// </summary>
        internal static void Push_ForceOpenBanister_BlackCat_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_ForceOpenBanister.BaseInfo.InfoBase_BlackCat functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_ForceOpenBanister.BaseInfo.InfoBase_BlackCat();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_MontCardInfo_BlackCat_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_MontCardInfo.BaseInfo.InfoBase_BlackCat functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_MontCardInfo.BaseInfo.InfoBase_BlackCat();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_CertificateInfo_BlackCat_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_CertificateInfo.InfoBase_BlackCat functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_CertificateInfo.InfoBase_BlackCat();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        /// <summary>
        /// From here to the end of the BlackCat handlers, each one takes the space-style path again
        /// and sends only while ipush.IsWork is true.
        /// </summary>
        internal static void Push_RecordBill_BlackCat_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            Push_RecordBill functionOperate = new Push_RecordBill();
            TimerElapseOperate.elapseSpaceOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_WhiteAndBlack_BlackCat_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            Push_WhiteAndBlack functionOperate = new Push_WhiteAndBlack();
            TimerElapseOperate.elapseSpaceOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_CardFeeChange_BlackCat_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            Push_CardFeeChange functionOperate = new Push_CardFeeChange();
            TimerElapseOperate.elapseSpaceOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_CardAdd_BlackCat_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            Push_CardAdd functionOperate = new Push_CardAdd();
            TimerElapseOperate.elapseSpaceOperate(sender, e, functionOperate, ipush);
        }

        #region "/******ZTE停车场事件******/"

        /// <summary>
        /// Every ZTE handler uses elapseOperate, so none of them checks IsWork before sending.
        /// </summary>
        internal static void Push_ParkingLotInfo_BaseInfo_ZTE_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            Info_ZTE functionOperate = new Info_ZTE();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_PlateFixPark_InBaseInfo_ZTE_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.InBaseInfo.InBaseInfo_ZTE functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.InBaseInfo.InBaseInfo_ZTE();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_PlateFixPark_OutBaseInfo_ZTE_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.OutBaseInfo.OutBaseInfo_ZTE functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.OutBaseInfo.OutBaseInfo_ZTE();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_PlateFixPark_InPhoto_ZTE_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.InPhoto.InPhoto_ZTE functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.InPhoto.InPhoto_ZTE();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_PlateFixPark_OutPhoto_ZTE_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.OutPhoto.OutPhoto_ZTE functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.OutPhoto.OutPhoto_ZTE();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_PlateTempPark_InBaseInfo_ZTE_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.InBaseInfo.InBaseInfo_ZTE functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.InBaseInfo.InBaseInfo_ZTE();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_PlateTempPark_OutBaseInfo_ZTE_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.OutBaseInfo.OutBaseInfo_ZTE functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.OutBaseInfo.OutBaseInfo_ZTE();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_PlateTempPark_InPhoto_ZTE_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.InPhoto.InPhoto_ZTE functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.InPhoto.InPhoto_ZTE();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_PlateTempPark_OutPhoto_ZTE_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.OutPhoto.OutPhoto_ZTE functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.OutPhoto.OutPhoto_ZTE();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        #endregion

        #region "/******SPT停车场事件******/"

        /// <summary>
        /// The SPT handlers likewise all go through elapseOperate.
        /// </summary>
        internal static void Push_ParkingLotInfo_BaseInfo_SPT_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            Info_SPT functionOperate = new Info_SPT();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        /// <summary>
        /// InBaseInfo_SPT, PayBaseInfo_SPT and OutBaseInfo_SPT need no namespace prefix because the
        /// name is unambiguous among the imported namespaces.
        /// </summary>
        internal static void Push_Push_ParkLockTemp_InBaseInfo_SPT_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            InBaseInfo_SPT functionOperate = new InBaseInfo_SPT();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_Push_ParkLockTemp_PayBaseInfo_SPT_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            PayBaseInfo_SPT functionOperate = new PayBaseInfo_SPT();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_Push_ParkLockTemp_OutBaseInfo_SPT_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            OutBaseInfo_SPT functionOperate = new OutBaseInfo_SPT();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        #endregion

        #region "/******BC停车场事件******/"

        /// <summary>
        /// Every BC handler uses elapseOperate. The BC classes share names across the plate-park
        /// namespaces, so they are written out in full.
        /// </summary>
        internal static void Push_PlateTempPark_InBaseInfo_BC_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.InBaseInfo.InBaseInfo_BC functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.InBaseInfo.InBaseInfo_BC();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_PlateTempPark_OutBaseInfo_BC_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.OutBaseInfo.OutBaseInfo_BC functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.OutBaseInfo.OutBaseInfo_BC();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_PlateFixPark_InBaseInfo_BC_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.InBaseInfo.InBaseInfo_BC functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.InBaseInfo.InBaseInfo_BC();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_PlateFixPark_OutBaseInfo_BC_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.OutBaseInfo.OutBaseInfo_BC functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.OutBaseInfo.OutBaseInfo_BC();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_ParkingLotInfo_BaseInfo_BC_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            Info_BC functionOperate = new Info_BC();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        internal static void Push_MontCardInfo_BaseInfo_BC_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_MontCardInfo.BaseInfo.InfoBase_BC functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_MontCardInfo.BaseInfo.InfoBase_BC();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }

        /// <summary>
        /// Push_MontCardInfo.DeleteInfo and Push_MontCardInfo.BaseInfo both declare InfoBase_BC;
        /// the full name here selects the delete operation rather than the base-info one above.
        /// </summary>
        internal static void Push_MontCardInfo_DeleteInfo_BC_elapseOperate(Object sender, EventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_MontCardInfo.DeleteInfo.InfoBase_BC functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_MontCardInfo.DeleteInfo.InfoBase_BC();
            TimerElapseOperate.elapseOperate(sender, e, functionOperate, ipush);
        }
        #endregion

        /// <summary>
        /// 信息发送的公共类
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="functionOperate"></param>
        /// <param name="ipush"></param>
        internal static void elapseOperate(Object sender, EventArgs e, FunctionOperateBase functionOperate, IPushInfo ipush)
        {
            // The cast throws InvalidCastException if the event comes from anything other than a
            // System.Timers.Timer. A null sender casts to null, and the method then does nothing.
            System.Timers.Timer timer = (System.Timers.Timer)sender;
            if (timer != null)
            {
                // Disabling first keeps the timer from raising further Elapsed events while
                // Function() runs, so a slow send does not overlap with the next tick's send.
                timer.Enabled = false;
                try
                {
                    // With a null operation nothing is sent, but the finally block still
                    // re-enables the timer.
                    if (functionOperate != null)
                    {
                        // The channel is attached before Function() is called. Unlike
                        // elapseSpaceOperate, this method makes no null or IsWork check on ipush
                        // first. The e argument is never read.
                        functionOperate.IPushInfoWork = ipush;
                        functionOperate.Function();
                    }
                }
                finally
                {
                    // Set back even when Function() throws, so the push runs again on later ticks.
                    // The next interval starts counting from here. A send that takes 5 s on a 10 s
                    // interval therefore gives roughly 15 s between starts.
                    timer.Enabled = true;
                }
            }
        }

        /// <summary>
        /// This space-style runner uses the same pause, run and re-enable pattern as elapseOperate,
        /// but it is gated on the channel and calls SpaceFunction() on a SpaceOperateBase. The e
        /// argument is never read.
        /// </summary>
        internal static void elapseSpaceOperate(Object sender, EventArgs e, SpaceOperateBase functionOperate, IPushInfo ipush)
        {
            // When ipush is null or IsWork is false, the timer is left as it is, so the check
            // repeats on each later tick until the channel starts working.
            if (ipush != null && ipush.IsWork)
            {
                // The gate comes before the cast, so while the channel is not working, a sender of
                // another type does not throw.
                System.Timers.Timer timer = (System.Timers.Timer)sender;
                if (timer != null)
                {
                    // As in elapseOperate, the timer is paused during the send and set back even
                    // when SpaceFunction throws.
                    timer.Enabled = false;
                    try
                    {
                        if (functionOperate != null)
                        {
                            // The channel is attached on each call because each handler hands in a
                            // newly created operation object.
                            functionOperate.IPushInfoWork = ipush;
                            functionOperate.SpaceFunction();
                        }
                    }
                    finally
                    {
                        timer.Enabled = true;
                    }
                }
            }
        }

        #region "/******SHLZJ停车场事件******/"

        /// <summary>
        /// The SHLZJ handlers take ElapsedEventArgs, which is passed on as EventArgs and not read.
        /// This area-space handler is space-style and gated on IsWork; the other four SHLZJ
        /// handlers use elapseOperate.
        /// </summary>
        internal static void Push_AreaSpaceInfo_BaseInfo_SHLZJ_elapseOperate(Object s, ElapsedEventArgs e, IPushInfo ipush)
        {
            var functionOperate = new PushServer.FunctionOperate.Push_AreaSpaceInfo.BaseInfo.Info_SHLZJ();
            TimerElapseOperate.elapseSpaceOperate(s, e, functionOperate, ipush);
        }

        internal static void Push_PlateFixPark_InBaseInfo_SHLZJ_elapseOperate(Object s, ElapsedEventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.InBaseInfo.InBaseInfo_SHLZJ functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.InBaseInfo.InBaseInfo_SHLZJ();
            TimerElapseOperate.elapseOperate(s, e, functionOperate, ipush);
        }

        internal static void Push_PlateTempPark_OutBaseInfo_SHLZJ_elapseOperate(Object s, ElapsedEventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.OutBaseInfo.OutBaseInfo_SHLZJ functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.OutBaseInfo.OutBaseInfo_SHLZJ();
            TimerElapseOperate.elapseOperate(s, e, functionOperate, ipush);
        }

        internal static void Push_PlateTempPark_InBaseInfo_SHLZJ_elapseOperate(Object s, ElapsedEventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.InBaseInfo.InBaseInfo_SHLZJ functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.InBaseInfo.InBaseInfo_SHLZJ();
            TimerElapseOperate.elapseOperate(s, e, functionOperate, ipush);
        }

        internal static void Push_PlateFixPark_OutBaseInfo_SHLZJ_elapseOperate(Object s, ElapsedEventArgs e, IPushInfo ipush)
        {
            ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.OutBaseInfo.OutBaseInfo_SHLZJ functionOperate = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.OutBaseInfo.OutBaseInfo_SHLZJ();
            TimerElapseOperate.elapseOperate(s, e, functionOperate, ipush);
        }

        #endregion

        #region "/******QF停车场事件******/"

        /// <summary>
        /// The QF handlers skip both runners. The sender is never touched, so the timer is not
        /// paused during the send, and ipush and e are ignored.
        /// </summary>
        internal static void Push_PlateTempPark_InBaseInfo_QF_elapseOperate(Object s, ElapsedEventArgs e, IPushInfo ipush)
        {
            // The operation object is created outside the try, so only the lookup and the send are
            // covered by the catch.
            garnerio_inOrder_json functionOperate = new garnerio_inOrder_json();
            // Any exception from the lookup or the send is swallowed by the empty catch. A failed
            // tick leaves no trace here, and the next tick simply tries again.
            try
            {
                // The lookup is repeated on each tick. When it returns null, nothing is sent on
                // that tick.
                PMS.Model.PushInfo.PushServerInfo pushServerModel = new PMS.BLL.ThirdService.PushServerInfo().GetModel("QF");
                if (pushServerModel != null)
                {
                    functionOperate.garnerio_inOrder(pushServerModel);
                }
            }
            catch
            { }
        }

        internal static void Push_PlateTempPark_OutBaseInfo_QF_elapseOperate(Object s, ElapsedEventArgs e, IPushInfo ipush)
        {
        }

        /// <summary>
        /// This has the same shape as the QF in-order handler: look up the "QF" record, send the
        /// car-space update through garnerio_upCarSpaces and discard any exception.
        /// </summary>
        internal static void Push_Spaces_QF_elapseOperate(Object s, ElapsedEventArgs e, IPushInfo ipush)
        {
            garnerio_upCarSpaces_json functionOperate = new garnerio_upCarSpaces_json();
            try
            {
                // If no "QF" record is found, this tick sends nothing and leaves no other effect.
                PMS.Model.PushInfo.PushServerInfo pushServerModel = new PMS.BLL.ThirdService.PushServerInfo().GetModel("QF");
                if (pushServerModel != null)
                {
                    functionOperate.garnerio_upCarSpaces(pushServerModel);
                }
            }
            catch
            { }
        }
        #endregion


    }
}
