/*
 * Sends pending AddMonToTmpDealTemp records through the shared SpaceOperateBase flow. ProcessArea
 * pulls one batch from pushInfobuss and passes it, with its parkingId, to the subclass's
 * GetInfoModel. The result of that call becomes the send result.
 */
using CommunicationThirdService.Common;
using PMS.Model.PushInfo;
using System;
using PMS.Model.ThirdService.BlackCat;


namespace ThirdServiceLib.PushServer.FunctionOperate.Push_RecordBill
{
    public abstract class Push_RecordBillBase : SpaceOperateBase
    {
        public Push_RecordBillBase()
        {
            // Names the push table "AddMonToTmpDealTemp" before any processing runs.
            pushTableName = "AddMonToTmpDealTemp";
        }

        protected override bool ProcessArea()
        {
            bool isSendSuccess = false;

            try
            {
                PushInfo_AddMonToTmpDealTemp currentModel = pushInfobuss.GetModel_AddMonToTmpDealTemp(); //取得数据后进行处理
                // If no batch is pending, GetInfoModel is not called and the result stays false.
                if (currentModel != null)
                {
                    string parkid = currentModel.parkingId;
                    isSendSuccess = GetInfoModel(currentModel, parkid);//对发送文件进行处理

                }
            }
            catch (Exception ex)
            {
                // Exceptions from fetching or building are logged and reported as false.
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return isSendSuccess;
        }

        /// <summary>
        /// 重写对象生成规则
        /// </summary>
        /// <param name="AddMonToTmpDealTempModel"></param>
        /// <param name="ParkID"></param>
        /// <returns></returns>
        protected abstract bool GetInfoModel(PushInfo_AddMonToTmpDealTemp AddMonToTmpDealTempModel, string ParkID);
    }
}
