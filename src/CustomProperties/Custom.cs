/*
 * Shows, checks and stores an object's custom property values, which are columns of one row per
 * object and revision in a details table chosen by object type. Both public methods go through
 * ShowValues. It builds the field list from the workflow DataSet odsWf and reads the stored row.
 * It can then show frmCustomValues for entry, checks mandatory fields, returns the values as a
 * DataSet and, when saving, writes them with SaveValues. Fields come only in workflow mode;
 * otherwise the list is empty and the call returns 1 without doing anything.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Shared;

namespace CustomProperties
{
    /// <summary>
    /// Custom properties (characteristics) of objects. The values of an object are one row of
    /// the CUSTOM_*_CHAR_DETAILS table of its type (OBJECT_ID, OBJECT_REV_NO, OBJECT_TYPE and one
    /// column per characteristic, named by FIELD_NAME). In workflow mode (IsForWorkflow) the
    /// characteristics to fill are those linked to the stage transition (odsWf).
    /// </summary>
    public class Custom
    {
        #region Member Variables
        private Tools oTools;
        /// <summary>
        /// Field names are joined into SQL text as column names. Only names of letters, digits and
        /// underscores that do not start with a digit pass.
        /// </summary>
        private static readonly Regex oIdentifier = new Regex(@"^[A-Za-z_][A-Za-z0-9_]*$");

        /// <summary>The characteristics come from odsWf (workflow send) instead of the object's class.</summary>
        public bool IsForWorkflow = false;
        /// <summary>Characteristics linked to the transition: tables of CHAR_ID, FIELD_NAME, IS_MANDATORY.</summary>
        public DataSet odsWf = null;
        /// <summary>Project of the object.</summary>
        public int iOrderID = -1;
        #endregion

        #region Constructor
        /// <summary>
        /// Custom constructor.
        /// </summary>
        public Custom(ref Tools roTools)
        {
            oTools = roTools;
        }
        #endregion

        #region ShowCustomCharValues
        /// <summary>
        /// Shows the characteristics of object iObjectId (revision iRevision, object type
        /// iObjectType: 0 document, 1 task, 2 part, 3 change request, 4 change note, 35 BOM;
        /// iObjectTypeId its sub type) for entry. iEditMode 1 allows editing, iSaveMode 1 saves the
        /// values on OK, bCheckMandatory refuses OK while a mandatory value is empty. With
        /// bNoDialog the stored values are only checked, without showing the window; bReadOnly
        /// shows them without editing. roDsValues gets the values (FIELD_NAME, VALUE).
        /// </summary>
        /// <returns>1 when the values were accepted (and saved), -1 otherwise (reason in rsErr)</returns>
        public int ShowCustomCharValues(int iObjectTypeId, int iObjectId, int iObjectType, int iRevision, ref DataSet roDsValues,
            int iEditMode, int iSaveMode, bool bCheckMandatory, ref string rsErr, bool bReadOnly, bool bNoDialog)
        {
            // Editing needs iEditMode 1 and bReadOnly false. For example, iEditMode 1 with
            // bReadOnly true shows the values read-only, and since ShowValues saves only editable
            // values, nothing is saved.
            return ShowValues(iObjectId, iObjectType, iRevision, ref roDsValues, iEditMode == 1 && !bReadOnly, iSaveMode == 1,
                bCheckMandatory, bNoDialog, ref rsErr);
        }

        /// <summary>
        /// As ShowCustomCharValues, for sending the object on along route iRouteId to the stages
        /// aiStageIds. bMandatoryOnly shows only the mandatory characteristics.
        /// </summary>
        /// <returns>1 when the values were accepted (and saved), -1 otherwise (reason in rsErr)</returns>
        public int ShowCustomCharValuesWFSendOn(int iObjectTypeId, int iObjectId, int iObjectType, int iRevision, int iRouteId, int[] aiStageIds,
            ref DataSet roDsValues, int iEditMode, int iSaveMode, bool bCheckMandatory, ref string rsErr, bool bReadOnly, bool bNoDialog,
            bool bMandatoryOnly)
        {
            // odsWf is swapped for a filtered copy for this call and restored in finally, so the
            // caller's full DataSet is neither altered nor left replaced.
            DataSet oDsAllWf = odsWf;
            try
            {
                if (bMandatoryOnly && odsWf != null)
                {
                    // The rows are removed from a copy, so the caller's tables keep their
                    // non-mandatory links.
                    odsWf = odsWf.Copy();
                    // Select returns an array, so rows can be removed while it is looped over.
                    // Rows whose IS_MANDATORY is null or anything but 1 are removed.
                    foreach (DataTable dt in odsWf.Tables)
                        foreach (DataRow oDr in dt.Select("ISNULL(IS_MANDATORY, 0) <> 1")) dt.Rows.Remove(oDr);
                }
                return ShowValues(iObjectId, iObjectType, iRevision, ref roDsValues, iEditMode == 1 && !bReadOnly, iSaveMode == 1,
                    bCheckMandatory, bNoDialog, ref rsErr);
            }
            finally
            {
                odsWf = oDsAllWf;
            }
        }
        #endregion

        #region Private Functions
        private int ShowValues(int iObjectId, int iObjectType, int iRevision, ref DataSet roDsValues, bool bEditable, bool bSave,
            bool bCheckMandatory, bool bNoDialog, ref string rsErr)
        {
            try
            {
                // An unknown object type fails before any query is run.
                string sTable = DetailsTable(iObjectType);
                if (sTable == null)
                {
                    rsErr = "Objects of type " + iObjectType + " have no custom properties.";
                    return -1;
                }
                List<CharField> lstFields = WorkflowFields();
                // With nothing to show, the call succeeds and roDsValues is left as it was passed.
                if (lstFields.Count == 0) return 1;

                DataTable dtStored = null;
                // The table name comes only from the fixed switch, and the values are parameters.
                // The COALESCE lets iRevision 0 match rows whose revision is null.
                if (oTools.QueryParams("SELECT * FROM " + sTable + " WHERE object_id = $1 AND COALESCE(object_rev_no, 0) = $2",
                    ref dtStored, ref rsErr, iObjectId, iRevision) != 1)
                    return -1;
                foreach (CharField oField in lstFields)
                {
                    // Every field must exist as a column. This is checked before the dialog, so a
                    // missing column fails before anything is entered or saved.
                    if (!dtStored.Columns.Contains(oField.sFieldName))
                    {
                        rsErr = "The custom property " + oField.sFieldName + " is not defined for these objects.";
                        return -1;
                    }
                    // Only the first stored row is used. With no row the values stay empty, and
                    // SaveValues later inserts a row instead of updating one.
                    if (dtStored.Rows.Count > 0) oField.sValue = FormatValue(dtStored.Rows[0][oField.sFieldName]);
                }

                if (!bNoDialog)
                {
                    // The dialog writes the entered text back into these same CharField objects,
                    // so lstFields holds the new values after OK.
                    using (frmCustomValues oFrm = new frmCustomValues(lstFields, bEditable, bCheckMandatory))
                    {
                        if (oFrm.ShowDialog() != DialogResult.OK)
                        {
                            rsErr = "The custom properties were not entered.";
                            return -1;
                        }
                    }
                }
                // Checked again after the dialog, so calls with bNoDialog also validate the stored
                // values. For example, a mandatory value of "  " fails.
                if (bCheckMandatory)
                {
                    CharField oEmpty = lstFields.FirstOrDefault(f => f.bMandatory && f.sValue.Trim().Length == 0);
                    if (oEmpty != null)
                    {
                        rsErr = "The custom property " + oEmpty.sFieldName + " must have a value.";
                        return -1;
                    }
                }

                // One row per field in list order, holding CHAR_ID as well as FIELD_NAME and
                // VALUE.
                roDsValues = new DataSet();
                DataTable dtValues = roDsValues.Tables.Add("VALUES");
                dtValues.Columns.Add("CHAR_ID", typeof(int));
                dtValues.Columns.Add("FIELD_NAME", typeof(string));
                dtValues.Columns.Add("VALUE", typeof(string));
                foreach (CharField oField in lstFields) dtValues.Rows.Add(oField.iCharId, oField.sFieldName, oField.sValue);

                // bNoDialog never saves, because no values were entered. With bSave false or
                // read-only, the call returns 1 after only filling roDsValues.
                if (bSave && bEditable && !bNoDialog)
                    return SaveValues(sTable, dtStored, lstFields, iObjectId, iObjectType, iRevision, ref rsErr);
                return 1;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                try { oTools.ErrorLog(ex.ToString(), ex.Message, "ShowCustomCharValues", "Custom", "CustomProperties"); }
                catch { }
                return -1;
            }
        }

        /// <summary>
        /// Writes the values: an UPDATE of the object's row, or an INSERT when it has none.
        /// </summary>
        private int SaveValues(string sTable, DataTable dtStored, List<CharField> lstFields, int iObjectId, int iObjectType, int iRevision,
            ref string rsErr)
        {
            // $1 to $3 are the object key, and the field values follow from $4 in list order. For
            // example, fields A and B give "SET a = $4, b = $5".
            List<object> lstParams = new List<object> { iObjectId, iRevision, iObjectType };
            List<string> lstColumns = new List<string>();
            foreach (CharField oField in lstFields)
            {
                // The column type from the SELECT * result decides parsing, so "12" for an integer
                // column becomes 12. A non-number throws FormatException, which ShowValues turns
                // into -1 with the message in rsErr.
                Type oType = dtStored.Columns[oField.sFieldName].DataType;
                lstParams.Add(ParseValue(oField.sValue, oType, oField.sFieldName));
                lstColumns.Add(oField.sFieldName.ToLowerInvariant());
            }
            string sSql;
            if (dtStored.Rows.Count > 0)
            {
                // COALESCE(object_type, $3) = $3 also matches rows whose object_type is null.
                sSql = "UPDATE " + sTable + " SET " + string.Join(", ", lstColumns.Select((c, i) => c + " = $" + (i + 4)).ToArray())
                    + " WHERE object_id = $1 AND COALESCE(object_rev_no, 0) = $2 AND COALESCE(object_type, $3) = $3";
            }
            else
            {
                sSql = "INSERT INTO " + sTable + " (object_id, object_rev_no, object_type, " + string.Join(", ", lstColumns.ToArray()) + ")"
                    + " VALUES ($1, $2, $3, " + string.Join(", ", lstColumns.Select((c, i) => "$" + (i + 4)).ToArray()) + ")";
            }
            string sErr = string.Empty;
            if (oTools.ExecuteParams(sSql, ref sErr, lstParams.ToArray()) < 0)
            {
                rsErr = sErr;
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// The characteristics of odsWf (every table), once each, mandatory when any link says so.
        /// </summary>
        private List<CharField> WorkflowFields()
        {
            // Outside workflow mode, or without odsWf, the list stays empty.
            List<CharField> lstFields = new List<CharField>();
            if (!IsForWorkflow || odsWf == null) return lstFields;
            foreach (DataTable dt in odsWf.Tables)
            {
                if (!dt.Columns.Contains("FIELD_NAME")) continue;
                foreach (DataRow oDr in dt.Rows)
                {
                    string sField = Convert.ToString(oDr["FIELD_NAME"]).Trim();
                    // Names that fail the identifier pattern are skipped without any message.
                    if (!oIdentifier.IsMatch(sField)) continue;
                    bool bMandatory = dt.Columns.Contains("IS_MANDATORY") && Convert.ToString(oDr["IS_MANDATORY"]).Trim() == "1";
                    // The case-insensitive match merges the same name across rows and tables, and
                    // the first occurrence gives CHAR_ID. For example, "Grade" linked twice, with
                    // IS_MANDATORY 0 and 1, becomes one mandatory GRADE field.
                    CharField oField = lstFields.FirstOrDefault(f => string.Equals(f.sFieldName, sField, StringComparison.OrdinalIgnoreCase));
                    if (oField == null)
                    {
                        oField = new CharField();
                        // The upper-cased name is shown in the dialog and looked up in the stored
                        // row's columns, a lookup that DataColumnCollection does without regard to
                        // case when there is no exact match.
                        oField.sFieldName = sField.ToUpperInvariant();
                        oField.iCharId = dt.Columns.Contains("CHAR_ID") ? oTools.ConvertToInt(Convert.ToString(oDr["CHAR_ID"])) : 0;
                        lstFields.Add(oField);
                    }
                    oField.bMandatory = oField.bMandatory || bMandatory;
                }
            }
            return lstFields;
        }

        /// <summary>
        /// Any object type not listed, such as 5, gives null, and ShowValues then fails with a
        /// message.
        /// </summary>
        private static string DetailsTable(int iObjectType)
        {
            switch (iObjectType)
            {
                case 0: return "custom_doc_char_details";
                case 1: return "custom_task_char_details";
                case 2: return "custom_part_char_details";
                case 3: return "custom_change_request_char_details";
                case 4: return "custom_change_note_char_details";
                case 35: return "custom_bom_char_details";
                default: return null;
            }
        }

        private static string FormatValue(object oValue)
        {
            if (oValue == null || oValue == DBNull.Value) return string.Empty;
            // A fixed invariant format, so that ParseValue can read the text back with
            // Convert.ChangeType when saving.
            if (oValue is DateTime) return ((DateTime)oValue).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return Convert.ToString(oValue, CultureInfo.InvariantCulture);
        }

        private static object ParseValue(string sValue, Type oType, string sFieldName)
        {
            // Empty or blank text is stored as NULL, not as an empty string or zero.
            if (sValue == null || sValue.Trim().Length == 0) return DBNull.Value;
            // Text columns keep the entered text untrimmed.
            if (oType == typeof(string) || oType == typeof(object)) return sValue;
            try
            {
                // Only FormatException is rewrapped with the field name. Others, such as
                // OverflowException or InvalidCastException, pass on unchanged to the catch in
                // ShowValues.
                return Convert.ChangeType(sValue.Trim(), oType, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                throw new FormatException("The value of " + sFieldName + " is not valid: " + sValue);
            }
        }
        #endregion
    }

    /// <summary>
    /// One characteristic to enter.
    /// </summary>
    internal class CharField
    {
        public int iCharId;
        public string sFieldName = string.Empty;
        public bool bMandatory;
        public string sValue = string.Empty;
    }

    /// <summary>
    /// Entry of characteristic values: one text box per characteristic (mandatory ones marked *).
    /// </summary>
    internal class frmCustomValues : Form
    {
        #region Member Variables
        /// <summary>
        /// lstFields and lstBoxes are parallel lists filled in the same loop: box i holds the text
        /// of field i.
        /// </summary>
        private readonly List<CharField> lstFields;
        private readonly List<TextBox> lstBoxes = new List<TextBox>();
        private readonly bool bCheckMandatory;
        #endregion

        #region Constructor
        public frmCustomValues(List<CharField> lstFields, bool bEditable, bool bCheckMandatory)
        {
            this.lstFields = lstFields;
            this.bCheckMandatory = bCheckMandatory;
            this.Text = "Custom Properties";
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MinimizeBox = false;
            this.MaximizeBox = false;

            TableLayoutPanel tlpFields = new TableLayoutPanel();
            tlpFields.ColumnCount = 2;
            tlpFields.Dock = DockStyle.Fill;
            tlpFields.AutoScroll = true;
            tlpFields.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 180));
            tlpFields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            // The two-column panel places each label and its text box side by side in one row, in
            // list order.
            foreach (CharField oField in lstFields)
            {
                Label lbl = new Label();
                lbl.Text = oField.sFieldName + (oField.bMandatory ? " *" : string.Empty);
                lbl.AutoSize = true;
                lbl.Anchor = AnchorStyles.Left;
                TextBox txt = new TextBox();
                txt.Text = oField.sValue;
                txt.ReadOnly = !bEditable;
                txt.Dock = DockStyle.Fill;
                lstBoxes.Add(txt);
                tlpFields.Controls.Add(lbl);
                tlpFields.Controls.Add(txt);
            }

            Panel pnlButtons = new Panel();
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Height = 36;
            Button btnOk = new Button();
            btnOk.Text = "OK";
            btnOk.Location = new Point(8, 6);
            btnOk.Click += new EventHandler(btnOk_Click);
            Button btnCancel = new Button();
            btnCancel.Text = "Cancel";
            btnCancel.Location = new Point(90, 6);
            // Cancel closes the dialog through DialogResult without a handler, and ShowValues
            // treats that as not entered.
            btnCancel.DialogResult = DialogResult.Cancel;
            pnlButtons.Controls.Add(btnOk);
            pnlButtons.Controls.Add(btnCancel);
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;

            this.Controls.Add(tlpFields);
            this.Controls.Add(pnlButtons);
            // The height grows by 28 per field above 60, up to 500. For example, 5 fields give
            // 200, and 20 fields would give 620, capped at 500, with the panel scrolling.
            this.ClientSize = new Size(460, Math.Min(500, 60 + 28 * lstFields.Count));
        }
        #endregion

        #region Events
        private void btnOk_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < lstFields.Count; i++)
            {
                // Only when bCheckMandatory is set, the first empty mandatory box gets the focus
                // and the dialog stays open.
                if (bCheckMandatory && lstFields[i].bMandatory && lstBoxes[i].Text.Trim().Length == 0)
                {
                    MessageBox.Show(this, lstFields[i].sFieldName + " must have a value.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    lstBoxes[i].Focus();
                    return;
                }
            }
            // Values are copied back only after every check passes, so a refused OK leaves the
            // fields unchanged.
            for (int i = 0; i < lstFields.Count; i++) lstFields[i].sValue = lstBoxes[i].Text;
            this.DialogResult = DialogResult.OK;
            Close();
        }
        #endregion
    }
}
