/*
 * Looks up a surgery's main record and builds the SQL that reads its saved surgical contact form.
 * GetSurgeryMain finds the SURGERY_MAIN row by hospital, trans ID and operative number.
 * GetSurgeryID, GetVerifyTables and GetSurgerySql all start from that row. GetSurgeryColumns
 * describes a form's fields on its own, and GetSurgerySql selects the saved field values by
 * joining every chapter table to that row on SM_ID.
 */
using System.Data;
using System.Text;

/// <summary>
/// 外科聯絡單資料存取
/// </summary>
public class Basic
{
    #region 手術
    /// <summary>
    /// 取手術資料(SM_ID, SM_SURGERYID, SM_VERIFYTABLES), 無資料時回傳null
    /// </summary>
    private DataRow GetSurgeryMain(string strHospitalID, string strTransID, string strOperativeNo)
    {
        DataTable dt = ProjSettings.Query("SELECT SM_ID, SM_SURGERYID, SM_VERIFYTABLES FROM SURGERY_MAIN WHERE SM_HOSPITALID = ? AND SM_TRANSID = ? AND SM_OPERATIVENO = ?", strHospitalID, strTransID, strOperativeNo);
        // If several rows match the three keys, only the first one returned is used.
        return dt.Rows.Count > 0 ? dt.Rows[0] : null;
    }

    /// <summary>
    /// 取手術存檔的外科聯絡單號, 無資料時回傳""
    /// </summary>
    public string GetSurgeryID(string strHospitalID, string strTransID, string strOperativeNo)
    {
        DataRow dr = GetSurgeryMain(strHospitalID, strTransID, strOperativeNo);
        // A missing main row and a stored empty value both give "", so callers cannot tell them
        // apart.
        return dr == null ? "" : dr["SM_SURGERYID"].ToString();
    }

    /// <summary>
    /// 取手術已確認的章節資料表, 以逗號分隔
    /// </summary>
    public string GetVerifyTables(string strHospitalID, string strTransID, string strOperativeNo)
    {
        DataRow dr = GetSurgeryMain(strHospitalID, strTransID, strOperativeNo);
        return dr == null ? "" : dr["SM_VERIFYTABLES"].ToString();
    }
    #endregion

    #region 外科聯絡單
    /// <summary>
    /// 取外科聯絡單的欄位(含資料庫的欄位型態SYS_COLTYPE與長度SYS_COLLEN), 依順序
    /// </summary>
    /// <param name="dtChapter">章節(CP_TABLENAME, CP_SURGERYGROUP), 依順序</param>
    public DataTable GetSurgeryColumns(string strSurgeryID, out DataTable dtChapter)
    {
        // The LEFT JOIN keeps fields whose table or column is absent from the current schema, with
        // null SYS_COLTYPE and SYS_COLLEN. COALESCE takes the character length for text columns
        // and the numeric precision for number columns.
        DataTable dt = ProjSettings.Query("SELECT p.*, c.DATA_TYPE AS SYS_COLTYPE, COALESCE(c.CHARACTER_MAXIMUM_LENGTH, c.NUMERIC_PRECISION) AS SYS_COLLEN FROM SURGERY_COLUMNS p LEFT JOIN information_schema.COLUMNS c ON c.TABLE_SCHEMA = DATABASE() AND c.TABLE_NAME = p.CP_TABLENAME AND c.COLUMN_NAME = p.CP_COLUMNNAME WHERE p.CP_SURGERYID = ? ORDER BY p.CP_COMPARISONID", strSurgeryID);
        // ToTable with distinct true keeps one row per table and group pair. Each pair sits where
        // it first appears, so the chapters follow CP_COMPARISONID order.
        dtChapter = dt.DefaultView.ToTable(true, "CP_TABLENAME", "CP_SURGERYGROUP");
        return dt;
    }

    /// <summary>
    /// 取外科聯絡單資料的SQL: 一筆含SM_OPERATIVENO與各欄位存檔值(欄名TABLENAME_COLUMNNAME), 無存檔時無資料但欄位相同
    /// </summary>
    public string GetSurgerySql(string strHospitalID, string strTransID, string strOperativeNo)
    {
        DataRow drMain = GetSurgeryMain(strHospitalID, strTransID, strOperativeNo);
        // This query is not filtered by surgery ID, so the generated SQL has the same column set
        // for every form.
        DataTable dtColumns = ProjSettings.Query("SELECT DISTINCT CP_TABLENAME, CP_COLUMNNAME FROM SURGERY_COLUMNS");
        StringBuilder sbSql = new StringBuilder("SELECT m.SM_OPERATIVENO");
        foreach (DataRow dr in dtColumns.Rows)
        {
            // Each alias joins the table and column names with an underscore, so column B of table
            // A becomes A_B. Two pairs that join to the same text would give duplicate aliases.
            sbSql.Append(", `" + dr["CP_TABLENAME"] + "`.`" + dr["CP_COLUMNNAME"] + "` AS `" + dr["CP_TABLENAME"] + "_" + dr["CP_COLUMNNAME"] + "`");
        }
        sbSql.Append(" FROM SURGERY_MAIN m");
        foreach (DataRow dr in dtColumns.DefaultView.ToTable(true, "CP_TABLENAME").Rows)
        {
            // There is one LEFT JOIN per distinct table, so a chapter with no saved row still
            // returns the main row, with nulls in that chapter's fields.
            sbSql.Append(" LEFT JOIN `" + dr["CP_TABLENAME"] + "` ON `" + dr["CP_TABLENAME"] + "`.SM_ID = m.SM_ID");
        }
        // When no main row exists, 0 is used, so the SQL still parses and keeps its columns. It
        // only matches a main row whose SM_ID is 0.
        sbSql.Append(" WHERE m.SM_ID = " + (drMain == null ? "0" : drMain["SM_ID"].ToString()));
        return sbSql.ToString();
    }
    #endregion
}
