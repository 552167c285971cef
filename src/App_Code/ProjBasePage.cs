/*
 * Gives pages a program ID attribute and a base page class with small request helpers. The helpers
 * read typed query-string values, the current path and global resource strings.
 */
using System;
using System.Web.UI;

/// <summary>
/// 程式代號
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class ProgramAttribute : Attribute
{
    /// <summary>程式代號</summary>
    public readonly string ProgramID;
    public ProgramAttribute(string strProgramID)
    {
        ProgramID = strProgramID;
    }
}

/// <summary>
/// 專案頁面的基底
/// </summary>
public class ProjBasePage : Page
{
    #region URL請求參數
    /// <summary>
    /// 取得URL請求的參數, 沒有時回傳預設值
    /// </summary>
    protected T GetQueryString<T>(string strName, T defaultValue)
    {
        string strValue = Request.QueryString[strName];
        // A missing name gives defaultValue. A present but unconvertible value, such as "abc" or
        // "" for int, throws from Convert.ChangeType.
        return strValue == null ? defaultValue : (T)Convert.ChangeType(strValue, typeof(T));
    }

    /// <summary>
    /// 取得頁面本身的URL
    /// </summary>
    protected string GetPageUrl()
    {
        return Request.Path;
    }
    #endregion

    /// <summary>
    /// 取得全域資源classKey中key的字串
    /// </summary>
    protected string localizedValue(string strKey, string strClassKey)
    {
        // Convert.ToString turns a missing resource (null) into "".
        return Convert.ToString(GetGlobalResourceObject(strClassKey, strKey));
    }
}
