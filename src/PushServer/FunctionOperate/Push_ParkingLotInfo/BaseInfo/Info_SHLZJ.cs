/*
 * Builds the ParkingLot request for a lot from the parking lot record loaded by
 * Push_ParkingLotInfoBase. It fills the request through base-class casts, attaches a new
 * commRequest and a new ResponseBase_SHLZJ, and stores ParkID on the model.
 */
using PMS.Model.PushInfo;
using PMS.Model.ThirdService.SHLZJ;
using System;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_ParkingLotInfo.BaseInfo
{
    public class Info_SHLZJ : InfoBase
    {
        public Info_SHLZJ()
        {
            InfoModel = new ParkingLot();
        }

        protected override bool GetInfoModel(PushInfo_Parkinglot PushInfo_Parkinglotmodel, string ParkID)
        {
            bool result = false;
            try
            {
                // A plain cast: an InfoModel of any other type throws and the method returns
                // false.
                ParkingLot tmpInfoModel = (ParkingLot)InfoModel;
                ParkingLot.Request request = new ParkingLot.Request();
                ((CommBase)request).seqno = 1;
                // parkingSpotId gets the ParkinglotID that Process passed in.
                request.parkingSpotId = ParkID;
                request.address = PushInfo_Parkinglotmodel.Address.ToString();
                request.name = PushInfo_Parkinglotmodel.ParkinglotName;
                request.longi = PushInfo_Parkinglotmodel.Longitude.ToString();
                request.lati = PushInfo_Parkinglotmodel.Latitude.ToString();
                // MTime.Value throws when MTime has no value, so a lot without MTime is not pushed
                // here.
                request.batchCode = PushInfo_Parkinglotmodel.MTime.Value.ToString("yyyyMMddHHmmss");
                ((CommBase)request).code = "011";
                request.opentime = "24小时";
                // Extend1 is passed through unchanged as the price.
                request.price = PushInfo_Parkinglotmodel.Extend1;
                ((RequestBase_SHLZJ)request).commRequest = new commRequest();
                ((PushBase)tmpInfoModel).request =request;
                ((PushBase)tmpInfoModel).result =new ResponseBase_SHLZJ();
                tmpInfoModel.ParkID = ParkID;
                result = true;
            }
            catch (Exception e)
            {
                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(e.ToString());
            }

            return result;
        }
    }
}
