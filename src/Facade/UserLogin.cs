/*
 * Holds the logged-in user's ID as static state, empty until it is set.
 */
namespace CalmeVik.GBMMS.Facade
{
    /// <summary>
    /// 当前登录用户
    /// </summary>
    public class UserLogin
    {
        public static string UserID = "";
    }
}
