/*
 * Applies monthly-card renewals from a decrypted JSON document. Each monthList entry becomes a
 * charge record with the paid amount and the covered days. When that record is added, the card's
 * base record gets its last-done time set to now. Nothing here catches parse or conversion errors,
 * so one bad entry stops the loop and the exception reaches the base class. When the loop
 * finishes, the result is false.
 */
using System;
using PMS.BLL.businessSetting;
using PMS.BLL.parkCharges;
using PMS.Model.businessSetting;
using PMS.Model.parkCharges;
using Newtonsoft.Json.Linq;
using CommunicationThirdService.Common;
using Common;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_CardFeeChange
{
    /// <summary>
    /// 泊车服务器推送月租车续费
    /// </summary>
    public class Push_CardFeeChange : Push_CardFeeChangeBase
    {
        private static readonly MonCdBscInfoBusiness monCdBscInfoBusiness = new MonCdBscInfoBusiness();

        protected override bool GetInfoModel(string fileInfo)
        {
            JObject pushData = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(fileInfo);
            JArray jdata = JArray.Parse(pushData["monthList"].ToString());
            for (int i = 0; i < jdata.Count; i++)
            {
                JObject pushData2 = JObject.Parse(jdata[i].ToString());
                MonCdAddMonInfoTemp monCdModel = new MonCdAddMonInfoTemp();
                monCdModel.cashierCode = "001";
                monCdModel.cdId = pushData2["carNo"].ToString();
                monCdModel.doTm = Common.ConvertStringToDateTime(pushData2["payTime"].ToString());
                monCdModel.payPcAdr = "";
                // payFee is read as an integer in cents and divided by 100. For example, "15050"
                // gives 150.5 for both shouldPay and realPay.
                monCdModel.shouldPay = Convert.ToInt32(pushData2["payFee"].ToString()) / 100f;
                monCdModel.realPay = Convert.ToInt32(pushData2["payFee"].ToString()) / 100f;
                monCdModel.dealStyle = 1;

                DateTime startTime = Common.ConvertStringToDateTime(pushData2["startTime"].ToString());
                DateTime endTime = Common.ConvertStringToDateTime(pushData2["endTime"].ToString());

                // Days counts whole days only. For example, a span of 30 days and 23 hours gives
                // 30.
                monCdModel.PresentPay = (endTime - startTime).Days;//在PresentPay保存续的天数

                MonCdAddMonInfoTempBusiness tempbuss = new MonCdAddMonInfoTempBusiness();
                // The base record is updated only when Add returns 0 and the card lookup returns a
                // record.
                if (tempbuss.Add(monCdModel, startTime, endTime) == 0)
                {
                    MonCdBscInfo info = GetMonCdBscInfoModel(monCdModel.cdId);
                    if (info != null)
                    {
                        new MonCdBscInfoBusiness().Update(info);
                    }
                }
            }
            return false;
        }

        private MonCdBscInfo GetMonCdBscInfoModel(string cdid)
        {
            try
            {
                // A lookup that throws returns null, so no update is made. lastDoTm is stamped
                // with the current time, not with payTime.
                MonCdBscInfo monCdBscInfo = monCdBscInfoBusiness.GetModel(cdid, "");
                if (monCdBscInfo != null)
                {
                    try
                    {
                        monCdBscInfo.lastDoTm = DateTime.Now;
                    }
                    catch { }
                }
                return monCdBscInfo;
            }
            catch
            {
                return null;
            }
        }
    }
}
