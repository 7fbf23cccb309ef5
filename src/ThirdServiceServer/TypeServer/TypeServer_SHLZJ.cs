/*
 * Runs the push server "SR5". Start checks the server status and connection, subscribes the
 * handlers, and pushes one initial round of data before starting the periodic timers. That round
 * covers parking lot, area space, and temporary and fixed car entry and exit data. Each push hands
 * the connection to a function object and runs it through elapseOperate or elapseSpaceOperate.
 * When the connection reports it is over, the data timers stop and LoginTm starts with an empty
 * tick handler.
 */
using PMS.BLL.ThirdService;
using PMS.Common;
using PMS.Model.PushInfo;
using System;
using System.Linq;
using ThirdServiceLib.PushServer.FunctionOperate;
using ThirdServiceLib.PushServer.FunctionOperate.Push_AreaSpaceInfo.BaseInfo;
using ThirdServiceLib.PushServer.FunctionOperate.Push_ParkingLotInfo.BaseInfo;
using ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.InBaseInfo;
using ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.OutBaseInfo;
using ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.InBaseInfo;
using ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.OutBaseInfo;
using PMS.Model.SHLZJ;
using ThirdServiceLib.RecOperate.BC;
using PMS.Model;
using CommunicationThirdService.Common;

namespace ThirdServiceLib.ThirdServiceServer.TypeServer
{
	class TypeServer_SHLZJ : TypeServerBase
	{
		/// <summary>
		/// Enabled only by ChangeToLoginModel; its tick handler has no body.
		/// </summary>
		System.Timers.Timer LoginTm = new System.Timers.Timer(5000);
		internal TypeServer_SHLZJ()
		{
			ServerID = "SR5";
		}
		internal override void Start()
		{
			if (IsWork() && InitComm())
			{
				// Removing before adding keeps one subscription per handler across repeated Start
				// calls.
				IPushInfoWork.ConnectOverEvent -= IPushInfoWork_ConnectOverEvent;
				IPushInfoWork.ConnectOverEvent += IPushInfoWork_ConnectOverEvent;
				IPushInfoWork.RecMsgEvent -= IPushInfoWork_RecMsgEvent;
				IPushInfoWork.RecMsgEvent += IPushInfoWork_RecMsgEvent;
				// An exception in FirstPush is logged, and the timers start all the same.
				try
				{
					FirstPush();
				}

				catch (Exception ex)
				{
					MyLog.Instance.ExceptionLog(ex.ToString());
				}
				RealStart();
			}
		}
		void FirstPush()
		{
			// Pushes run in order: lot info, area spaces, temporary entry and exit, then fixed
			// entry and exit. An exception in one skips every push after it.
			var info_SHLZJ = new ThirdServiceLib.PushServer.FunctionOperate.Push_ParkingLotInfo.BaseInfo.Info_SHLZJ();
			elapseOperate(null, null, info_SHLZJ, IPushInfoWork);

			var info_SHLZJ1 = new ThirdServiceLib.PushServer.FunctionOperate.Push_AreaSpaceInfo.BaseInfo.Info_SHLZJ();
			elapseSpaceOperate(null, null, info_SHLZJ1, IPushInfoWork);
			//临时车
			var inBaseInfo = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.InBaseInfo.InBaseInfo_SHLZJ();
			elapseOperate(null, null, inBaseInfo, IPushInfoWork);
			var outBaseInfo = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.OutBaseInfo.OutBaseInfo_SHLZJ();
			elapseOperate(null, null, outBaseInfo, IPushInfoWork);
			//固定车
			var inBaseInfo1 = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.InBaseInfo.InBaseInfo_SHLZJ();
			elapseOperate(null, null, inBaseInfo1, IPushInfoWork);
			var outBaseInfo1 = new ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.OutBaseInfo.OutBaseInfo_SHLZJ();
			elapseOperate(null, null, outBaseInfo1, IPushInfoWork);
		}
		/// <summary>
		/// Marks the connection not working and stops the data timers, then starts LoginTm with a
		/// single LoginTm_Elapsed subscription.
		/// </summary>
		protected virtual void ChangeToLoginModel()
		{
			RealStop();
			LoginTm.Enabled = false;
			LoginTm.Enabled = true;
			LoginTm.Elapsed -= LoginTm_Elapsed;
			LoginTm.Elapsed += LoginTm_Elapsed;
			LoginTm.Interval = 5000;
		}
		protected virtual void LoginTm_Elapsed(object sender, EventArgs e)
		{

		}
		/// <summary>
		/// A null function object is ignored. sender and e are never read, so FirstPush passes
		/// nulls for them.
		/// </summary>
		internal static void elapseSpaceOperate(object sender, EventArgs e, SpaceOperateBase functionOperate, CommunicationThirdService.PushTargetType.IPushInfo ipush)
		{
			if (functionOperate != null)
			{
				functionOperate.IPushInfoWork = ipush;
				functionOperate.SpaceFunction();
			}
		}
		/// <summary>
		/// Same pattern as elapseSpaceOperate, but for FunctionOperateBase and its Function method.
		/// </summary>
		internal static void elapseOperate(object sender, EventArgs e, FunctionOperateBase functionOperate, CommunicationThirdService.PushTargetType.IPushInfo ipush)
		{
			if (functionOperate != null)
			{
				functionOperate.IPushInfoWork = ipush;
				functionOperate.Function();
			}
		}
		internal override void Stop()
		{
			base.Stop();
		}

