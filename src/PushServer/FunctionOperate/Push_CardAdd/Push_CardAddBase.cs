/*
 * Moves newly received card_add files into card_addBackUp. On each call it then handles only the
 * first top-level file found there: it reads the file with the system default encoding, decrypts
 * it with the LandedorFileKey setting, passes the result to GetInfoModel and deletes the file.
 * ProcessArea returns GetInfoModel's result, or false when no file was handled or an exception was
 * logged.
 */
using CommunicationThirdService.Common;
using PMS.Model.businessSetting;
using PMS.Model.parkCharges;
using System;
using System.Text;
using ThirdServiceLib.TCPCommunication;
using ThirdServiceLib.TCPCommunication.ServerCommunication;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_CardAdd
{
    /// <summary>
    /// 泊车服务器推送月租车新增
    /// 该类主要是根据空间文件操作月租新增的推送
    /// </summary>
    public abstract class Push_CardAddBase : SpaceOperateBase
    {
        public Push_CardAddBase()
        {
            pushTableName = "MonCdAddMonInfoTemp";
        }

        protected override bool ProcessArea()
        {
            bool flag = false;

            try
            {
                // A missing LandedorFilePath setting throws on ToString. That exception is logged,
                // and the result is false.
                string ftpLocalPath = System.Configuration.ConfigurationManager.AppSettings["LandedorFilePath"].ToString();
                Common.MoveFolder(System.IO.Path.Combine(ftpLocalPath, "card_add"), System.IO.Path.Combine(ftpLocalPath, "card_addBackUp"));

                // The recursive count also sees files in subfolders, but only top-level files are
                // read next. The length check below covers a backup folder whose files all sit in
                // subfolders.
                if (System.IO.Directory.GetFiles(System.IO.Path.Combine(ftpLocalPath, "card_addBackUp"), "*.*", System.IO.SearchOption.AllDirectories).Length > 0)
                {
                    //读取文件中的内容，处理完成后删除该文件
                    string[] files = System.IO.Directory.GetFiles(System.IO.Path.Combine(ftpLocalPath, "card_addBackUp"));
                    if (files.Length > 0)
                    {
                        //读取该文件的所有内容
                        string jsonData = Common.DesDecrypt(System.IO.File.ReadAllText(files[0], Encoding.Default), System.Configuration.ConfigurationManager.AppSettings["LandedorFileKey"].ToString());
                        MyLog.Instance.CommunicationLog("读取的文件名称：" + files[0].ToString() + ",读取的本地的月租新增内容：" + jsonData);
                        flag = GetInfoModel(jsonData);
                        // The file is deleted only after GetInfoModel returns. An exception while
                        // reading, decrypting or applying leaves the file in place for a later
                        // call.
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

        protected abstract bool GetInfoModel(string fileInfo);
    }
}
