/*
 * Holds the connection lookup and the one query helper used for the Basic database. Query creates
 * a new DB from the Basic connection string on every call and runs the SQL with positional ?
 * parameters. Any captured error is turned back into an exception. GetWordTypeTable is a fixed
 * query built on Query.
 */
using System.Configuration;
using System.Data;
using BaseClass.Data;

/// <summary>
/// 專案設定
/// </summary>
public static class ProjSettings
{
    /// <summary>資料庫連線種類, 對應web.config的connectionStrings名稱</summary>
    public enum DsnKinds { Basic }

    /// <summary>
    /// 取得ODBC連線設定
    /// </summary>
    public static ConnectionStringSettings GetOdbcConnSettings(DsnKinds kind)
    {
        // The enum name is the config key, so DsnKinds.Basic reads the entry named Basic. A
        // missing entry gives null.
        return ConfigurationManager.ConnectionStrings[kind.ToString()];
    }

    /// <summary>
    /// 取得系統某詞彙類型的詞彙(value, display), 依順序
    /// </summary>
    public static DataTable GetWordTypeTable(string strSystem, string strType)
    {
        return Query("SELECT WT_VALUE AS value, WT_DISPLAY AS display FROM WORD_TYPE WHERE WT_SYSTEM = ? AND WT_TYPE = ? ORDER BY WT_SORT", strSystem, strType);
    }

    /// <summary>
    /// 以參數查詢Basic資料庫的資料表, 錯誤時拋出例外
    /// </summary>
    public static DataTable Query(string strSql, params object[] objParams)
    {
        DataTable dt;
        DB db = DB.CreateDB(GetOdbcConnSettings(DsnKinds.Basic));
        db.GetDataTable(out dt, strSql, objParams);
        // GetDataTable reports failure through db.Exception instead of throwing. This line makes
        // every caller of Query see the failure as an exception rather than receive the table.
        if (db.Exception != null) throw db.Exception;
        return dt;
    }
}
