/*
 * Reports a parking lot's total and remaining space counts to a queue-based receiver and checks
 * the reply. garnerio_upCarSpaces loads the lot through Process, builds a signed, double-encoded
 * JSON payload plus queue routing settings in upCarSpaces, sends it with
 * Transmission_RabbitMq.SendMsg, and returns true only when the unwrapped reply carries code
 * 000000. The receiver address and port come from the PushServerInfo argument, and its AddMessage1
 * value is the lot identifier.
 */
using System;
using System.Collections.Generic;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_QF
{
    //Push_QF-----------------------
    /// <summary>
    /// 总剩余空车位数量的提交
    /// </summary>
    public class garnerio_upCarSpaces_json : FunctionOperate.Push_QF.base_qf
    {
        /// <summary>
        /// 总剩余空车位的数量的提交
        /// </summary>
        public bool garnerio_upCarSpaces(PMS.Model.PushInfo.PushServerInfo PushServerInfo)
        {
            // A null lot model returns false without sending anything.
            PMS.Model.PushInfo.PushInfo_Parkinglot TempModel = Process();
            if (TempModel != null)
            {
                string Msg = CommunicationThirdService.PushStyle.Transmission_RabbitMq.SendMsg(upCarSpaces(PushServerInfo, TempModel));
                if (!string.IsNullOrEmpty(Msg))
                {
                    // The reply arrives as a quoted, escaped JSON string; dropping backslashes and
                    // then the first and last characters turns "{\"code\":\"000000\"}" into
                    // {"code":"000000"}.
                    Msg = Msg.Replace("\\", "");
                    Msg = Msg.Remove(0, 1);
                    Msg = Msg.Remove(Msg.Length - 1, 1);

                    // Only code 000000 counts as success; a reply that is not JSON makes Parse
                    // throw, and nothing here catches it.
                    if (Newtonsoft.Json.Linq.JObject.Parse(Msg)["code"].ToString() == "000000")
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// 总剩余空车位的数量的提交
        /// </summary>
        private CommunicationThirdService.PushStyle.PushStyleModel_Mq upCarSpaces(PMS.Model.PushInfo.PushServerInfo PushServerInfo, PMS.Model.PushInfo.PushInfo_Parkinglot TempModel)
        {
            Newtonsoft.Json.Linq.JObject JsonSpaces = new Newtonsoft.Json.Linq.JObject();
            // AddMessage1 on the server record supplies the lot sequence value, which also feeds
            // the signature.
            string ServerId = PushServerInfo.AddMessage1;
            JsonSpaces.Add("parkingLotSeq", ServerId);
            JsonSpaces.Add("totalParkingSpace", TempModel.TotalSpace);
            JsonSpaces.Add("totalNormalParkingSpace", TempModel.TotalSpace);
            JsonSpaces.Add("totalFixedVipParkingSpace", TempModel.TotalSpace);
            // Every "remaining" field carries the same SurplusSpace figure, sent as a string, while
            // the totals are sent as numbers.
            JsonSpaces.Add("totalRemainingParkingSpace", TempModel.SurplusSpace.ToString());
            JsonSpaces.Add("userTotalRemainingParkingSpace", TempModel.SurplusSpace.ToString());
            JsonSpaces.Add("totalRemainingParkingSpaceCorrection", TempModel.SurplusSpace.ToString());
            JsonSpaces.Add("fixedVipParkingSpaceRemaining", TempModel.SurplusSpace.ToString());
            JsonSpaces.Add("totalNormalParkingSpaceRemaining", TempModel.SurplusSpace.ToString());
            JsonSpaces.Add("cartype", "1");
            Newtonsoft.Json.Linq.JArray JsonParkingSpaceChangeInfoAPP = new Newtonsoft.Json.Linq.JArray();
            Newtonsoft.Json.Linq.JObject JsonParkingSpaceChangeInfoAPP2 = new Newtonsoft.Json.Linq.JObject();
            JsonParkingSpaceChangeInfoAPP2.Add("carSpaceNumber", "0");
            JsonParkingSpaceChangeInfoAPP2.Add("carSpaceStatus", "0");
            JsonParkingSpaceChangeInfoAPP2.Add("carNum", "");
            JsonParkingSpaceChangeInfoAPP.Add(JsonParkingSpaceChangeInfoAPP2);


            // The sign is a fixed string followed by ServerId, hashed by base_qf.Md532 and
            // upper-cased, and is added before the object is serialized.
            string strMd5 = "SIGN_SECRET_PLACEHOLDER" + ServerId;
            strMd5 = FunctionOperate.Push_QF.base_qf.Md532(strMd5, "").ToUpper();
            JsonSpaces.Add("sign", strMd5);
            string strJsonString = Newtonsoft.Json.JsonConvert.SerializeObject(JsonSpaces);

            Newtonsoft.Json.Linq.JObject JsonSpaces2 = new Newtonsoft.Json.Linq.JObject();
            JsonSpaces2.Add("tmp", strJsonString);
            strJsonString = Newtonsoft.Json.JsonConvert.SerializeObject(JsonSpaces2);
            // Wrapping in {"tmp": ...} and cutting the first 7 characters and the final brace
            // leaves the inner JSON as a quoted string literal, e.g. {"tmp":"{\"a\":1}"} becomes
            // "{\"a\":1}".
            strJsonString = strJsonString.Substring(7, strJsonString.Length - 8);

            // Port is parsed with int.Parse, so a non-numeric Port throws out of this method.
            return new CommunicationThirdService.PushStyle.PushStyleModel_Mq()
            {
                HostName = PushServerInfo.IPAddress,
                Port = int.Parse(PushServerInfo.Port),
                exchange = "garnerio.report.directExchange.json",
                replyQueueName = "garnerio_upCarSpaces_json",
                routingKey = "garnerio.upCarSpaces.report.json",
                jsondata = strJsonString
            };

        }

        private PMS.Model.PushInfo.PushInfo_Parkinglot Process()
        {


            // A new PushInfo business object is created on each call.
            PMS.BLL.ThirdService.PushInfo PushInfobuss = new PMS.BLL.ThirdService.PushInfo();


            PMS.Model.PushInfo.PushInfo_Parkinglot T_PAK_Parkinglotmodel = PushInfobuss.GetModel_ParkinglotInfo("");


            return T_PAK_Parkinglotmodel;
        }
    }
}
