/*
 * Handles temporary car records in TmpCdInOutInfoTemp: lookups by serial number, time or picture,
 * payment confirmation, and passage flags set by the ground loops. PayConfirmTo is shared with
 * MonCdInOutInfoTemp: it first writes the payment fields back onto the record, then logs an entry
 * in AddMonToTmpDealTemp, which QfAccount later reads by pay time. UpdatePR2 applies its flag to
 * both in/out tables, marking the latest record at one device.
 */
using PMS.Common;
using System;
using System.Data;

namespace PMS.BLL.parkCharges
{
    /// <summary>
    /// 临时车进出记录
    /// </summary>
    public class TmpCdInOutInfoTemp
    {
        /// <summary>
        /// 缴费确认参数
        /// </summary>
        public class PayConfirm
        {
            /// <summary>
            /// 出口分区
            /// </summary>
            public string areaKd2ID { get; set; }
            /// <summary>
            /// 收费员
            /// </summary>
            public string userCode { get; set; }
            /// <summary>
            /// 0 临时车记录表，1 备份表
            /// </summary>
            public string userType { get; set; }
        }

        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelBySerialNum(string serialNum)
        {
            // Returns null when no record has this serial number.
            return DbHelperSQLite.GetModel<PMS.Model.parkCharges.TmpCdInOutInfoTemp>(
                "SELECT * FROM TmpCdInOutInfoTemp WHERE serialNum=@serialNum", "@serialNum", serialNum);
        }

        /// <summary>
        /// 按车牌和入场时间（精确到秒）查找
        /// </summary>
        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelByInTm(string carNo, DateTime inTm)
        {
            // Uses the same whole-second comparison as the monthly table, since datetime() on both
            // sides drops fractions of a second.
            return DbHelperSQLite.GetModel<PMS.Model.parkCharges.TmpCdInOutInfoTemp>(
                "SELECT * FROM TmpCdInOutInfoTemp WHERE inCarNo=@carNo AND datetime(inTm)=datetime(@tm)", "@carNo", carNo, "@tm", inTm);
        }

        /// <summary>
        /// 按车牌和出场时间（精确到秒）查找
        /// </summary>
        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelByOutTm(string carNo, DateTime outTm)
        {
            return DbHelperSQLite.GetModel<PMS.Model.parkCharges.TmpCdInOutInfoTemp>(
                "SELECT * FROM TmpCdInOutInfoTemp WHERE outCarNo=@carNo AND datetime(outTm)=datetime(@tm)", "@carNo", carNo, "@tm", outTm);
        }

        /// <summary>
        /// 按入场或出场图片名查找
        /// </summary>
        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelByUrl(string picName)
        {
            // Matches the entry or exit picture name and returns the first row found.
            return DbHelperSQLite.GetModel<PMS.Model.parkCharges.TmpCdInOutInfoTemp>(
                "SELECT * FROM TmpCdInOutInfoTemp WHERE inPic=@pic OR outPic=@pic", "@pic", picName);
        }

        /// <summary>
        /// 千方对账：时段 [start, end) 内的缴费记录
        /// </summary>
        public DataSet QfAccount(DateTime start, DateTime end)
        {
            // Reads the payment log, not the car records, over a half-open range on addmsg3, which
            // holds payTm; a range from one midnight to the next covers exactly one day.
            return DbHelperSQLite.Query(
                "SELECT * FROM AddMonToTmpDealTemp WHERE datetime(addmsg3)>=datetime(@start) AND datetime(addmsg3)<datetime(@end) ORDER BY id",
                "@start", start, "@end", end);
        }

        /// <summary>
        /// 临时车缴费确认：写回记录的缴费字段，并记一条缴费记录
        /// </summary>
        public bool TmpCdPayConfirm(decimal profitCharge, decimal realCharge, PMS.Model.parkCharges.TmpCdInOutInfoTemp model, PayConfirm op, bool isPrint, string printInfo)
        {
            // Always passes this table's name to the shared step.
            return PayConfirmTo("TmpCdInOutInfoTemp", profitCharge, realCharge, model, op);
        }

