/*
 * Applies a decrypted monthly-card JSON document to the local card tables. Each monthList entry
 * either deletes a card by plate, or adds a card's base record plus a zero-amount charge record.
 * Entries run one at a time inside their own try, so a bad entry is logged and the rest still run.
 * GetInfoModel returns false however many entries were applied.
 */
using System;
using PMS.BLL.businessSetting;
using PMS.BLL.parkCharges;
using PMS.Model.businessSetting;
using PMS.Model.parkCharges;
using Newtonsoft.Json.Linq;
using CommunicationThirdService.Common;
using Common;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_CardAdd
{
    /// <summary>
    /// 泊车服务器推送月租车新增
    /// </summary>
    public class Push_CardAdd : Push_CardAddBase
    {
        /// <summary>
        /// Used by AddMonCd to add the base record. GetInfoModel deletes through its own local
        /// instance.
        /// </summary>
        MonCdBscInfoBusiness monCdBusiness = new MonCdBscInfoBusiness();

        MonCdAddMonInfoTempBusiness addMonBusiness = new MonCdAddMonInfoTempBusiness();

        protected override bool GetInfoModel(string fileInfo)
        {
            MonCdBscInfoBusiness monCdBusiness = new MonCdBscInfoBusiness();

            // Parsing sits outside the try, so malformed JSON reaches the base ProcessArea. There
            // it is logged, and the source file is not deleted.
            JObject pushData = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(fileInfo);

            try
            {
                #region 本类月卡推送

                // A missing monthList makes the indexer return null and the ToString call throw.
                // The outer catch logs this, and no entry runs.
                JArray jdata = JArray.Parse(pushData["monthList"].ToString());

                for (int i = 0; i < jdata.Count; i++)
                {
                    try
                    {
                        JObject pushData2 = JObject.Parse(jdata[i].ToString());

                        // Type "1" deletes by carNo with the code "001". Any other type value is
                        // treated as an add. A missing type throws, and only this entry is
                        // skipped.
                        if (pushData2["type"].ToString() == "1")//type为1表示删除
                        {
                            monCdBusiness.Delete(pushData2["carNo"].ToString(), "001");
                        }
                        else
                        {
                            DateTime startTime = Common.ConvertStringToDateTime(pushData2["startTime"].ToString());
                            DateTime endTime = Common.ConvertStringToDateTime(pushData2["endTime"].ToString());
                            string cardId = pushData2["carNo"].ToString();
                            string typeId = pushData2["monthTypeId"].ToString();
                            string custName = pushData2["custName"].ToString();
                            string carType = "";
                            // carType and carColor are optional: a missing key throws inside its
                            // small try, and the value stays empty.
                            try { carType = pushData2["carType"].ToString(); }
                            catch { }
                            string carColor = "";
                            try { carColor = pushData2["carColor"].ToString(); }
                            catch { }

                            // Both amounts are passed as "0", so the added charge record carries
                            // no payment.
                            AddMonCd(cardId, "0", "0", typeId, custName, carType, carColor, startTime, endTime);
                        }
                    }
                    catch (Exception ex)
                    {
                        ExLog.ExceptionLog(ex.ToString());
                    }
                }


                #endregion
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
            }

            return false;
        }

        /// <summary>
        /// 添加月租车收费表
        /// </summary>
        /// <param name="carNo">车牌号</param>
        /// <param name="shouldPay">应收金额(元)</param>
        /// <param name="RealPay">实收金额(元)</param>
        /// <param name="monthTypeId">月租车类型(例:1/2/3/4)</param>
        /// <param name="carColor">车牌颜色</param>
        private void AddMonCd(string carNo, string shouldPay, string RealPay, string monthTypeId, string custName, string carType, string carColor, DateTime st_tm, DateTime lastDoTm)
        {
            MonCdAddMonInfoTemp monAddModel = GetMonCdAddMonModel(carNo, shouldPay, RealPay);
            MonCdBscInfo monCdModel = GetMonCdBscInfoModel(carNo, monthTypeId, custName, carType, carColor, st_tm, lastDoTm);
            // PresentPay holds the covered days, truncated. For example, a span of 30 days and 18
            // hours gives 30.
            monAddModel.PresentPay = (int)(lastDoTm - st_tm).TotalDays;//在PresentPay保存续的天数
            // The charge record is added only when monCdBusiness.Add returns 0.
            if (monCdBusiness.Add(monCdModel) == 0)
            {
                addMonBusiness.Add(monAddModel, st_tm, lastDoTm);
            }
        }

        /// <summary>
        /// 配置月租收费数据模型
        /// </summary>
        /// <param name="carNo">车牌号</param>
        /// <param name="shouldPay">应收金额(元)</param>
        /// <param name="RealPay">实收金额(元)</param>
        private MonCdAddMonInfoTemp GetMonCdAddMonModel(string carNo, string shouldPay, string RealPay)
        {
            MonCdAddMonInfoTemp model = new MonCdAddMonInfoTemp();
            try
            {
                model.dealStyle = 0;
                model.cdId = carNo;
                model.cashierCode = "001";
                model.doTm = DateTime.Now;
                model.payPcAdr = "";
                // realPay is capped at shouldPay: shouldPay 50 with RealPay "80" gives 50, and an
                // empty RealPay gives 0. A parse failure is logged, and the partly filled model is
                // still returned.
                model.shouldPay = float.Parse(shouldPay);
                float realPay = RealPay == "" ? 0 : float.Parse(RealPay);
                model.realPay = realPay < model.shouldPay ? realPay : model.shouldPay;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
            }
            return model;
        }

        /// <summary>
        /// 配置月租基础资料
        /// </summary>
        /// <param name="carNo">车牌</param>
        private MonCdBscInfo GetMonCdBscInfoModel(string carNo, string monthTypeId, string custName, string carType, string carColor, DateTime st_tm, DateTime lastDoTm)
        {
            MonCdBscInfo model = new MonCdBscInfo();
            try
            {
                // The plate serves as the car number, card code and card id at once.
                model.carNum = carNo;
                model.cdCode = carNo;
                model.cdId = carNo;
                model.devTag = 0;
                model.addMsg2 = "0";
                model.isOpen = 1;
                // A non-numeric monthTypeId throws here. The exception is logged, and the method
                // returns null instead of a model.
                model.kd_id = int.Parse(monthTypeId);
                model.name = custName.Trim();
                // ov_tm and lastDoTm both take the end time, and st_tm takes the start time.
                model.ov_tm = lastDoTm;
                model.phone = "";
                model.st_tm = st_tm;
                model.uAddr = "001";
                model.uIdCdNum = "";
                model.lastDoTm = lastDoTm;
                model.carType = carType.Trim();
                model.carColor = carColor.Trim();
                model.cdTag = 1;
                model.inStatus = "";
                model.Spaces = 1;
                return model;
            }
            catch (Exception ex)
            {
                ExLog.ExceptionLog(ex.ToString());
                return null;
            }
        }
    }
}
