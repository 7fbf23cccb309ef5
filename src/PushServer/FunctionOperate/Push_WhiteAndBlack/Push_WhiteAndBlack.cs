/*
 * Applies a decrypted black-list JSON document to monthly-card records. For each entry in
 * blackCarList, it loads the card by carNo and parkId, sets isOpen from the entry's type and saves
 * it through the shared MonCdBscInfoBusiness instance.
 */
using PMS.Model.PushInfo;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using PMS.Model.businessSetting;
using PMS.BLL.businessSetting;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_WhiteAndBlack
{
    public class Push_WhiteAndBlack : Push_WhiteAndBlackBase
    {
        /// <summary>
        /// 公用业务定义的全局变量
        /// </summary>
        static readonly MonCdBscInfoBusiness monCdBusiness = new MonCdBscInfoBusiness();

        protected override bool GetInfoModel(string fileInfo)
        {
            JObject fileInfoModel = (JObject)JsonConvert.DeserializeObject(fileInfo);
            // The document must contain a "blackCarList" array. Each item needs carNo, parkId and
            // type, or the indexer returns null and ToString throws.
            JArray serAreaList = JArray.Parse(fileInfoModel["blackCarList"].ToString());
            for (int s = 0; s < serAreaList.Count; s++)
            {
                JObject serAreaJItem_s = JObject.Parse(serAreaList[s].ToString());
                MonCdBscInfo mon = monCdBusiness.GetModel(serAreaJItem_s["carNo"].ToString(),serAreaJItem_s["parkId"].ToString());
                // Type "0" sets isOpen to 3, and any other type sets it to 1.
                if(serAreaJItem_s["type"].ToString()=="0")
                {
                    mon.isOpen = 3;
                }
                else
                {
                    mon.isOpen = 1;
                }
                // Each record is saved as soon as it is processed, so entries saved before an
                // exception stay updated.
                monCdBusiness.Update(mon);
            }
           
            // The method returns false after the loop, so ProcessArea reports false for this
            // handler.
            return false;
        }
    }
}
