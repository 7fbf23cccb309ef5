/*
 * Fills the ZTE apigettoken request with the mapped parking lot id and the account credentials
 * held in two private fields. The AccountName and Password properties read and write those same
 * fields. So a value set through them before GetInfoModel runs is the one that goes into the
 * request.
 */
using CommunicationThirdService.Common;
using System;
using PMS.Model.PushInfo;
using PMS.Model.ThirdService.ZTE;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_GetToken
{
    public class GetToken_ZTE : GetTokenBase
    {
        private string _AccountName = "YOUR_ACCOUNT_NAME";
        private string _Password = "YOUR_PASSWORD";
        public GetToken_ZTE() : base()
        {
            InfoModel = new apigettoken();
        }

        protected string AccountName
        {
            get
            {
                return _AccountName;
            }
            set
            {
                _AccountName = value;
            }
        }

        protected string Password
        {
            get
            {
                return _Password;
            }
            set
            {
                _Password= value;
            }
        }

        protected override bool GetInfoModel(PushParkInfo pushParkInfo)
        {
            bool flag = false;
            try
            {
                apigettoken model = (apigettoken)InfoModel;
                var request = new apigettoken.Request();
                request.parkinglotId = pushParkInfo.ParkinglotId;
                // The account name is sent in the request's parkinglotname field.
                request.parkinglotname = _AccountName;
                request.password = _Password;
                model.request = request;
                flag = true;
            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return flag;
        }
    }
}
