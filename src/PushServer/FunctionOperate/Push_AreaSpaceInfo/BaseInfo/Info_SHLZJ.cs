/*
 * Fills the SpaceInfo model held in InfoModel with a space-count request built from the parking
 * lot record. The base ProcessArea returns this method's result. Any exception while building is
 * logged and makes the result false. Examples are a null TotalSpace or SurplusSpace, or an Extend2
 * that does not convert to a 16-bit number.
 */
using CommunicationThirdService.Common;
using PMS.Model.businessSetting;
using PMS.Model.ThirdService;
using PMS.Model.ThirdService.SHLZJ;
using System;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_AreaSpaceInfo.BaseInfo
{
    /// <summary>
    /// 泊车空间区域信息数据-上海蓝之杰
    /// </summary>
    public class Info_SHLZJ : InfoBase
    {
        public Info_SHLZJ()
        {
            InfoModel = new SpaceInfo();
        }

        protected override bool GetInfoModel(PMS.Model.PushInfo.PushInfo_Parkinglot PushInfo_AreaSpaceInfomodel, string ParkID)
        {
            bool flag = false;
            try
            {
                // The cast succeeds because the constructor stores a SpaceInfo in InfoModel.
                SpaceInfo infomodel = (SpaceInfo)InfoModel;
                SpaceInfo.Request Requestmodel = new SpaceInfo.Request();
                Requestmodel.seqno = 1;
                Requestmodel.code = "161";
                Requestmodel.parkingSpotId = ParkID;
                Requestmodel.commRequest = new commRequest();
                Requestmodel.bizSn = "1";//业务序列
                Requestmodel.batchCode = "1";//批次号
                Requestmodel.actTime = DateTime.Now.ToString("yyyyMMddHHmmss");
                Requestmodel.totBerthNum = PushInfo_AreaSpaceInfomodel.TotalSpace.Value;
                Requestmodel.totRemainNum = PushInfo_AreaSpaceInfomodel.SurplusSpace.Value;
                // Convert.ToInt16 turns a null Extend2 into 0. Text such as "abc", or a value over
                // 32767, throws, and the method returns false.
                Requestmodel.guesBerthNum = Convert.ToInt16(PushInfo_AreaSpaceInfomodel.Extend2);//宾客泊位数
                Requestmodel.guestRemainNum = 0;//宾客剩余数
                Requestmodel.monthlyBerthNum = 0;//月租车泊位数
                Requestmodel.monthlyRemainNum = 0;//月租车剩余数

                // The request is stored only after every field converted, so a failure above
                // leaves InfoModel's request as it was.
                infomodel.request = Requestmodel;
                infomodel.result = new ResponseBase_SHLZJ();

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
