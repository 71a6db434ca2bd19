namespace CalmeVik.GBMMS.Facade
{
    /// <summary>
    /// 注册信息
    /// </summary>
    public class RegisterInfo
    {
        /// <summary>
        /// 药店名称
        /// </summary>
        public static string Drugstore = "";
    }
}
