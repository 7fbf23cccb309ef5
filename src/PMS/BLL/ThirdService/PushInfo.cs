/*
 * Reads single records about to be pushed from the local SQLite tables, plus yesterday's payment
 * bill, into the push models. Each single-record read looks a row up by its key with a
 * parameterized query and, where the model has one, stamps the given park id on it. The bill
 * reader also turns amounts into cents, times into epoch milliseconds and Remark codes into
 * payType values.
 */
using PMS.Common;
using System;
using System.Collections.Generic;

namespace PMS.BLL.ThirdService
{
    /// <summary>
    /// 读取待推送的记录
    /// </summary>
    public class PushInfo
    {
        /// <summary>
        /// 剩余车位 = SurplusSpace
        /// </summary>
        private const string RemainSpaceSql = "(SELECT SurplusSpace FROM T_PAK_Parkinglot LIMIT 1) AS RemainSpace";

        /// <summary>
        /// 临时车进出记录，pushKey 为 serialNum
        /// </summary>
        public PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp GetModel_TmpCdInOutInfoTemp(string pushKey, string parkID)
        {
            // Adds RemainSpace, read from whichever T_PAK_Parkinglot row SQLite returns first, to
            // every column of the record.
            var model = DbHelperSQLite.GetModel<PMS.Model.PushInfo.PushInfo_TmpCdInOutInfoTemp>(
                "SELECT *, " + RemainSpaceSql + " FROM TmpCdInOutInfoTemp WHERE serialNum=@key", "@key", pushKey);
            // ParkID comes from the argument, not the table, and is set only when the row exists.
            if (model != null)
                model.ParkID = parkID;
            return model;
        }

        /// <summary>
        /// 月卡车进出记录，pushKey 为 serialNum
        /// </summary>
        public PMS.Model.PushInfo.PushInfo_MonCdInOutInfoTemp GetModel_MonCdInOutInfoTemp(string pushKey, string parkID)
        {
            var model = DbHelperSQLite.GetModel<PMS.Model.PushInfo.PushInfo_MonCdInOutInfoTemp>(
                "SELECT *, " + RemainSpaceSql + " FROM MonCdInOutInfoTemp WHERE serialNum=@key", "@key", pushKey);
            if (model != null)
                model.ParkID = parkID;
            return model;
        }

        /// <summary>
        /// 车场信息；areaNo 为空时取第一条
        /// </summary>
        public PMS.Model.PushInfo.PushInfo_Parkinglot GetModel_ParkinglotInfo(string areaNo)
        {
            if (string.IsNullOrEmpty(areaNo))
                return DbHelperSQLite.GetModel<PMS.Model.PushInfo.PushInfo_Parkinglot>("SELECT * FROM T_PAK_Parkinglot LIMIT 1");
            return DbHelperSQLite.GetModel<PMS.Model.PushInfo.PushInfo_Parkinglot>(
                "SELECT * FROM T_PAK_Parkinglot WHERE ParkinglotID=@id", "@id", areaNo);
        }

        /// <summary>
        /// 强制开闸记录，pushKey 为 id
        /// </summary>
        public PMS.Model.PushInfo.PushInfo_ForceOpenBanister GetModel_ForceOpenBanister(string pushKey)
        {
            return DbHelperSQLite.GetModel<PMS.Model.PushInfo.PushInfo_ForceOpenBanister>(
                "SELECT * FROM ForceOpenBanister WHERE id=@key", "@key", pushKey);
        }

        /// <summary>
        /// 车位锁交易记录，pushKey 为 TradingInfoID
        /// </summary>
        public PMS.Model.PushInfo.PushInfo_TempTradingInfo GetModel_TempTradingInfo(string pushKey)
        {
            return DbHelperSQLite.GetModel<PMS.Model.PushInfo.PushInfo_TempTradingInfo>(
                "SELECT * FROM TempTradingInfo WHERE TradingInfoID=@key", "@key", pushKey);
        }

        /// <summary>
        /// 缴费记录，pushKey 为 AddMonToTmpDealTemp.id
        /// </summary>
        public PMS.Model.PushInfo.Push_PayDetailInfo GetModel_PayDetailInfo(string pushKey, string parkID)
        {
            // Only five columns are read, with addmsg3 renamed AddMsg to match the model's
            // property.
            var model = DbHelperSQLite.GetModel<PMS.Model.PushInfo.Push_PayDetailInfo>(
                "SELECT cd_id, addMonLater, addMonReal, addmsg3 AS AddMsg, Remark FROM AddMonToTmpDealTemp WHERE id=@key", "@key", pushKey);
            if (model != null)
                model.ParkID = parkID;
            return model;
        }

        /// <summary>
        /// 日账单：昨天的缴费记录；无记录返回 null
        /// </summary>
        public PMS.Model.PushInfo.PushInfo_AddMonToTmpDealTemp GetModel_AddMonToTmpDealTemp()
        {
            // The window runs from yesterday 00:00 up to but not including today 00:00, local
            // time; run at any hour today, it covers all of yesterday.
            DateTime end = DateTime.Today;
            DateTime start = end.AddDays(-1);
            // Rows whose addmsg3 SQLite's datetime() can't parse compare as NULL and are left out.
            List<PMS.Model.PushInfo.AddMonToTmpDealTemp> list = DbHelperSQLite.GetList<PMS.Model.PushInfo.AddMonToTmpDealTemp>(
                "SELECT * FROM AddMonToTmpDealTemp WHERE datetime(addmsg3)>=datetime(@start) AND datetime(addmsg3)<datetime(@end) ORDER BY id",
                "@start", start.ToString("yyyy-MM-dd HH:mm:ss"), "@end", end.ToString("yyyy-MM-dd HH:mm:ss"));
            if (list.Count == 0)
                return null;
            foreach (var item in list)
            {
                // Items are changed in place and returned inside the bill.
                item.carNo = item.cd_id;
                // Amounts become cents by truncation, not rounding: 12.349 gives 1234; a null
                // amount gives 0.
                item.fullFee = (int)(item.addMonLater.GetValueOrDefault() * 100);
                item.payFee = (int)(item.addMonReal.GetValueOrDefault() * 100);
                item.recordId = item.serialNum;
                item.payReason = 0;
                // Epoch milliseconds as text; a DateTime not marked UTC is read with the local
                // offset, and a missing time gives an empty string.
                item.payTime = item.addmsg3.HasValue ? new DateTimeOffset(item.addmsg3.Value).ToUnixTimeMilliseconds().ToString() : "";
                // Remark codes map to payType 1 to 0, 3 to 4, 4 to 2, 6 to 7, 7 to 3; any other
                // value leaves payType as loaded.
                switch (item.Remark)
                {
                    case "1": item.payType = 0; break;
                    case "3": item.payType = 4; break;
                    case "4": item.payType = 2; break;
                    case "6": item.payType = 7; break;
                    case "7": item.payType = 3; break;
                }
            }
            // The bill's parkingId comes from the first parking lot row, or is empty when there is
            // none.
            var lot = GetModel_ParkinglotInfo("");
            return new PMS.Model.PushInfo.PushInfo_AddMonToTmpDealTemp
            {
                parkingId = lot != null ? lot.ParkinglotID : "",
                list = list.ToArray()
            };
        }
    }
}
