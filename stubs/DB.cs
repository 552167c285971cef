// 替代品: 原廠資料存取程式庫 BaseClass.Data 無法取得, 此檔以 System.Data.Odbc 實作頁面所呼叫的成員.
using System;
using System.Configuration;
using System.Data;
using System.Data.Odbc;

namespace BaseClass.Data
{
    /// <summary>
    /// ODBC資料庫存取
    /// </summary>
    public class DB
    {
        private string m_ConnectionString;
        /// <summary>最後一次的錯誤, 無錯誤時為null</summary>
        public Exception Exception;

        /// <summary>
        /// 依連線設定建立DB
        /// </summary>
        public static DB CreateDB(ConnectionStringSettings settings)
        {
            DB db = new DB();
            db.m_ConnectionString = settings.ConnectionString;
            return db;
        }

        /// <summary>
        /// 查詢第一筆資料, 有資料時回傳true
        /// </summary>
        /// <param name="objParams">依序對應SQL中的?參數</param>
        public bool Query(out DataRow dr, string strSql, params object[] objParams)
        {
            DataTable dt;
            dr = GetDataTable(out dt, strSql, objParams) && dt.Rows.Count > 0 ? dt.Rows[0] : null;
            return dr != null;
        }

        /// <summary>
        /// 查詢資料表, 成功時回傳true
        /// </summary>
        /// <param name="objParams">依序對應SQL中的?參數</param>
        public bool GetDataTable(out DataTable dt, string strSql, params object[] objParams)
        {
            dt = new DataTable();
            Exception = null;
            try
            {
                using (OdbcConnection conn = new OdbcConnection(m_ConnectionString))
                using (OdbcDataAdapter da = new OdbcDataAdapter(strSql, conn))
                {
                    foreach (object objParam in objParams)
                    {
                        da.SelectCommand.Parameters.AddWithValue("?", objParam);
                    }
                    da.Fill(dt);
                }
            }
            catch (Exception ex)
            {
                Exception = ex;
            }
            return Exception == null;
        }

        /// <summary>
        /// 依資料表結構建立空白資料列
        /// </summary>
        public static void CreatEmptyRow(out DataRow dr, DataTable dt)
        {
            dr = dt.NewRow();
        }
    }
}