        /// <summary>
        /// 更新 table 中 model 的缴费字段，并在 AddMonToTmpDealTemp 记一条缴费
        /// </summary>
        internal static bool PayConfirmTo(string table, decimal profitCharge, decimal realCharge, PMS.Model.parkCharges.TmpCdInOutInfoTemp model, PayConfirm op)
        {
            // The table name is placed directly into the SQL, which is why the only callers pass
            // fixed table names.
            int n = DbHelperSQLite.ExecuteSql(
                "UPDATE " + table + " SET leaveTm=@leaveTm, realPay=@realPay, payTm=@payTm, ptickets=@ptickets, other=@other, remarks=@remarks, deadline=@deadline, payPcAdr=@payPcAdr, payTag=@payTag WHERE serialNum=@serialNum",
                "@leaveTm", model.leaveTm, "@realPay", model.realPay, "@payTm", model.payTm, "@ptickets", model.ptickets, "@other", model.other,
                "@remarks", model.remarks, "@deadline", model.deadline, "@payPcAdr", model.payPcAdr, "@payTag", model.payTag, "@serialNum", model.serialNum);
            // When no record has this serial number, no payment log entry is written.
            if (n <= 0)
                return false;
            // Runs as a separate command with no shared transaction. Example: real 8 and profit 2
            // give addMonLater 10, addMonReal 8 and ptickets 2. The plate falls back to inCarNo
            // when cd_id is null.
            DbHelperSQLite.ExecuteSql(
                "INSERT INTO AddMonToTmpDealTemp (serialNum, cd_id, addMonLater, addMonReal, ptickets, Remark, addMonUserCode, addmsg3) VALUES (@serialNum, @cd_id, @later, @real, @ptickets, @remark, @userCode, @tm)",
                "@serialNum", model.serialNum, "@cd_id", model.cd_id ?? model.inCarNo, "@later", realCharge + profitCharge, "@real", realCharge,
                "@ptickets", profitCharge, "@remark", model.payTag.ToString(), "@userCode", op != null ? op.userCode : null, "@tm", model.payTm);
            // Reports success based on the update alone; the insert's row count is not checked.
            return true;
        }

        /// <summary>
        /// 入口压地感过车：该入口最近一条临时车、月卡车在场记录标记为已过车
        /// </summary>
        public bool UpdateTckAndMonByInPR2(string devAdr)
        {
            // Flags the latest entry at this device in both tables.
            return UpdatePR2("inPR2", "inDevAdr", "inTm", devAdr);
        }

        /// <summary>
        /// 出口压地感过车：该出口最近一条临时车、月卡车出场记录标记为已过车
        /// </summary>
        public bool UpdateTckAndMonByOutPR2(string devAdr)
        {
            // Flags the latest exit at this device in both tables.
            return UpdatePR2("outPR2", "outDevAdr", "outTm", devAdr);
        }

        /// <summary>
        /// The column names come only from the two fixed callers, so they are safe to concatenate
        /// into the SQL.
        /// </summary>
        private static bool UpdatePR2(string flag, string devColumn, string tmColumn, string devAdr)
        {
            int n = 0;
            // The two tables are updated independently, so one table can match while the other
            // does not.
            foreach (string table in new[] { "TmpCdInOutInfoTemp", "MonCdInOutInfoTemp" })
            {
                // With no rows for the device, the subquery yields NULL, and since serialNum=NULL
                // matches nothing, the update affects 0 rows.
                n += DbHelperSQLite.ExecuteSql(
                    "UPDATE " + table + " SET " + flag + "=1 WHERE serialNum=(SELECT serialNum FROM " + table +
                    " WHERE " + devColumn + "=@devAdr ORDER BY datetime(" + tmColumn + ") DESC LIMIT 1)", "@devAdr", devAdr);
            }
            // True when a record in either table was flagged.
            return n > 0;
        }
    }
}
