/*
 * Builds one batch InoutPic request from fixed-park records, with one picture entry per record
 * taken from its exit photo, and passes reply checking to Common_BlackCat. The request is stored
 * on the InfoModel created in the constructor, so each successful call replaces the request left
 * by the previous one. The constructor also sets pushMode and pushNumber to 1.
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

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PlateFixPark.OutPhoto
{
    public class OutPhoto_BlackCat : OutPhotoBase
    {

        /// <summary>
        /// 構造函數
        /// </summary>


        public OutPhoto_BlackCat()
        {
            this.InfoModel = new PMS.Model.ThirdService.BlackCat.InoutPic();
            this.pushMode = 1;
            this.pushNumber = 1;
        }

        //模型实体赋值事件
        protected override bool GetInfoModel(List<PushInfo_MonCdInOutInfoTemp> T_PAK_ParkinglotmodelList, List<string> ParkID)
        {
            bool b = false;
            try
            {
                InoutPic s = (InoutPic)this.InfoModel;
                InoutPic.Request request = new InoutPic.Request();
                request.list = new List<InoutPic.PicPara>();
                InoutPic.PicPara list = null;
                foreach (PushInfo_MonCdInOutInfoTemp a in T_PAK_ParkinglotmodelList)
                {
                    list = new InoutPic.PicPara();
                    list.picName = a.outPic;
                    // The cast throws when outTm is null; the catch logs it, so one row with a
                    // null exit time makes the whole batch return false.
                    list.picTime = Common.GetTimeStamp((DateTime)a.outTm);

                    // picStr is whatever Common_BlackCat.ImageToBase64String returns for the
                    // outPic path, while picName keeps the path itself.
                    list.picStr = Common_BlackCat.ImageToBase64String(a.outPic);
                    request.list.Add(list);
                }
                // With an empty input list nothing is assigned and false is returned, so s.request
                // still holds the last batch built.
                if (request.list.Count > 0)
                {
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
        
        //解析返回结果
        protected override List<PushInfoDetail> CheckResult(List<PushInfoDetail> detail, ResultBase model)
        {
            return Common_BlackCat.CheckResult_BlackCat_MonPhoto(detail, model);
        }
    }
}
