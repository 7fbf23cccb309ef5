/*
 * Builds a BC whitelist upload for one month-card record. GetInfoModel copies the card's owner and
 * validity fields into a single WhiteListUpload.data with status "2". GetMdKdInfo then looks up
 * the card's kind to set type and, for staggered cards, the allowed time window. The entry is
 * added, and true returned, only when that lookup succeeds.
 */
using CommunicationThirdService.Common;
using ThirdServiceLib.PushServer.FunctionOperate;
using PMS.BLL.businessSetting;
using PMS.Model.businessSetting;
using PMS.Model.PushInfo;
using PMS.Model.ThirdService.BC;
using System;
using System.Collections.Generic;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_MontCardInfo.BaseInfo
{
    public class InfoBase_BC : InfoBase
    {
        /// <summary>
        /// Lookup helpers used by GetMdKdInfo: one reads kind info by card kind id, the other reads
        /// time limits by kind id.
        /// </summary>
        protected MonCdKdInfoBusiness monCdKdInfoBuss = new MonCdKdInfoBusiness();
        protected PMS.BLL.businessSetting.MonCdLimitTmInfo monCdLimitTmInfoBuss = new PMS.BLL.businessSetting.MonCdLimitTmInfo();
        public InfoBase_BC() : base()
        {
            InfoModel = new WhiteListUpload();
        }

        protected override bool GetInfoModel(MonCdBscInfo T_PAK_Parkinglotmodel, string ParkID)
        {
            bool flag = false;
            try
            {
                PMS.Model.ThirdService.BC.InfoBase_BC model = (WhiteListUpload)InfoModel;
                // The request already on the model is reused, not created. If it is null, setting
                // datas throws and the method logs and returns false. datas is replaced on each
                // call, so only this card is sent.
                var request = (WhiteListUpload.Request)model.request;
                request.datas = new List<WhiteListUpload.data>();
                // Dates keep only the yyyy-MM-dd part and drop the time of day. recordId repeats
                // cdId, and type and staggeringTime stay empty until GetMdKdInfo fills them.
                var data = new WhiteListUpload.data()
                {
                    plateId = T_PAK_Parkinglotmodel.cdId,
                    owner = T_PAK_Parkinglotmodel.name,
                    certificate = T_PAK_Parkinglotmodel.uIdCdNum,
                    phone = T_PAK_Parkinglotmodel.phone,
                    address = T_PAK_Parkinglotmodel.uAddr,
                    effectieTime = T_PAK_Parkinglotmodel.st_tm.ToString("yyyy-MM-dd"),
                    expiredTime =  T_PAK_Parkinglotmodel.ov_tm.ToString("yyyy-MM-dd"),
                    carColor = T_PAK_Parkinglotmodel.carColor,
                    recordId = T_PAK_Parkinglotmodel.cdId,
                    carPos = string.Empty,
                    memo = string.Empty,
                    status = "2",
                    type = string.Empty,
                    staggeringTime = string.Empty,
                };
                // kd_id goes in as a string, and GetMdKdInfo converts it back with
                // Convert.ToInt32.
                if (GetMdKdInfo(ref data, T_PAK_Parkinglotmodel.kd_id.ToString()))
                {
                    request.datas.Add(data);
                }
                // If GetMdKdInfo failed, datas is empty and false is returned, while the emptied
                // list stays on the request.
                if (request.datas != null && request.datas.Count > 0)
                {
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
        /// 获取月票类型，错峰时段信息
        /// </summary>
        /// <param name="data"></param>
        /// <param name="MoncdId"></param>
        /// <returns></returns>
        protected virtual bool GetMdKdInfo(ref WhiteListUpload.data data, string MoncdId)
        {
            bool flag = false;
            // A missing kind record returns false and leaves type unset.
            MonCdKdInfo monCdKdInfo = monCdKdInfoBuss.GetModel(Convert.ToInt32(MoncdId), 1);
            if(monCdKdInfo != null)
            {
                if (monCdKdInfo.psbkSta == -3)//错峰月票
                {
                    data.type = "2";//错峰月票
                    var monCdLimitTmInfo = monCdLimitTmInfoBuss.GetModelByKdId(monCdKdInfo.id);
                    // Only the Monday limit string is read, and it must split on '|' into exactly
                    // two non-empty parts. For example, "08|18" gives "08:00-18:00". One part or
                    // three parts return false, so the card is not pushed even though type is
                    // already "2".
                    if (monCdLimitTmInfo != null && !string.IsNullOrEmpty(monCdLimitTmInfo.Monday))
                    {
                        string[] str = monCdLimitTmInfo.Monday.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                        if (str != null && str.Length == 2)
                        {
                            data.staggeringTime = str[0] + ":00-" + str[1] + ":00";
                            flag = true;
                        }
                    }
                }
                else
                {
                    // Any other status is treated as an ordinary card: type becomes "1" and the
                    // method succeeds with no time window.
                    data.type = "1";
                    flag = true;
                }
            }
            return flag;
        }
    }
}
