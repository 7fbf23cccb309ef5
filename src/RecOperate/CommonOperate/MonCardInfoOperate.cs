/*
 * Applies month-card operations from a MonCardOperateModel to the local card stores.
 * MonCardOperate writes card type "1" for the plate in the all-card table on Add and Motify, and
 * "-1" on Delete. MonCardOperate_GetDownLoad instead runs MonCardModify, which finds or creates a
 * card kind with its weekday time limit, links the card to areas, then adds or updates the basic
 * card record from the model. Both public entry points log any exception and return false. Each
 * instance creates its own business objects, and Instanse is one shared instance.
 */
using PMS.BLL.areaSetting;
using PMS.BLL.businessSetting;
using PMS.Model.businessSetting;
using System;
using System.Data;
using System.Linq;

namespace ThirdServiceLib.RecOperate.CommonOperate
{
    public class MonCardInfoOperate
    {
        /// <summary>
        /// Reads, checks and deletes basic card records; monCdBusiness below is a second object of
        /// the same type, used here only to add area links.
        /// </summary>
        protected MonCdBscInfoBusiness monCdBscInfoBusiness = new MonCdBscInfoBusiness();

        /// <summary>
        /// Writes the basic card record in MonCardModify; its Add counts as a success only when it
        /// returns 0.
        /// </summary>
        protected PMS.BLL.CloudOPR.MonCdBscInfo monCdBsc = new PMS.BLL.CloudOPR.MonCdBscInfo();

        protected MonCdKdInfoBusiness monCdKdInfo = new MonCdKdInfoBusiness();

        protected PMS.BLL.businessSetting.MonCdLimitTmInfo monCdLimitTmInfo = new PMS.BLL.businessSetting.MonCdLimitTmInfo();

        protected AddMonCdBscInfoBusiness addCdBusiness = new AddMonCdBscInfoBusiness();

        protected MonCdBscInfoBusiness monCdBusiness = new MonCdBscInfoBusiness();

        protected AreaKd2Business area2Business = new AreaKd2Business();

        public static MonCardInfoOperate Instanse = new MonCardInfoOperate();

        public virtual bool MonCardOperate(MonCardOperateModel model)
        {
            bool res = false;
            try
            {
                // Add and Motify take the same path; an operation type outside these three leaves
                // the result false.
                switch (model.operateType)
                {
                    case MonCardOperateTypes.Add:
                        res = MonCardModify_Black(model);
                        break;
                    case MonCardOperateTypes.Motify:
                        res = MonCardModify_Black(model);
                        break;
                    case MonCardOperateTypes.Delete:
                        res = MonCardDelete_Black(model);
                        break;
                }
            }
            catch (Exception e)
            {
                CommonMethod.WriteExLog(e.ToString());
            }

            return res;
        }

        /// <summary>
        /// Differs from MonCardModify_Black only in the card type written: "-1" here, "1" there,
        /// with an empty third argument in both.
        /// </summary>
        private bool MonCardDelete_Black(MonCardOperateModel model)
        {
            PMS.BLL.parkCharges.AllCdInfo allCdInfo = new PMS.BLL.parkCharges.AllCdInfo();
            string cdID = model.plateId;
            string Cdtype = "-1";

            return allCdInfo.UpdateAllCdInfo(cdID, Cdtype, "");
        }

        private bool MonCardModify_Black(MonCardOperateModel model)
        {
            PMS.BLL.parkCharges.AllCdInfo allCdInfo = new PMS.BLL.parkCharges.AllCdInfo();
            string cdID = model.plateId;
            string Cdtype = "1";

            return allCdInfo.UpdateAllCdInfo(cdID, Cdtype, "");
        }

        public virtual bool MonCardOperate_GetDownLoad(MonCardOperateModel model)
        {
            bool res = false;
            try
            {
                res = MonCardModify(model);
            }
            catch (Exception e)
            {
                CommonMethod.WriteExLog(e.ToString());
            }

            return res;
        }

