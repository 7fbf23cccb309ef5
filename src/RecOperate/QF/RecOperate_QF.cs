/*
 * Answers QF fee queries and payments synchronously. GetPay and CostPay each parse a JSON body and
 * build a JSON reply whose code is 000000 on success and 000001 otherwise. Sign then adds an
 * upper-case MD5 over the QF row's AddMessage1, the plate and the record number. CostPay runs
 * through one shared instance under a lock; its Pay resolves the visit, opens the gate and only
 * then records the online payment.
 */
using Newtonsoft.Json.Linq;
using System;
using ThirdServiceLib.PushServer.FunctionOperate.Push_QF;

namespace ThirdServiceLib.RecOperate.QF
{
    /// <summary>
    /// 千方支付队列：查费与缴费，报文字段同千方上报（carNum、recordNum、payTime，金额为分，sign）
    /// </summary>
    public class RecOperate_QF : RecOperateBase
    {
        /// <summary>
        /// 千方消息经 GetPay / CostPay 应答，不经事件分发
        /// </summary>
        public override void Process(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 查费（get.pay、getout.pay）：车牌在场临时记录尚欠的金额
        /// </summary>
        public static string GetPay(string body)
        {
            // A body that is not JSON makes Parse throw; nothing in GetPay or CostPay catches it.
            var req = JObject.Parse(body);
            var fee = PMS.BLL.Payment.PaymentProcess.GetFeeInfo((string)req["carNum"]);
            var res = new JObject { ["carNum"] = (string)req["carNum"], ["code"] = fee != null ? "000000" : "000001" };
            // When no fee is found, the reply carries only carNum, code and sign, and Sign hashes
            // an empty record number.
            if (fee != null)
            {
                res["recordNum"] = fee.recordId;
                res["enterTime"] = fee.inTime;
                res["totalAmount"] = fee.payCharge;
            }
            return Sign(res);
        }

        /// <summary>
        /// 缴费（cost.pay、costCar.pay）：开出口道闸，记下支付
        /// </summary>
        public static string CostPay(string body)
        {
            var req = JObject.Parse(body);
            var res = new JObject { ["carNum"] = (string)req["carNum"], ["recordNum"] = (string)req["recordNum"] };
            // The lock serializes payments because Pay keeps the looked-up visit in the shared
            // instance's tmpCdInOutInfoTempModel field.
            lock (instance)
                res["code"] = instance.Pay(req) ? "000000" : "000001";
            return Sign(res);
        }

        /// <summary>
        /// 各次缴费共用一个实例，也就共用开闸的本地服务通道
        /// </summary>
        private static readonly RecOperate_QF instance = new RecOperate_QF();

        private bool Pay(JObject req)
        {
            bool res = false;
            try
            {
                string recordNum = (string)req["recordNum"];
                // Only the part before the first dash is the serial, so "A123-2" gives "A123".
                string serialNum = recordNum.Contains("-") ? recordNum.Substring(0, recordNum.IndexOf('-')) : recordNum;
                // Temporary records are tried first and monthly records, read as temporary,
                // second; if both miss, Pay returns false.
                tmpCdInOutInfoTempModel = tmpCdInOutInfoTemp.GetModelBySerialNum(serialNum) ?? monCdInOutInfoTemp.GetModelBySerialNumAsTmp(serialNum);
                // The gate must open first: if SendOpenDoor returns false, nothing is recorded and
                // the reply is 000001.
                if (tmpCdInOutInfoTempModel != null && SendOpenDoor(tmpCdInOutInfoTempModel))
                {
                    DateTime payTime = Convert.ToDateTime((string)req["payTime"]);
                    // tmSum is the minutes from entry to pay, rounded by Convert.ToInt32, so 10:00
                    // to 11:30:20 is 90.33 and gives 90. Amounts arrive in fen and pass through
                    // SetMoneyFormat. A missing discountAmount counts as 0, but a missing
                    // actualReceivable throws.
                    res = CommonRecOperate.DealEnd_OnlinePay(new OnlinePayModel()
                    {
                        SerialNum = serialNum,
                        tmSum = Convert.ToInt32((payTime - tmpCdInOutInfoTempModel.inTm).TotalMinutes),
                        OrderId = (string)req["billNumber"],
                        PayTm = payTime,
                        realCharge = SetMoneyFormat((int)req["actualReceivable"]),
                        profitCharge = SetMoneyFormat((int?)req["discountAmount"] ?? 0)
                    });
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a missing recordNum, is logged and leaves res false, so
                // the reply is 000001.
                WriteExLog(ex.ToString());
            }
            return res;
        }

        /// <summary>
        /// 签名：MD5(停车场ID + 车牌 + 记录号)
        /// </summary>
        private static string Sign(JObject res)
        {
            // The QF row is read on every reply; if it is absent, the sign prefix is empty.
            var qf = new PMS.BLL.ThirdService.PushServerInfo().GetModel("QF");
            res["sign"] = base_qf.Md532((qf != null ? qf.AddMessage1 : "") + (string)res["carNum"] + (string)res["recordNum"], "").ToUpper();
            // Formatting.None gives compact single-line JSON.
            return res.ToString(Newtonsoft.Json.Formatting.None);
        }
    }
}
