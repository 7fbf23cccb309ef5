using System;
using System.Collections.Generic;


using wmma = PMS.Model.EtcVer.WX.multi;
using Timer = System.Timers;
using System.Threading;
using PMS.BLL.sysSetting;
using PMS.BLL.Adapter;
using Common;
using BLL.MonthCard;
using PMS.Model.common;
using CommonControl;
using Model.Parking;

namespace ThirdServiceLib.RecOperate.CommonOperate
{
    /// <summary>
    /// 月卡信息维护（白名单，错峰白名单 ）
    /// </summary>
	public class MonCardInfoOperate
    {
        /// <summary>
        /// Lazy singleton; the null check is not locked, so concurrent first access can create two
        /// instances, each with its own lock object.
        /// </summary>
        private MonCardInfoOperate() { }
        private static MonCardInfoOperate _Instanse = null;
        /// <summary>
        /// 实例
        /// </summary>
        public static MonCardInfoOperate Instanse
        {
            get
            {
                if (_Instanse == null) _Instanse = new MonCardInfoOperate();
                return _Instanse;
            }
        }

        Object lockobj = new object();

        /// <summary>
        /// 月卡业务操作
        /// </summary>
        /// <param name="operateModel">操作参数实体</param>
        /// <returns>操作成功返回true,否则为false</returns>
        public Boolean MonCardOperate(MonCardOperateModel operateModel)
        {

            Boolean flag = true;
            #region 第一步（逻辑处理验证)  计算车牌在包期内的有效结束时间
            // The computed date is not used further in this method.
            DateTime domaintm = CalDomainTm(operateModel);
            #endregion


            #region 第二步（出入口车道授权操作(Monitor端操作)）
            // Each non-empty lane repeats the same delete-then-add, and CdBscOperate always acts
            // on datas[0] and the whole datas list, not on this lane.
            foreach (string ss in operateModel.datas)
            {
                String lane = ss;
                if (!string.IsNullOrEmpty(lane))
                {
                    lock (lockobj)
                    {
                        //增删改
                        if (operateModel.operateType == MonCardOperateTypes.Add | operateModel.operateType == MonCardOperateTypes.Motify)
                        {
                            //先删除 再增加
                            if (CdBscOperate(MonCardOperateTypes.Delete, operateModel))
                            {
                                CdBscOperate(MonCardOperateTypes.Add, operateModel);
                            }

                        }
                        else if (operateModel.operateType == MonCardOperateTypes.Delete)
                        {
                            CdBscOperate(MonCardOperateTypes.Delete, operateModel);
                        }


                    }
                }
            }

            #endregion

            #region 车牌常登配置

            //常登规则  记录下来方便标识信息界面获取参数使用
            Dictionary<String, List<String>> keyConf = new Dictionary<string, List<String>>();
            
            // Always reads datas[0], so each pass repeats the same lane.
            for (int i = 0; i < operateModel.datas.Count; i++)
            {
                
                String laneId = operateModel.datas[0];
                switch (laneId)
                {
                    case ZZCD.CarOwnerIDCard:
                        // keyConf starts empty, so indexing it here throws KeyNotFoundException,
                        // which is not caught in this method.
                        if (!string.IsNullOrEmpty(operateModel.certificate))
                        { if(!string.IsNullOrEmpty(operateModel.plateId)) keyConf[ZZCD.CarOwnerIDCard].Add(operateModel.certificate+"_"+operateModel.carColor); }
                        break;
                    case ZZCD.TempCarOwnerTel:
                        if (!string.IsNullOrEmpty(operateModel.phone))
                        { if (!string.IsNullOrEmpty(operateModel.plateId)) keyConf[ZZCD.TempCarOwnerTel].Add(operateModel.phone + "_" + operateModel.carColor); }
                        break;
                }
            }
            ConfigCdKeysBLL.AddConfigCdKeys(keyConf, operateModel.plateId);
            #endregion

            // Flags the cache so a full monthly-card sync follows; the method returns true
            // whatever the lane steps returned.
            DataCache.Cache.Instance.SetObject(CaheKey.MonFullSync, 1);
            return true;
        }


       protected virtual DateTime CalDomainTm(MonCardOperateModel operateModel)
        {


            // The grace added is read as seconds despite the name; an unparsable expiredTime
            // throws here before any lane work.
            return Convert.ToDateTime(operateModel.expiredTime).AddDays(0).AddSeconds(CommonStringHelper.MaxWaitDlyDays(operateModel.ParkID));
        }

        /// <summary>
        /// 月卡车牌授权操作
        /// </summary>
        /// <param name="operateType"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        protected virtual bool CdBscOperate(MonCardOperateTypes operateType, MonCardOperateModel model)
        {
            Boolean flag = false;
            try
            {
                // Parses only to throw early on a bad effective time, so the add or delete is
                // skipped and false is returned.
                DateTime time = Convert.ToDateTime(model.effectieTime);


                MonCardOperateAdapter operater = new MonCardOperateAdapter();
                if (operateType == MonCardOperateTypes.Add)
                {
                    Log.SystemLog("授权：" + model.plateId + "进入口" + model.datas[0]);
                    operater.MdAdd(model.plateId, model.address, model.carColor, model.datas, model.effectieTime, model.expiredTime, model.owner, model.phone, model.certificate, model.type, model.staggeringEndTm, model.staggeringStartTm, model,null);
                        
                    flag = true;

                   
                }
                else if (operateType == MonCardOperateTypes.Delete)
                {
                     Log.SystemLog("取消授权：" + model.plateId + "进入口" + model.datas[0]);
                    operater.MdDelete(model.datas[0],model.plateId);
                    flag = true;
                }
                else if (operateType == MonCardOperateTypes.Motify)
                {

                    // Modify performs no work and reports success.
                    flag = true;
                }
            }
            catch(Exception ex)
            {
                Common.ExLog.ExceptionLog(ex.ToString());
            }
            return flag;
        }



	}
}
