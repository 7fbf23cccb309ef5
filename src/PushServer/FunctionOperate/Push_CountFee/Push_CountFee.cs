/*
 * Turns a JSON text holding a countList array into the CountFee request on the shared InfoModel.
 * Each array entry is converted to a feeInfo in the same order, and the array becomes
 * request.list. Any parse or conversion error is logged, the method returns false, and
 * model.request is left as it was.
 */
using CommunicationThirdService.Common;
using ThirdServiceLib.PushServer.FunctionOperate;
using PMS.BLL.AccountLineParseRule;
using PMS.Model.ThirdService.BlackCat;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_CountFee
{
    public class Push_CountFee : Push_CountFeeBase
    {
        public Push_CountFee() : base()
        {
            InfoModel = new CountFee();
        }
 
        protected override bool GetInfoModel(string fileInfo, string ParkID)
        {
            bool flag = false;
            try
            {
                CountFee model = (CountFee)InfoModel;
                CountFee.Request request = new CountFee.Request();

                var info = JsonConvert.DeserializeObject(fileInfo) as JObject;

                // If the text is not a JSON object, or it has no countList key, this line throws
                // and the catch returns false. An empty array gives an empty list and still
                // returns true.
                JArray countList = JArray.Parse(info["countList"].ToString());

                CountFee.feeInfo[] info_array = new CountFee.feeInfo[countList.Count];

                for (int i = 0; i < countList.Count; i++)
                {
                    // Every entry must have a carNo key; if one lacks it, the read throws and the
                    // whole batch is rejected.
                    string carNo = JObject.Parse(countList[i].ToString())["carNo"].ToString();
                    info_array[i] = countList[i].ToObject<CountFee.feeInfo>();
                }

                request.list = info_array;
                model.request = request;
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
