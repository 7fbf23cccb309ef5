/*
 * Builds the parking-lot description for the BC push and sends it once through the IPushInfo
 * channel given to the constructor. SendParkInfo reads the park record, GetInfoModel fills a
 * ParkingLot request from it, and GetDataList builds one data entry per second-level area.
 * GetDataList also adds up the first-level areas' maxCarNum as the space total. The model-building
 * methods are virtual, so a subclass can change what is sent without changing SendParkInfo.
 */
using System;
using System.Collections.Generic;
using PMS.Model.ThirdService.BC;
using PMS.BLL.areaSetting;
using PMS.Model.areaSetting;
using CommunicationThirdService.PushTargetType;
using PMS.Model.sysSetting;
using PMS.BLL.sysSetting;
using CommunicationThirdService.Common;

namespace ThirdServiceLib.ThirdServiceServer.TypeServer
{
    class CommonOperate_BC
    {
        #region "/******字段定义******/"
        /// <summary>
        /// This is set once by the constructor; SendParkInfo sends nothing while it is null.
        /// </summary>
        private IPushInfo _iPushInfoWork = null;
        AreaKd1Business areaKd1Business = new AreaKd1Business();
        AreaKd2Business areaKd2Business = new AreaKd2Business();
        ParkBusiness parkBusiness = new ParkBusiness();
        #endregion

        internal CommonOperate_BC(IPushInfo Push)
        {
            _iPushInfoWork = Push;
        }

        #region "/******车场区域、详情上传******/"

        /// <summary>
        /// Returns true only when the push returns a Rsp whose result is 成功. A missing park record,
        /// a null model, a null channel, a failed response or any exception all give false, and
        /// exceptions are not logged here.
        /// </summary>
        internal bool SendParkInfo()
        {
            bool isSuccess = false;
            try
            {
                Park ParkInfo = parkBusiness.GetModel();
                if (ParkInfo != null)
                {
                    ParkingLot model = GetInfoModel(ParkInfo);
                    if (model != null && _iPushInfoWork != null)
                    {
                        Rsp result = _iPushInfoWork.InfoPush(model, InfoSendTypes.主动发送);
                        if (result != null && result.result == RspResultTypes.成功)
                        {
                            isSuccess = true;
                        }
                    }
                }
            }
            catch
            { }
            return isSuccess;
        }

        /// <summary>
        /// Returns null if building the request throws; the exception is logged, and SendParkInfo
        /// then sends nothing.
        /// </summary>
        protected virtual ParkingLot GetInfoModel(Park ParkInfo)
        {
            ParkingLot model = null;
            try
            {
                ParkingLot info = new ParkingLot();
                ParkingLot.Request req = new ParkingLot.Request();
                int maxCount = 0;
                // The count is passed by ref: GetDataList adds up the first-level areas' spaces.
                List<ParkingLot.Data> dataList = GetDataList(ParkInfo.PMSID, ref maxCount);

                req.parkId = ParkInfo.PMSID;
                req.parkName = ParkInfo.name;
                req.longitude = string.Empty;
                req.latitude = string.Empty;
                req.chargePlan = string.Empty;
                req.chargePlanImg = string.Empty;
                // The temporary and total space counts both get the same sum. For example,
                // first-level areas with maxCarNum 100 and 50 give 150 for each count.
                req.tmpSpaceCount = maxCount;
                req.spaceCount = maxCount;
                req.address = string.Empty;
                req.lanKaParkNo = ParkInfo.PMSID;
                // Local time, formatted as 14 digits: year, month, day, 24-hour hour, minute and
                // second.
                req.timeStamp = DateTime.Now.ToString("yyyyMMddHHmmss");
                req.signature = string.Empty;
                req.datas = dataList;
                req.memo = "停车场基本信息";

                ((InfoBase_BC)info).request = req;
                ((InfoBase_BC)info).ParkID = ParkInfo.PMSID;
                model = info;
            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return model;
        }

        /// <summary>
        /// Adds each first-level area's maxCarNum to MaxCount, so the caller must start it at 0,
        /// and gathers the second-level areas under each. Entries are built only for second-level
        /// areas, so first-level areas appear only in the total. With no areas the result is an
        /// empty list, never null.
        /// </summary>
        protected virtual List<ParkingLot.Data> GetDataList(string ParkID, ref int MaxCount)
        {
            List<ParkingLot.Data> resultDataList = new List<ParkingLot.Data>();
            List<ParkingLot.Data> dataList = new List<ParkingLot.Data>();
            List<AreaKd1> kd1List = areaKd1Business.GetModelList();
            List<AreaKd2> kd2List = new List<AreaKd2>();
            if (kd1List != null && kd1List.Count > 0)
            {
                List<AreaKd2> kd2ListTemp = null;
                foreach (AreaKd1 itemKd1 in kd1List)
                {
                    MaxCount += itemKd1.maxCarNum;
                    kd2ListTemp = areaKd2Business.GetModelList(itemKd1.id.ToString());
                    if (kd2ListTemp != null)
                    {
                        kd2List.AddRange(kd2ListTemp);
                    }
                }
            }
            ParkingLot.Data itemTempData = null;
            if (kd2List != null && kd2List.Count > 0)
            {
                foreach (AreaKd2 itemKd2 in kd2List)
                {
                    itemTempData = GetData(itemKd2);
                    if (itemTempData != null)
                    {
                        dataList.Add(itemTempData);
                    }
                }
            }
            if (dataList != null && dataList.Count > 0)
            {
                resultDataList = dataList;
            }
            return resultDataList;
        }

        protected virtual ParkingLot.Data GetData(AreaKd1 areaKd1)
        {
            ParkingLot.Data model = null;
            if (areaKd1 != null)
            {
                model = new ParkingLot.Data
                {
                    areaName = areaKd1.name,
                    areaNo = areaKd1.id.ToString(),
                    chargePlan = string.Empty,
                    areaSpaceCount = areaKd1.maxCarNum.ToString(),
                    parentParkNo = string.Empty,
                    memo = string.Empty,
                    carPosList = new List<string>()
                };
            }
            return model;
        }

        protected virtual ParkingLot.Data GetData(AreaKd2 areaKd2)
        {
            ParkingLot.Data model = null;
            if (areaKd2 != null)
            {
                // parentParkNo links each entry to its first-level area by id, and carPosList
                // comes from GetSpaceList.
                model = new ParkingLot.Data
                {
                    areaName = areaKd2.name,
                    areaNo = areaKd2.id.ToString(),
                    chargePlan = string.Empty,
                    areaSpaceCount = areaKd2.maxCarNum.ToString(),
                    parentParkNo = areaKd2.areaKd1_id.ToString(),
                    memo = string.Empty,
                    carPosList = GetSpaceList(areaKd2.id)
                };
            }
            return model;
        }

        /// <summary>
        /// Returns an empty list, so carPosList stays empty unless a subclass overrides this
        /// method.
        /// </summary>
        protected virtual List<string> GetSpaceList(int area2Id)
        {
            List<string> listResult = new List<string>();
            return listResult;
        }
        #endregion
    }
}
