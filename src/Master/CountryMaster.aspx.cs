/*
 * Maintains the country list for the logged-in company: a form for country name, currency name and
 * an international flag, and a grid of existing countries that can be viewed, edited, deleted,
 * paged and exported. The list is read once through InformationManager.GetCountryMaster and kept
 * in ViewState. Paging, view/edit and export all read that cached copy, and only a save, update or
 * delete reloads it. The selected record's ID also lives in ViewState: it is Guid.Empty while the
 * form is in add mode, and update is refused until a grid row sets it.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using CeaseFireLibrary;
public partial class Master_CountryMaster : System.Web.UI.Page
{
    #region ViewStates
    /// <summary>
    /// ViewState keys for the cached country DataSet and for the ID of the record picked from the
    /// grid.
    /// </summary>
    private const string kMasterDataSet = "vsMasterDataSet";
    private const string kMasterID = "vsMasterID";

    /// <summary>
    /// ID of the record that ViewRecord loaded into the form. It is stored as a Guid and read back
    /// through its string form, and it returns Guid.Empty when nothing is selected or after
    /// ClearControl.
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
    /// Country list cached across postbacks; it is null until GetData succeeds, and every reader
    /// checks for that.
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
    /// Requests with an empty company name in session go to the login page. MessageBox is hidden on
    /// every request before any click handler runs, so a message from an earlier postback
    /// disappears unless the current handler shows a new one.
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
            // Only the first request loads data and sets add mode; on postbacks the grid and form
            // come back from ViewState and the event handlers decide what changes.
            if (!Page.IsPostBack)
            {
                GetData();
                FillGridView();
                this.btnSave.Visible = true;
                this.btnUpdate.Visible = false;
                this.txtCountryName.Focus();
            }
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
        }
    }
    /// <summary>
    /// Replaces the cached DataSet with a fresh read; on failure the error is shown and the
    /// previous cache stays in place.
    /// </summary>
    private void GetData()
    {
        try
        {
            vsMasterDataSet = InformationManager.GetCountryMaster();
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
        }
    }
    /// <summary>
    /// Binds the grid to the cached DataSet, which the grid reads through its first table, only
    /// when that table has at least one row, and shows the export link only in that case. A null
    /// cache, a DataSet with no tables and zero rows all clear the grid and hide the link.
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
                        grdMasterView.DataSource = vsMasterDataSet;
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
                grdMasterView.DataSource = null;
                grdMasterView.DataBind();
                lnkExport.Visible = false;
            }
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
        }
    }
    /// <summary>
    /// Hooks Enter-key handling from the country box to the currency box, and from the currency box
    /// to whichever of Save or Update is visible at the time. It must run again after anything
    /// toggles those two buttons, which is why handlers call it after ClearControl or ViewRecord.
    /// </summary>
    private void SetCtrlFocus()
    {
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(this.txtCountryName, this.txtCurrencyName);
        if (this.btnSave.Visible)
        {
            EnterKeyHelper.AddAttributesTxtBoxToButton(this.txtCurrencyName, this.btnSave);
        }
        else
        {
            EnterKeyHelper.AddAttributesTxtBoxToButton(this.txtCurrencyName, this.btnUpdate);
        }
    }
    /// <summary>
    /// Returns the form to add mode: Save is shown, Update hidden, the selected ID reset to
    /// Guid.Empty and the fields emptied. Only the country box is re-enabled here, so leaving View
    /// mode also needs DisableEnable(true) for the currency box.
    /// </summary>
    private void ClearControl()
    {
        this.btnUpdate.Visible = false;
        this.btnSave.Visible = true;
        this.vsMasterID = Guid.Empty;
        this.txtCountryName.Text = string.Empty;
        this.txtCurrencyName.Text = string.Empty;
        this.chkIsInternational.Checked = false;
        this.txtCountryName.Enabled = true;
        this.txtCountryName.Focus();
    }
    #region Button Event
    /// <summary>
    /// Adds a country once both names are non-empty; whitespace-only text passes this check. The
    /// row gets a new Guid and upper-cased names. After saving, the form is cleared and the cache
    /// and grid are reloaded from the database.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(this.txtCountryName.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Country Name !");
                txtCountryName.Focus();
                return;
            }
            if (string.IsNullOrEmpty(this.txtCurrencyName.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Currency Name !");
                txtCurrencyName.Focus();
                return;
            }
            DataRow drMasterEntryRow = TransactionManager.CreateDataRow("CountryMaster");
            drMasterEntryRow["CountryID"] = Guid.NewGuid();
            drMasterEntryRow["CountryName"] = this.txtCountryName.Text.ToUpper();
            drMasterEntryRow["CurrencyName"] = this.txtCurrencyName.Text.ToUpper();
            drMasterEntryRow["IsInternational"] = this.chkIsInternational.Checked;
            TransactionManager.Save(drMasterEntryRow, "CountryMaster");
            MessageBox.Show(Message.MessageType.Information, "Record added successfully !");
            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
            txtCountryName.Focus();
        }
    }
    /// <summary>
    /// Writes the form back over the record whose ID ViewRecord stored. Guid.Empty means no grid
    /// row was picked or the form was cleared, so nothing is sent. The field checks and the reload
    /// afterwards are the same as in btnSave_Click.
    /// </summary>
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            if (this.vsMasterID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please select the record !");
                txtCountryName.Focus();
                return;
            }
            if (string.IsNullOrEmpty(this.txtCountryName.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Country Name !");
                txtCountryName.Focus();
                return;
            }
            if (string.IsNullOrEmpty(this.txtCurrencyName.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Enter Currency Name !");
                txtCurrencyName.Focus();
                return;
            }
            DataRow drMasterEntryRow = TransactionManager.CreateDataRow("CountryMaster");
            drMasterEntryRow["CountryID"] = this.vsMasterID;
            drMasterEntryRow["CountryName"] = this.txtCountryName.Text.ToUpper();
            drMasterEntryRow["CurrencyName"] = this.txtCurrencyName.Text.ToUpper();
            drMasterEntryRow["IsInternational"] = this.chkIsInternational.Checked;            
            TransactionManager.Update(drMasterEntryRow, "CountryMaster");
            MessageBox.Show(Message.MessageType.Information, "Record updated successfully !");
            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
            txtCountryName.Focus();
        }
    }
    /// <summary>
    /// Abandons any view or edit: the form goes back to add mode and both text boxes are enabled
    /// again, because View mode disables them. The cached list is not reloaded.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        try
        {
            ClearControl();
            SetCtrlFocus();
            DisableEnable(true);
            this.txtCountryName.Focus();
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Message.MessageType.Error, Ex.Message);
            txtCountryName.Focus();
        }
    }
    #endregion

    /// <summary>
    /// CommandName only gates entry. The branch is chosen by the clicked LinkButton's caption,
    /// compared case-sensitively, so "Delete", "Edit" and "View" must match the button text
    /// exactly. An UPDATE command, or any other caption, passes the gate and does nothing. The
    /// command argument must be the row's CountryID as a Guid string; anything else throws and is
    /// shown as an error.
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
                    Guid CountryID = new Guid(e.CommandArgument.ToString());
                    DataRow drMasterEntryRow = TransactionManager.CreateDataRow("CountryMaster");
                    drMasterEntryRow["CountryID"] = CountryID;
                    // Delete receives a row that holds only the ID; a false result leaves the
                    // cache and the form untouched.
                    if (TransactionManager.Delete(drMasterEntryRow, "CountryMaster") == true)
                    {
                        MessageBox.Show(Message.MessageType.Information, "Record deleted successfully !");
                        GetData();
                        DisableEnable(true);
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
                    this.txtCountryName.Focus();
                }
                else if (Command == "View")
                {
                    // View loads the record as Edit does, but also hides Update (ViewRecord has
                    // already hidden Save) and disables both text boxes, so the form stays
                    // read-only until Cancel.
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
    /// Paging works from the cached DataSet without a database read; if the cache is null, the page
    /// index is not changed.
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
            txtCountryName.Focus();
        }
    }
    /// <summary>
    /// Hides the third cell of header and data rows and leaves pager and footer rows alone.
    /// RowCreated runs again when the grid is rebuilt from ViewState on postback, so the column
    /// stays hidden there too.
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
            txtCountryName.Focus();
        }
    }
    #region Methods
    /// <summary>
    /// Fills the form from the cached row whose CountryID matches the command argument, then
    /// switches to update mode. It reads the display columns "Country Name", "Currency Name" and
    /// "International", so those captions are part of the DataSet's shape. The flag is ticked only
    /// when the International text is YES, in any case. With no match, the ID is still stored but
    /// the fields and buttons keep their previous state.
    /// </summary>
    private void ViewRecord(GridViewCommandEventArgs e)
    {
        vsMasterID = new Guid(e.CommandArgument.ToString());
        DataRow[] drMasterEntryRows = vsMasterDataSet.Tables[0].Select("[CountryID]= '" + vsMasterID + "'");
        if (drMasterEntryRows != null)
        {
            if (drMasterEntryRows.Length > 0)
            {
                this.txtCountryName.Text = drMasterEntryRows[0]["Country Name"].ToString();
                this.txtCurrencyName.Text = drMasterEntryRows[0]["Currency Name"].ToString();
                if (drMasterEntryRows[0]["International"].ToString().ToUpper() == "YES")
                {
                    this.chkIsInternational.Checked = true;
                }
                else
                {
                    this.chkIsInternational.Checked = false;
                }
                this.txtCountryName.Focus();
                this.btnSave.Visible = false;
                this.btnUpdate.Visible = true;
                SetCtrlFocus();
            }
        }
    }
    /// <summary>
    /// Enables or disables only the two text boxes; the international checkbox is not touched.
    /// </summary>
    private void DisableEnable(bool flag)
    {
        this.txtCountryName.Enabled = flag;
        this.txtCurrencyName.Enabled = flag;
    }
    #endregion
    /// <summary>
    /// Exports the whole cached list, not just the grid page, as a copy with a leading SL# column
    /// numbered from 1; with three rows, SL# holds 1, 2 and 3. Working on a copy keeps the extra
    /// column out of the cached DataSet used by the grid and ViewRecord. Each empty state shows the
    /// same no-records message.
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
                        DataTable dt = vsMasterDataSet.Tables[0].Copy();
                        dt.Columns.Add("SL#", typeof(int)).SetOrdinal(0);
                        for (int i = 0; i < vsMasterDataSet.Tables[0].Rows.Count ; i++)
                        {
                            dt.Rows[i]["SL#"] = i + 1;
                        }
                        ExportToExcel.ConvertDtToExcel(dt, "CountryMaster", "");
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
            txtCountryName.Focus();
        }
    }
}
