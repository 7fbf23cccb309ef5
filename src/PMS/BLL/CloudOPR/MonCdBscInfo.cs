/*
 * Pass-through that hands month-card records to MonCdBscInfoBusiness; each instance owns its own
 * business object and returns its results unchanged.
 */
namespace PMS.BLL.CloudOPR
{
    /// <summary>
    /// 云端下发的月卡资料写入本地月卡表
    /// </summary>
    public class MonCdBscInfo
    {
        private readonly PMS.BLL.businessSetting.MonCdBscInfoBusiness business = new PMS.BLL.businessSetting.MonCdBscInfoBusiness();

        /// <summary>
        /// 新增，成功返回 0
        /// </summary>
        public int Add(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            return business.Add(model);
        }

        public bool Update(PMS.Model.businessSetting.MonCdBscInfo model)
        {
            return business.Update(model);
        }
    }
}
