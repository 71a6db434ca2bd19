using System.Windows.Forms;

namespace CalmeVik.GBMMS.Facade
{
    /// <summary>
    /// 小票类型: 药品, 中药, 统一收费
    /// </summary>
    public enum MdcType
    {
        Medicine,
        Chinese,
        Unified
    }

    /// <summary>
    /// 销售小票
    /// </summary>
    public class Ticket
    {
        public string Head { get; set; }
        public string Title { get; set; }
        public string Address { get; set; }
        public string Telephone { get; set; }
        public string Root1 { get; set; }
        public string Root2 { get; set; }
        public string Root3 { get; set; }
        public string Pay { get; set; }
        public string RealPay { get; set; }
        public string Givesmall { get; set; }
        public string PayWay { get; set; }
        public string LoginID { get; set; }
        public string Fraction { get; set; }
        public string SumFraction { get; set; }
        /// <summary>
        /// 小票末尾空白行数
        /// </summary>
        public int PosEndBlank { get; set; }
        /// <summary>
        /// 中药逐行打印, 否则只打印剂数
        /// </summary>
        public bool IsChsDetail { get; set; }
        /// <summary>
        /// "58mm", "78mm" 或 "120mm"
        /// </summary>
        public string PaperSize { get; set; }
        public MdcType MDCType { get; set; }
        /// <summary>
        /// 药品部分
        /// </summary>
        public MdcData MdcData { get; set; } = new MdcData();
        /// <summary>
        /// 中药部分
        /// </summary>
        public MdcData MdcChsData { get; set; } = new MdcData();
    }

    /// <summary>
    /// 小票的药品或中药部分
    /// </summary>
    public class MdcData
    {
        public string ConsumptionID { get; set; }
        /// <summary>
        /// 清单行
        /// </summary>
        public DataGridView Data { get; set; }
        public string Sum { get; set; }
        public string Fraction { get; set; }
        /// <summary>
        /// 药品小票样式 0 到 3
        /// </summary>
        public int Style { get; set; }
    }
}
