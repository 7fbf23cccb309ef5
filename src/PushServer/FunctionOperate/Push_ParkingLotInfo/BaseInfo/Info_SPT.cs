/*
 * Copies a stored parking lot record into a fresh SPT uploadParkingLot request and sets the
 * model's ParkID to the id passed in. Most values copy straight across, numeric ones through
 * .Value. Three timestamps fall back to the request's own value, and the kind, user and add fields
 * are sent empty. Any failure is logged and yields false, and the model is left as it was.
 */
using CommunicationThirdService.Common;
using ThirdServiceLib.PushServer.FunctionOperate;
using PMS.Model.PushInfo;
using PMS.Model.ThirdService.SPT;
using System;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_ParkingLotInfo.BaseInfo
{
    public class Info_SPT : InfoBase
    {
        public Info_SPT() : base()
        {
            InfoModel = new uploadParkingLot();
        }

        protected override bool GetInfoModel(PushInfo_Parkinglot PushInfo_Parkinglotmodel, string ParkID)
        {
            bool flag = false;
            try
            {
                InfoBase_SPT model = (uploadParkingLot)InfoModel;
                var request = new uploadParkingLot.Request();
                request.ParkinglotID = PushInfo_Parkinglotmodel.ParkinglotID;
                request.ParkinglotName = PushInfo_Parkinglotmodel.ParkinglotName;
                request.Address = PushInfo_Parkinglotmodel.Address;
                request.TEL = PushInfo_Parkinglotmodel.TEL;
                request.Mobile = PushInfo_Parkinglotmodel.Mobile;
                request.URL = PushInfo_Parkinglotmodel.URL;
                // Longitude, Latitude, Status, Grade, TotalSpace, SurplusSpace, Redpackets and
                // HeartbeatInterval are read with .Value. If any one of them is null, an
                // InvalidOperationException is thrown, caught below, and nothing is assigned to
                // the model.
                request.Longitude = PushInfo_Parkinglotmodel.Longitude.Value;
                request.Latitude = PushInfo_Parkinglotmodel.Latitude.Value;
                request.Status = PushInfo_Parkinglotmodel.Status.Value;
                request.Grade = PushInfo_Parkinglotmodel.Grade.Value;
                // The three time fields use the stored value when present; when absent, they keep
                // whatever the new Request already holds.
                request.CTime = PushInfo_Parkinglotmodel.CTime.HasValue ? PushInfo_Parkinglotmodel.CTime.Value : request.CTime;
                request.MTime = PushInfo_Parkinglotmodel.MTime.HasValue ? PushInfo_Parkinglotmodel.MTime.Value : request.MTime;
                request.LastCommTime = PushInfo_Parkinglotmodel.LastCommTime.HasValue ? PushInfo_Parkinglotmodel.LastCommTime.Value : request.LastCommTime;
                request.TotalSpace = PushInfo_Parkinglotmodel.TotalSpace.Value;
                request.SurplusSpace = PushInfo_Parkinglotmodel.SurplusSpace.Value;
                request.Account = PushInfo_Parkinglotmodel.Account;
                request.Redpackets = PushInfo_Parkinglotmodel.Redpackets.Value;
                request.Extend1 = PushInfo_Parkinglotmodel.Extend1;
                request.Extend2 = PushInfo_Parkinglotmodel.Extend2;
                request.Extend3 = PushInfo_Parkinglotmodel.Extend3;
                request.Extend4 = PushInfo_Parkinglotmodel.Extend4;
                request.Extend5 = PushInfo_Parkinglotmodel.Extend5;
                request.LocalServerIP = PushInfo_Parkinglotmodel.LocalServerIP;
                request.LocalServerPort = PushInfo_Parkinglotmodel.LocalServerPort;
                request.HeartbeatInterval = PushInfo_Parkinglotmodel.HeartbeatInterval.Value;

                request.FeteDayID = PushInfo_Parkinglotmodel.FeteDayID;
                request.RestDayID = PushInfo_Parkinglotmodel.RestDayID;
                // These fields have no source in the record and are sent as empty strings.
                request.KindID = string.Empty;
                request.UserKind = string.Empty;
                request.add1 = string.Empty;
                request.add2 = string.Empty;
                request.add3 = string.Empty;
                request.add4 = string.Empty;
                request.add5 = string.Empty;

                // model.request and ParkID are set only after every field has been copied, so a
                // failed copy never leaves a half-filled request on the model.
                model.request = request;
                model.ParkID = ParkID;
                flag = true;
            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return flag;
        }
    }
}
