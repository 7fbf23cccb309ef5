/*
 * Applies white-list changes. InfoWork runs DoWork for each entry. DoWork maps the entry's status
 * to an add, modify or delete operation and passes it, with the plate number, to
 * MonCardInfoOperate.Instanse.MonCardOperate. The batch is answered with success only when every
 * entry is non-null and every operation returned true; otherwise a fail reply carries 100003.
 * GetStaggeringTm and GetMonCardType turn time-window text and card-type codes into model values.
 */
using Common;
using PMS.Model.ThirdService.BC;
using System;
using ThirdServiceLib.RecOperate.CommonOperate;

namespace ThirdServiceLib.RecOperate.BC
{
    /// <summary>
    /// 白名单操作类
    /// </summary>
    public class RecOperate_BC_WhiteList : RecOperate_BC
    {
        public override void Process(object sender, EventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    WhiteList Info = (WhiteList)sender;
                    if (Info != null && Info.request != null)
                    {
                        InfoWork(Info);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteExLog(ex.ToString());
            }
        }
        protected virtual void InfoWork(WhiteList Info)
        {
            WhiteList.Request RecModel = (WhiteList.Request)Info.request;
            try
            {
                // A null or empty datas list is treated as a failure, not as an empty success.
                if (RecModel != null && RecModel.datas != null && RecModel.datas.Count > 0)
                {
                    bool flag = true;
                    foreach (var model in RecModel.datas)
                    {
                        if (model != null)
                        {
                            // On bool, &= does not short-circuit, so every entry is still
                            // processed after an earlier one fails. The failure shows only in the
                            // final reply.
                            flag &= DoWork(model);
                        }
                        else
                        {
                            flag = false;
                        }
                    }

                    if (flag)
                    {
                        SendCfmInfo_Suc(Info, RecModel);
                    }
                    else
                    {
                        SendCfmInfo_Fail_Para(Info, RecModel);
                    }
                }
                else
                {
                    SendCfmInfo_Fail_Para(Info, RecModel);
                }
            }
            catch (Exception ex)
            {
                SendCfmInfo_Fail_Para(Info, RecModel);
                WriteExLog(ex.ToString());
            }
        }
        /// <summary>
        /// 增加白名单
        /// </summary>
        /// <param name="data"></param>
        protected virtual bool DoWork(WhiteList.data data)
        {
            // The start and end hours are both 0, and type keeps its default value because it is
            // not set here.
            MonCardOperateModel model = new MonCardOperateModel()
            {
                operateType = GetOperateType(data.status),
                plateId = data.plateId,
                staggeringEndTm = 0,
                staggeringStartTm = 0
            };

            return MonCardInfoOperate.Instanse.MonCardOperate(model);
        }
        /// <summary>
        /// 获取时段
        /// </summary>
        /// <param name="StaggeringTm"></param>
        /// <returns></returns>
        protected virtual bool GetStaggeringTm(string StaggeringTm, ref MonCardOperateModel model)
        {
            bool flag = false;
            try
            {
                // Only StaggeringPark cards that are not being deleted need a time window. Any
                // other card type, and any delete, returns true without touching model.
                if (model.type == MonCardTypes.StaggeringPark && model.operateType != MonCardOperateTypes.Delete)
                {
                    if (!string.IsNullOrEmpty(StaggeringTm))
                    {
                        // Expects text such as "08:00-18:30" and keeps only the hour before each
                        // ':'. That example gives start 8 and end 18, and the minutes are dropped.
                        string[] timesStr = StaggeringTm.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                        // Any count of parts other than two leaves flag false. A part without ':'
                        // makes Substring throw, and the empty catch also leaves flag false.
                        if (timesStr != null && timesStr.Length == 2)
                        {
                            model.staggeringStartTm = Convert.ToInt16(timesStr[0].Substring(0, timesStr[0].IndexOf(':')));
                            model.staggeringEndTm = Convert.ToInt16(timesStr[1].Substring(0, timesStr[1].IndexOf(':')));
                            flag = true;
                        }
                    }
                }
                else
                {
                    flag = true;
                }
            }
            catch
            { }
            return flag;
        }
        /// <summary>
        /// 获取操作类型
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        protected virtual MonCardOperateTypes GetOperateType(string status)
        {
            // "2" maps to Motify and "3" to Delete. "1", null and any unrecognised value all give
            // Add.
            MonCardOperateTypes type = MonCardOperateTypes.Add;

            switch (status)
            {
                case "1":
                    type = MonCardOperateTypes.Add;
                    break;

                case "2":
                    type = MonCardOperateTypes.Motify;
                    break;

                case "3":
                    type = MonCardOperateTypes.Delete;
                    break;
            }

            return type;
        }
        /// <summary>
        /// 获取云月卡类型
        /// </summary>
        /// <param name="cdType"></param>
        /// <returns></returns>
        protected virtual MonCardTypes GetMonCardType(string cdType)
        {
            // Only "2" selects StaggeringPark. "1", null and any other value give WhiteList.
            MonCardTypes type = MonCardTypes.WhiteList;

            switch (cdType)
            {
                case "1":
                    type = MonCardTypes.WhiteList;
                    break;

                case "2":
                    type = MonCardTypes.StaggeringPark;
                    break;
            }

            return type;
        }
        /// <summary>
        /// 回复成功
        /// </summary>
        /// <param name="Model"></param>
        protected virtual void SendCfmInfo_Suc(WhiteList Model, WhiteList.Request RecModel)
        {
            WhiteList.Result CfmModel = new WhiteList.Result()
            {
                status = "success",
                errorCode = null,
            };

            Model.result = CfmModel;
            SendCfmInfo(Model);
        }

        /// <summary>
        /// 回复失败
        /// </summary>
        /// <param name="Model"></param>
        protected virtual void SendCfmInfo_Fail_Para(WhiteList Model, WhiteList.Request RecModel)
        {
            // SendCfmInfo_Fail is called only from here in this class, so every failure reply uses
            // code 100003.
            SendCfmInfo_Fail(Model, RecModel, 100003);
        }
        /// <summary>
        /// 回复失败
        /// </summary>
        /// <param name="Model"></param>
        /// <param name="ErrorCode"></param>
        protected virtual void SendCfmInfo_Fail(WhiteList Model, WhiteList.Request RecModel, int ErrorCode)
        {
            WhiteList.Result CfmModel = new WhiteList.Result()
            {
                status = "fail",
                errorCode = ErrorCode.ToString(),
            };

            Model.result = CfmModel;
            SendCfmInfo(Model);
        }
    }
}