        protected virtual bool MonCardModify(MonCardOperateModel model)
        {
            bool res = false;
            bool linked = true;

            // A result of 0 means the kind could not be found or created; then nothing is written
            // and false is returned.
            int monCdKindId = GetMonCdKindId(model);
            if (monCdKindId > 0)
            {
                // A failure to link areas is kept: the method goes on with the add or update, but
                // reports false.
                if (!AddMonCdToDevInfo(model.plateId, model.datas))
                {
                    linked = false;
                }

                //修改支持停车场PMSID
                var monCdBscInfo = monCdBscInfoBusiness.GetModel(model.plateId,model.ParkID);
                if (monCdBscInfo == null)
                {
                    // A new record starts from the defaults of NewMonCdBscInfo and is filled from
                    // the model before it is added; if filling fails, nothing is added.
                    monCdBscInfo = NewMonCdBscInfo(monCdKindId);
                    if (monCdBscInfo != null && GetToMonCdBscInfo(monCdBscInfo, model, monCdKindId))
                    {
                        res = monCdBsc.Add(monCdBscInfo) == 0;
                    }
                }
                else
                {
                    // An existing record keeps the fields that GetToMonCdBscInfo does not set,
                    // such as its open and in/out status values.
                    if (GetToMonCdBscInfo(monCdBscInfo, model, monCdKindId))
                    {
                        res = monCdBsc.Update(monCdBscInfo);
                    }
                }
            }

            // True only when the record was written and every area link was added.
            return res && linked;
        }

        protected virtual bool MonCardDelete(MonCardOperateModel model)
        {
            bool res = false;

            // A card that is not found counts as already deleted and returns true; otherwise the
            // result depends on Delete returning 0.
            if (monCdBscInfoBusiness.Exists(model.plateId, model.plateId))
            {
                if (monCdBscInfoBusiness.Delete(model.plateId, "001") == 0)
                {
                    res = true;
                }
            }
            else
            {
                res = true;
            }

            return res;
        }

        /// <summary>
        /// GetToMonCdBscInfo never overwrites devTag, isOpen, the in/out status, cdTag, addMsg2,
        /// Spaces or CTime, so a new record keeps these values as set here.
        /// </summary>
        protected virtual MonCdBscInfo NewMonCdBscInfo(int cdKindId)
        {
            return new MonCdBscInfo()
            {
                devTag = 0,//初始化默认为0 无语音播报
                isOpen = 1,
                inStatus = "init",
                outStatus = "init",
                cdTag = 1,
                kd_id = cdKindId,
                addMsg2 = "0",
                Spaces = 1,
                CTime = DateTime.Now
            };
        }

