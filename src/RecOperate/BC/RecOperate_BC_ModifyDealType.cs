/*
 * Saves per-vehicle discount settings. For each entry, GetDealInfo derives a serial number from
 * recordId. It then either inserts a new TempDealUserTypeInfo row or updates the existing one
 * through tempDealUserTypeInfoBuss. The reply is success when every entry was saved. Otherwise it
 * is a fail reply, and the only error code this class sends is 100003.
 */
using Common;
using PMS.BLL.businessSetting;
using PMS.Model.businessSetting;
using PMS.Model.ThirdService.BC;
using System;

namespace ThirdServiceLib.RecOperate.BC
{
    /// <summary>
    /// 车辆优惠变更
    /// </summary>
    public class RecOperate_BC_ModifyDealType : RecOperate_BC
    {
        /// <summary>
        /// 交易业务
        /// </summary>
        protected PMS.BLL.businessSetting.TempDealUserTypeInfo tempDealUserTypeInfoBuss = new PMS.BLL.businessSetting.TempDealUserTypeInfo();

        public override void Process(object sender, EventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    ModifyDealType Info = (ModifyDealType)sender;
                    if (Info != null && Info.request != null)
                    {
                        GetDealInfo(Info);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteExLog(ex.ToString());
            }
        }
        /// <summary>
        /// 保存车辆优惠变更
        /// </summary>
        /// <param name="Info"></param>
        protected virtual void GetDealInfo(ModifyDealType Info)
        {
            ModifyDealType.Request RecModel = (ModifyDealType.Request)Info.request;
            try
            {
                bool flag = true;
                if (RecModel != null)
                {
                    // A missing request or a null datas list fails. An empty datas list skips the
                    // loop and is answered with success.
                    if (RecModel.datas != null)
                    {
                        PMS.Model.businessSetting.TempDealUserTypeInfo dealUserTypeInfo = null;
                        foreach (var model in RecModel.datas)
                        {
                            // The serial number is recordId up to its first '-'. A recordId
                            // without '-' makes Substring throw, and the catch answers with fail.
                            string serialNum = model.recordId.Substring(0, model.recordId.IndexOf('-'));

                            // Looking up by serial number makes a repeated record an update rather
                            // than a second row. A later entry in the same request with the same
                            // serial number goes through this lookup again and can overwrite the
                            // earlier entry's values.
                            dealUserTypeInfo = tempDealUserTypeInfoBuss.GetModelBySerialNum(serialNum);
                            if (dealUserTypeInfo == null)
                            {
                                dealUserTypeInfo = new PMS.Model.businessSetting.TempDealUserTypeInfo()
                                {
                                    serialNum = serialNum,
                                    cd_id = model.plateId,
                                    userType = model.userType,
                                    value = model.value
                                };

                                // A result of 0 or less from Add counts as a failed insert. The
                                // loop stops at the first failure, and entries saved before it
                                // stay saved because nothing here reverts them.
                                if (tempDealUserTypeInfoBuss.Add(dealUserTypeInfo) <= 0)
                                {
                                    flag = false;
                                    break;
                                }
                            }
                            else
                            {
                                //修改
                                dealUserTypeInfo.serialNum = serialNum;
                                // Every field is overwritten from the request, so the stored row
                                // reflects the latest entry for that serial number.
                                dealUserTypeInfo.cd_id = model.plateId;
                                dealUserTypeInfo.userType = model.userType;
                                dealUserTypeInfo.value = model.value;

                                if (!tempDealUserTypeInfoBuss.Update(dealUserTypeInfo))
                                {
                                    flag = false;
                                    break;
                                }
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
        /// 回复成功
        /// </summary>
        /// <param name="Model"></param>
        protected virtual void SendCfmInfo_Suc(ModifyDealType Model, ModifyDealType.Request RecModel)
        {
            // errorCode is null on success and holds the numeric code as text on failure.
            ModifyDealType.Result CfmModel = new ModifyDealType.Result()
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
        protected virtual void SendCfmInfo_Fail_Para(ModifyDealType Model, ModifyDealType.Request RecModel)
        {
            // Every failure path in this class ends here, so 100003 is the only error code it
            // sends.
            SendCfmInfo_Fail(Model, RecModel, 100003);
        }
        /// <summary>
        /// 回复失败
        /// </summary>
        /// <param name="Model"></param>
        /// <param name="ErrorCode"></param>
        protected virtual void SendCfmInfo_Fail(ModifyDealType Model, ModifyDealType.Request RecModel, int ErrorCode)
        {
            ModifyDealType.Result CfmModel = new ModifyDealType.Result()
            {
                status = "fail",
                errorCode = ErrorCode.ToString(),
            };

            Model.result = CfmModel;
            SendCfmInfo(Model);
        }
    }
}
