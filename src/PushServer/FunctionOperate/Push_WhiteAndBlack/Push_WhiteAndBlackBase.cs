/*
 * Reads one encrypted black/white list file per call from a local drop folder and passes its
 * decrypted text to the subclass. ProcessArea first calls MoveFolder from white_black toward
 * white_blackBackUp under LandedorFilePath. It then picks the first top-level file there, decrypts
 * it with the LandedorFileKey setting, logs the text and calls GetInfoModel. The file is deleted
 * only after that call returns.
 */
using CommunicationThirdService.Common;
using PMS.Model.PushInfo;
using System;
using System.Configuration;
using System.IO;
using System.Text;
using PMS.Model.ThirdService;
using PMS.Model.ThirdService.BlackCat;
using PMS.Model.businessSetting;
using PMS.BLL.businessSetting;

namespace ThirdServiceLib.PushServer.FunctionOperate.Push_WhiteAndBlack
{
    public abstract class Push_WhiteAndBlackBase : SpaceOperateBase
    {

        public Push_WhiteAndBlackBase()
        {
            // Names the push table "WhiteAndBlack" before any processing runs.
            pushTableName = "WhiteAndBlack";
        }

        protected override bool ProcessArea()
        {
            bool isSendSuccess = false;

            try
            {
                string LandedorFilePath = ConfigurationManager.AppSettings["LandedorFilePath"].ToString();
                //将白名单文件拷贝至其它文件夹
                Common.MoveFolder(Path.Combine(LandedorFilePath, "white_black"), Path.Combine(LandedorFilePath, "white_blackBackUp"));
                // The recursive count can find files in subfolders, but only top-level files are
                // read next. If only subfolders hold files, nothing is processed.
                if (Directory.GetFiles(Path.Combine(LandedorFilePath, "white_blackBackUp"), "*.*", SearchOption.AllDirectories).Length > 0)
                {
                    string[] files = Directory.GetFiles(Path.Combine(LandedorFilePath, "white_blackBackUp"));
                    if (files.Length != 0)
                    {
                        // The text is read with Encoding.Default before decryption, so the file's
                        // bytes are interpreted in the system's default code page.
                        string fileInfo = Common.DesDecrypt(File.ReadAllText(files[0], Encoding.Default), ConfigurationManager.AppSettings["LandedorFileKey"].ToString());//读文件
                        MyLog.Instance.CommunicationLog("读取的文件名称：" + files[0].ToString() + ",读取的本地的黑白名单内容：" + fileInfo); //写入日志
                        isSendSuccess = GetInfoModel(fileInfo); //对发送文件进行处理
                        // If GetInfoModel throws, this delete is skipped and the file stays in
                        // place. The next call would pick up the same file again.
                        File.Delete(files[0]); //处理完成后删除文件
                    }
                }

            }
            catch (Exception ex)
            {
                // Exceptions from config lookup, moving, decrypting or handling are logged and
                // reported as false.
                MyLog.Instance.ExceptionLog(ex.ToString());
            }
            return isSendSuccess;
        }

        /// <summary>
        /// 读取文件，重写对象生成规则
        /// </summary>
        /// <param name="fileInfo"></param>
        /// <returns></returns>
        protected abstract bool GetInfoModel(string fileInfo);
    }
}
