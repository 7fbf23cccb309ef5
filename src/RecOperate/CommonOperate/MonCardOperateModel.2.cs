using System;
using System.Collections.Generic;

namespace ThirdServiceLib.RecOperate.CommonOperate
{
    /// <summary>
    /// 月卡操作类
    /// </summary>
	public class MonCardOperateModel
    {
        /// <summary>
        /// 操作状态
        /// </summary>
        public MonCardOperateTypes operateType { set; get; }

        /// <summary>
        /// Chooses whether the off-peak hour window applies.
        /// </summary>
        public MonCardTypes type { set; get; }

        /// <summary>
        /// 车牌
        /// </summary>
        public string plateId { set; get; }

        /// <summary>
        /// 车牌地址
        /// </summary>
        public string address { set; get; }

        /// <summary>
        /// 车牌颜色
        /// </summary>
        public string carColor { set; get; }

        /// <summary>
        /// 有效开始时间
        /// </summary>
        public string effectieTime { set; get; }

        /// <summary>
        /// 过期时间
        /// </summary>
        public string expiredTime { set; get; }

        /// <summary>
        /// 车主姓名
        /// </summary>
        public string owner { set; get; }

        /// <summary>
        /// 电话
        /// </summary>
        public string phone { set; get; }
        /// <summary>
        /// 证件
        /// </summary>
        public string certificate { set; get; }

        /// <summary>
        /// 序列号
        /// </summary>
        public string cardId { set; get; }

        /// <summary>
        /// 出入口
        /// </summary>
        public List<String> datas { set; get; }

        /// <summary>
        /// 错峰停车时段开始时间
        /// </summary>
        public int staggeringStartTm { set; get; }
        /// <summary>
        /// 错峰停车时段结束时间
        /// </summary>
        public int staggeringEndTm { set; get; }
        /// <summary>
        /// 停车场编号
        /// </summary>
        public string ParkID { set; get; }
        /// <summary>
        /// 月租类型
        /// </summary>
        public string MonType { get; set; }
    }
}
