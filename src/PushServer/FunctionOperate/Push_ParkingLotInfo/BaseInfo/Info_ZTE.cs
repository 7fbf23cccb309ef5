/*
 * Maps a stored parking lot record onto a single element of a fresh ZTE baseinfo request and sets
 * the model's ParkID to the id passed in. Counts and times pass through as they are. Any exception
 * is logged and gives false.
 */
using CommunicationThirdService.Common;
using ThirdServiceLib.PushServer.FunctionOperate;
using PMS.Model.PushInfo;
using PMS.Model.ThirdService.ZTE;
using System;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_ParkingLotInfo.BaseInfo
{
    public class Info_ZTE : InfoBase
    {
        public Info_ZTE() : base()
        {
            InfoModel = new baseinfo();
        }

        protected override bool GetInfoModel(PushInfo_Parkinglot PushInfo_Parkinglotmodel, string ParkID)
        {
            bool flag = false;
            try
            {
                InfoBase_ZTE model = (baseinfo)InfoModel;
                var request = new baseinfo.Request();

                var element = new baseinfo.Request.element();
                element.parkinglotId = PushInfo_Parkinglotmodel.ParkinglotID;
                element.name = PushInfo_Parkinglotmodel.ParkinglotName;
                // Unlike the SPT mapping, the coordinates go through ToString rather than .Value.
                // So a null longitude or latitude becomes an empty string instead of throwing.
                element.longitude = PushInfo_Parkinglotmodel.Longitude.ToString();
                element.latitude = PushInfo_Parkinglotmodel.Latitude.ToString();
                element.servicephone = PushInfo_Parkinglotmodel.TEL;
                element.address = PushInfo_Parkinglotmodel.Address;
                element.province = PushInfo_Parkinglotmodel.ProvinceName;
                element.city = PushInfo_Parkinglotmodel.CityName;
                element.area = PushInfo_Parkinglotmodel.DistrictName;
                // TotalSpace is assigned without .Value, so a null total reaches the element as
                // null.
                element.total = PushInfo_Parkinglotmodel.TotalSpace;
                // free is the SurplusSpace count and is null when it is null; for example 200
                // total and 150 surplus gives 150.
                element.free = PushInfo_Parkinglotmodel.SurplusSpace;
                element.inNum = PushInfo_Parkinglotmodel.InNum;
                element.outNum = PushInfo_Parkinglotmodel.OutNum;
                element.startTime = PushInfo_Parkinglotmodel.StartTm;
                element.endTime = PushInfo_Parkinglotmodel.EndTm;

                // elements holds this one element, not a list. The request and ParkID are set on
                // the model only after the whole mapping succeeds.
                request.elements = element;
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
