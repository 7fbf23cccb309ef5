/*
 * Looks up monthly card entry and exit records by time, picture or serial number. It also confirms
 * payment on this table through the PayConfirmTo method shared with TmpCdInOutInfoTemp, so
 * payments from both tables land in the same AddMonToTmpDealTemp log.
 */
using PMS.Common;
using System;

namespace PMS.BLL.parkCharges
{
    /// <summary>
    /// 月卡车进出记录；已离场补缴的临时车记录也在此表
    /// </summary>
    public class MonCdInOutInfoTemp
    {
        /// <summary>
        /// 按车牌和入场时间（精确到秒）查找
        /// </summary>
        public PMS.Model.parkCharges.MonCdInOutInfoTemp GetModelByInTm(string carNo, DateTime inTm)
        {
            // datetime() on both sides brings the stored value and the parameter to whole seconds,
            // so 10:15:30.7 matches a stored 10:15:30.
            return DbHelperSQLite.GetModel<PMS.Model.parkCharges.MonCdInOutInfoTemp>(
                "SELECT * FROM MonCdInOutInfoTemp WHERE inCarNo=@carNo AND datetime(inTm)=datetime(@tm)", "@carNo", carNo, "@tm", inTm);
        }

        /// <summary>
        /// 按车牌和出场时间（精确到秒）查找
        /// </summary>
        public PMS.Model.parkCharges.MonCdInOutInfoTemp GetModelByOutTm(string carNo, DateTime outTm)
        {
            return DbHelperSQLite.GetModel<PMS.Model.parkCharges.MonCdInOutInfoTemp>(
                "SELECT * FROM MonCdInOutInfoTemp WHERE outCarNo=@carNo AND datetime(outTm)=datetime(@tm)", "@carNo", carNo, "@tm", outTm);
        }

        /// <summary>
        /// 按入场或出场图片名查找
        /// </summary>
        public PMS.Model.parkCharges.MonCdInOutInfoTemp GetModelByUrl(string picName)
        {
            // A picture name can match either the entry picture or the exit picture; the first
            // matching row is returned.
            return DbHelperSQLite.GetModel<PMS.Model.parkCharges.MonCdInOutInfoTemp>(
                "SELECT * FROM MonCdInOutInfoTemp WHERE inPic=@pic OR outPic=@pic", "@pic", picName);
        }

        /// <summary>
        /// 按流水号取记录，按临时车记录返回
        /// </summary>
        public PMS.Model.parkCharges.TmpCdInOutInfoTemp GetModelBySerialNumAsTmp(string serialNum)
        {
            // ToModel maps by column name, so columns with no counterpart in the temporary-car
            // model are skipped, and that model's extra members keep their defaults.
            return DbHelperSQLite.GetModel<PMS.Model.parkCharges.TmpCdInOutInfoTemp>(
                "SELECT * FROM MonCdInOutInfoTemp WHERE serialNum=@serialNum", "@serialNum", serialNum);
        }

        /// <summary>
        /// 本表记录的缴费确认
        /// </summary>
        public bool MonCdPayConfirm(decimal profitCharge, decimal realCharge, PMS.Model.parkCharges.TmpCdInOutInfoTemp model, TmpCdInOutInfoTemp.PayConfirm op)
        {
            // Passes this table's name to the shared update-and-log step; it returns false when no
            // row has model.serialNum.
            return TmpCdInOutInfoTemp.PayConfirmTo("MonCdInOutInfoTemp", profitCharge, realCharge, model, op);
        }
    }
}
