/*
 * Builds a BC InInfo entry request from one temporary-park record and stores it, with the park id,
 * on the InfoModel created in the constructor. Only records with dealTag 0 produce a request.
 * Other records return false without touching the model, and exceptions are logged and also return
 * false.
 */
using PMS.Model.PushInfo;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PlateTempPark.InBaseInfo
{
    public class InBaseInfo_BC : InBaseInfoBase
    {
        /// <summary>
        /// 構造函數
        /// </summary>
       


        public InBaseInfo_BC()
        {
            this.InfoModel = new PMS.Model.ThirdService.BC.InInfo();
        }

        //模型实体赋值事件 单条
        protected override bool GetInfoModel(PushInfo_TmpCdInOutInfoTemp PushInfo_TmpCdInOutInfoTempmodel, string ParkID)
        {
            bool b = false;
            try
            {
                PMS.Model.ThirdService.BC.InInfo s = (PMS.Model.ThirdService.BC.InInfo)this.InfoModel;
                PMS.Model.ThirdService.BC.InInfo.Request request = new PMS.Model.ThirdService.BC.InInfo.Request();


                if (PushInfo_TmpCdInOutInfoTempmodel.dealTag == 0)
                {

                    request.parkId = PushInfo_TmpCdInOutInfoTempmodel.ParkID;
                    // recordId joins the serial number and the park id with a dash: serialNum
                    // "A17" and ParkID "P2" give "A17-P2".
                    request.recordId = PushInfo_TmpCdInOutInfoTempmodel.serialNum + "-" + PushInfo_TmpCdInOutInfoTempmodel.ParkID; //根据临时车停车记录表进
                    request.plateId = PushInfo_TmpCdInOutInfoTempmodel.cd_id;                               //车牌号码
                    request.plateColor = "0";                                //车牌颜色：0.蓝色1.黄色2.白色3.黑色4.绿色
                    request.inTime = PushInfo_TmpCdInOutInfoTempmodel.inTm.Value.ToString("yyyy-MM-dd HH:mm:ss");    //进场时间
                    // Only the part after the last backslash is kept, so "D:\pic\a.jpg" gives
                    // "a.jpg". With no backslash, LastIndexOf returns -1, so the start index is 0
                    // and the whole path is kept.
                    request.inImage = string.IsNullOrEmpty(PushInfo_TmpCdInOutInfoTempmodel.inPic) ? "" : PushInfo_TmpCdInOutInfoTempmodel.inPic.Substring(PushInfo_TmpCdInOutInfoTempmodel.inPic.LastIndexOf("\\") + 1);                              //进场图片
                    request.inChannel = PushInfo_TmpCdInOutInfoTempmodel.inDevAdr;                         //从闸机获取的通道信息或入场开闸的对应通道信息
                    // The (int) cast of a null RemainSpace throws, which sends the call to the
                    // catch and yields false.
                    request.parkSpaceNum = (int)PushInfo_TmpCdInOutInfoTempmodel.RemainSpace;                         //剩余车位
                    request.lanKaParkNo = PushInfo_TmpCdInOutInfoTempmodel.ParkID;                // 对应蓝卡 EID

                    request.memo = "";                                  //备注

                    s.request = request;
                    // s.ParkID takes the parameter, while parkId and lanKaParkNo above take the
                    // record's own ParkID.
                    s.ParkID = ParkID;
                    b = true;
                }
                else
                {
                    b = false;
                }
            }
            catch (System.Exception ex)
            {
                CommunicationThirdService.Common.MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return b;
        }
    }
}
