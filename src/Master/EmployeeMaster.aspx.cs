/*
 * Runs the employee master screen. It loads every employee through
 * InformationManager.GetEmployeeMaster into a data set kept in ViewState, shows that set in a grid
 * the search box filters by code or name prefix, and lets the user view, edit, delete or add rows.
 * Save and update check the form, turn the NAME [CODE] and plain-name texts into ids through
 * PKMaster, build an EmployeeMaster row and pass it to TransactionManager. After every change the
 * cached set is reloaded and the grid rebound. vsMasterID holds the employee being edited, and
 * whether Save or Update is visible tells which mode the form is in.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using CeaseFireLibrary;

public partial class Master_EmployeeMaster : System.Web.UI.Page
{
    #region Events Declaration And Handling

    #region ViewState Constants and Properties

    //Details in ViewState
    private const string kMasterDataSet = "vsMasterDataSet";

    /// <summary>
    /// Master data set of the employee form held in ViewState
    /// </summary>
    private System.Data.DataSet vsMasterDataSet
    {
        // Returns the set stored by the last successful GetData. It returns null before the first
        // load, or when that first load threw.
        get
        {
            if (ViewState[kMasterDataSet] != null)
            {
                return ViewState[kMasterDataSet] as System.Data.DataSet;
            }
            else
            {
                return null;
            }
        }
        set
        {
            // Keeping the whole set in ViewState lets search, paging, view and export postbacks
            // work without a new query. The set travels to the browser and back with every
            // request.
            ViewState[kMasterDataSet] = value;
        }
    }

    //MasterObjectID in ViewState
    private const string kMasterID = "vsMasterID";

    /// <summary>
    /// This property sets/retrieves the MasterObjectID/Primary key of the current Master
    /// </summary>
    private Guid vsMasterID
    {
        get
        {
            // The id is stored as a Guid and read back through its string form. An absent entry
            // means no record is selected, and btnUpdate_Click refuses that case.
            if (ViewState[kMasterID] != null)
                return new Guid(ViewState[kMasterID].ToString());
            else
                return Guid.Empty;
        }
        set
        {
            // ClearControl writes Guid.Empty here, which afterwards reads as no selection.
            ViewState[kMasterID] = value;
        }
    }

    #endregion ViewState Constants and Properties

    #region Page Load

    /// <summary>
    /// Page load event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // With no office code in the session, the request is redirected to the login page
            // before any form work.
            if (string.IsNullOrEmpty(SessionManager.OfficeCode))
            {
                Response.Redirect("~/LogIn.aspx");
            }
            // SetCtrlFocus runs on every request, before any click handler changes the buttons.
            // Handlers call it again after they switch Save and Update.
            SetCtrlFocus();
            // The message box is hidden at the start of each request, so a message shows only on
            // the request that raised it.
            MessageBox.Visible = false;
            // This runs on first load only. Later postbacks rely on the role list items and the
            // data set carried in ViewState.
            if (!Page.IsPostBack)
            {
                // Roles are bound first, so ViewRecord can later find a record's role among the
                // list items.
                BindRole();
                GetData();
                FillGridView();
                btnSave.Visible = true;
                btnUpdate.Visible = false;
                txtEmployeeCode.Focus();
            }
        }
        catch (Exception ex)
        {
            // A failure here shows its message and leaves the page in place. BindRole and GetData
            // already catch their own errors.
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtEmployeeCode.Focus();
        }
    }

    private void BindRole()
    {
        try
        {
            System.Data.DataSet ds = InformationManager.GetActiveRole();
            ddlRole.DataSource = ds;
            ddlRole.DataTextField = "RoleName";
            // The text and value fields match the RoleName and RoleID aliases in GetActiveRole.
            ddlRole.DataValueField = "RoleID";
            ddlRole.DataBind();
            // The placeholder takes index 0, so save and update treat SelectedIndex 0 as no role
            // and leave RoleID unset.
            ddlRole.Items.Insert(0, "-----Select Role-----");
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    #endregion Page Load

    #region Methods

    private void GetData()
    {
        try
        {
            // Replaces the cached set. If the query fails, the previous set (or null) stays and
            // only the error is shown.
            vsMasterDataSet = InformationManager.GetEmployeeMaster();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    private void FillGridView()
    {
        try
        {
            // A missing set or an empty first table clears the grid and hides the export link.
            if (vsMasterDataSet != null && vsMasterDataSet.Tables.Count > 0 && vsMasterDataSet.Tables[0].Rows.Count > 0)
            {
                // A search text narrows the rows to those whose code or name starts with it,
                // because the LIKE pattern ends in %. The table compares case-insensitively by
                // default, so typing emp matches a code EMP001.
                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    // The text is escaped before it goes between the quotes. Characters such as '
                    // or % are then matched literally instead of ending the string or acting as
                    // wildcards.
                    DataRow[] dr = vsMasterDataSet.Tables[0].Select("[Employee Code] like '" + EscapeLikeValue(txtSearch.Text) + "%' or [Employee Name] like '" + EscapeLikeValue(txtSearch.Text) + "%'");
                    if (dr != null && dr.Length > 0)
                    {
                        // CopyToDataTable needs at least one row, which the length check
                        // guarantees.
                        grdMasterView.DataSource = dr.CopyToDataTable<DataRow>();
                        grdMasterView.DataBind();
                        lnkExport.Visible = true;
                    }
                    else
                    {
                        // When nothing matches, the grid is left empty instead of falling back to
                        // the full list.
                        grdMasterView.DataSource = null;
                        grdMasterView.DataBind();
                        lnkExport.Visible = false;
                    }
                }
                else
                {
                    // Binding the whole set shows its first table, with the grid's current page
                    // index applied.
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
            txtEmployeeCode.Focus();
        }
    }

    /// <summary>
    /// Escapes a value for use inside a quoted LIKE pattern of a row filter
    /// </summary>
    private static string EscapeLikeValue(string value)
    {
        // Each wildcard or bracket character is wrapped in brackets so the row filter reads it
        // literally, and a single quote is doubled so it stays inside the quoted string. Example:
        // 50%' becomes 50[%]''.
        string escaped = string.Empty;
        foreach (char ch in value)
        {
            if (ch == '*' || ch == '%' || ch == '[' || ch == ']')
                escaped += "[" + ch + "]";
            else if (ch == '\'')
                escaped += "''";
            else
                escaped += ch;
        }
        // Empty input gives an empty string, though both callers pass only non-empty search text.
        return escaped;
    }

    private void SetCtrlFocus()
    {
        // Links each input to the next one in form order, from the employee code down to the role
        // list. The EnterKeyHelper variant used matches the kinds of control at each end of the
        // link.
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtEmployeeCode, txtEmployeeName);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtEmployeeName, txtReportTo);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtReportTo, txtOfficeName);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtOfficeName, txtDepartment);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtDepartment, txtDesignation);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtDesignation, txtJoiningDate);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtJoiningDate, txtLastWorkingDate);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtLastWorkingDate, txtOfficePhone);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtOfficePhone, txtOfficeExt);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtOfficeExt, txtOfficeMobileNo);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtOfficeMobileNo, txtOfficeEmailID);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtOfficeEmailID, txtDOB);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtDOB, txtAadhaarNo);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtAadhaarNo, txtDrivingLicence);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtDrivingLicence, txtDrivingLicenceExp);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtDrivingLicenceExp, txtIDCardNo);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtIDCardNo, txtPanNo);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtPanNo, txtPassportNo);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtPassportNo, txtPassportExpDate);
        EnterKeyHelper.AddAttributesTxtBoxToddlist(txtPassportExpDate, ddlGuardianType);
        EnterKeyHelper.AddAttributesddlistToTxtBox(ddlGuardianType, txtGuardianName);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtGuardianName, txtPersonalMobileNo);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtPersonalMobileNo, txtPersonalPhoneNo);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtPersonalPhoneNo, txtPersonalEmail);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtPersonalEmail, txtPresentAddress1);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtPresentAddress1, txtPresentAddress2);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtPresentAddress2, txtPresentState);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtPresentState, txtPresentCity);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtPresentCity, txtPresentPincode);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtPresentPincode, txtPermanentAddress1);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtPermanentAddress1, txtPermanentAddress2);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtPermanentAddress2, txtPermanentState);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtPermanentState, txtPermanentCity);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtPermanentCity, txtPermanentPincode);
        EnterKeyHelper.AddAttributesTxtBoxToTxtBox(txtPermanentPincode, txtLoginPassword);
        EnterKeyHelper.AddAttributesTxtBoxToddlist(txtLoginPassword, ddlRole);
        // The last link goes to whichever of Save or Update is visible. This method must therefore
        // run again whenever a handler switches those buttons.
        if (btnSave.Visible == true)
            EnterKeyHelper.AddAttributesddlToButton(ddlRole, btnSave);
        else
            EnterKeyHelper.AddAttributesddlToButton(ddlRole, btnUpdate);

        // The search box has its own link to the search button, separate from the form chain.
        EnterKeyHelper.AddAttributesTxtBoxToButton(txtSearch, btnSearch);
    }

    private void ClearControl()
    {
        // Returns the form to add mode. Guardian type, gender and the address check box keep their
        // current selection, because only the text boxes and role list are reset.
        btnUpdate.Visible = false;
        btnSave.Visible = true;
        // Guid.Empty marks no selection, which btnUpdate_Click rejects.
        vsMasterID = Guid.Empty;
        txtAadhaarNo.Text = string.Empty;
        txtDepartment.Text = string.Empty;
        txtDesignation.Text = string.Empty;
        txtJoiningDate.Text = string.Empty;
        txtLastWorkingDate.Text = string.Empty;
        txtDOB.Text = string.Empty;
        txtDrivingLicence.Text = string.Empty;
        txtDrivingLicenceExp.Text = string.Empty;
        txtEmployeeCode.Text = string.Empty;
        txtEmployeeName.Text = string.Empty;
        txtGuardianName.Text = string.Empty;
        txtIDCardNo.Text = string.Empty;
        txtLoginName.Text = string.Empty;
        txtOfficeEmailID.Text = string.Empty;
        txtOfficeExt.Text = string.Empty;
        txtOfficeMobileNo.Text = string.Empty;
        txtOfficeName.Text = string.Empty;
        txtOfficePhone.Text = string.Empty;
        txtPanNo.Text = string.Empty;
        txtPassportExpDate.Text = string.Empty;
        txtPassportNo.Text = string.Empty;
        txtLoginPassword.Text = string.Empty;
        txtPermanentAddress1.Text = string.Empty;
        txtPermanentAddress2.Text = string.Empty;
        txtPermanentCity.Text = string.Empty;
        txtPermanentPincode.Text = string.Empty;
        txtPermanentState.Text = string.Empty;
        txtPersonalEmail.Text = string.Empty;
        txtPersonalMobileNo.Text = string.Empty;
        txtPersonalPhoneNo.Text = string.Empty;
        txtPresentAddress1.Text = string.Empty;
        txtPresentAddress2.Text = string.Empty;
        txtPresentCity.Text = string.Empty;
        txtPresentPincode.Text = string.Empty;
        txtPresentState.Text = string.Empty;
        txtReportTo.Text = string.Empty;
        // A SelectedIndex of -1 clears the selection, and the list then shows its first item, the
        // placeholder.
        ddlRole.SelectedIndex = -1;
        // Re-enables the inputs that a View left disabled.
        DisableEnable(true);
        txtEmployeeCode.Focus();
    }

    private void DisableEnable(bool flag)
    {
        // Turns every listed input on or off together. View passes false so a shown record is
        // read-only; Edit and ClearControl pass true. txtLoginName and txtSearch are not in this
        // list.
        txtAadhaarNo.Enabled = flag;
        txtDepartment.Enabled = flag;
        txtDesignation.Enabled = flag;
        txtJoiningDate.Enabled = flag;
        txtLastWorkingDate.Enabled = flag;
        txtDOB.Enabled = flag;
        txtDrivingLicence.Enabled = flag;
        txtDrivingLicenceExp.Enabled = flag;
        txtEmployeeCode.Enabled = flag;
        txtEmployeeName.Enabled = flag;
        txtGuardianName.Enabled = flag;
        txtIDCardNo.Enabled = flag;
        txtOfficeEmailID.Enabled = flag;
        txtOfficeExt.Enabled = flag;
        txtOfficeMobileNo.Enabled = flag;
        txtOfficeName.Enabled = flag;
        txtOfficePhone.Enabled = flag;
        txtPanNo.Enabled = flag;
        txtPassportExpDate.Enabled = flag;
        txtPassportNo.Enabled = flag;
        txtLoginPassword.Enabled = flag;
        txtPermanentAddress1.Enabled = flag;
        txtPermanentAddress2.Enabled = flag;
        txtPermanentCity.Enabled = flag;
        txtPermanentPincode.Enabled = flag;
        txtPermanentState.Enabled = flag;
        txtPersonalEmail.Enabled = flag;
        txtPersonalMobileNo.Enabled = flag;
        txtPersonalPhoneNo.Enabled = flag;
        txtPresentAddress1.Enabled = flag;
        txtPresentAddress2.Enabled = flag;
        txtPresentCity.Enabled = flag;
        txtPresentPincode.Enabled = flag;
        txtPresentState.Enabled = flag;
        txtReportTo.Enabled = flag;
        ddlRole.Enabled = flag;
        chkAddressSame.Enabled = flag;
        ddlGuardianType.Enabled = flag;
        rdbGender.Enabled = flag;
    }

    #endregion Methods

    #region  Button Events

    /// <summary>
    /// It will save the record.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // Checks run top to bottom and stop at the first failing field, which gets its message and
        // the focus. Nothing is written unless every check passes.
        try
        {
            #region validation part

            // Employee code and name are required; a blank one stops the save.
            if (string.IsNullOrEmpty(txtEmployeeCode.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Employee Code !");
                txtEmployeeCode.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtEmployeeName.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Employee Name !");
                txtEmployeeName.Focus();
                return;
            }
            // Report To is optional: an empty box keeps Guid.Empty and leaves ReportTo unset,
            // while text that finds no employee stops the save. The text goes through
            // Helper.GetCode, matching the NAME [CODE] form that the grid and ViewRecord supply.
            Guid aReportToID = Guid.Empty;
            if (!string.IsNullOrEmpty(txtReportTo.Text))
            {
                aReportToID = PKMaster.GetEmployeeID(Helper.GetCode(txtReportTo.Text));
                if (aReportToID == Guid.Empty)
                {
                    MessageBox.Show(Message.MessageType.Error, "Please Check Report To !");
                    txtReportTo.Focus();
                    return;
                }
            }
            // Office has no empty-box check, unlike Report To, so the lookup result alone decides,
            // and Guid.Empty stops the save.
            Guid aOfficeID = PKMaster.GetOfficeID(Helper.GetCode(txtOfficeName.Text));
            if (aOfficeID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Office Name !");
                txtOfficeName.Focus();
                return;
            }
            // Department and designation are looked up by plain name, because the grid shows them
            // without a code.
            Guid aDepartmentID = PKMaster.GetDepartmentID(txtDepartment.Text);
            if (aDepartmentID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Department Name !");
                txtDepartment.Focus();
                return;
            }
            Guid aDesignationID = PKMaster.GetDesignationID(txtDesignation.Text);
            if (aDesignationID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Designation Name !");
                txtDesignation.Focus();
                return;
            }
            // Cities and states are optional in the same way as Report To. Cities go through
            // Helper.GetCode; states are matched by name alone.
            Guid aPresentCityID = Guid.Empty;
            if (!string.IsNullOrEmpty(txtPresentCity.Text))
            {
                aPresentCityID = PKMaster.GetCityID(Helper.GetCode(txtPresentCity.Text));
                if (aPresentCityID == Guid.Empty)
                {
                    MessageBox.Show(Message.MessageType.Error, "Please Check Present City Name !");
                    txtPresentCity.Focus();
                    return;
                }
            }
            Guid aPresentStateID = Guid.Empty;
            if (!string.IsNullOrEmpty(txtPresentState.Text))
            {
                aPresentStateID = PKMaster.GetStateIDByName(txtPresentState.Text);
                if (aPresentStateID == Guid.Empty)
                {
                    MessageBox.Show(Message.MessageType.Error, "Please Check Present State Name !");
                    txtPresentState.Focus();
                    return;
                }
            }
            Guid aPermanentCityID = Guid.Empty;
            if (!string.IsNullOrEmpty(txtPermanentCity.Text))
            {
                aPermanentCityID = PKMaster.GetCityID(Helper.GetCode(txtPermanentCity.Text));
                if (aPermanentCityID == Guid.Empty)
                {
                    MessageBox.Show(Message.MessageType.Error, "Please Check Permanent City Name !");
                    txtPermanentCity.Focus();
                    return;
                }
            }
            Guid aPermanentStateID = Guid.Empty;
            if (!string.IsNullOrEmpty(txtPermanentState.Text))
            {
                aPermanentStateID = PKMaster.GetStateIDByName(txtPermanentState.Text);
                if (aPermanentStateID == Guid.Empty)
                {
                    MessageBox.Show(Message.MessageType.Error, "Please Check Permanent State Name !");
                    txtPermanentState.Focus();
                    return;
                }
            }
            // The password is required and checked only after all the lookups have passed.
            if (string.IsNullOrEmpty(txtLoginPassword.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Password !");
                txtLoginPassword.Focus();
                return;
            }
            #endregion validation part

            #region Master

            // Builds a fresh row shaped like the EmployeeMaster table. Columns not set below, such
            // as ReportTo when there is no manager, stay as the created row has them.
            DataRow row = TransactionManager.CreateDataRow("EmployeeMaster");
            // A new id is generated here for the insert; update reuses vsMasterID instead.
            row["EmployeeID"] = Guid.NewGuid();
            // Codes, names, addresses and document numbers are stored upper case and emails lower
            // case. Phone numbers and the present pincode go in as typed.
            row["EmployeeCode"] = txtEmployeeCode.Text.ToUpper();
            row["EmployeeName"] = txtEmployeeName.Text.ToUpper();
            if (aReportToID != Guid.Empty)
            {
                row["ReportTo"] = aReportToID;
            }
            row["OfficeID"] = aOfficeID;
            row["DepartmentID"] = aDepartmentID;
            row["DesignationID"] = aDesignationID;
            // Guardian and gender are stored as upper-cased list values. ViewRecord matches the
            // stored Guardian back by value and compares Gender with MALE.
            row["Guardian"] = ddlGuardianType.SelectedValue.ToUpper();
            row["GuardianName"] = txtGuardianName.Text.ToUpper();
            row["Gender"] = rdbGender.SelectedValue.ToUpper();
            row["OfficeMobile"] = txtOfficeMobileNo.Text;
            row["OfficePhone"] = txtOfficePhone.Text;
            row["OfficeExt"] = txtOfficeExt.Text;
            row["OfficeEmailID"] = txtOfficeEmailID.Text.ToLower();
            row["PersonalMobileNo"] = txtPersonalMobileNo.Text;
            // Alternate mobile and image path have no field on the form and are always written
            // empty.
            row["PersonalAltMobileNo"] = string.Empty;
            row["PersonalPhoneNo"] = txtPersonalPhoneNo.Text;
            row["PersonalEmailID"] = txtPersonalEmail.Text.ToLower();
            row["PresentAdd1"] = txtPresentAddress1.Text.ToUpper();
            row["PresentAdd2"] = txtPresentAddress2.Text.ToUpper();
            row["PresentPincode"] = txtPresentPincode.Text;
            if (aPresentCityID != Guid.Empty) { row["PresentCityID"] = aPresentCityID; }
            if (aPresentStateID != Guid.Empty) { row["PresentStateID"] = aPresentStateID; }
            row["PermanentAdd1"] = txtPermanentAddress1.Text.ToUpper();
            row["PermanentAdd2"] = txtPermanentAddress2.Text.ToUpper();
            row["PermanentPincode"] = txtPermanentPincode.Text.ToUpper();
            if (aPermanentCityID != Guid.Empty) { row["PermanentCityID"] = aPermanentCityID; }
            if (aPermanentStateID != Guid.Empty) { row["PermanentStateID"] = aPermanentStateID; }
            // A date is written only when its box has text. Each is parsed by
            // GenericConversion.ConvertToDateTime from the text, which ViewRecord fills in
            // dd/MM/yyyy form.
            if (!string.IsNullOrEmpty(txtDOB.Text)) { row["DOB"] = GenericConversion.ConvertToDateTime(txtDOB.Text); }
            if (!string.IsNullOrEmpty(txtJoiningDate.Text)) { row["JoiningDate"] = GenericConversion.ConvertToDateTime(txtJoiningDate.Text); }
            // IsResign is set only when a last working date is given.
            if (!string.IsNullOrEmpty(txtLastWorkingDate.Text))
            {
                row["IsResign"] = true;
                row["LastWorkingDate"] = GenericConversion.ConvertToDateTime(txtLastWorkingDate.Text);
            }
            row["AadhaarNo"] = txtAadhaarNo.Text.ToUpper();
            row["DLNo"] = txtDrivingLicence.Text.ToUpper();
            if (!string.IsNullOrEmpty(txtDrivingLicenceExp.Text)) { row["DLExpiryDate"] = GenericConversion.ConvertToDateTime(txtDrivingLicenceExp.Text); }
            row["ElectionCardNo"] = txtIDCardNo.Text.ToUpper();
            row["PANNo"] = txtPanNo.Text.ToUpper();
            row["PassportNo"] = txtPassportNo.Text.ToUpper();
            if (!string.IsNullOrEmpty(txtPassportExpDate.Text)) { row["PassportExpiryDate"] = GenericConversion.ConvertToDateTime(txtPassportExpDate.Text); }
            row["ImagePath"] = string.Empty;
            // LoginID is upper-cased, matching GetLogInOfficeCode, which compares against upper of
            // the typed login.
            row["LoginID"] = txtLoginName.Text.ToUpper();
            row["Password"] = txtLoginPassword.Text;
            // Index 0 is the placeholder, so RoleID is written only for a real role.
            if (ddlRole.SelectedIndex > 0)
            {
                row["RoleID"] = GenericConversion.ConvertToGUID(ddlRole.SelectedValue);
            }
            // AllowMobileApp has no control on the form and is always written false.
            row["AllowMobileApp"] = false;
            // An exception from saving skips the reset below and goes to the catch, leaving the
            // form as typed so the user can correct it.
            TransactionManager.Save(row, "EmployeeMaster");

            #endregion Master

            MessageBox.Show(Message.MessageType.Success, "Record added successfully !");
            // After success the form is cleared, the Enter-key links are redone for Save, and the
            // cache is reloaded so the grid shows the new row.
            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
            txtEmployeeCode.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtEmployeeCode.Focus();
        }
    }

    /// <summary>
    /// It will update the record.
    /// </summary>
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        // Repeats the save checks for the selected record, then writes the row under its existing
        // id through TransactionManager.Update.
        try
        {
            // vsMasterID is set only by ViewRecord and reset by ClearControl. This check stops an
            // update when no grid row has been picked.
            if (vsMasterID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please select the record !");
                txtEmployeeCode.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtEmployeeCode.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Employee Code !");
                txtEmployeeCode.Focus();
                return;
            }
            if (string.IsNullOrEmpty(txtEmployeeName.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Employee Name !");
                txtEmployeeName.Focus();
                return;
            }
            Guid aReportToID = Guid.Empty;
            if (!string.IsNullOrEmpty(txtReportTo.Text))
            {
                aReportToID = PKMaster.GetEmployeeID(Helper.GetCode(txtReportTo.Text));
                if (aReportToID == Guid.Empty)
                {
                    MessageBox.Show(Message.MessageType.Error, "Please Check Report To !");
                    txtReportTo.Focus();
                    return;
                }
            }
            Guid aOfficeID = PKMaster.GetOfficeID(Helper.GetCode(txtOfficeName.Text));
            if (aOfficeID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Office Name !");
                txtOfficeName.Focus();
                return;
            }
            Guid aDepartmentID = PKMaster.GetDepartmentID(txtDepartment.Text);
            if (aDepartmentID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Department Name !");
                txtDepartment.Focus();
                return;
            }
            Guid aDesignationID = PKMaster.GetDesignationID(txtDesignation.Text);
            if (aDesignationID == Guid.Empty)
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Designation Name !");
                txtDesignation.Focus();
                return;
            }
            Guid aPresentCityID = Guid.Empty;
            if (!string.IsNullOrEmpty(txtPresentCity.Text))
            {
                aPresentCityID = PKMaster.GetCityID(Helper.GetCode(txtPresentCity.Text));
                if (aPresentCityID == Guid.Empty)
                {
                    MessageBox.Show(Message.MessageType.Error, "Please Check Present City Name !");
                    txtPresentCity.Focus();
                    return;
                }
            }
            Guid aPresentStateID = Guid.Empty;
            if (!string.IsNullOrEmpty(txtPresentState.Text))
            {
                aPresentStateID = PKMaster.GetStateIDByName(txtPresentState.Text);
                if (aPresentStateID == Guid.Empty)
                {
                    MessageBox.Show(Message.MessageType.Error, "Please Check Present State Name !");
                    txtPresentState.Focus();
                    return;
                }
            }
            Guid aPermanentCityID = Guid.Empty;
            if (!string.IsNullOrEmpty(txtPermanentCity.Text))
            {
                aPermanentCityID = PKMaster.GetCityID(Helper.GetCode(txtPermanentCity.Text));
                if (aPermanentCityID == Guid.Empty)
                {
                    MessageBox.Show(Message.MessageType.Error, "Please Check Permanent City Name !");
                    txtPermanentCity.Focus();
                    return;
                }
            }
            Guid aPermanentStateID = Guid.Empty;
            if (!string.IsNullOrEmpty(txtPermanentState.Text))
            {
                aPermanentStateID = PKMaster.GetStateIDByName(txtPermanentState.Text);
                if (aPermanentStateID == Guid.Empty)
                {
                    MessageBox.Show(Message.MessageType.Error, "Please Check Permanent State Name !");
                    txtPermanentState.Focus();
                    return;
                }
            }
            // ViewRecord always empties the password box, so every edit needs the password typed
            // again before this check passes.
            if (string.IsNullOrEmpty(txtLoginPassword.Text))
            {
                MessageBox.Show(Message.MessageType.Error, "Please Check Password !");
                txtLoginPassword.Focus();
                return;
            }

            #region Master

            DataRow row = TransactionManager.CreateDataRow("EmployeeMaster");
            // Reusing vsMasterID makes this row the same employee as the grid row that was picked.
            row["EmployeeID"] = vsMasterID;
            row["EmployeeCode"] = txtEmployeeCode.Text.ToUpper();
            row["EmployeeName"] = txtEmployeeName.Text.ToUpper();
            if (aReportToID != Guid.Empty)
            {
                row["ReportTo"] = aReportToID;
            }
            row["OfficeID"] = aOfficeID;
            row["DepartmentID"] = aDepartmentID;
            row["DesignationID"] = aDesignationID;
            row["Guardian"] = ddlGuardianType.SelectedValue.ToUpper();
            row["GuardianName"] = txtGuardianName.Text.ToUpper();
            row["Gender"] = rdbGender.SelectedValue.ToUpper();
            row["OfficeMobile"] = txtOfficeMobileNo.Text;
            row["OfficePhone"] = txtOfficePhone.Text;
            row["OfficeExt"] = txtOfficeExt.Text;
            row["OfficeEmailID"] = txtOfficeEmailID.Text.ToLower();
            row["PersonalMobileNo"] = txtPersonalMobileNo.Text;
            row["PersonalAltMobileNo"] = string.Empty;
            row["PersonalPhoneNo"] = txtPersonalPhoneNo.Text;
            row["PersonalEmailID"] = txtPersonalEmail.Text.ToLower();
            row["PresentAdd1"] = txtPresentAddress1.Text.ToUpper();
            row["PresentAdd2"] = txtPresentAddress2.Text.ToUpper();
            row["PresentPincode"] = txtPresentPincode.Text;
            if (aPresentCityID != Guid.Empty) { row["PresentCityID"] = aPresentCityID; }
            if (aPresentStateID != Guid.Empty) { row["PresentStateID"] = aPresentStateID; }
            row["PermanentAdd1"] = txtPermanentAddress1.Text.ToUpper();
            row["PermanentAdd2"] = txtPermanentAddress2.Text.ToUpper();
            row["PermanentPincode"] = txtPermanentPincode.Text.ToUpper();
            if (aPermanentCityID != Guid.Empty) { row["PermanentCityID"] = aPermanentCityID; }
            if (aPermanentStateID != Guid.Empty) { row["PermanentStateID"] = aPermanentStateID; }
            if (!string.IsNullOrEmpty(txtDOB.Text)) { row["DOB"] = GenericConversion.ConvertToDateTime(txtDOB.Text); }
            if (!string.IsNullOrEmpty(txtJoiningDate.Text)) { row["JoiningDate"] = GenericConversion.ConvertToDateTime(txtJoiningDate.Text); }
            // As in save, IsResign is set only when a last working date is given.
            if (!string.IsNullOrEmpty(txtLastWorkingDate.Text)) 
            { 
                row["IsResign"] = true;
                row["LastWorkingDate"] = GenericConversion.ConvertToDateTime(txtLastWorkingDate.Text); 
            }
            row["AadhaarNo"] = txtAadhaarNo.Text.ToUpper();
            row["DLNo"] = txtDrivingLicence.Text.ToUpper();
            if (!string.IsNullOrEmpty(txtDrivingLicenceExp.Text)) { row["DLExpiryDate"] = GenericConversion.ConvertToDateTime(txtDrivingLicenceExp.Text); }
            row["ElectionCardNo"] = txtIDCardNo.Text.ToUpper();
            row["PANNo"] = txtPanNo.Text.ToUpper();
            row["PassportNo"] = txtPassportNo.Text.ToUpper();
            if (!string.IsNullOrEmpty(txtPassportExpDate.Text)) { row["PassportExpiryDate"] = GenericConversion.ConvertToDateTime(txtPassportExpDate.Text); }
            row["ImagePath"] = string.Empty;
            row["LoginID"] = txtLoginName.Text.ToUpper();
            row["Password"] = txtLoginPassword.Text;
            if (ddlRole.SelectedIndex > 0)
            {
                row["RoleID"] = GenericConversion.ConvertToGUID(ddlRole.SelectedValue);
            }
            row["AllowMobileApp"] = false;
            TransactionManager.Update(row, "EmployeeMaster");

            #endregion Master

            MessageBox.Show(Message.MessageType.Success, "Record updated successfully !");
            // Clearing the form drops the selection and brings back Save, so a second click cannot
            // update the same record without picking it again.
            ClearControl();
            SetCtrlFocus();
            GetData();
            FillGridView();
            txtEmployeeCode.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtEmployeeCode.Focus();
        }
    }

    /// <summary>
    /// It will clear the controls.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        try
        {
            // Cancel only resets the form; the cached data and the grid stay as they are.
            ClearControl();
            SetCtrlFocus();
            txtEmployeeCode.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtEmployeeCode.Focus();
        }
    }

    /// <summary>
    /// It will search the record.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        try
        {
            // Search runs no new query; it refilters the cached set with the current text.
            FillGridView();
            txtSearch.Focus();
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
        }
    }

    #endregion  Button Events

    #region DataGrid Events

    /// <summary>
    /// To Handle Button Events on Grid
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void grdMasterView_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // The link's shown text, not CommandName, picks the action. The Delete, Edit and View
        // links must keep exactly these texts, and CommandArgument must carry the row's
        // EmployeeID.
        try
        {
            // Only these command names go further; any other command, such as paging, is ignored
            // here.
            if (e.CommandName.ToUpper() == "VIEW" || e.CommandName.ToUpper() == "DELETE" || e.CommandName.ToUpper() == "EDIT" || e.CommandName.ToUpper() == "UPDATE")
            {
                string aCommandtext = ((LinkButton)e.CommandSource).Text;
                if (aCommandtext == "Delete")
                {
                    // A row carrying only the id is enough for the delete call.
                    Guid aEmployeeID = new Guid(e.CommandArgument.ToString());
                    DataRow row = TransactionManager.CreateDataRow("EmployeeMaster");
                    row["EmployeeID"] = aEmployeeID;
                    // Delete reports success as a bool. On false the administrator message is
                    // shown and the form, cache and grid stay unchanged.
                    if (TransactionManager.Delete(row, "EmployeeMaster"))
                    {
                        MessageBox.Show(Message.MessageType.Success, "Record deleted successfully !");
                        // Reloading and rebinding drop the deleted row. Clearing the form also
                        // drops any selection that pointed at it.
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
                else if (aCommandtext == "Edit")
                {
                    // Edit loads the row, then enables the inputs in case an earlier View disabled
                    // them.
                    ViewRecord(e);
                    SetCtrlFocus();
                    DisableEnable(true);
                    txtEmployeeCode.Focus();
                }
                else if (aCommandtext == "View")
                {
                    // View loads the row like Edit but then hides the Update that ViewRecord
                    // showed and disables the inputs. With Save also hidden, the record cannot be
                    // written until Cancel.
                    ViewRecord(e);
                    btnUpdate.Visible = false;
                    SetCtrlFocus();
                    DisableEnable(false);
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtEmployeeCode.Focus();
        }
    }

    /// <summary>
    /// Handling this event keeps the grid from raising an error for its Delete command. The delete
    /// itself happens in RowCommand.
    /// </summary>
    protected void grdMasterView_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {

    }

    /// <summary>
    /// It will load the next page 
    /// </summary>
    protected void grdMasterView_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        try
        {
            // Paging works on the cached set; with no set, the page index stays where it is.
            // FillGridView reapplies the search text, so paging stays within the found rows.
            if (vsMasterDataSet != null)
            {
                grdMasterView.PageIndex = e.NewPageIndex;
                FillGridView();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtEmployeeCode.Focus();
        }
    }

    /// <summary>
    /// Row create event to hide the PK column
    /// </summary>
    protected void grdMasterView_RowCreated(object sender, GridViewRowEventArgs e)
    {
        try
        {
            // Header and data rows hide the same cell so the columns stay aligned. Index 2 counts
            // every cell the grid renders before the data's first column, the id.
            if (e.Row.RowType == DataControlRowType.DataRow || e.Row.RowType == DataControlRowType.Header)
            {
                e.Row.Cells[2].Visible = false;//hide PK ID column
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtEmployeeCode.Focus();
        }
    }

    /// <summary>
    /// Fills the form from the cached row whose EmployeeID matches the command argument and
    /// switches to update mode. It reads no database, so it shows the data as of the last GetData.
    /// </summary>
    private void ViewRecord(GridViewCommandEventArgs e)
    {
        // The selection id is stored before the lookup, so it stays set even when no cached row
        // matches.
        vsMasterID = new Guid(e.CommandArgument.ToString());
        // The Guid's string form inside quotes lets the row filter compare it with the id column.
        DataRow[] dr = vsMasterDataSet.Tables[0].Select("[EmployeeID]= '" + vsMasterID + "'");
        if (dr != null && dr.Length > 0)
        {
            txtAadhaarNo.Text = dr[0]["Aadhaar No"].ToString();
            txtDepartment.Text = dr[0]["Department Name"].ToString();
            txtDesignation.Text = dr[0]["Designation Name"].ToString();
            txtDOB.Text = dr[0]["Date Of Birth"].ToString();
            txtDrivingLicence.Text = dr[0]["Driving Licence"].ToString();
            txtDrivingLicenceExp.Text = dr[0]["DL Expiry Date"].ToString();
            txtEmployeeCode.Text = dr[0]["Employee Code"].ToString();
            txtEmployeeName.Text = dr[0]["Employee Name"].ToString();
            txtGuardianName.Text = dr[0]["Guardian Name"].ToString();
            txtIDCardNo.Text = dr[0]["Election Card No"].ToString();
            txtJoiningDate.Text = dr[0]["Joining Date"].ToString();
            txtLastWorkingDate.Text = dr[0]["Last Working Date"].ToString();
            txtLoginName.Text = dr[0]["Login Name"].ToString();
            // The password is never shown. The box is emptied, so update's password check needs it
            // entered again.
            txtLoginPassword.Text = string.Empty;
            txtOfficeEmailID.Text = dr[0]["Office Email ID"].ToString();
            txtOfficeExt.Text = dr[0]["Office Ext"].ToString();
            txtOfficeMobileNo.Text = dr[0]["Office Mobile"].ToString();
            // Office, reporting person and the cities arrive as NAME [CODE], the form that save
            // and update pass to Helper.GetCode. An employee with no manager gets an empty text
            // here, because the query yields NULL for that column and DBNull prints as empty.
            txtOfficeName.Text = dr[0]["Office Name"].ToString();
            txtOfficePhone.Text = dr[0]["Office Phone"].ToString();
            txtPanNo.Text = dr[0]["Pan No"].ToString();
            txtPassportExpDate.Text = dr[0]["Passport Expiry Date"].ToString();
            txtPassportNo.Text = dr[0]["Passport No"].ToString();
            txtPermanentAddress1.Text = dr[0]["Permanent Add1"].ToString();
            txtPermanentAddress2.Text = dr[0]["Permanent Add2"].ToString();
            txtPermanentCity.Text = dr[0]["Permanent City"].ToString();
            txtPermanentPincode.Text = dr[0]["Permanent Pincode"].ToString();
            txtPermanentState.Text = dr[0]["Permanent State"].ToString();
            txtPersonalEmail.Text = dr[0]["Personal Email ID"].ToString();
            txtPersonalMobileNo.Text = dr[0]["Personal Mobile No"].ToString();
            txtPersonalPhoneNo.Text = dr[0]["Personal Phone No"].ToString();
            txtPresentAddress1.Text = dr[0]["Present Add1"].ToString();
            txtPresentAddress2.Text = dr[0]["Present Add2"].ToString();
            txtPresentCity.Text = dr[0]["Present City"].ToString();
            txtPresentPincode.Text = dr[0]["Present Pincode"].ToString();
            txtPresentState.Text = dr[0]["Present State"].ToString();
            txtReportTo.Text = dr[0]["Reporting Person"].ToString();
            // The role is matched by its upper-cased text; when nothing matches, the list keeps
            // its current selection.
            if (ddlRole.Items.FindByText(dr[0]["Role"].ToString().ToUpper()) != null)
            {
                ddlRole.SelectedIndex = ddlRole.Items.IndexOf(ddlRole.Items.FindByText(dr[0]["Role"].ToString().ToUpper()));
            }
            if (ddlGuardianType.Items.FindByValue(dr[0]["Guardian"].ToString().ToUpper()) != null)
            {
                ddlGuardianType.SelectedIndex = ddlGuardianType.Items.IndexOf(ddlGuardianType.Items.FindByValue(dr[0]["Guardian"].ToString().ToUpper()));
            }
            // Any gender other than MALE, including an empty one, selects the second option.
            if (dr[0]["Gender"].ToString().ToUpper() != "MALE")
            {
                rdbGender.SelectedIndex = 1;
            }
            else
            {
                rdbGender.SelectedIndex = 0;
            }
            txtEmployeeCode.Focus();
            // Update is shown before SetCtrlFocus runs, so the role list's Enter key leads to
            // Update.
            btnSave.Visible = false;
            btnUpdate.Visible = true;
            SetCtrlFocus();
        }
    }

    #endregion  DataGrid Events

    /// <summary>
    /// Exports the same rows the grid would show: all cached rows, or only those matching the
    /// search prefix.
    /// </summary>
    protected void lnkExport_Click(object sender, EventArgs e)
    {
        try
        {
            if (vsMasterDataSet != null && vsMasterDataSet.Tables.Count > 0 && vsMasterDataSet.Tables[0].Rows.Count > 0)
            {
                // dt stays null when the search matches nothing, which then gives the no-record
                // message.
                DataTable dt = null;

                if (!string.IsNullOrEmpty(txtSearch.Text))
                {
                    DataRow[] dr = vsMasterDataSet.Tables[0].Select("[Employee Code] like '" + EscapeLikeValue(txtSearch.Text) + "%' or [Employee Name] like '" + EscapeLikeValue(txtSearch.Text) + "%'");
                    if (dr != null && dr.Length > 0)
                    {
                        dt = dr.CopyToDataTable<DataRow>();
                    }
                }
                else
                {
                    // Copy keeps the cached table unchanged when the number column is added and
                    // the id removed below. The search branch already gets a fresh table from
                    // CopyToDataTable.
                    dt = vsMasterDataSet.Tables[0].Copy();
                }

                if (dt == null)
                {
                    MessageBox.Show(Message.MessageType.Error, "There is no record to export !");
                    return;
                }

                // A SL# column is inserted first and numbered from 1; for three rows it holds 1, 2
                // and 3.
                dt.Columns.Add("SL#", typeof(int)).SetOrdinal(0);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dt.Rows[i]["SL#"] = (i + 1);
                }
                // The id column is removed so the file carries only the columns a user reads.
                Helper.DeleteColumn(dt, "EmployeeID");
                ExportToExcel.ConvertDtToExcel(dt, "EmployeeMaster", "");
            }
            else
            {
                MessageBox.Show(Message.MessageType.Error, "There is no record to export !");
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            txtEmployeeCode.Focus();
        }
    }
    #endregion Events Declaration And Handling
}
