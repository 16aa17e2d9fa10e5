/*
 * Runs a page for listing, adding, editing, viewing, deleting, searching and exporting state
 * records, and sends users back to the login page when no company is set in the session. The state
 * list is loaded once into a DataSet kept in ViewState. The grid, the name search and the Excel
 * export all read from that cached copy, and it is reloaded only after a save, update or delete.
 * The id of the selected row is also kept in ViewState, and Guid.Empty there means insert mode.
 * After any change to button visibility, the Enter-key chain is rebuilt so it ends at whichever
 * button is showing.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using CeaseFireLibrary;

public partial class Master_StateMaster : System.Web.UI.Page
{
    #region Member variable

    /// <summary>
    /// ViewState key for the cached state DataSet, so the grid can be paged and searched across
    /// postbacks without going back to the database.
    /// </summary>
    private const string kMasterDataSet = "vsMasterDataSet";
    /// <summary>
    /// ViewState key for the StateID of the row being edited or viewed.
    /// </summary>
    private const string kMasterID = "vsMasterID";

    #endregion

    #region Page_Load

    /// <summary>
    /// Runs before any button or grid handler on each request, so everything done here is already
    /// in place when those handlers run.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(SessionManager.CompanyName))
            {
                Response.Redirect("~/LogIn.aspx");
            }

            // Rebuilt on each load because the chain depends on which button is visible at the
            // time.
            SetCtrlFocus();
            // Hides any message left from an earlier postback; a handler that runs later in the
            // same request can show a new one.
            MessageBox.Visible = false;

            if (!this.Page.IsPostBack)
            {
                #region First form load

                // GetData must run before FillGridView, because the grid reads only the cached
                // DataSet.
                GetData();
                FillGridView();
                BindCountry();
                btnSave.Visible = true;
                btnUpdate.Visible = false;

                #endregion
                txtStateCode.Focus();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtStateCode.Focus();
        }
    }

    #endregion

    #region Method

    /// <summary>
    /// Refreshes the ViewState cache from the database; callers rebind the grid afterwards to show
    /// the new data.
    /// </summary>
    private void GetData()
    {
        try
        {
            vsMasterDataSet = InformationManager.GetStateDetail();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    /// <summary>
    /// Binds the grid from the cached DataSet. With search text, only rows whose State Name starts
    /// with that text are shown. With no text, the whole set is shown. With no data or no match,
    /// the grid is cleared. The export link is shown only when there are rows, so an empty grid
    /// cannot be exported.
    /// </summary>
    private void FillGridView()
    {
        try
        {
            if (vsMasterDataSet != null && vsMasterDataSet.Tables.Count > 0 && vsMasterDataSet.Tables[0].Rows.Count > 0)
            {
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    // A prefix match; the trailing % makes "Ka" match "Karnataka" and "Kashmir".
                    // The search text is escaped first so that quotes and wildcard characters in
                    // it are matched literally.
                    DataRow[] rows = vsMasterDataSet.Tables[0].Select("[State Name] like '" + EscapeLikeValue(txtSearch.Text) + "%'");

                    if (rows != null && rows.Length > 0)
                    {
                        // CopyToDataTable builds a new table, so the cached DataSet is left
                        // unchanged.
                        grdMasterView.DataSource = rows.CopyToDataTable();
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
                    // When the DataSet is bound without a DataMember, the grid shows its first
                    // table.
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
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtStateCode.Focus();
        }
    }

    /// <summary>
    /// Escapes text for a LIKE pattern in DataTable.Select. A single quote is doubled so it cannot
    /// end the string literal. The characters [, ], % and * are each wrapped in brackets so they
    /// match as themselves. For example, O'Ne% becomes O''Ne[%].
    /// </summary>
    private static string EscapeLikeValue(string value)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder(value.Length);

        foreach (char ch in value)
        {
            switch (ch)
            {
                case '\'':
                    sb.Append("''");
                    break;
                case '[':
                case ']':
                case '%':
                case '*':
                    sb.Append('[').Append(ch).Append(']');
                    break;
                default:
                    sb.Append(ch);
                    break;
            }
        }

        return sb.ToString();
    }

    /// <summary>
    /// Makes the Enter key move focus along the form: country, state type, code, name, then GST
    /// number. In insert mode the chain ends at Save. In edit mode it passes through the active
    /// checkbox and ends at Update. The search box always submits through Search.
    /// </summary>
    private void SetCtrlFocus()
    {
        EnterKeyHelper.AddAttributesddlToddl(ddlCountryName, ddlStateType);
        EnterKeyHelper.AddAttributesddlistToTxtBox(ddlStateType, txtStateCode);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtStateCode, txtStateName);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtStateName, txtGSTNo);

        // Reads the current Save visibility, so it must be called after any change to that
        // visibility to keep the chain correct.
        if (btnSave.Visible == true)
        {
            EnterKeyHelper.AddAttributesTxtBoxToButton(txtGSTNo, btnSave);
        }
        else
        {
            EnterKeyHelper.AddAttributesTxtBoxToChkBox(txtGSTNo, chkIsActive);
            EnterKeyHelper.AddAttributesChkBoxToButton(chkIsActive, btnUpdate);
        }

        EnterKeyHelper.AddAttributesTxtBoxToButton(txtSearch, btnSearch);
    }


    /// <summary>
    /// Puts the form back into insert mode. It shows Save, hides Update and the active row, and
    /// clears the selected id so that Update will refuse to run.
    /// </summary>
    private void ClearControl()
    {
        btnUpdate.Visible = false;
        trActive.Visible = false;
        btnSave.Visible = true;
        vsMasterID = Guid.Empty;

        txtStateCode.Text = string.Empty;
        txtStateName.Text = string.Empty;
        txtGSTNo.Text = string.Empty;

        // Defaults the country to INDIA only when the list has that item; otherwise the current
        // selection is kept.
        if (ddlCountryName.Items.FindByText("INDIA") != null)
        {
            ddlCountryName.SelectedIndex = ddlCountryName.Items.IndexOf(ddlCountryName.Items.FindByText("INDIA"));
        }

        // Clears the state-type selection, so the list falls back to showing its first item.
        ddlStateType.SelectedIndex = -1;

        // Pre-checked so a form later switched to edit mode starts as active, although inserts
        // always store IsActive as true.
        chkIsActive.Checked = true;
        txtStateCode.Focus();
    }

    #endregion

    #region Button Event

    /// <summary>
    /// Checks the inputs in order: code, name, country, then the GST number if one was entered. At
    /// the first failure it stops, focuses the bad field and saves nothing.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            if (string.IsNullOrEmpty(txtStateCode.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check State Code !");
                txtStateCode.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtStateName.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check State Name !");
                txtStateName.Focus();
                return;
            }

            // A country value that does not convert to a Guid is treated as Guid.Empty by the
            // check that follows.
            Guid countryID = GenericConversion.ConvertToGUID(ddlCountryName.SelectedItem.Value);

            if (countryID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Country Name !");
                ddlCountryName.Focus();
                return;
            }

            string stateCode = txtStateCode.Text.Trim().ToUpper();
            string strMessage;

            if (!string.IsNullOrEmpty(txtGSTNo.Text))
            {
                // The GST number is checked against the trimmed, upper-cased state code. Only a
                // result equal to "SUCCESS", ignoring case, lets the save go on.
                strMessage = Helper.ValidateGSTIN(txtGSTNo.Text, stateCode);

                if (strMessage.ToUpper() != "SUCCESS")
                {
                    MessageBox.Show(Message.MessageType.Error, strMessage);
                    txtGSTNo.Focus();
                    return;
                }
            }

            DataRow dr = TransactionManager.CreateDataRow("StateMaster");
            // Each insert gets a new id; new records are always active, and IsGST is always true.
            dr["StateID"] = Guid.NewGuid();
            dr["StateCode"] = txtStateCode.Text.ToUpper();
            dr["StateName"] = txtStateName.Text.ToUpper();
            dr["CountryID"] = countryID;
            dr["IsActive"] = true;
            dr["StateType"] = ddlStateType.SelectedValue;
            dr["IsGST"] = true;
            dr["GSTNo"] = txtGSTNo.Text;

            TransactionManager.Save(dr, "StateMaster");
            MessageBox.Show(Message.MessageType.Information, "Record added successfully !");
            // Resets the form and Enter chain, then reloads the data and rebinds the grid, which
            // keeps any search text still in effect.
            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtStateCode.Focus();
        }
    }

    /// <summary>
    /// Follows the same checks as Save, but first needs a selected id, which ViewRecord sets from
    /// the grid. After ClearControl the id is Guid.Empty, so Update stops with a message.
    /// </summary>
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        try
        {

            if (vsMasterID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please select the record !");
                txtStateName.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtStateCode.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check State Code !");
                txtStateCode.Focus();
                return;
            }

            if (string.IsNullOrEmpty(txtStateName.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check State Name !");
                txtStateName.Focus();
                return;
            }

            Guid countryID = GenericConversion.ConvertToGUID(ddlCountryName.SelectedItem.Value);

            if (countryID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Country Name !");
                ddlCountryName.Focus();
                return;
            }

            string stateCode = txtStateCode.Text.Trim().ToUpper();
            string strMessage;

            if (!string.IsNullOrEmpty(txtGSTNo.Text))
            {
                strMessage = Helper.ValidateGSTIN(txtGSTNo.Text, stateCode);
                if (strMessage.ToUpper() != "SUCCESS")
                {
                    MessageBox.Show(Message.MessageType.Error, strMessage);
                    txtGSTNo.Focus();
                    return;
                }
            }

            DataRow dr = TransactionManager.CreateDataRow("StateMaster");
            // Reuses the selected id so that the existing record is updated, not a new one added.
            dr["StateID"] = vsMasterID;
            dr["StateCode"] = txtStateCode.Text.ToUpper();
            dr["StateName"] = txtStateName.Text.ToUpper();
            dr["CountryID"] = countryID;
            // Unlike inserts, updates take the active flag from the checkbox, which appears only
            // after Edit or View.
            dr["IsActive"] = chkIsActive.Checked;
            dr["StateType"] = ddlStateType.SelectedValue;
            dr["IsGST"] = true;
            dr["GSTNo"] = txtGSTNo.Text;

            TransactionManager.Update(dr, "StateMaster");
            MessageBox.Show(Message.MessageType.Information, "Record updated successfully !");
            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtStateCode.Focus();
        }
    }

    /// <summary>
    /// Leaves edit or view mode. The inputs are enabled again because View disables them.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        try
        {
            ClearControl();
            SetCtrlFocus();
            DisableEnable(true);
            txtStateCode.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtStateCode.Focus();
        }
    }

    #endregion

    #region GridView Events

    /// <summary>
    /// Acts only on the four command names, compared without regard to case. It then chooses the
    /// action by the text of the clicked LinkButton, not by the command name, so the link texts
    /// must be exactly "Delete", "Edit" or "View". The CommandArgument must hold the row's StateID
    /// as a Guid string.
    /// </summary>
    protected void grdMasterView_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        try
        {
            if (e.CommandName.ToUpper() == "VIEW" || e.CommandName.ToUpper() == "DELETE" || e.CommandName.ToUpper() == "EDIT" || e.CommandName.ToUpper() == "UPDATE")
            {
                string lnkText = ((LinkButton)e.CommandSource).Text;

                if (lnkText == "Delete")
                {
                    Guid id = new Guid(e.CommandArgument.ToString());
                    DataRow dr = TransactionManager.CreateDataRow("StateMaster");
                    dr["StateID"] = id;

                    if (TransactionManager.Delete(dr, "StateMaster"))
                    {
                        MessageBox.Show(Message.MessageType.Information, "Record deleted successfully !");
                        // After a delete, the cache is reloaded before the grid is rebound, so the
                        // deleted row is not shown from stale ViewState data.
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

                if (lnkText == "Edit")
                {
                    ViewRecord(e);
                    SetCtrlFocus();
                    trActive.Visible = true;
                    // Enables the inputs again in case an earlier View disabled them.
                    DisableEnable(true);
                    txtStateCode.Focus();
                }
                

                // A read-only display: the record is loaded, but Update is hidden and the inputs
                // are disabled. Cancel brings the form back.
                if (lnkText == "View")
                {
                    ViewRecord(e);
                    btnUpdate.Visible = false;
                    trActive.Visible = true;
                    SetCtrlFocus();
                    DisableEnable(false);
                }

            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtStateCode.Focus();
        }
    }

    /// <summary>
    /// Gives the grid a handler for its built-in Delete command; the deletion itself happens in
    /// RowCommand.
    /// </summary>
    protected void grdMasterView_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {

    }

    /// <summary>
    /// Changes page using only the cached DataSet and reapplies the current search. It makes no
    /// database call and does nothing when no data is cached.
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
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtStateCode.Focus();
        }
    }

    protected void grdMasterView_RowCreated(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if ((e.Row.RowType == DataControlRowType.DataRow) || (e.Row.RowType == DataControlRowType.Header))
            {
                // The third cell is hidden in both the header and the data rows so the columns
                // stay lined up.
                e.Row.Cells[2].Visible = false;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtStateCode.Focus();
        }
    }

    #endregion

    #region Private Member

    /// <summary>
    /// Returns Guid.Empty when nothing is stored. Save, Cancel and a delete all reset it to that
    /// value through ClearControl.
    /// </summary>
    private Guid vsMasterID
    {
        get
        {
            if (ViewState[kMasterID] != null)
            {
                // ViewState holds the Guid boxed, so it is turned back into a Guid through its
                // string form.
                return new Guid(ViewState[kMasterID].ToString());
            }

            return Guid.Empty;
        }
        set
        {
            ViewState[kMasterID] = value;
        }
    }

    /// <summary>
    /// The whole DataSet goes round trip in ViewState with the page; null means nothing has been
    /// loaded, and readers check for that.
    /// </summary>
    private DataSet vsMasterDataSet
    {
        get
        {
            if (ViewState[kMasterDataSet] != null)
            {
                return ViewState[kMasterDataSet] as DataSet;
            }

            return null;
        }
        set
        {
            ViewState[kMasterDataSet] = value;
        }
    }

    /// <summary>
    /// Loads the clicked record into the form from the cached DataSet, not from the database. It
    /// stores the id first, so Update targets this row. The controls change only when a row with
    /// that StateID is found.
    /// </summary>
    private void ViewRecord(GridViewCommandEventArgs e)
    {
        vsMasterID = new Guid(e.CommandArgument.ToString());
        
        DataRow[] dr = vsMasterDataSet.Tables[0].Select("[StateID]= '" + vsMasterID + "'");

        if (dr != null && dr.Length > 0)
        {
            txtStateCode.Text = dr[0]["State Code"].ToString();
            txtStateName.Text = dr[0]["State Name"].ToString();
            txtGSTNo.Text = dr[0]["GST Number"].ToString();

            // Dropdown items are matched by their text in upper case, so an item whose text is not
            // all upper case is never selected, and the earlier selection stays.
            if (ddlCountryName.Items.FindByText(dr[0]["Country Name"].ToString().ToUpper()) != null)
            {
                ddlCountryName.SelectedIndex = ddlCountryName.Items.IndexOf(ddlCountryName.Items.FindByText(dr[0]["Country Name"].ToString().ToUpper()));
            }

            if (ddlStateType.Items.FindByText(dr[0]["State Type"].ToString().ToUpper()) != null)
            {
                ddlStateType.SelectedIndex = ddlStateType.Items.IndexOf(ddlStateType.Items.FindByText(dr[0]["State Type"].ToString().ToUpper()));
            }

            // The Active column holds text; only "YES", ignoring case, checks the box.
            if (dr[0]["Active"].ToString().ToUpper() == "YES")
            {
                chkIsActive.Checked = true;
            }
            else
            {
                chkIsActive.Checked = false;
            }

            txtStateCode.Focus();
            // Switches to edit mode before rebuilding the Enter chain, so the chain ends at
            // Update.
            btnSave.Visible = false;
            btnUpdate.Visible = true;
            SetCtrlFocus();
        }
    }

    /// <summary>
    /// Turns only the input controls on or off; the buttons and the search box are left as they
    /// are.
    /// </summary>
    private void DisableEnable(bool flag)
    {
        ddlCountryName.Enabled = flag;
        ddlStateType.Enabled = flag;
        txtStateName.Enabled = flag;
        txtStateCode.Enabled = flag;
        chkIsActive.Enabled = flag;
        txtGSTNo.Enabled = flag;

    }

    #endregion

    #region Bind DropDownList and TextBox

    /// <summary>
    /// Fills the country list with names as the text and CountryID Guids as the values; Save and
    /// Update read those values. INDIA is selected by default when present.
    /// </summary>
    private void BindCountry()
    {
        try
        {
            DataSet ds = InformationManager.GetCountryMaster();
            ddlCountryName.DataSource = ds;
            ddlCountryName.DataTextField = "Country Name";
            ddlCountryName.DataValueField = "CountryID";
            ddlCountryName.DataBind();
            if (ddlCountryName.Items.FindByText("INDIA") != null)
            {
                ddlCountryName.SelectedIndex = ddlCountryName.Items.IndexOf(ddlCountryName.Items.FindByText("INDIA"));
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    #endregion

    #region Event

    /// <summary>
    /// Exports the same rows the grid shows: a name-prefix search uses the filtered rows, and no
    /// search uses the full table. The rows are copied, so the serial column added here never
    /// reaches the cached DataSet.
    /// </summary>
    protected void lnkExport_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null && vsMasterDataSet.Tables.Count > 0 && vsMasterDataSet.Tables[0].Rows.Count > 0)
            {
                DataTable dt = null;

                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    DataRow[] rows = vsMasterDataSet.Tables[0].Select("[State Name] like '" + EscapeLikeValue(txtSearch.Text) + "%'");

                    if (rows != null && rows.Length > 0)
                    {
                        dt = rows.CopyToDataTable();
                    }
                }
                else
                {
                    dt = vsMasterDataSet.Tables[0].Copy();
                }

                // A search that matched nothing leaves dt null, so the export stops here.
                if (dt == null)
                {
                    MessageBox.Show(Message.MessageType.Error, "There is no record to export !");
                    return;
                }

                // Adds a serial-number column as the first column and numbers the rows in order:
                // three rows get 1, 2 and 3.
                dt.Columns.Add("SL#", typeof(int)).SetOrdinal(0);

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dt.Rows[i]["SL#"] = (i + 1);
                }
                ExportToExcel.ConvertDtToExcel(dt, "StateMaster", "" );
            }
            else
            {
                MessageBox.Show(Message.MessageType.Error, "There is no record to export !");
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    #endregion

    #region Search

    /// <summary>
    /// Reapplies the search text against the cached data; it does not reload from the database.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        try
        {
            FillGridView();
            txtSearch.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtSearch.Focus();
        }
    }

    #endregion
}
