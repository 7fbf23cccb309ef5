/*
 * Builds one batch InoutRecord request of entry records from temporary-park rows and passes reply
 * checking to the temp-record check in Common_BlackCat. Each row becomes a RecordPara with fixed
 * codes for entry, small car and temporary car, plus the plate, entry time and picture path. The
 * request is kept on the InfoModel created in the constructor, which also sets pushMode to 1.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using CommunicationThirdService.Communicate;
using CommunicationThirdService.Common;
using PMS.Bussiness.ThirdService.BlackCat;
using PMS.Model.ThirdService.BlackCat;
using PMS.Model.PushInfo;
using PMS.Model.ThirdService;
using CommunicationThirdService.Http;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.InBaseInfo
{
    public class InBaseInfo_BlackCat : InBaseInfoBase
    {

        /// <summary>
        /// 構造函數
        /// </summary>


        public InBaseInfo_BlackCat()
        {
            this.InfoModel = new PMS.Model.ThirdService.BlackCat.InoutRecord();
            this.pushMode = 1;
        }

        //模型实体赋值事件
        protected override bool GetInfoModel(List<PushInfo_TmpCdInOutInfoTemp> T_PAK_ParkinglotmodelList, List<string> ParkID)
        {
            bool b = false;
            try
            {
                InoutRecord s = (InoutRecord)this.InfoModel;
                InoutRecord.Request request = new InoutRecord.Request();
                request.list = new List<InoutRecord.RecordPara>();

                InoutRecord.RecordPara list = null;
                foreach (PushInfo_TmpCdInOutInfoTemp a in T_PAK_ParkinglotmodelList)
                {
                    list = new InoutRecord.RecordPara();
                    list.kinds = 0;     //进场
                    list.carNo = a.cd_id;       //车牌号
                    list.carType = 0;       //小车
                    list.recordType = 0;    //临时车
                    // The cast throws on a null inTm, and the catch then returns false for the
                    // whole batch.
                    list.time = Common.GetTimeStamp((DateTime)a.inTm);      //时间
                    list.laneId = "";      //车道编号
                    list.carNoColor = 0;
                    list.carColor = 0;      //黑色
                    list.carMaker = 0;
                    list.carMakerType = "";
                    // A null or empty inPic is sent as an empty string, never as null.
                    list.picUrl = string.IsNullOrEmpty(a.inPic) ? "" : a.inPic;
                    list.carNoPicUrl = "";
                    list.driverPicUrl = "";


                   
                    request.list.Add(list);
                }
                // An empty input list leaves s.request as it was and returns false; type 0 is set
                // only on a non-empty batch.
                if (request.list.Count > 0)
                {
                    request.type = 0;//0:实时车辆进场出场记录
                    s.request = request;
                    b = true;
                }
            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return b;
        }

        
    /// <summary>
    /// Delegates to Common_BlackCat.CheckResult_BlackCat_TempRecord with the sent details and the
    /// reply model, and returns its list.
    /// </summary>
    protected override List<PushInfoDetail> CheckResult(List<PushInfoDetail> detail, ResultBase model)
        {
            return Common_BlackCat.CheckResult_BlackCat_TempRecord(detail, model);
        }
    }
}
