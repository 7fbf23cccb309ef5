/*
 * Parses a decrypted pay-note JSON object and reads the plate, pay time, fees, pay type and local
 * id from each entry of its payList array; the method returns false for every input it gets
 * through.
 */
using CommunicationThirdService.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PayNote
{
    public class Push_PayNote : Push_PayNoteBase
    {
        protected override bool GetInfoModel(string fileInfo)
        {
            // The text is parsed by JsonConvert and re-serialized before JObject.Parse, so it must
            // be a JSON object holding a payList array; a missing key makes ToString on null throw
            // here.
            JArray array = JArray.Parse(JObject.Parse(JsonConvert.DeserializeObject(fileInfo).ToString())["payList"].ToString());
            for (int i = 0; i < array.Count; i++)
            {
                JObject model = JObject.Parse(array[i].ToString());
                string carNo = model["carNo"].ToString();
                string payTime = model["payTime"].ToString();//缴费时间戳
                string fullFee = model["fullFee"].ToString();//全额
                // Numeric fields are converted only when non-empty, but a value such as "12.5"
                // makes Convert.ToInt32 throw; the exception reaches ProcessArea's catch, which
                // logs it before the file is deleted.
                if (!string.IsNullOrEmpty(fullFee))
                {
                    int full = Convert.ToInt32(fullFee);
                }
                string payFee = model["payFee"].ToString();//实收
                if (!string.IsNullOrEmpty(payFee))
                {
                    int payFees = Convert.ToInt32(payFee);
                }
                string payType = model["payType"].ToString();//支付方式
                if (!string.IsNullOrEmpty(payType))
                {
                    int payTypes = Convert.ToInt32(payType);
                }
                try
                {
                    string localId = model["localId"].ToString();
                }
                catch
                {
                }

                Common.ConvertStringToDateTime(payTime);
            }
            return false;
        }
    }
}
