using System;
using System.Collections.Generic;

namespace ThirdServiceLib.RecOperate.CommonOperate
{
    /// <summary>
    /// 月卡操作类
    /// </summary>
	public partial class MonCardOperateModel
    {

        /// <summary>
        /// 序列号
        /// </summary>
        public string cardId { set; get; }
        /// <summary>
        /// 月租类型
        /// </summary>
        public string MonType { get; set; }
    }
}
