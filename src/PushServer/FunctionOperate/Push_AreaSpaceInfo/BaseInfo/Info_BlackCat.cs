/*
 * An area-space pusher that stores a spaceInfo model, but its GetInfoModel always returns false,
 * so the base ProcessArea reports false for it.
 */
using PMS.Model.businessSetting;
using PMS.Model.PushInfo;
using PMS.Model.ThirdService;
using PMS.Model.ThirdService.BlackCat;
using PMS.Model.ThirdService.SHLZJ;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_AreaSpaceInfo.BaseInfo
{
    /// <summary>
    /// 泊车空间区域信息数据-黑猫
    /// </summary>
    public class Info_BlackCat : InfoBase
    {
        public Info_BlackCat()
        {
            InfoModel = new spaceInfo();
        }

        protected override bool GetInfoModel(PushInfo_Parkinglot PushInfo_AreaSpaceInfomodel, string ParkID)
        {
            return false;
        }
    }
}
