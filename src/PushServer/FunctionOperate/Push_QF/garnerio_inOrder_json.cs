/*
 * Pushes queued QF entries one record at a time. garnerio_inOrder first takes the first queued
 * temporary-car item through Process, then the first queued monthly-car item through Process_Mon.
 * For each record it finds, it builds an entry or exit message and sends it over RabbitMQ. Both
 * lookups write into the same detail variable by reference, so the temporary-car send and its
 * deletion must finish before Process_Mon replaces it. A message body is the signed JSON object
 * serialized twice and trimmed to a quoted, escaped string, and IsSuccess undoes that wrapping on
 * the reply.
 */
#region 引用命名空间
using CommunicationThirdService;
using CommunicationThirdService.Common;
using CommunicationThirdService.PushStyle;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PMS.BLL.parkCharges;
using PMS.BLL.ThirdService;
using PMS.Model.PushInfo;
using System;
using System.Collections.Generic;
using System.Data;
using PushInfoDetail = PMS.Model.PushInfo.PushInfoDetail;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_QF
{
    /// <summary>
    /// 服务
    /// </summary>
    public class garnerio_inOrder_json : base_qf
    {
        #region 推送处理
        /// <summary>
        /// 推送处理
        /// </summary>
        /// <param name="PushServerInfo">推送服务器信息</param>
        /// <returns></returns>
        public bool garnerio_inOrder(global::PMS.Model.PushInfo.PushServerInfo PushServerInfo)
        {
            // detail starts as a blank entry and is filled by Process only when the queue holds a
            // temporary-car item; the same variable is later handed to Process_Mon.
            PushInfoDetail detail = new PushInfoDetail();
            // Null here covers three cases: no queued item, a queue item whose record no longer
            // exists (that item is then deleted), or an exception that Process caught and logged.
            PushInfo_TmpCdInOutInfoTemp TempModel = this.Process(ref detail);

            if (TempModel != null)
            {
                #region 组织数据并上报服务
                //0:入场，1:出场
                PushStyleModel_Mq pushmq;
                // dealTag 0 selects the entry message; any other value, not only 1, selects the
                // exit message.
                if (TempModel.dealTag == 0)
                {
                    pushmq = this.InOrder(PushServerInfo, TempModel);
                }
                else
                {
                    pushmq = this.OutOrder(PushServerInfo, TempModel);
                }

                #region Mq 发送 
                // The queue item is deleted only when the reply code is 000000, so an empty reply
                // or any other code leaves it queued and the same record is sent again on a later
                // call. Exceptions from SendMsg or from parsing in IsSuccess are not caught here.
                if (IsSuccess(Transmission_RabbitMq.SendMsg(pushmq))) ///消息的分发
                    new global::PMS.BLL.ThirdService.PushInfoDetail().Delete(detail);
                #endregion

                #endregion


            }

            // Process_Mon overwrites detail only when its own list is non-empty; if the list is
            // empty, detail still holds the temporary-car item, but TempModel_Mon is then null and
            // nothing below uses it.
            PushInfo_MonCdInOutInfoTemp TempModel_Mon = this.Process_Mon(ref detail);

            if (TempModel_Mon != null)
            {

                #region 组织数据并上报服务
                //0:入场，1:出场
                PushStyleModel_Mq pushmq;
                if (TempModel_Mon.dealTag == 0)
                {
                    pushmq = this.InOrder(PushServerInfo, TempModel_Mon);
                }
                else
                {
                    pushmq = this.OutOrder(PushServerInfo, TempModel_Mon);
                }



                #region Mq 发送 
                if (IsSuccess(Transmission_RabbitMq.SendMsg(pushmq))) ///消息的分发
                    new global::PMS.BLL.ThirdService.PushInfoDetail().Delete(detail);
                #endregion

                #endregion


            }
            return false;
        }
        #endregion
        /// <summary>
        /// 应答的 code 为 000000 时成功；应答与 garnerio_upCarSpaces_json 的相同，是带转义引号的 JSON 字符串
        /// </summary>
        private static bool IsSuccess(string Msg)
        {
            // The reply string comes from Transmission_RabbitMq.SendMsg; null or empty counts as
            // failure.
            if (string.IsNullOrEmpty(Msg))
                return false;
            // Every backslash is removed, which turns escaped quotes back into plain quotes; a
            // backslash inside a value is removed as well. Example: "{\"code\":\"000000\"}" with
            // its outer quotes becomes "{"code":"000000"}".
            Msg = Msg.Replace("\\", "");
            // Dropping the first and then the last character removes the outer quotes, leaving
            // {"code":"000000"}; a one-character reply throws at the second Remove because the
            // index becomes -1.
            Msg = Msg.Remove(0, 1);
            Msg = Msg.Remove(Msg.Length - 1, 1);
            // Text that is not a JSON object throws from Parse, and a missing code property yields
            // null, so the ToString call throws.
            return JObject.Parse(Msg)["code"].ToString() == "000000";
        }
        /// <summary>
        /// Builds the exit message for a monthly-car record: sums its fee rows into bill totals,
        /// lists each row as a payment record, then signs and wraps the body for the outOrder
        /// routing key. Differs from the temporary-car overload in writing per-row amounts as
        /// numbers, adding a zeroed coupon entry, using cardType "3" and taking tollCollectorTime
        /// from outTm.
        /// </summary>
        private PushStyleModel_Mq OutOrder(global::PMS.Model.PushInfo.PushServerInfo PushServerInfo, PushInfo_MonCdInOutInfoTemp TempModel)
        {

            JArray ja = new JArray();
            // Fee rows are looked up by the record's serialNum; the other arguments are fixed.
            DataSet ds = new PMS.BLL.parkCharges.AddMonToTmpDealTemp().GetAddMonToTmpDealTemp("", "", 2, 1, 100, TempModel.serialNum, -1, "");
            decimal totalAmount = 0;   //总账单金额, 停车费 +附加费用
            decimal amountRreceivable = 0;  //应收金额，即附加费用
            decimal discountAmount = 0;  // 折扣金额
            decimal actualReceivable = 0;  //实收金额
            // When ds is null or its first table has no rows, ja stays empty and all four totals
            // stay 0, so the message reports "0.00" amounts with an empty paymentRecordList.
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    JObject jo = new JObject();
                    string paymentMode = dt.Rows[i]["Remark"].ToString();
                    // A Remark value of 3 is sent as paymentMode 5; every other Remark value
                    // passes through unchanged.
                    if (paymentMode == "3")
                    {
                        paymentMode = "5"; //在场支付
                    }

                    // totalAmount and amountRreceivable both add addMonLater, so they always end
                    // equal. Example: rows with addMonLater 5 and 10, ptickets 2 and 0, addMonReal
                    // 3 and 10 give 15.00, 15.00, 2.00 and 13.00. decimal.Parse throws on an empty
                    // or non-numeric cell, and nothing up to garnerio_inOrder catches it, so the
                    // queue item stays.
                    totalAmount += decimal.Parse(dt.Rows[i]["addMonLater"].ToString());
                    amountRreceivable += decimal.Parse(dt.Rows[i]["addMonLater"].ToString());
                    discountAmount += decimal.Parse(dt.Rows[i]["ptickets"].ToString());
                    actualReceivable += decimal.Parse(dt.Rows[i]["addMonReal"].ToString());

                    // Per-row amounts are written as JSON numbers, while the totals further down
                    // are formatted strings.
                    jo.Add("amountRreceivable", decimal.Parse(dt.Rows[i]["addMonLater"].ToString()));
                    jo.Add("actualReceivable", decimal.Parse(dt.Rows[i]["addMonReal"].ToString()));
                    jo.Add("discountAmount", decimal.Parse(dt.Rows[i]["ptickets"].ToString()));
                    // payTime comes from the addmsg3 column; a cell that Convert.ToDateTime cannot
                    // read throws.
                    jo.Add("payTime", Convert.ToDateTime(dt.Rows[i]["addmsg3"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));
                    jo.Add("payStatus", "1");
                    jo.Add("payOrigin", "1");
                    jo.Add("paymentMode", paymentMode);
                    jo.Add("tollCollectorAccout", dt.Rows[i]["addMonUserCode"].ToString());
                    jo.Add("billNumber", dt.Rows[i]["id"].ToString());

                    // Each payment record carries exactly one coupon entry whose fields are all
                    // zero or empty.
                    JArray ja_coupon = new JArray();
                    JObject jo_coupon = new JObject();
                    jo_coupon.Add("couponType", 0);
                    jo_coupon.Add("couponName", "");
                    jo_coupon.Add("couponValue", "0");
                    jo_coupon.Add("couponCode", "");
                    jo_coupon.Add("couponOriginType", "0");
                    ja_coupon.Add(jo_coupon);

                    jo.Add("couponList", ja_coupon);

                    ja.Add(jo);
                }
            }

            JObject jobj = new JObject();
            // AddMessage1 serves both as parkingLotSeq and as the only varying part of the sign
            // input.
            string parkingLotSeq = PushServerInfo.AddMessage1;//千方的停车场唯一ID，这里目前是标识推送数据的ID
            jobj.Add("parkingLotSeq", parkingLotSeq);
            jobj.Add("carParkName", PushServerInfo.AddMessage2);  //停车场
            jobj.Add("carNum", TempModel.inCarNo);
            jobj.Add("correctCarNum", TempModel.inCarNo);
            jobj.Add("recordNum", TempModel.serialNum);  //序列号 入场唯一标识
            // stoppingTime is added as leaveTm itself, so its JSON type follows whatever leaveTm
            // holds; the temporary-car overload sends leaveTm.ToString() instead.
            jobj.Add("stoppingTime", TempModel.leaveTm);

            // The "0.00" format always gives two decimal places, for example 15 becomes "15.00";
            // the separator comes from the current culture.
            jobj.Add("totalAmount", totalAmount.ToString("0.00"));
            jobj.Add("amountReceivable", amountRreceivable.ToString("0.00"));
            jobj.Add("discountAmount", discountAmount.ToString("0.00"));
            jobj.Add("actualReceivable", actualReceivable.ToString("0.00"));

            jobj.Add("cardNum", ""); //卡号
            jobj.Add("isPay", "1");
            jobj.Add("cardType", "3");  //车牌小车1，大车2   其他（月卡，固定车和卡片类型）
            // Times use yyyy-MM-dd HH:mm:ss on a 24-hour clock; if outTm is null,
            // Convert.ToDateTime yields DateTime.MinValue and the field reads 0001-01-01 00:00:00.
            jobj.Add("tollCollectorTime", Convert.ToDateTime(TempModel.outTm).ToString("yyyy-MM-dd HH:mm:ss"));
            jobj.Add("cardTypeName", "");
            jobj.Add("enterTime", Convert.ToDateTime(TempModel.inTm).ToString("yyyy-MM-dd HH:mm:ss"));
            jobj.Add("enterChannel", TempModel.inDevAdr);
            jobj.Add("enterChannelName", TempModel.inDevAdr);
            jobj.Add("enterType", "1");
            jobj.Add("enterCarFullPicture", "");
            jobj.Add("enterCarLicensePicture", "");
            jobj.Add("carType", "1");
            jobj.Add("inOperatorAccout", "001");
            jobj.Add("inOperatorTime", Convert.ToDateTime(TempModel.inTm).ToString("yyyy-MM-dd HH:mm:ss"));
            jobj.Add("leaveTime", Convert.ToDateTime(TempModel.outTm).ToString("yyyy-MM-dd HH:mm:ss"));
            jobj.Add("leaveChannel", TempModel.outDevAdr);
            jobj.Add("leaveChannelName", TempModel.outDevAdr);
            jobj.Add("leaveType", "1");
            jobj.Add("leaveCarFullPicture", "");
            jobj.Add("leaveCarLicensePicture", "");
            jobj.Add("outOperatorAccout", TempModel.outUserCode);
            jobj.Add("outOperatorTime", Convert.ToDateTime(TempModel.outTm).ToString("yyyy-MM-dd HH:mm:ss"));
            jobj.Add("isArrear", "0");
            jobj.Add("remark", "0");
            jobj.Add("carSpaceCode", "");
            jobj.Add("paymentRecordList", ja); //支付记录列表
            jobj.Add("alipayFlag", "0");
            // The sign input contains no body field, only the fixed prefix joined with
            // parkingLotSeq.
            string toMd5 = "SIGN_PREFIX_PLACEHOLDER" + parkingLotSeq;

            // Whatever Md532 returns is upper-cased before being added as sign.
            string Md5 = Md532(toMd5, "").ToUpper();
            jobj.Add("sign", Md5);

            string jsonstr = JsonConvert.SerializeObject(jobj);
            JObject jo1 = new JObject();
            jo1.Add("tmp", jsonstr);


            jsonstr = JsonConvert.SerializeObject(jo1);

            // If jsonstr is {"a":"b"}, jo1 serializes to {"tmp":"{\"a\":\"b\"}"}. Substring(7,
            // Length - 8) skips the seven characters of {"tmp": and stops before the closing
            // brace, leaving "{\"a\":\"b\"}" with its outer quotes and escapes. IsSuccess strips
            // the same form from replies.
            jsonstr = jsonstr.Substring(7, jsonstr.Length - 8);
            // Port goes through int.Parse, so a non-numeric Port string throws here; exit messages
            // share the exchange with entry messages and differ in routing key and reply queue
            // name.
            PushStyleModel_Mq pushmq = new PushStyleModel_Mq()
            {
                HostName = PushServerInfo.IPAddress,
                Port = int.Parse(PushServerInfo.Port),
                exchange = "garnerio.report.directExchange.json",
                replyQueueName = "garnerio_outOrder_json",
                routingKey = "garnerio.outOrder.report.json",
                jsondata = jsonstr
            };
            return pushmq;
        }

        /// <summary>
        /// Builds the entry message for a monthly-car record; no fee lookup is made, isPay is fixed
        /// at "0" and carType is "3".
        /// </summary>
        private PushStyleModel_Mq InOrder(global::PMS.Model.PushInfo.PushServerInfo PushServerInfo, PushInfo_MonCdInOutInfoTemp TempModel)
        {
            JObject jobj = new JObject();
            string parkingLotSeq = PushServerInfo.AddMessage1;//千方的停车场唯一ID，这里目前是标识推送数据的ID
            jobj.Add("parkingLotSeq", parkingLotSeq);
            jobj.Add("carParkName", PushServerInfo.AddMessage2);  //停车场
            jobj.Add("carNum", TempModel.inCarNo);
            jobj.Add("correctCarNum", TempModel.inCarNo);
            jobj.Add("recordNum", TempModel.serialNum);//序列号 入场唯一标识
            jobj.Add("enterCarNum", TempModel.inCarNo);
            jobj.Add("cardNum", ""); //卡号
            jobj.Add("isPay", "0");
            jobj.Add("cardType", "1");  //车牌小车1，大车2   其他（月卡，固定车和卡片类型）
            jobj.Add("cardTypeName", "0");
            jobj.Add("enterTime", Convert.ToDateTime(TempModel.inTm).ToString("yyyy-MM-dd HH:mm:ss"));
            jobj.Add("enterChannel", TempModel.inDevAdr);
            jobj.Add("enterChannelName", TempModel.inDevAdr);
            // enterType carries dealTag, which is 0 whenever garnerio_inOrder routes a record
            // here.
            jobj.Add("enterType", TempModel.dealTag);
            jobj.Add("enterCarFullPicture", "");
            jobj.Add("enterCarLicensePicture", "");
            jobj.Add("carType", "3");
            jobj.Add("inOperatorAccout", "001");
            jobj.Add("inOperatorTime", Convert.ToDateTime(TempModel.inTm).ToString("yyyy-MM-dd HH:mm:ss"));
            jobj.Add("remark", "");
            jobj.Add("alipayFLag", "0");
            jobj.Add("carSpaceCode", "0");
            // The sign is built the same way as in the exit messages, from the fixed prefix and
            // parkingLotSeq only.
            string toMd5 = "SIGN_PREFIX_PLACEHOLDER" + parkingLotSeq;
            toMd5 = Md532(toMd5, "").ToUpper();
            jobj.Add("sign", toMd5);
            string jsonstr = JsonConvert.SerializeObject(jobj);
            JObject jo1 = new JObject();
            jo1.Add("tmp", jsonstr);

            jsonstr = JsonConvert.SerializeObject(jo1);
            // The same trimming as in the exit message: drops the {"tmp": prefix and the trailing
            // brace, leaving a quoted, escaped JSON string.
            jsonstr = jsonstr.Substring(7, jsonstr.Length - 8);

            PushStyleModel_Mq pushmq = new PushStyleModel_Mq()
            {
                HostName = PushServerInfo.IPAddress,
                Port = int.Parse(PushServerInfo.Port),
                exchange = "garnerio.report.directExchange.json",
                replyQueueName = "garnerio_inOrder_json",
                routingKey = "garnerio.inOrder.report.json",
                jsondata = jsonstr
            };
            return pushmq;
        }

        /// <summary>
        /// Builds the exit message for a temporary-car record in the same steps as the monthly
        /// overload, with these differences: per-row amounts are raw cell text, couponList is null,
        /// cardType is "1", stoppingTime is leaveTm as a string, and tollCollectorTime comes from
        /// payTm.
        /// </summary>
        private PushStyleModel_Mq OutOrder(global::PMS.Model.PushInfo.PushServerInfo PushServerInfo, PushInfo_TmpCdInOutInfoTemp TempModel)
        {

            JArray ja = new JArray();
            DataSet ds = new PMS.BLL.parkCharges.AddMonToTmpDealTemp().GetAddMonToTmpDealTemp("", "", 2, 1, 100, TempModel.serialNum, -1, "");
            decimal totalAmount = 0;   //总账单金额, 停车费 +附加费用
            decimal amountRreceivable = 0;  //应收金额，即附加费用
            decimal discountAmount = 0;  // 折扣金额
            decimal actualReceivable = 0;  //实收金额
            if (ds != null && ds.Tables[0].Rows.Count > 0)
            {
                // This goes through ExceptionLog only as a trace that fee rows were found for this
                // serialNum.
                MyLog.Instance.ExceptionLog("AddMonToTmpDealTemp不为空");
                DataTable dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    JObject jo = new JObject();
                    string paymentMode = dt.Rows[i]["Remark"].ToString();
                    if (paymentMode == "3")
                    {
                        paymentMode = "5"; //在场支付
                    }

                    // Totals are summed exactly as in the monthly overload, so totalAmount and
                    // amountRreceivable always match, and a non-numeric cell throws.
                    totalAmount += decimal.Parse(dt.Rows[i]["addMonLater"].ToString());
                    amountRreceivable += decimal.Parse(dt.Rows[i]["addMonLater"].ToString());
                    discountAmount += decimal.Parse(dt.Rows[i]["ptickets"].ToString());
                    actualReceivable += decimal.Parse(dt.Rows[i]["addMonReal"].ToString());

                    // Unlike the monthly overload, these three amounts are the cells' raw text, so
                    // their format follows the data source rather than decimal formatting.
                    jo.Add("amountRreceivable", dt.Rows[i]["addMonLater"].ToString());
                    jo.Add("actualReceivable", dt.Rows[i]["addMonReal"].ToString());
                    jo.Add("discountAmount", dt.Rows[i]["ptickets"].ToString());
                    jo.Add("payTime", Convert.ToDateTime(dt.Rows[i]["addmsg3"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"));
                    jo.Add("payStatus", "1");
                    jo.Add("payOrigin", "1");
                    jo.Add("paymentMode", paymentMode);
                    jo.Add("tollCollectorAccout", dt.Rows[i]["addMonUserCode"].ToString());
                    jo.Add("billNumber", dt.Rows[i]["id"].ToString());
                    // couponList is written as JSON null, where the monthly overload sends a
                    // one-item list.
                    jo.Add("couponList", null);
                    ja.Add(jo);
                }
            }

            JObject jobj = new JObject();
            string parkingLotSeq = PushServerInfo.AddMessage1;//千方的停车场唯一ID，这里目前是标识推送数据的ID
            jobj.Add("parkingLotSeq", parkingLotSeq);
            jobj.Add("carParkName", PushServerInfo.AddMessage2);  //停车场
            jobj.Add("carNum", TempModel.inCarNo);
            jobj.Add("correctCarNum", TempModel.inCarNo);
            jobj.Add("recordNum", TempModel.serialNum);  //序列号 入场唯一标识
            jobj.Add("stoppingTime", TempModel.leaveTm.ToString());

            jobj.Add("totalAmount", totalAmount.ToString("0.00"));
            jobj.Add("amountReceivable", amountRreceivable.ToString("0.00"));
            jobj.Add("discountAmount", discountAmount.ToString("0.00"));
            jobj.Add("actualReceivable", actualReceivable.ToString("0.00"));

            jobj.Add("cardNum", ""); //卡号
            jobj.Add("isPay", "1");
            jobj.Add("cardType", "1");  //车牌小车1，大车2   其他（月卡，固定车和卡片类型）
            // tollCollectorTime is taken from payTm here, while leaveTime and outOperatorTime
            // still come from outTm.
            jobj.Add("tollCollectorTime", Convert.ToDateTime(TempModel.payTm).ToString("yyyy-MM-dd HH:mm:ss"));
            jobj.Add("cardTypeName", "");
            jobj.Add("enterTime", Convert.ToDateTime(TempModel.inTm).ToString("yyyy-MM-dd HH:mm:ss"));
            jobj.Add("enterChannel", TempModel.inDevAdr);
            jobj.Add("enterChannelName", TempModel.inDevAdr);
            jobj.Add("enterType", "1");
            jobj.Add("enterCarFullPicture", "");
            jobj.Add("enterCarLicensePicture", "");
            jobj.Add("carType", "1");
            jobj.Add("inOperatorAccout", "001");
            jobj.Add("inOperatorTime", Convert.ToDateTime(TempModel.inTm).ToString("yyyy-MM-dd HH:mm:ss"));
            jobj.Add("leaveTime", Convert.ToDateTime(TempModel.outTm).ToString("yyyy-MM-dd HH:mm:ss"));
            jobj.Add("leaveChannel", TempModel.outDevAdr);
            jobj.Add("leaveChannelName", TempModel.outDevAdr);
            jobj.Add("leaveType", "1");
            jobj.Add("leaveCarFullPicture", "");
            jobj.Add("leaveCarLicensePicture", "");
            jobj.Add("outOperatorAccout", TempModel.outUserCode);
            jobj.Add("outOperatorTime", Convert.ToDateTime(TempModel.outTm).ToString("yyyy-MM-dd HH:mm:ss"));
            jobj.Add("isArrear", "0");
            jobj.Add("remark", "0");
            jobj.Add("carSpaceCode", "");
            jobj.Add("paymentRecordList", ja); //支付记录列表
            jobj.Add("alipayFlag", "0");
            string toMd5 = "SIGN_PREFIX_PLACEHOLDER" + parkingLotSeq;

            string Md5 = Md532(toMd5, "").ToUpper();
            jobj.Add("sign", Md5);

            string jsonstr = JsonConvert.SerializeObject(jobj);
            JObject jo1 = new JObject();
            jo1.Add("tmp", jsonstr);


            jsonstr = JsonConvert.SerializeObject(jo1);

            jsonstr = jsonstr.Substring(7, jsonstr.Length - 8);
            PushStyleModel_Mq pushmq = new PushStyleModel_Mq()
            {
                HostName = PushServerInfo.IPAddress,
                Port = int.Parse(PushServerInfo.Port),
                exchange = "garnerio.report.directExchange.json",
                replyQueueName = "garnerio_outOrder_json",
                routingKey = "garnerio.outOrder.report.json",
                jsondata = jsonstr
            };
            return pushmq;
        }

        /// <summary>
        /// Builds the entry message for a temporary-car record; isPay passes payTag through, and
        /// carType is "1" where the monthly entry uses "3".
        /// </summary>
        private PushStyleModel_Mq InOrder(global::PMS.Model.PushInfo.PushServerInfo PushServerInfo, PushInfo_TmpCdInOutInfoTemp TempModel)
        {
            JObject jobj = new JObject();
            string parkingLotSeq = PushServerInfo.AddMessage1;//千方的停车场唯一ID，这里目前是标识推送数据的ID
            jobj.Add("parkingLotSeq", parkingLotSeq);
            jobj.Add("carParkName", PushServerInfo.AddMessage2);  //停车场
            jobj.Add("carNum", TempModel.inCarNo);
            jobj.Add("correctCarNum", TempModel.inCarNo);
            jobj.Add("recordNum", TempModel.serialNum);//序列号 入场唯一标识
            jobj.Add("enterCarNum", TempModel.inCarNo);
            jobj.Add("cardNum", ""); //卡号
            jobj.Add("isPay", TempModel.payTag);
            jobj.Add("cardType", "1");  //车牌小车1，大车2   其他（月卡，固定车和卡片类型）
            jobj.Add("cardTypeName", "0");
            jobj.Add("enterTime", Convert.ToDateTime(TempModel.inTm).ToString("yyyy-MM-dd HH:mm:ss"));
            jobj.Add("enterChannel", TempModel.inDevAdr);
            jobj.Add("enterChannelName", TempModel.inDevAdr);
            jobj.Add("enterType", TempModel.dealTag);
            jobj.Add("enterCarFullPicture", "");
            jobj.Add("enterCarLicensePicture", "");
            jobj.Add("carType", "1");
            jobj.Add("inOperatorAccout", "001");
            jobj.Add("inOperatorTime", Convert.ToDateTime(TempModel.inTm).ToString("yyyy-MM-dd HH:mm:ss"));
            jobj.Add("remark", "");
            jobj.Add("alipayFLag", "0");
            jobj.Add("carSpaceCode", "0");
            string toMd5 = "SIGN_PREFIX_PLACEHOLDER" + parkingLotSeq;
            toMd5 = Md532(toMd5, "").ToUpper();
            jobj.Add("sign", toMd5);
            string jsonstr = JsonConvert.SerializeObject(jobj);
            JObject jo1 = new JObject();
            jo1.Add("tmp", jsonstr);

            jsonstr = JsonConvert.SerializeObject(jo1);
            jsonstr = jsonstr.Substring(7, jsonstr.Length - 8);

            PushStyleModel_Mq pushmq = new PushStyleModel_Mq()
            {
                HostName = PushServerInfo.IPAddress,
                Port = int.Parse(PushServerInfo.Port),
                exchange = "garnerio.report.directExchange.json",
                replyQueueName = "garnerio_inOrder_json",
                routingKey = "garnerio.inOrder.report.json",
                jsondata = jsonstr
            };
            return pushmq;
        }

        /// <summary>
        /// 通过服务接口获取临停的进出场未推送的记录
        /// 并填充detail实体，再返回实体用于修改推送状态
        /// </summary>
        /// <param name="detail">返回推送 记录实体</param>
        /// <returns></returns>
        protected PushInfo_TmpCdInOutInfoTemp Process(ref PushInfoDetail detail)
        {
            PushInfo_TmpCdInOutInfoTemp tempModel = null;

            // Requests queue items of push type TmpCdInOutInfoTemp tagged QF; only the first
            // returned item is handled, so at most one temporary-car record is pushed per call.
            List<PushInfoDetail> listDetail = new global::PMS.BLL.ThirdService.PushInfoDetail().GetModelListByPushType("TmpCdInOutInfoTemp", 1, "QF", 1);
            if (listDetail.Count > 0)
            {
                // detail is set before the lookup, so the caller's variable already points at this
                // item even if the lookup then fails or throws.
                detail = listDetail[0];
                string ParkID = string.Empty;
                // Exceptions from the record lookup are logged and leave tempModel null, so they
                // never reach garnerio_inOrder.
                try
                {
                    PushInfo_TmpCdInOutInfoTemp tempModel1 = GetDataModel(detail, ref ParkID);
                    if (tempModel1 != null)
                    {
                        // Both the found and the not-found outcomes are written through
                        // ExceptionLog as trace lines.
                        MyLog.Instance.ExceptionLog("PushInfo_TmpCdInOutInfoTemp不为空");
                        tempModel = tempModel1;
                    }
                    else
                    {
                        MyLog.Instance.ExceptionLog("PushInfo_TmpCdInOutInfoTemp为空");
                    }
                }
                catch (Exception ex)
                {
                    MyLog.Instance.ExceptionLog(ex.ToString());
                }
            }
            return tempModel;
        }


        /// <summary>
        /// 获取第三方推送信息
        /// </summary>
        /// <param name="pushInfoDetail"></param>
        /// <returns></returns>
        protected PushInfo_TmpCdInOutInfoTemp GetDataModel(PushInfoDetail pushInfoDetail, ref string ParkID)
        {
            // An empty PushKey returns null without touching the queue, so that item stays and is
            // taken again by later calls.
            PushInfo_TmpCdInOutInfoTemp tempModel = null;

            ///获取对应推送信息
            if (!string.IsNullOrEmpty(pushInfoDetail.PushKey))
            {
                // The record is looked up by PushKey together with the item's ParkID.
                PushInfo_TmpCdInOutInfoTemp tempModel1 = new PushInfo().GetModel_TmpCdInOutInfoTemp(pushInfoDetail.PushKey, pushInfoDetail.ParkID);
                if (tempModel1 != null)
                {
                    ParkID = pushInfoDetail.ParkID;
                    tempModel = tempModel1;
                }
                else///pushInfoDetail已经不是要推送的数据             
                {
                    // A queue item whose record no longer exists is deleted; otherwise Process
                    // would take the same first item on every call. The caller still gets null and
                    // sends nothing.
                    new global::PMS.BLL.ThirdService.PushInfoDetail().Delete(pushInfoDetail);
                    MyLog.Instance.ExceptionLog("PushInfo_TmpCdInOutInfoTemp==NULL 删除不存在的缓存");
                }
            }
            return tempModel;
        }


        /// <summary>
        /// 通过服务接口获取Mon，再返回实体用于修改推送状态
        /// </summary>
        /// <param name="detail">返回推送 记录实体</param>
        /// <returns></returns>
        protected PushInfo_MonCdInOutInfoTemp Process_Mon(ref PushInfoDetail detail)
        {
            PushInfo_MonCdInOutInfoTemp tempModel = null;
            // Same steps as Process for push type MonCdInOutInfoTemp, so at most one monthly-car
            // record is pushed per call.
            List<PushInfoDetail> listDetail = new global::PMS.BLL.ThirdService.PushInfoDetail().GetModelListByPushType("MonCdInOutInfoTemp", 1, "QF", 1);
            if (listDetail.Count > 0)
            {
                // This replaces the detail shared with garnerio_inOrder, which is why the
                // temporary-car item must be sent and deleted before this method runs.
                detail = listDetail[0];
                string ParkID = string.Empty;
                try
                {
                    PushInfo_MonCdInOutInfoTemp tempModel1 = GetDataModel_Mon(detail, ref ParkID);
                    if (tempModel1 != null)
                    {
                        MyLog.Instance.ExceptionLog("PushInfo_MonCdInOutInfoTemp不为空");
                        tempModel = tempModel1;
                    }
                    else
                    {
                        MyLog.Instance.ExceptionLog("PushInfo_MonCdInOutInfoTemp为空");
                    }
                }
                catch (Exception ex)
                {
                    // A failed lookup is logged and returns null, so garnerio_inOrder skips the
                    // monthly send.
                    MyLog.Instance.ExceptionLog(ex.ToString());
                }
            }
            return tempModel;
        }

        /// <summary>
        /// 获取第三方推送信息
        /// </summary>
        /// <param name="pushInfoDetail"></param>
        /// <returns></returns>
        protected PushInfo_MonCdInOutInfoTemp GetDataModel_Mon(PushInfoDetail pushInfoDetail, ref string ParkID)
        {
            // An empty PushKey returns null and leaves the queue item in place for later calls.
            PushInfo_MonCdInOutInfoTemp tempModel = null;

            ///获取对应推送信息
            if (!string.IsNullOrEmpty(pushInfoDetail.PushKey))
            {

                // The monthly record is looked up by PushKey and ParkID, mirroring GetDataModel.
                PushInfo_MonCdInOutInfoTemp tempModel1 = new PushInfo().GetModel_MonCdInOutInfoTemp(pushInfoDetail.PushKey, pushInfoDetail.ParkID);
                if (tempModel1 != null)
                {
                    ParkID = pushInfoDetail.ParkID;
                    tempModel = tempModel1;
                }
                else///pushInfoDetail已经不是要推送的数据             
                {
                    // A stale monthly queue item is deleted so it is not picked first again; null
                    // is still returned and no message goes out.
                    new global::PMS.BLL.ThirdService.PushInfoDetail().Delete(pushInfoDetail);
                    MyLog.Instance.ExceptionLog("PushInfo_MonCdInOutInfoTemp==NULL 删除不存在的缓存");
                }
            }
            return tempModel;
        }
    }
}
#endregion
