/*
 * Builds the HTML form for a surgical contact sheet and either writes it straight to the response
 * or stores it in a hidden field. Page_Load fills the request fields first, because GetSurgeryHtml
 * reads them. GetSurgeryHtml resolves a surgery ID, then loads the column definitions with their
 * chapters, the verified tables and one data row from GetSurgeryData. It renders a menu plus one
 * block per chapter, handing radio columns to GetRadioHtml and building text boxes inline.
 */
using System;
using System.Data;
using BaseClass.Data;
using System.Text;
using System.Web;

[ProgramAttribute("02-03-05")]
public partial class Modules_Basic_dw_Basic_dw_mnt_05 : ProjBasePage
{
    /// <summary>
    /// Shared helper that supplies the surgery ID, column and chapter tables, verified tables and
    /// SQL text to GetSurgeryHtml and GetSurgeryData.
    /// </summary>
    Basic m_Basic = new Basic();
    #region URL請求參數
    /// <summary>外科聯絡單號</summary>
    private string m_Action, m_HOSPITAL_ID, m_TransID, m_OperativeNo, m_SurgeryID;
    /// <summary>
    /// 取得URL請求的參數
    /// </summary>
    private void GetRequestValue()
    {
        m_HOSPITAL_ID = GetQueryString<String>("hospitalid", "");
        // The hospitalid query value is replaced at once by the current user's login_SysType, so
        // only the login value reaches the later lookups.
        m_HOSPITAL_ID = UserInfo.GetCurrent().login_SysType;
        m_TransID = GetQueryString<String>("transid", "");
        m_OperativeNo = GetQueryString<String>("opno", "");
        m_SurgeryID = GetQueryString<String>("surgeryid", "");
        m_Action = GetQueryString<String>("action", "");
    }
    #endregion
    /// <summary>
    /// 頁面Load
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        GetRequestValue();

        // For action=qryDetail only the form HTML is written, and Response.End stops the request,
        // so the normal page setup below does not run.
        switch (m_Action)
        {
            case "qryDetail":
                Response.Clear();
                Response.Write(GetSurgeryHtml());
                Response.End();
                break;
        }