		protected virtual void IPushInfoWork_ConnectOverEvent(object sender, EventArgs e)
		{
			// A connection-over event stops the data push and moves to login mode.
			ChangeToLoginModel();
		}
		protected virtual void IPushInfoWork_RecMsgEvent(object sender, EventArgs e)
		{
			string cmd = sender.GetType().FullName;
			string className = string.Empty;
			if (sender == null)
				return;
			// The handler name is the text after the last dot of the sender's full type name; the
			// handler runs asynchronously with both connections set.
			var operate = RecOperateFactory.CreatRecOperate(cmd.Substring(cmd.LastIndexOf('.') + 1));
			if (operate == null)
				return;
			operate.MainCommWork = IPushInfoWork;
			operate.LocalCommWork = LocalWork;
			EventHandler fi = new EventHandler(operate.Process);
			fi.BeginInvoke(sender, e, null, null);
		}
		protected virtual void LocalWork_RecMsgEvent(object sender, EventArgs e)
		{
			string cmd = sender.GetType().FullName;
			string className = string.Empty;
			if (sender == null)
				return;
			var operate = RecOperate.DF.RecOperateFactory.CreatRecOperate(cmd.Substring(cmd.LastIndexOf('.') + 1));
			if (operate == null)
				return;
			operate.MainCommWork = IPushInfoWork;
			operate.LocalCommWork = LocalWork;
			EventHandler fi = new EventHandler(operate.Process);
			fi.BeginInvoke(sender, e, null, null);
		}
		protected virtual void RealStart()
		{
			try
			{
				IPushInfoWork.IsWork = true;
				MyLog.Instance.ExceptionLog("开启推送服务器时钟");
				// Timers are built on the first call, and each is given the current connection;
				// later calls only restart them.
				if (TimerList == null || TimerList.Count <= 0)
				{
					TimerList.Add(new PlateInOutInfoTm_SHLZJ());
					TimerList.Add(new ParkLeftSpace());
					foreach (OperateTimerBase item in TimerList)
					{
						item.ipush = IPushInfoWork;
					}
				}
				if (TimerList != null && TimerList.Count > 0)
				{
					foreach (OperateTimerBase item in TimerList)
					{
						MyLog.Instance.ExceptionLog("开启各个时钟");
						item.Start();
					}
				}

			}
			catch (Exception ex)
			{
				MyLog.Instance.ExceptionLog(ex.ToString());
			}
		}
		protected virtual void RealStop()
		{
			// Marks the connection not working before the timers stop.
			IPushInfoWork.IsWork = false;
			if (TimerList != null && TimerList.Count > 0)
			{
				foreach (OperateTimerBase item in TimerList)
				{
					item.Stop();
				}
			}
		}
	}
}
