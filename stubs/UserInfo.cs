// 替代品: 登入服務不在此重建, 此檔只提供頁面所用的登入使用者, 其醫院代碼取自web.config的appSettings login_SysType.
using System.Configuration;

/// <summary>
/// 登入使用者
/// </summary>
public class UserInfo
{
    /// <summary>醫院代碼</summary>
    public string login_SysType;

    /// <summary>
    /// 取得目前登入的使用者
    /// </summary>
    public static UserInfo GetCurrent()
    {
        UserInfo user = new UserInfo();
        user.login_SysType = ConfigurationManager.AppSettings["login_SysType"];
        return user;
    }
}
