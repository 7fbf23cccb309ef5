/*
 * Defines the operation kinds and the two card kinds used by monthly-card operations.
 */
namespace ThirdServiceLib.RecOperate.CommonOperate
{
    /// <summary>
    /// 月卡操作类型
    /// </summary>
	public enum  MonCardOperateTypes
    {
        Add = 0,
        Motify = 1,
        Delete = 2,
    }

    public enum MonCardTypes
    {

        WhiteList,
        StaggeringPark,
    }
}