        // Only on the first load are the container's url attribute and the hidden field filled;
        // postbacks do not rebuild the form.
        if (IsPostBack == false)
        {
            Basic_dw_mnt_05.Attributes["url"] = GetPageUrl();
            hidHtml.Value = GetSurgeryHtml();
        }
    }
    #region 外科聯絡單內容
    /// <summary>
    /// 取得外科聯絡單內容
    /// </summary>
    /// <returns></returns>
    private string GetSurgeryHtml()
    {
        StringBuilder html = new StringBuilder();
        DataTable dtColumnsValue;
        DataTable dtChapter;
        string strSurgeryID = m_SurgeryID;
        // A surgeryid parameter takes priority; an empty one falls back to a lookup by hospital,
        // registration and operation numbers.
        if (strSurgeryID == "")
        {
            strSurgeryID = m_Basic.GetSurgeryID(m_HOSPITAL_ID, m_TransID, m_OperativeNo);
        }
        dtColumnsValue = m_Basic.GetSurgeryColumns(strSurgeryID, out dtChapter);
        string strVerifyTables = m_Basic.GetVerifyTables(m_HOSPITAL_ID, m_TransID, m_OperativeNo);
        DataRow drSurgery = GetSurgeryData(m_HOSPITAL_ID, m_TransID, m_OperativeNo);
        html.Append("<div class='menu'><ul>");
        // Each menu item's linkid is "div" plus the table name without underscores, matching the
        // block ids below; table "Pre_Op" gives linkid "divPreOp" and label "Pre Op".
        foreach (DataRow drChapter in dtChapter.Rows)
        {
            html.Append("<li class='" + drChapter["CP_SURGERYGROUP"] + " ui-corner-all' linkid='div" + drChapter["CP_TABLENAME"].ToString().Replace("_", "") + "' tabindex='0'>" + drChapter["CP_TABLENAME"].ToString().Replace("_", " ") + "</li>");
        }
        html.Append("</ul></div>");
        // Datetime values are parsed against these patterns after 上午/下午 are swapped for AM/PM, so
        // the tt patterns can match under the invariant culture. Date-only forms are also
        // accepted.
        string[] dateFormat = { "yyyy/M/d tt hh:mm:ss", "yyyy/MM/dd tt hh:mm:ss", "yyyy/MM/dd HH:mm:ss", "yyyy/M/d HH:mm:ss", "yyyy/M/d", "yyyy/MM/dd" };
        html.Append("<div class='contentarea'>");
        foreach (DataRow drChapter in dtChapter.Rows)
        {
            bool blVerify = false;
            // Wrapping both the list and the name in commas forces a whole-name match: with list
            // "A_B,C", table "A" does not match but "C" does. Every control in a verified table is
            // disabled.
            if (("," + strVerifyTables + ",").Contains("," + drChapter["CP_TABLENAME"].ToString() + ",")) blVerify = true;

            // The filter is set again for each chapter. A chapter with no columns gets no block
            // but still appears in the menu.
            DataView dvColumns = dtColumnsValue.DefaultView;
            dvColumns.RowFilter = "CP_TABLENAME='" + drChapter["CP_TABLENAME"] + "'";
            if (dvColumns.Count > 0)
            {
                html.Append("<div id='div" + drChapter["CP_TABLENAME"].ToString().Replace("_", "") + "' class='block'>");
                html.Append("<h1 class='" + drChapter["CP_SURGERYGROUP"].ToString() + " ui-corner-top inlineblock'>" + drChapter["CP_TABLENAME"].ToString().Replace("_", " ") + "&nbsp;&nbsp;");
                html.Append("</h1>");
                html.Append("<table class='ui-custom-formview' style='table-layout:fixed'>");
                foreach (DataRowView drv in dvColumns)
                {
                    string strHTML = "";
                    // The same ID is used as the column name in drSurgery, so the data row must
                    // have a column named table_column for every field.
                    string strID = drv["CP_TABLENAME"].ToString() + "_" + drv["CP_COLUMNNAME"].ToString();
                    string strDisabled = blVerify ? " disabled='disabled'" : "";
                    string strNeeded = drv["CP_ISNULL"].ToString().ToLower() == "n" ? " needed" : "";
                    // Type "0" renders a radio group and "2" a text box. Any other type leaves
                    // strHTML empty, so the row shows only its label.
                    switch (drv["CP_TYPE"].ToString())
                    {
                        case "0":
                            // An empty CP_OTHERLENGTH becomes 0, and GetRadioHtml then emits no
                            // maxlength for the other box.
                            strHTML = GetRadioHtml(strID, drv["CP_COLUMNREFCODE"].ToString(), blVerify, drv["CP_ISNULL"].ToString().ToLower() == "n", drv["CP_OTHER"].ToString().ToLower() == "y", drv["CP_OTHERLENGTH"].ToString() == "" ? 0 : Convert.ToInt16(drv["CP_OTHERLENGTH"]), drSurgery[strID].ToString());
                            break;
                        case "2":
                            string strColType = drv["SYS_COLTYPE"].ToString();
                            string strValidate = "";
                            string strClass = "";
                            string strStyle = " style=''";
                            // strMax falls back to SYS_COLLEN and is only attached through the
                            // decimal or int validation. With an empty CP_TEXTLENGTH and
                            // SYS_COLLEN 10, a decimal column gets maxlength='10', while other
                            // types get none.
                            string strMax = " maxlength='" + (drv["CP_TEXTLENGTH"].ToString() == "" ? drv["SYS_COLLEN"].ToString() : drv["CP_TEXTLENGTH"].ToString()) + "'";
                            // This writes -1 into the column table's own row, so strCpMax below is
                            // empty whenever no text length is configured.
                            if (drv["CP_TEXTLENGTH"].ToString() == "") drv["CP_TEXTLENGTH"] = -1;
                            string strCpMax = Convert.ToInt16(drv["CP_TEXTLENGTH"]) == -1 ? "" : " maxlength='" + (drv["CP_TEXTLENGTH"].ToString() == "" ? drv["SYS_COLLEN"].ToString() : drv["CP_TEXTLENGTH"].ToString()) + "'";
                            string strValue = drSurgery[strID].ToString();
                            switch (strColType)
                            {
                                case "decimal":
                                    strValidate = " stype='float'" + strMax;
                                    break;
                                case "int":
                                    strValidate = " stype='int'" + strMax;
                                    break;
                                case "datetime":
                                    strColType = "date";
                                    // A value such as "yyyy/M/d 下午 hh:mm:ss" becomes its PM form
                                    // and is output as yyyy/MM/dd. Values that fail to parse are
                                    // kept as the text read.
                                    strValue = strValue.Replace("上午", "AM").Replace("下午", "PM");
                                    DateTime value;
                                    if (DateTime.TryParseExact(strValue, dateFormat, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out value))
                                    {
                                        strValue = value.ToString("yyyy/MM/dd");
                                    }
                                    break;
                            }
                            // The custom attribute carries the column type, with datetime renamed
                            // to date.
                            strColType = " custom='" + strColType + "'";
                            strValue = " value='" + HttpUtility.HtmlAttributeEncode(strValue) + "'";
                            switch (drv["CP_COLUMNNAME"].ToString())
                            {
                                // These three number columns always show SM_OPERATIVENO from the
                                // data row and are disabled whether or not the table is verified.
                                case "ICU_No":
                                case "Operative_No":
                                case "Examine_No":
                                    strValue = " value='" + HttpUtility.HtmlAttributeEncode(drSurgery["SM_OPERATIVENO"].ToString()) + "'";
                                    strDisabled = " disabled='disabled'";
                                    break;
                            }
                            strHTML = "<input type='text' id='txt" + strID + "' " + strValue + strCpMax + strColType + strValidate + " class='param' " + strClass + strStyle + strDisabled + strNeeded + "/>";
                            break;
                    }
                    // The row id and the label's for target are both derived from CP_COMPARISONID,
                    // and the label uses the "chk" prefix.
                    html.Append("<tr id='trCID" + drv["CP_COMPARISONID"] + "'>");
                    html.Append("<td class='ui-widget-header ui-custom-formview-header' style='text-align:left;' >");
                    html.Append("<label for='chk" + drv["CP_COMPARISONID"] + "' class='rightspace'>" + drv["CP_COLUMNNAME"].ToString().Replace("_", " ") + "</label>" + (drv["CP_TOOLTIP"].ToString() != "" ? "<span class='inlineblock ui-icon ui-icon-info' title='" + HttpUtility.HtmlAttributeEncode(drv["CP_TOOLTIP"].ToString()) + "'></span>" : ""));
                    html.Append("</td>");
                    html.Append("<td class='ui-widget-header ui-custom-formview-content'>" + strHTML + "</td>");
                    html.Append("</tr>");
                }
                html.Append("</table></div>");
            }
        }
        html.Append("</div>");

        return html.ToString();
    }
    #region 取Radio Html
    /// <summary>
    /// 取Radio Html
    /// <param name='strID'>控制項ID</param>
    /// <param name='strType'>Radio類型</param>
    /// <param name='bdisabled'>是否readonly</param>
    /// <param name='bneeded'>是否必要</param>
    /// <param name='bother'>是否有其他項目</param>
    /// <param name='iothermaxlength'>其他項目填寫長度</param>
    /// <param name='strSelectValue'>選中的值</param>
    /// </summary>
    private string GetRadioHtml(string strID, string strType, bool bdisabled, bool bneeded, bool bother, int iothermaxlength, string strSelectValue)
    {
        StringBuilder sbHtml = new StringBuilder();
        // Option rows come from the BSC word type named by strType. The loop reads their value and
        // display fields and skips rows whose display is "n".
        DataTable dtRadio = ProjSettings.GetWordTypeTable("BSC", strType);
        string strValue, strChecked;
        string strProDisabled = bdisabled ? " disabled='disabled'" : "";
        string strNeeded = bneeded ? " needed" : "";
        string strOther = bother ? " other='true'" : "";
        string strOtherMaxLength = iothermaxlength > 0 ? " othermaxlength='" + iothermaxlength + "'" : "";
        sbHtml.Append("<div id='div" + strID + "' class='inlineblock param' custom='radio' " + strOther + strOtherMaxLength + strProDisabled + strNeeded + ">");
        foreach (DataRow dr in dtRadio.Rows)
        {
            if (dr["display"].ToString().ToLower() == "n") continue;
            // strValue here is a localization placeholder used only inside element ids. The
            // radio's value attribute carries the raw option value.
            strValue = "{l10n_Word_BSC." + strType + "_" + dr["value"] + "}";
            strChecked = (dr["value"].ToString() == strSelectValue) ? " checked='checked'" : "";
            //項目
            sbHtml.Append("<div class='inlineblock rightspace'>");
            sbHtml.Append("<input type='radio' name='div" + strID + "' id='radio_div" + strID + "_" + strValue + "' value='" + dr["value"] + "' " + strChecked + strProDisabled + ">");
            sbHtml.Append("<label for='radio_div" + strID + "_" + strValue + "'>" + base.localizedValue(strType + "_" + dr["value"], "l10n_Word_BSC") + "</label>");
            sbHtml.Append("</div>");
        }
        if (bother)
        {
            // The other radio is checked only when no listed option matched and a value is stored.
            // With options 1 and 2 and a stored "abc", other is checked and its box shows "abc";
            // with an empty stored value, nothing is checked.
            strChecked = sbHtml.ToString().IndexOf("checked='checked'") == -1 && strSelectValue != "" ? " checked='checked'" : "";
            // An unchecked other radio is disabled even on an editable form, while its text box
            // follows only bdisabled.
            strProDisabled = strChecked == "" ? " disabled='disabled'" : strProDisabled;
            // The variable is reused as a plain maxlength for the other text box.
            strOtherMaxLength = iothermaxlength > 0 ? " maxlength='" + iothermaxlength + "'" : "";

            sbHtml.Append("<div class='inlineblock rightspace'>");
            sbHtml.Append("<input type='radio' name='div" + strID + "' id='radio_div" + strID + "_other' " + strChecked + strProDisabled + ">");
            sbHtml.Append("<input mainid='radio_div" + strID + "_other' class='other' type='text' value='" + HttpUtility.HtmlAttributeEncode(strChecked == "" ? "" : strSelectValue) + "' " + strOtherMaxLength + (bdisabled ? " disabled='disabled'" : "") + ">");
            sbHtml.Append("</div>");
        }
        sbHtml.Append("</div>");
        return sbHtml.ToString();
    }
    #endregion
    /// <summary>
    /// 取外科聯絡單資料
    /// </summary>
    /// <param name="strHospitalID">醫院代碼</param>
    /// <param name="strTransID">掛號號碼</param>
    /// <param name="strOperativeNo">手術申請轉帳號碼</param>
    /// <returns></returns>
    private DataRow GetSurgeryData(string strHospitalID, String strTransID, string strOperativeNo)
    {
        DataRow dr = null;
        DB db = DB.CreateDB(ProjSettings.GetOdbcConnSettings(ProjSettings.DsnKinds.Basic));
        try
        {
            string strSql = m_Basic.GetSurgerySql(strHospitalID, strTransID, strOperativeNo);
            //取外科聯絡單資料
            if (db.Query(out dr, strSql) == false)
            {
                // A false result with a recorded exception is rethrown with that message.
                // Otherwise it is treated as no matching row.
                if (db.Exception != null) throw new Exception(db.Exception.Message);
                DataTable dt;
                db.GetDataTable(out dt, strSql);
                DB.CreatEmptyRow(out dr, dt);
                // Setting every column to DBNull means callers reading drSurgery[strID].ToString()
                // get empty strings when no sheet exists yet.
                foreach (DataColumn dc in dr.Table.Columns)
                {
                    dr[dc.ColumnName] = DBNull.Value;
                }
            }
        }
        catch
        {
            // The bare throw passes the original exception on unchanged.
            throw;
        }

        // The result is either the queried row or the row of nulls built above.
        return dr;
    }
    #endregion
}
