/*
 * Builds a ParkingLot request describing one parking lot and its areas.
 * Push_ParkingLotInfoBase.Process loads the lot record and calls GetInfoModel, which copies the
 * lot fields and fills datas through GetDataList. GetDataList walks every AreaKd1 from the
 * business layer, collects the AreaKd2 entries under each, and turns each AreaKd2 into one Data
 * entry through GetData and GetSpaceList. GetDataList, GetData and GetSpaceList are virtual, so a
 * subclass can change how areas and spaces are listed.
 */
using CommunicationThirdService.Common;
using PMS.BLL.areaSetting;
using PMS.Model.areaSetting;
using PMS.Model.PushInfo;
using PMS.Model.ThirdService.BC;
using System;
using System.Collections.Generic;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_ParkingLotInfo.BaseInfo
{
    public class Info_BC : InfoBase
    {
        /// <summary>
        /// Both business objects are created once per instance and reused by every GetDataList
        /// call.
        /// </summary>
        private AreaKd1Business areaKd1Business = new AreaKd1Business();
        private AreaKd2Business areaKd2Business = new AreaKd2Business();

        public Info_BC()
        {
            InfoModel = new ParkingLot();
        }


        protected override bool GetInfoModel(PushInfo_Parkinglot PushInfo_Parkinglotmodel, string ParkID)
        {
            bool result = false;
            try
            {
                // The cast fails unless InfoModel is still the ParkingLot from the constructor;
                // the catch then returns false.
                InfoBase_BC tmpInfoModel = (InfoBase_BC)(ParkingLot)InfoModel;
                ParkingLot.Request request = new ParkingLot.Request();
                request.parkId = PushInfo_Parkinglotmodel.ParkinglotID;
                request.parkName = PushInfo_Parkinglotmodel.ParkinglotName;
                request.longitude = PushInfo_Parkinglotmodel.Longitude.ToString();
                request.latitude = PushInfo_Parkinglotmodel.Latitude.ToString();
                request.chargePlan = string.Empty;
                request.chargePlanImg = string.Empty;
                // TotalSpace.Value throws when TotalSpace has no value, so such a lot makes the
                // method return false through the catch.
                request.tmpSpaceCount = PushInfo_Parkinglotmodel.TotalSpace.Value;//泊车后，车位剩余数，默认为包含休闲区车位数
                request.spaceCount = PushInfo_Parkinglotmodel.TotalSpace.Value;// 总车位数
                // Address.ToString throws when Address is null, which also ends in a false result.
                request.address = PushInfo_Parkinglotmodel.Address.ToString();
                request.lanKaParkNo = PushInfo_Parkinglotmodel.ParkinglotID;
                // Without MTime the current local time is used, so the timestamp is always 14
                // digits in year, month, day, hour, minute, second order.
                request.timeStamp = PushInfo_Parkinglotmodel.MTime.HasValue ? PushInfo_Parkinglotmodel.MTime.Value.ToString("yyyyMMddHHmmss") : DateTime.Now.ToString("yyyyMMddHHmmss");
                request.signature = string.Empty;
                // Each call queries the areas again, so datas reflects the area tables at the time
                // of the push.
                request.datas = GetDataList(PushInfo_Parkinglotmodel.ParkinglotID);
                request.memo = string.Empty;
                tmpInfoModel.request = request;
                tmpInfoModel.ParkID = ParkID;
                result = true;
            }
            catch (Exception e)
            {
                MyLog.Instance.ExceptionLog(e.ToString());
            }

            return result;
        }

        protected virtual List<ParkingLot.Data>  GetDataList(string ParkID)
        {
            List<ParkingLot.Data> DataList = new List<ParkingLot.Data> { };
            List<ParkingLot.Data> Area2DataList = new List<ParkingLot.Data> { };
            // If this list is null or empty, no AreaKd2 lookups are made and datas ends up empty.
            List<AreaKd1> Area1MList = areaKd1Business.GetModelList();
            List<AreaKd2> Area2MList = new List<AreaKd2> { };
            if (Area1MList != null && Area1MList.Count > 0)
            {
                List<AreaKd2> area2MLisTtemp = null;
                foreach (var Area1M in Area1MList)
                {
                    // Each AreaKd2 query is keyed by its parent's id as text; a null result is
                    // skipped, so one parent without children does not stop the others.
                    area2MLisTtemp=areaKd2Business.GetModelList(Area1M.id.ToString());
                    if (area2MLisTtemp != null)
                    {
                        Area2MList.AddRange(area2MLisTtemp);
                    }
                }
            }


            ParkingLot.Data data = null;
            // For example, two AreaKd1 entries with three and two AreaKd2 children give five Data
            // entries, in parent order and then in the order each query returned them.
            if (Area2MList != null && Area2MList.Count > 0)
            {
                foreach (var areaKd2 in Area2MList)
                {
                    data = GetData(areaKd2);
                    if (data != null)
                    {
                        Area2DataList.Add(data);
                    }
                }
            }
            // With no usable areas, the method returns the empty list created at the start, so
            // datas is never null.
            if (Area2DataList != null && Area2DataList.Count > 0)
            {
                DataList = Area2DataList;
            }
            return  DataList;
        } 

        protected virtual  ParkingLot.Data GetData(AreaKd1 areaKd1)
        {
            ParkingLot.Data dataTmp = null;
            if (areaKd1 != null)
            {
                dataTmp = new ParkingLot.Data()
                {
                    areaName = areaKd1.name,
                    areaNo = areaKd1.id.ToString(),
                    chargePlan = string.Empty,
                    areaSpaceCount = areaKd1.maxCarNum.ToString(),//区域固定车位数
                    parentParkNo = string.Empty,
                    memo = string.Empty,
                    carPosList = new List<string> { },
                };
            }
            return dataTmp;
        }
        protected virtual  ParkingLot.Data GetData(AreaKd2 areaKd2)
        {
            ParkingLot.Data dataTmp = null;
            if (areaKd2 != null)
            {
                dataTmp = new ParkingLot.Data()
                {
                    areaName = areaKd2.name,
                    areaNo = areaKd2.id.ToString(),
                    chargePlan = string.Empty,
                    areaSpaceCount = areaKd2.maxCarNum.ToString(),//区域固定车位数
                    parentParkNo = string.Empty,
                    memo = string.Empty,
                    carPosList = GetSpaceList(areaKd2.id),
                };
            }
            return dataTmp;
        }

        /// <summary>
        /// Returns a new empty list, so every carPosList is empty unless a subclass overrides this.
        /// </summary>
        protected virtual List<string> GetSpaceList(int area2Id)
        {
            return new List<string> { };
        }

    }
}
