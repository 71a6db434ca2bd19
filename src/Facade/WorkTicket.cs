using System.Collections.Generic;

namespace CalmeVik.GBMMS.Facade
{
    /// <summary>
    /// 交班小票
    /// </summary>
    public class WorkTicket
    {
        public string Title { get; set; }
        /// <summary>
        /// 交班员
        /// </summary>
        public string WorkOver { get; set; }
        public string Time { get; set; }
        /// <summary>
        /// 各结算方式的金额
        /// </summary>
        public Dictionary<string, decimal> EndPay { get; set; } = new Dictionary<string, decimal>();
        public decimal Sum { get; set; }
        /// <summary>
        /// 接班员
        /// </summary>
        public string WorkHand { get; set; }
    }
}
