/*
 * Picks up locally dropped pay-note files and hands one decrypted file per call to the subclass's
 * GetInfoModel. ProcessArea moves the pay_note folder into pay_noteBackUp, then reads the first
 * top-level file there, DES-decrypts it with the configured key, logs it, parses it and deletes
 * it. Any failure is logged and yields false.
 */
using CommunicationThirdService.Common;
using PMS.Model;
using System;
using System.Configuration;
using System.IO;
using System.Text;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_PayNote
{
    public abstract class Push_PayNoteBase : SpaceOperateBase
    {
        /// <summary>
        /// 处理读取的缴费结果通知内容
        /// </summary>
        /// <param name="fileInfo"></param>
        /// <returns></returns>
        protected abstract bool GetInfoModel(string fileInfo);

        public Push_PayNoteBase()
        {
            pushTableName = "PayNote";
        }
        protected override bool ProcessArea()
        {
            bool IsTrue = false;
            try
            {
                // Both settings are read with ToString, so a missing LandedorFilePath or
                // LandedorFileKey throws, is logged, and the call returns false.
                string payUrlPath = ConfigurationManager.AppSettings["LandedorFilePath"].ToString();

                Common.MoveFolder(Path.Combine(payUrlPath, "pay_note"), Path.Combine(payUrlPath, "pay_noteBackUp"));
                // The count includes subfolders, but the read below lists only top-level files, so
                // files kept only in subfolders are never processed.
                int TempPayFileCount = Directory.GetFiles(Path.Combine(payUrlPath, "pay_noteBackUp"), "*.*", SearchOption.AllDirectories).Length;
                if (TempPayFileCount > 0)
                {
                    string[] filePath = Directory.GetFiles(Path.Combine(payUrlPath, "pay_noteBackUp"));
                    if (filePath.Length > 0)
                    {
                        string fileInfo = Common.DesDecrypt(File.ReadAllText(filePath[0], Encoding.Default), ConfigurationManager.AppSettings["LandedorFileKey"].ToString());
                        MyLog.Instance.CommunicationLog("读取的文件名称：" + filePath[0].ToString()+ ",读取的本地的缴费结果通知内容："+ fileInfo);
                        IsTrue = GetInfoModel(fileInfo);
                        // Deletion runs only after GetInfoModel returns, so a file whose parsing
                        // throws stays in pay_noteBackUp and is read again on the next call.
                        File.Delete(filePath[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return IsTrue;
        }
    }
}