        /// <summary>
        /// With a non-empty list, links the card only to rows of GetAreaKd2List(1) whose id text is
        /// in the list: the list {"3","5"} against rows 1 to 5 links 3 and 5. With a null or empty
        /// list, it links to every row. The first AddDevConn that returns 0 or less stops the loop
        /// and returns false, and links already added stay.
        /// </summary>
        private bool AddMonCdToDevInfo(string cdId, string[] areaList)
        {
            if (areaList != null && areaList.Length > 0)
            {
                var area2 = area2Business.GetAreaKd2List(1).Tables["AreaKd2"];
                // An empty or missing table links nothing and still returns true.
                if (area2 != null && area2.Rows.Count > 0)
                {
                    foreach (DataRow item in area2.Rows)
                    {
                        if (areaList.Contains(item["id"].ToString()))
                        {
                            if (monCdBusiness.AddDevConn(cdId, item["id"].ToString(), 0) <= 0)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (DataRow item in area2Business.GetAreaKd2List(1).Tables["AreaKd2"].Rows)
                {
                    if (monCdBusiness.AddDevConn(cdId, item["id"].ToString(), 0) <= 0)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Copies the model into the record. The plate id fills cdId, cdCode and carNum alike, the
        /// kind id is set again, and the download, last-operation and modified times all get one
        /// shared now. The two date strings go through Convert.ToDateTime; text it cannot parse
        /// throws, and the exception is logged and gives false, with the fields already copied left
        /// on the record. A null model is logged and gives false.
        /// </summary>
        protected virtual bool GetToMonCdBscInfo(MonCdBscInfo info, MonCardOperateModel data, int cdKindId)
        {
            bool res = false;
            try
            {
                DateTime now = DateTime.Now;
                if (data != null)
                {
                    info.cdId = data.plateId;
                    info.cdCode = data.plateId;
                    info.name = data.owner;
                    info.uIdCdNum = data.certificate;
                    info.phone = data.phone;
                    info.uAddr = data.address;
                    info.carNum = data.plateId;
                    info.st_tm = Convert.ToDateTime(data.effectieTime);
                    info.ov_tm = Convert.ToDateTime(data.expiredTime);
                    info.carColor = data.carColor;
                    info.kd_id = cdKindId;
                    info.DownTime = now; //添加下发时间
                    info.lastDoTm = now;//最后操作时间
                    info.MTime = now;
                    res = true;
                    // This log line is written on every successful fill, not only on errors.
                    CommonMethod.WriteExLog("data不为空" + info.st_tm + info.ov_tm + info.CTime + info.MTime);
                }
                else
                {
                    CommonMethod.WriteExLog("data为空");
                }
            }
            catch (Exception e)
            {
                CommonMethod.WriteExLog(e.ToString());
            }

            return res;
        }

        /// <summary>
        /// Kinds are keyed by the name from GetMonKdNameStr, so all non-staggering cards share one
        /// kind and each distinct staggering start-end pair gets its own. A found kind is used when
        /// it already has a time-limit row, or when adding one returns 1. A missing kind is added
        /// first; its Add is read as returning the new id, with 0 as failure. Any failed step
        /// leaves the result 0.
        /// </summary>
        protected virtual int GetMonCdKindId(MonCardOperateModel model)
        {
            int res = 0;

            PMS.Model.businessSetting.MonCdKdInfo info = null;
            string monKdNameStr = GetMonKdNameStr(model);

            if (monCdKdInfo.Exists(monKdNameStr))
            {
                info = monCdKdInfo.GetModel(monKdNameStr);
                if (info != null)
                {
                    if (monCdLimitTmInfo.Exists_KdId(info.id))
                    {
                        res = info.id;
                    }
                    else if (monCdLimitTmInfo.Add(GetMonCdLimitTmInfo(model, info.id, model.ParkID)) == 1)
                    {
                        res = info.id;
                    }
                }
            }
            else
            {
                info = GetMonKdModel(model, monKdNameStr);
                var kdId = monCdKdInfo.Add(info);
                if (kdId != 0 && monCdLimitTmInfo.Add(GetMonCdLimitTmInfo(model, kdId, model.ParkID)) == 1)
                {
                    res = kdId;
                }
            }

            return res;
        }

        private PMS.Model.businessSetting.MonCdKdInfo GetMonKdModel(MonCardOperateModel model, string KdName)
        {
            PMS.Model.businessSetting.MonCdKdInfo info = new PMS.Model.businessSetting.MonCdKdInfo();
            try
            {
                info.name = KdName;
                info.psbkSta = model.type == MonCardTypes.StaggeringPark ? -3 : -2;// -2 白名单  -3 错峰车
                info.shouldPay = 0;
                info.months = 1;
                info.IntervalTm = 0;
                info.feteDaySta = 1;
                info.restDaySta = 1;
                info.ParkID = model.ParkID;
            }
            catch
            {
                info = null;
            }
            return info;
        }

        private PMS.Model.businessSetting.MonCdLimitTmInfo GetMonCdLimitTmInfo(MonCardOperateModel model, int KdID, string parkId)
        {
            string limitTmStr = GetLimitTmStr(model);

            // The same limit string goes to all seven weekdays.
            PMS.Model.businessSetting.MonCdLimitTmInfo res = new PMS.Model.businessSetting.MonCdLimitTmInfo
            {
                kd_id = KdID,
                Monday = limitTmStr,
                Tuesday = limitTmStr,
                Wednesday = limitTmStr,
                Thursday = limitTmStr,
                Friday = limitTmStr,
                Saturday = limitTmStr,
                Sunday = limitTmStr,
                ParkID = parkId
            };

            return res;
        }

        private string GetMonKdNameStr(MonCardOperateModel model)
        {
            string monKdName = "白名单";

            // StaggeringPark from 8 to 18 gives the name "错峰 8-18"; any other type gets the fixed
            // name above.
            if (model.type == MonCardTypes.StaggeringPark)
            {
                monKdName = "错峰 " + model.staggeringStartTm.ToString() + "-" + model.staggeringEndTm.ToString();
            }

            return monKdName;
        }

        private string GetLimitTmStr(MonCardOperateModel model)
        {
            string LimitTmStr = "0|0";

            if (model.type == MonCardTypes.StaggeringPark)
            {
                // The end hour comes first: start 8 and end 18 give "18|8", while other types keep
                // "0|0".
                LimitTmStr = model.staggeringEndTm.ToString() + "|" + model.staggeringStartTm.ToString();
            }

            return LimitTmStr;
        }


    }
}
