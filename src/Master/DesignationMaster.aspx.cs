/*
 * Maintains designations, each with a name, a short name, an optional parent designation looked up
 * by name, and an active flag. The list is read once into ViewState. The grid, paging, view/edit
 * and export all work from that cached copy until a save, update or delete reloads it, and the
 * selected record's ID is kept in ViewState too. A search box narrows both the grid and the export
 * to rows whose designation name or short name starts with the typed text. That filter runs in
 * memory through DataTable.Select after the text is escaped. The active checkbox row is shown only
 * while a record from the grid is loaded.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Text;
using CeaseFireLibrary;
public partial class Master_DesignationMaster : System.Web.UI.Page
{
    #region ViewStates
    /// <summary>
    /// ViewState keys for the cached designation list and the selected record; every master page
    /// uses the same keys, each in its own page's ViewState.
    /// </summary>
    private const string kMasterDataSet = "vsMasterDataSet";
    private const string kMasterID = "vsMasterID";

    /// <summary>
    /// ID of the selected record, or Guid.Empty when none; ViewRecord sets it and ClearControl
    /// resets it.
    /// </summary>
    private Guid vsMasterID
    {
        get
        {
            if (ViewState[kMasterID] != null)
            {
                return new Guid(ViewState[kMasterID].ToString());
            }
            else
            {
                return Guid.Empty;
            }
        }
        set
        {
            ViewState[kMasterID] = value;
        }
    }
    /// <summary>
    /// Designation list cached across postbacks; it is null until GetData succeeds.
    /// </summary>
    private DataSet vsMasterDataSet
    {
        get
        {
            if (ViewState[kMasterDataSet] != null)
            {
                return (ViewState[kMasterDataSet] as System.Data.DataSet);
            }
            else
            {
                return null;
            }
        }
        set
        {
            ViewState[kMasterDataSet] = value;
        }
    }
    #endregion
    /// <summary>
    /// Requests with no company in session are redirected, and the previous message is hidden. Only
    /// the first request loads the list and starts the form in add mode.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }
            SetCtrlFocus();
            MessageBox.Visible = false;
            if (!Page.IsPostBack)
            {
                GetData();
                FillGridView();
                this.btnSave.Visible = true;
                this.btnUpdate.Visible = false;
                this.txtDesignationName.Focus();
            }
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
            txtDesignationName.Focus();
        }
    }
    /// <summary>
    /// Refreshes the cache from the database; on failure the previous cache is kept and the error
    /// is shown.
    /// </summary>
    private void GetData()
    {
        try
        {
            vsMasterDataSet = InformationManager.GetDesignationMaster();
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
        }
    }
    /// <summary>
    /// Makes typed text usable inside a quoted DataTable.Select LIKE pattern. [, ], * and % are
    /// wrapped in brackets so they match literally, and a single quote is doubled so it cannot end
    /// the string. For example, O'Neil% becomes O''Neil[%], and the caller then appends its own
    /// trailing % for a prefix match. The argument must not be null; both callers check for empty
    /// text first.
    /// </summary>
    private static string EscapeFilterValue(string value)
    {
        StringBuilder sb = new StringBuilder(value.Length);
        foreach (char ch in value)
        {
            if (ch == '[' || ch == ']' || ch == '*' || ch == '%')
            {
                sb.Append('[').Append(ch).Append(']');
            }
            else if (ch == '\'')
            {
                sb.Append("''");
            }
            else
            {
                sb.Append(ch);
            }
        }
        return sb.ToString();
    }
    /// <summary>
    /// Binds either the whole cached table or, when the search box has text, only the rows whose
    /// Designation Name or Short Name starts with that text. Matching follows the table's
    /// CaseSensitive setting, which is false by default. The matching rows are copied into a new
    /// table for binding, and the export link follows whether anything is shown. Because the search
    /// text is read on every call, paging and the reload after a save keep the current filter.
    /// </summary>
    private void FillGridView()
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                if (vsMasterDataSet.Tables.Count > 0)
                {
                    if (vsMasterDataSet.Tables[0].Rows.Count > 0)
                    {
                        if (!string.IsNullOrEmpty(txtSearch.Text))
                        {
                            string search = EscapeFilterValue(txtSearch.Text);
                            // Searching TECH matches any designation name or short name that
                            // begins with TECH. A search with no matches binds nothing and hides
                            // the export link.
                            DataRow[] drRows = vsMasterDataSet.Tables[0].Select("[Designation Name] like '" + search + "%' or [Short Name] like '" + search + "%'");
                            if (drRows != null)
                            {
                                if (drRows.Length > 0)
                                {
                                    grdMasterView.DataSource = drRows.CopyToDataTable();
                                    grdMasterView.DataBind();
                                    lnkExport.Visible = true;
                                }
                                else
                                {
                                    grdMasterView.DataSource = null;
                                    grdMasterView.DataBind();
                                    lnkExport.Visible = false;
                                }
                            }
                            else
                            {
                                grdMasterView.DataSource = null;
                                grdMasterView.DataBind();
                                lnkExport.Visible = false;
                            }
                        }
                        else
                        {
                            // With no search text, the DataSet itself is bound, so the grid shows
                            // its first table.
                            grdMasterView.DataSource = vsMasterDataSet;
                            grdMasterView.DataBind();
                            lnkExport.Visible = true;
                        }
                    }
                    else
                    {
                        grdMasterView.DataSource = null;
                        grdMasterView.DataBind();
                        lnkExport.Visible = false;
                    }
                }
                else
                {
                    grdMasterView.DataSource = null;
                    grdMasterView.DataBind();
                    lnkExport.Visible = false;
                }
            }
            else
            {
                grdMasterView.DataSource = null;
                grdMasterView.DataBind();
                lnkExport.Visible = false;
            }
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
            txtDesignationName.Focus();
        }
    }
    /// <summary>
    /// Chains Enter from the parent designation box to the name box to the short name box, and from
    /// short name to whichever of Save or Update is visible. It must run again after those buttons
    /// change. The search box sends Enter to the search button.
    /// </summary>
    private void SetCtrlFocus()
    {
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(this.txtParentDesignation, this.txtDesignationName);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(this.txtDesignationName, this.txtShortName);
        if (this.btnSave.Visible)
        {
            EnterKeyHelper.AddAttributesTxtBoxToButton(this.txtShortName, this.btnSave);
        }
        else
        {
            EnterKeyHelper.AddAttributesTxtBoxToButton(this.txtShortName, this.btnUpdate);
        }
        EnterKeyHelper.AddAttributesTxtBoxToButton(this.txtSearch, this.btnSearch);
    }
    /// <summary>
    /// Back to add mode: the ID is reset, the name fields are emptied, the active row is hidden and
    /// all inputs are re-enabled. txtParentDesignation is not emptied here, so whatever it holds is
    /// used by the next save or update.
    /// </summary>
    private void ClearControl()
    {
        this.btnUpdate.Visible = false;
        this.btnSave.Visible = true;
        this.vsMasterID = Guid.Empty;
        this.txtDesignationName.Text = string.Empty;
        this.txtShortName.Text = string.Empty;
        this.chkIsActive.Checked = false;
        this.trActive.Visible = false;
        DisableEnable(true);
        this.txtDesignationName.Focus();
    }
    /// <summary>
    /// Turns all four form inputs on or off together; View mode passes false.
    /// </summary>
    private void DisableEnable(bool flag)
    {
        this.txtDesignationName.Enabled = flag;
        this.txtParentDesignation.Enabled = flag;
        this.txtShortName.Enabled = flag;
        this.chkIsActive.Enabled = flag;
    }
    #region Button Event
    /// <summary>
    /// Adds a designation. A non-empty parent name must resolve through PKMaster.GetDesignationID
    /// to an ID other than Guid.Empty, or the save stops. A blank parent leaves ParentDesignationID
    /// unassigned in the new row. Both names must be non-empty and are stored upper-cased. A new
    /// record is always saved as active, because the checkbox is only shown for existing records.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            Guid ParentDesignationID = Guid.Empty;
            if (!string.IsNullOrEmpty(this.txtParentDesignation.Text))
            {
                ParentDesignationID = PKMaster.GetDesignationID(this.txtParentDesignation.Text);
                if (ParentDesignationID == Guid.Empty)
                {
                    MessageBox.Show(Message.MessageType.Error, "Please Check Parent Designation !");
                    txtParentDesignation.Focus();
                    return;
                }
            }
            if (string.IsNullOrEmpty(this.txtDesignationName.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Designation Name !");
                txtDesignationName.Focus();
                return;
            }
            if (string.IsNullOrEmpty(this.txtShortName.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Short Name !");
                txtShortName.Focus();
                return;
            }
            DataRow drMasterEntryRow = TransactionManager.CreateDataRow("DesignationMaster");
            drMasterEntryRow["DesignationID"] = Guid.NewGuid();
            if (ParentDesignationID != Guid.Empty)
            {
                drMasterEntryRow["ParentDesignationID"] = ParentDesignationID;
            }
            drMasterEntryRow["DesignationName"] = this.txtDesignationName.Text.ToUpper();
            drMasterEntryRow["ShortName"] = this.txtShortName.Text.ToUpper();
            drMasterEntryRow["IsActive"] = true;
            TransactionManager.Save(drMasterEntryRow, "DesignationMaster");
            MessageBox.Show(Message.MessageType.Information, "Record added successfully !");
            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
            txtDesignationName.Focus();
        }
    }
    /// <summary>
    /// Runs the same checks as save, after first requiring a record picked from the grid. The
    /// active flag comes from the checkbox that ViewRecord filled. A blank parent leaves
    /// ParentDesignationID unassigned in the row passed to Update.
    /// </summary>
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            if (this.vsMasterID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please select the record !");
                txtDesignationName.Focus();
                return;
            }
            Guid ParentDesignationID = Guid.Empty;
            if (!string.IsNullOrEmpty(this.txtParentDesignation.Text))
            {
                ParentDesignationID = PKMaster.GetDesignationID(this.txtParentDesignation.Text);
                if (ParentDesignationID == Guid.Empty)
                {
                    MessageBox.Show(Message.MessageType.Error, "Please Check Parent Designation !");
                    txtParentDesignation.Focus();
                    return;
                }
            }
            if (string.IsNullOrEmpty(this.txtDesignationName.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Designation Name !");
                txtDesignationName.Focus();
                return;
            }
            if (string.IsNullOrEmpty(this.txtShortName.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Short Name !");
                txtShortName.Focus();
                return;
            }
            DataRow drMasterEntryRow = TransactionManager.CreateDataRow("DesignationMaster");
            drMasterEntryRow["DesignationID"] = this.vsMasterID;
            if (ParentDesignationID != Guid.Empty)
            {
                drMasterEntryRow["ParentDesignationID"] = ParentDesignationID;
            }
            drMasterEntryRow["DesignationName"] = this.txtDesignationName.Text.ToUpper();
            drMasterEntryRow["ShortName"] = this.txtShortName.Text.ToUpper();
            drMasterEntryRow["IsActive"] = this.chkIsActive.Checked;
            TransactionManager.Update(drMasterEntryRow, "DesignationMaster");
            MessageBox.Show(Message.MessageType.Information, "Record updated successfully !");
            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
            txtDesignationName.Focus();
        }
    }
    /// <summary>
    /// Clears the form back to add mode; ClearControl already re-enables the inputs. The search
    /// text and the cached list are kept.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        try
        {
            ClearControl();
            SetCtrlFocus();
            this.txtDesignationName.Focus();
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
            txtDesignationName.Focus();
        }
    }
    #endregion

    /// <summary>
    /// Applies the search box to the cached list without a database read; the grid keeps its
    /// current page index.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        try
        {
            FillGridView();
            txtSearch.Focus();
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
        }
    }
    /// <summary>
    /// Once CommandName passes the gate, the branch is chosen by the clicked LinkButton's caption,
    /// compared case-sensitively. The command argument must be the row's DesignationID. An UPDATE
    /// command does nothing here.
    /// </summary>
    protected void grdMasterView_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        try
        {
            if ((e.CommandName.ToUpper() == "VIEW" || e.CommandName.ToUpper() == "DELETE" || e.CommandName.ToUpper() == "EDIT" || e.CommandName.ToUpper() == "UPDATE"))
            {
                string Command;
                Command = ((LinkButton)e.CommandSource).Text;
                if (Command == "Delete")
                {
                    Guid DesignationID = new Guid(e.CommandArgument.ToString());
                    DataRow drMasterEntryRow = TransactionManager.CreateDataRow("DesignationMaster");
                    drMasterEntryRow["DesignationID"] = DesignationID;
                    // Delete gets a row that holds only the ID. On success, the list is re-read
                    // and re-filtered by the current search, then the form is cleared; on false,
                    // nothing else changes.
                    if (TransactionManager.Delete(drMasterEntryRow, "DesignationMaster") == true)
                    {
                        MessageBox.Show(Message.MessageType.Information, "Record deleted successfully !");
                        GetData();
                        FillGridView();
                        ClearControl();
                        SetCtrlFocus();
                    }
                    else
                    {
                        MessageBox.Show(Message.MessageType.Error, "Please contact to administrator !");
                    }
                }
                else if (Command == "Edit")
                {
                    ViewRecord(e);
                    SetCtrlFocus();
                    DisableEnable(true);
                    this.txtDesignationName.Focus();
                }
                else if (Command == "View")
                {
                    // View loads the record, hides Update (ViewRecord already hid Save) and
                    // disables all four inputs, so Cancel is the way back.
                    ViewRecord(e);
                    this.btnUpdate.Visible = false;
                    SetCtrlFocus();
                    DisableEnable(false);
                }
            }
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
            txtDesignationName.Focus();
        }
    }
    /// <summary>
    /// Left empty because the delete is done in grdMasterView_RowCommand. A GridView with no data
    /// source control throws if a Delete command reaches RowDeleting with no handler attached.
    /// </summary>
    protected void grdMasterView_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {

    }
    /// <summary>
    /// Paging uses the cached list and the current search text, not the database; if the cache is
    /// null, the page index is left unchanged.
    /// </summary>
    protected void grdMasterView_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                grdMasterView.PageIndex = e.NewPageIndex;
                FillGridView();
            }
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
            txtDesignationName.Focus();
        }
    }
    /// <summary>
    /// Hides the third cell in header and data rows; this runs again when the grid is rebuilt from
    /// ViewState on postback.
    /// </summary>
    protected void grdMasterView_RowCreated(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if ((e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Header))
            {
                e.Row.Cells[2].Visible = false;
            }
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
            txtDesignationName.Focus();
        }
    }
    #region Methods
    /// <summary>
    /// Loads the cached row whose DesignationID equals the command argument into the form, shows
    /// the active checkbox row and switches to update mode. Values come from the display columns
    /// "Parent Designation", "Designation Name", "Short Name" and "Active". Active is ticked only
    /// when its text is YES, in any case. The lookup runs over the full cached table, so it finds
    /// the row even while the grid is filtered. If no row matches, the ID is still stored and the
    /// active row shown, but the fields and buttons keep their previous state.
    /// </summary>
    private void ViewRecord(GridViewCommandEventArgs e)
    {
        this.trActive.Visible = true;
        vsMasterID = new Guid(e.CommandArgument.ToString());
        DataRow[] drMasterEntryRows = vsMasterDataSet.Tables[0].Select("[DesignationID]= '" + vsMasterID + "'");
        if (drMasterEntryRows != null)
        {
            if (drMasterEntryRows.Length > 0)
            {
                this.txtParentDesignation.Text = drMasterEntryRows[0]["Parent Designation"].ToString();
                this.txtDesignationName.Text = drMasterEntryRows[0]["Designation Name"].ToString();
                this.txtShortName.Text = drMasterEntryRows[0]["Short Name"].ToString();
                if (drMasterEntryRows[0]["Active"].ToString().ToUpper() == "YES")
                {
                    this.chkIsActive.Checked = true;
                }
                else
                {
                    this.chkIsActive.Checked = false;
                }
                this.txtDesignationName.Focus();
                this.btnSave.Visible = false;
                this.btnUpdate.Visible = true;
                SetCtrlFocus();
            }
        }
    }
    #endregion
    /// <summary>
    /// Exports the rows the grid would show for the current search, across all pages. That is the
    /// filtered rows copied into a new table, or a copy of the whole table when the search is
    /// empty. A search with no matches leaves dt null and reports no records. The SL# column is
    /// then inserted first and numbered from 1, so four matching rows get 1 to 4. Since dt is
    /// always a new table, the cached DataSet is not changed.
    /// </summary>
    protected void lnkExport_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null)
            {
                if (vsMasterDataSet.Tables.Count > 0)
                {
                    if (vsMasterDataSet.Tables[0].Rows.Count > 0)
                    {
                        DataTable dt = null;
                        if (!string.IsNullOrEmpty(txtSearch.Text))
                        {
                            string search = EscapeFilterValue(txtSearch.Text);
                            DataRow[] drRows = vsMasterDataSet.Tables[0].Select("[Designation Name] like '" + search + "%' or [Short Name] like '" + search + "%'");
                            if (drRows != null)
                            {
                                if (drRows.Length > 0)
                                {
                                    dt = drRows.CopyToDataTable();
                                }
                            }
                        }
                        else
                        {
                            dt = vsMasterDataSet.Tables[0].Copy();
                        }
                        if (dt == null)
                        {
                            MessageBox.Show(Message.MessageType.Error, "There is no record to export !");
                            return;
                        }
                        dt.Columns.Add("SL#", typeof(int)).SetOrdinal(0);
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            dt.Rows[i]["SL#"] = i + 1;
                        }
                        ExportToExcel.ConvertDtToExcel(dt, "DesignationMaster", "");

                    }
                    else
                    {
                        MessageBox.Show(Message.MessageType.Error, "There is no record to export !");
                    }
                }
                else
                {
                    MessageBox.Show(Message.MessageType.Error, "There is no record to export !");
                }
            }
            else
            {
                MessageBox.Show(Message.MessageType.Error, "There is no record to export !");
            }
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
            txtDesignationName.Focus();
        }
    }
}
