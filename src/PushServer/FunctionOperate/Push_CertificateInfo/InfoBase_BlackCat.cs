/*
 * Builds the batch license plate request and judges the reply. The list form of GetInfoModel
 * copies each plate record field by field into the request list, turning the three dates into
 * timestamp strings. It stores the request in InfoModel only when at least one plate was copied.
 * CheckResult treats the reply as all or nothing. Only the list form is overridden, so the base's
 * single-record Process path returns false for this class.
 */
using CommunicationThirdService.Common;
using PMS.Model.businessSetting;
using PMS.Model.PushInfo;
using PMS.Model.ThirdService;
using PMS.Model.ThirdService.BlackCat;
using PMS.Model.ThirdService.SHLZJ;
using System;
using System.Collections.Generic;
using LicensePlate = PMS.Model.ThirdService.BlackCat.LicensePlate;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_CertificateInfo
{
    /// <summary>
    /// 泊车推送车牌信息----黑猫
    /// </summary>
    public class InfoBase_BlackCat : InfoBase
    {
        public InfoBase_BlackCat()
        {
            InfoModel = new LicensePlate();
            pushMode = 1;
        }

        protected override bool GetInfoModel(List<PMS.Model.businessSetting.LicensePlate> T_PAK_ParkinglotmodelList, List<string> ParkID)
        {
            bool flag = false;

            try
            {
                // The cast holds because the constructor stores a BlackCat LicensePlate in
                // InfoModel.
                LicensePlate LicensePlateModel = (LicensePlate)InfoModel;
                LicensePlate.Request requestmodel = new LicensePlate.Request();
                requestmodel.list = new List<LicensePlate.licensePlate>();
                LicensePlate.licensePlate RequestModel = null;
                foreach (PMS.Model.businessSetting.LicensePlate T_PAK_Parkinglotmodel in T_PAK_ParkinglotmodelList)
                {
                    RequestModel = new LicensePlate.licensePlate();
                    RequestModel.address = T_PAK_Parkinglotmodel.Address;
                    RequestModel.agency = T_PAK_Parkinglotmodel.Agency;
                    RequestModel.cardNo = T_PAK_Parkinglotmodel.CardNo;
                    RequestModel.carNo = T_PAK_Parkinglotmodel.CarNo;
                    RequestModel.carNoPicUrl = T_PAK_Parkinglotmodel.CarNoPicUrl;
                    RequestModel.carPicUrl = T_PAK_Parkinglotmodel.CarPicUrl;
                    RequestModel.checkRecord = T_PAK_Parkinglotmodel.CheckRecord;
                    RequestModel.CheCode = T_PAK_Parkinglotmodel.CheCode;
                    RequestModel.City = T_PAK_Parkinglotmodel.City;
                    RequestModel.curbWeight = T_PAK_Parkinglotmodel.CurbWeight;
                    RequestModel.engineNo = T_PAK_Parkinglotmodel.EngineNo;
                    // GetTimeStamp is called twice per date. A null result becomes an empty
                    // string, so these three fields never carry null.
                    RequestModel.expireEnd = Common.GetTimeStamp(T_PAK_Parkinglotmodel.ExpireEnd) == null ? "" : Common.GetTimeStamp(T_PAK_Parkinglotmodel.ExpireEnd);
                    RequestModel.expireStart = Common.GetTimeStamp(T_PAK_Parkinglotmodel.ExpireStart) == null ? "" : Common.GetTimeStamp(T_PAK_Parkinglotmodel.ExpireStart);
                    RequestModel.issueTime = Common.GetTimeStamp(T_PAK_Parkinglotmodel.IssueTime) == null ? "" : Common.GetTimeStamp(T_PAK_Parkinglotmodel.IssueTime);
                    RequestModel.fileCode = T_PAK_Parkinglotmodel.FileCode;
                    RequestModel.insurance = T_PAK_Parkinglotmodel.Insurance;
                    RequestModel.limitDriveNum = T_PAK_Parkinglotmodel.LimitDriveNum;
                    RequestModel.mobilePhone = T_PAK_Parkinglotmodel.MobilePhone;
                    RequestModel.name = T_PAK_Parkinglotmodel.Name;
                    RequestModel.picUrl = T_PAK_Parkinglotmodel.PicUrl;
                    RequestModel.Remark = T_PAK_Parkinglotmodel.Remark;
                    RequestModel.sex = T_PAK_Parkinglotmodel.Sex;
                    RequestModel.type = T_PAK_Parkinglotmodel.Type;

                    requestmodel.list.Add(RequestModel);
                }

                // An empty input list returns false and leaves InfoModel's request unchanged. An
                // exception while copying is logged and also returns false, without storing the
                // partial request.
                if (requestmodel.list.Count > 0)
                {
                    LicensePlateModel.request = requestmodel;
                    flag = true;
                }
            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }

            return flag;
        }

        /// <summary>
        /// 根据返回结果检查返回结果是否正确
        /// </summary>
        /// <param name="detail">推送数据</param>
        /// <param name="model">返回结果</param>
        /// <returns>返回成功推送集合</returns>
        protected override List<PMS.Model.PushInfo.PushInfoDetail> CheckResult(List<PMS.Model.PushInfo.PushInfoDetail> detail, ResultBase model)
        {
            List<PMS.Model.PushInfo.PushInfoDetail> resultDetail = new List<PMS.Model.PushInfo.PushInfoDetail>();
            // The reply must be a LicensePlate.Result: any other type throws InvalidCastException,
            // and a null reply gives an empty list. Code "0" returns the whole input list as
            // pushed, and any other code returns none, so the batch succeeds or fails as one.
            LicensePlate.Result blackCatResult = (LicensePlate.Result)model;
            if (blackCatResult != null && blackCatResult.code == "0")
            {
                resultDetail = detail;
            }

            return resultDetail;
        }
    }
}
