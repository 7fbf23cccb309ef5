/*
 * Builds one batch InoutPic request from temporary-park rows, one entry per row taken from its
 * entry photo, and passes reply checking to the temp-photo check in Common_BlackCat. The request
 * lives on the InfoModel created in the constructor, and the constructor sets pushMode and
 * pushNumber to 1. It mirrors OutPhoto_BlackCat, with inPic and inTm in place of the exit fields.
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

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.InPhoto
{
    public class InPhoto_BlackCat : InPhotoBase
    {

        /// <summary>
        /// 構造函數
        /// </summary>


        public InPhoto_BlackCat()
        {
            this.InfoModel = new PMS.Model.ThirdService.BlackCat.InoutPic();
            this.pushMode = 1;
            this.pushNumber = 1;
        }

        //模型实体赋值事件
        protected override bool GetInfoModel(List<PushInfo_TmpCdInOutInfoTemp> T_PAK_ParkinglotmodelList, List<string> ParkID)
        {
            bool b = false;
            try
            {
                // This start message is written through ExceptionLog on every call, not only on
                // failure.
                MyLog.Instance.ExceptionLog("开始Push_PlateTempPark.InPhoto");
                InoutPic s = (InoutPic)this.InfoModel;
                InoutPic.Request request = new InoutPic.Request();
                request.list = new List<InoutPic.PicPara>();
                InoutPic.PicPara list = null;
                foreach (PushInfo_TmpCdInOutInfoTemp a in T_PAK_ParkinglotmodelList)
                {
                    list = new InoutPic.PicPara();
                    list.picName = a.inPic;
                    // A null inTm makes the cast throw, so the whole batch returns false.
                    list.picTime = Common.GetTimeStamp((DateTime)a.inTm);              

                    // picStr is what Common_BlackCat.ImageToBase64String returns for the inPic
                    // path; picName keeps the path itself.
                    list.picStr = Common_BlackCat.ImageToBase64String(a.inPic);
                    request.list.Add(list);
                }
                // With no rows, false is returned and s.request keeps the previous batch.
                if(request.list.Count > 0)
                {
                    s.request = request;
                    b = true;
                }
            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog("Push_PlateTempPark.InPhoto异常:" + ex.ToString());
            }
            return b;
        }
        
        //解析返回结果
        protected override List<PushInfoDetail> CheckResult(List<PushInfoDetail> detail, ResultBase model)
        {
            return Common_BlackCat.CheckResult_BlackCat_TempPhoto(detail, model);
        }
    }
}
