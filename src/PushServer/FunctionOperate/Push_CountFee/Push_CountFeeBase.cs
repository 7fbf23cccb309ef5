/*
 * Moves received count_fee files into count_feeBackUp. On each call it takes the first top-level
 * file there, reads it with the default encoding, decrypts it with the LandedorFileKey setting,
 * and passes it with the local park's PMSID to GetInfoModel before deleting it. Any exception is
 * logged and gives false, and the file then stays for a later call.
 */
using Common;
using CommunicationThirdService.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PMS.BLL.businessSetting;
using PMS.BLL.parkCharges;
using PMS.Model.businessSetting;
using PMS.Model.parkCharges;
using System;
using System.Data;
using System.Text;
using ThirdServiceLib.TCPCommunication;
using ThirdServiceLib.TCPCommunication.ServerCommunication;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_CountFee
{
    /// <summary>
    /// 泊车服务器推送临停费用变更
    /// 该类主要是根据空间文件操作临停费用的推送
    /// </summary>
    public abstract class Push_CountFeeBase : SpaceOperateBase
    {
        public Push_CountFeeBase()
        {
            pushTableName = "CountFee";
        }

        protected override bool ProcessArea()
        {
            bool flag = false;

            try
            {
                string ftpLocalPath = System.Configuration.ConfigurationManager.AppSettings["LandedorFilePath"].ToString();
                Common.MoveFolder(System.IO.Path.Combine(ftpLocalPath, "count_fee"), System.IO.Path.Combine(ftpLocalPath, "count_feeBackUp"));

                // The recursive count can include subfolder files that the top-level listing below
                // does not return. The length check guards that case.
                if (System.IO.Directory.GetFiles(System.IO.Path.Combine(ftpLocalPath, "count_feeBackUp"), "*.*", System.IO.SearchOption.AllDirectories).Length > 0)
                {
                    //读取文件中的内容，处理完成后删除该文件
                    string[] files = System.IO.Directory.GetFiles(System.IO.Path.Combine(ftpLocalPath, "count_feeBackUp"));
                    if (files.Length > 0)
                    {
                        //读取该文件的所有内容
                        string jsonData = Common.DesDecrypt(System.IO.File.ReadAllText(files[0], Encoding.Default), System.Configuration.ConfigurationManager.AppSettings["LandedorFileKey"].ToString());
                        MyLog.Instance.CommunicationLog("读取的文件名称：" + files[0].ToString() + ",读取的本地的临停费用内容：" + jsonData);
                        string ParkID = "";
                        // PMSID comes from the first row of the first table in the park list. With
                        // no rows, ParkID stays empty. A DataSet with no tables throws, which is
                        // logged and leaves the file undeleted.
                        DataSet ds = new PMS.BLL.sysSetting.ParkBusiness().GetList();
                        if (ds != null && ds.Tables[0].Rows.Count > 0)
                        {
                            ParkID = ds.Tables[0].Rows[0]["PMSID"].ToString();
                        }

                        flag = GetInfoModel(jsonData, ParkID);
                        // The file is deleted only after GetInfoModel returns without throwing.
                        System.IO.File.Delete(files[0]);//删除文件
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }

            return flag;
        }

        protected abstract bool GetInfoModel(string fileInfo, string ParkID);
    }
}
