namespace CalmeVik.GBMMS.Facade
{
    /// <summary>
    /// 系统设置
    /// </summary>
    public class SysDispositionFCD
    {
        /// <summary>
        /// 小票打印机名称, "默认打印机" 为系统默认打印机
        /// </summary>
        public static string TicketPrinter = "默认打印机";
    }
}
