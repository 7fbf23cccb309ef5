/*
 * Builds a BlackCat CarInfo batch with one MonthCardPara per month-card record. It does this
 * through the list overload of GetInfoModel, which the base ProcessList calls. CheckResult accepts
 * or rejects the whole batch according to the reply code. Vehicle attributes the record does not
 * supply are sent as zero or empty.
 */
using CommunicationThirdService.Common;
using ThirdServiceLib.PushServer.FunctionOperate;
using PMS.Model.businessSetting;
using PMS.Model.PushInfo;
using PMS.Model.ThirdService;
using PMS.Model.ThirdService.BlackCat;
using System;
using System.Collections.Generic;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_MontCardInfo.BaseInfo
{
    public class InfoBase_BlackCat: InfoBase  
    {
        public InfoBase_BlackCat() : base()
        {
            InfoModel = new CarInfo();
            // The single-record GetInfoModel is not overridden, so the base Process path returns
            // false for this class.
            pushMode = 1;
        }
        protected override bool GetInfoModel(List<MonCdBscInfo> T_PAK_ParkinglotmodelList, List<string> ParkID)
        {
            bool flag = false;
            try
            {
                CarInfo model = (CarInfo)InfoModel;
                var request = new CarInfo.Request();
                request.monthCarList = new List<CarInfo.MonthCardPara>();
                CarInfo.MonthCardPara t_info = null;
                foreach (MonCdBscInfo data in T_PAK_ParkinglotmodelList)
                {
                    t_info = new CarInfo.MonthCardPara();
                    t_info.carNo = data.cdId;
                    t_info.carType = 0;
                    t_info.carNoColor = 0;
                    t_info.carColor = 0;
                    t_info.carMaker = 0;
                    t_info.carMakerType = "";
                    t_info.certificateId = "";

                    // custCode, propertyCode and monthTypeId come from cdCode, carType and kd_id,
                    // and start and end times go through Common.GetTimeStamp.
                    t_info.custCode = data.cdCode;
                    t_info.propertyCode = data.carType;
                    t_info.startTime = Common.GetTimeStamp(data.st_tm);
                    t_info.endTime = Common.GetTimeStamp(data.ov_tm);
                    t_info.monthTypeId = data.kd_id.ToString();
                   
                    request.monthCarList.Add(t_info);
                }
                // An empty input list leaves model.request untouched and returns false.
                if (request.monthCarList.Count > 0)
                {
                    model.request = request;
                    flag = true;
                }
            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return flag;
        }
        protected override List<PushInfoDetail> CheckResult(List<PushInfoDetail> detail, ResultBase model)
        {
            var list = new List<PushInfoDetail>();
            var resp = (CarInfo.Result)model;
            // A non-null result with code "0" returns every detail passed in, and anything else
            // returns an empty list. A result of another type makes the cast throw.
            if (resp != null && resp.code == "0")
            {
                list = detail;

            }
            return list;
        }
    }
}
