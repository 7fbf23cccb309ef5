/*
 * A car park, given as its PMSID and name.
 */
namespace PMS.Model.sysSetting
{
    /// <summary>
    /// 车场信息
    /// </summary>
    public class Park
    {
        public string PMSID { get; set; }
        public string name { get; set; }
    }
}
