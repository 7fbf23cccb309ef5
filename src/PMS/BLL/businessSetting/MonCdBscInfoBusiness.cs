/*
 * Keeps monthly card records in MonCdBscInfo and their area grants in MonCdDevConn. Add and Update
 * build their SQL from the shared Columns list and bind values through Args, so the two must
 * always list the same names. Cards are keyed by cdId (the plate), which links a card to its
 * MonCdDevConn rows; Delete removes those grant rows before the card itself.
 */
using PMS.Common;
using PMS.Model.businessSetting;
using System;
using System.Collections.Generic;

namespace PMS.BLL.businessSetting
{
    /// <summary>
    /// 月卡基础资料（表 MonCdBscInfo，授权区域表 MonCdDevConn）
    /// </summary>
    public class MonCdBscInfoBusiness
    {
        private const string Columns = "cdCode,carNum,name,phone,uIdCdNum,uAddr,carType,carColor,kd_id,st_tm,ov_tm,lastDoTm,DownTime,CTime,MTime,devTag,isOpen,cdTag,inStatus,outStatus,addMsg2,Spaces";

        /// <summary>
        /// 按车牌取月卡；parkId 为空时不按车场过滤，未记车场的月卡也匹配
        /// </summary>
        public MonCdBscInfo GetModel(string cdId, string parkId)
        {
            // A null or empty parkId matches any park, and a card with a blank ParkID matches
            // every park; for example, parkId "P1" finds rows with ParkID "P1" or a blank ParkID.
            return DbHelperSQLite.GetModel<MonCdBscInfo>(
                "SELECT * FROM MonCdBscInfo WHERE cdId=@cdId AND (IFNULL(@ParkID,'')='' OR IFNULL(ParkID,'')='' OR ParkID=@ParkID)",
                "@cdId", cdId, "@ParkID", parkId);
        }

        public bool Exists(string cdId, string cdCode)
        {
            // True when any row has this cdId or this cdCode.
            return Convert.ToInt32(DbHelperSQLite.GetSingle(
                "SELECT COUNT(*) FROM MonCdBscInfo WHERE cdId=@cdId OR cdCode=@cdCode",
                "@cdId", cdId, "@cdCode", cdCode)) > 0;
        }

        /// <summary>
        /// 新增月卡，成功返回 0，车牌已存在返回 1
        /// </summary>
        public int Add(MonCdBscInfo model)
        {
            // Returns 1 when Exists finds a row for the plate, and nothing is inserted in that
            // case.
            if (Exists(model.cdId, model.cdId)) return 1;
            // Columns.Replace(",", ",@") behind a leading "@" turns "cdCode,carNum,…" into
            // "@cdCode,@carNum,…".
            DbHelperSQLite.ExecuteSql(
                "INSERT INTO MonCdBscInfo (cdId,ParkID," + Columns + ") VALUES (@cdId,@ParkID,@" + Columns.Replace(",", ",@") + ")",
                Args(model));
            return 0;
        }

        /// <summary>
        /// 按车牌修改月卡
        /// </summary>
        public bool Update(MonCdBscInfo model)
        {
            // Builds "cdCode=@cdCode,carNum=@carNum,…"; cdId and ParkID are not in the SET list,
            // so Update never changes them.
            string set = string.Join(",", Array.ConvertAll(Columns.Split(','), c => c + "=@" + c));
            return DbHelperSQLite.ExecuteSql("UPDATE MonCdBscInfo SET " + set + " WHERE cdId=@cdId", Args(model)) > 0;
        }

        /// <summary>
        /// 删除月卡及其授权区域，成功返回 0
        /// </summary>
        public int Delete(string cdId, string userCode)
        {
            // Grant rows are removed first and on a separate connection, so they are gone even
            // when no card row exists.
            DbHelperSQLite.ExecuteSql("DELETE FROM MonCdDevConn WHERE cdId=@cdId", "@cdId", cdId);
            // Returns 0 when the card row was deleted and -1 when no row matched.
            return DbHelperSQLite.ExecuteSql("DELETE FROM MonCdBscInfo WHERE cdId=@cdId", "@cdId", cdId) > 0 ? 0 : -1;
        }

        /// <summary>
        /// 月卡授权到二级区域，返回影响行数
        /// </summary>
        public int AddDevConn(string cdId, string areaKd2Id, int tag)
        {
            // INSERT OR REPLACE replaces a row that conflicts on a unique key instead of failing.
            return DbHelperSQLite.ExecuteSql(
                "INSERT OR REPLACE INTO MonCdDevConn (cdId,areaKd2_id,tag) VALUES (@cdId,@areaKd2_id,@tag)",
                "@cdId", cdId, "@areaKd2_id", areaKd2Id, "@tag", tag);
        }

        /// <summary>
        /// 云端白名单下发的月卡（有下发时间）
        /// </summary>
        public List<MonCdBscInfo> GetDownLoadWhiteList()
        {
            // Only cards with a DownTime value are returned.
            return DbHelperSQLite.GetList<MonCdBscInfo>("SELECT * FROM MonCdBscInfo WHERE DownTime IS NOT NULL");
        }

        /// <summary>
        /// Supplies name/value pairs for the helper: 24 pairs, covering cdId, ParkID and every
        /// entry in Columns.
        /// </summary>
        private static object[] Args(MonCdBscInfo m)
        {
            return new object[]
            {
                "@cdId", m.cdId, "@ParkID", m.ParkID, "@cdCode", m.cdCode, "@carNum", m.carNum, "@name", m.name,
                "@phone", m.phone, "@uIdCdNum", m.uIdCdNum, "@uAddr", m.uAddr, "@carType", m.carType,
                "@carColor", m.carColor, "@kd_id", m.kd_id, "@st_tm", m.st_tm, "@ov_tm", m.ov_tm,
                "@lastDoTm", m.lastDoTm, "@DownTime", m.DownTime, "@CTime", m.CTime, "@MTime", m.MTime,
                "@devTag", m.devTag, "@isOpen", m.isOpen, "@cdTag", m.cdTag, "@inStatus", m.inStatus,
                "@outStatus", m.outStatus, "@addMsg2", m.addMsg2, "@Spaces", m.Spaces
            };
        }
    }
}
