<%@ Page Language="C#" MasterPageFile="~/Site.master" AutoEventWireup="true" CodeFile="EmployeeMaster.aspx.cs" Inherits="Master_EmployeeMaster" Title="Employee Master" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Employee Master</h2>
    <cf:Message ID="MessageBox" runat="server" />
    <table>
        <tr><td>Employee Code</td><td><asp:TextBox ID="txtEmployeeCode" runat="server" /></td></tr>
        <tr><td>Employee Name</td><td><asp:TextBox ID="txtEmployeeName" runat="server" /></td></tr>
        <tr><td>Report To</td><td><asp:TextBox ID="txtReportTo" runat="server" /> (code or NAME [CODE])</td></tr>
        <tr><td>Office</td><td><asp:TextBox ID="txtOfficeName" runat="server" /> (code or NAME [CODE])</td></tr>
        <tr><td>Department</td><td><asp:TextBox ID="txtDepartment" runat="server" /></td></tr>
        <tr><td>Designation</td><td><asp:TextBox ID="txtDesignation" runat="server" /></td></tr>
        <tr><td>Joining Date (dd/MM/yyyy)</td><td><asp:TextBox ID="txtJoiningDate" runat="server" /></td></tr>
        <tr><td>Last Working Date (dd/MM/yyyy)</td><td><asp:TextBox ID="txtLastWorkingDate" runat="server" /></td></tr>
        <tr><td>Office Phone</td><td><asp:TextBox ID="txtOfficePhone" runat="server" /></td></tr>
        <tr><td>Office Ext</td><td><asp:TextBox ID="txtOfficeExt" runat="server" /></td></tr>
        <tr><td>Office Mobile</td><td><asp:TextBox ID="txtOfficeMobileNo" runat="server" /></td></tr>
        <tr><td>Office Email ID</td><td><asp:TextBox ID="txtOfficeEmailID" runat="server" /></td></tr>
        <tr><td>Date Of Birth (dd/MM/yyyy)</td><td><asp:TextBox ID="txtDOB" runat="server" /></td></tr>
        <tr><td>Aadhaar No</td><td><asp:TextBox ID="txtAadhaarNo" runat="server" /></td></tr>
        <tr><td>Driving Licence</td><td><asp:TextBox ID="txtDrivingLicence" runat="server" /></td></tr>
        <tr><td>DL Expiry Date (dd/MM/yyyy)</td><td><asp:TextBox ID="txtDrivingLicenceExp" runat="server" /></td></tr>
        <tr><td>Election Card No</td><td><asp:TextBox ID="txtIDCardNo" runat="server" /></td></tr>
        <tr><td>PAN No</td><td><asp:TextBox ID="txtPanNo" runat="server" /></td></tr>
        <tr><td>Passport No</td><td><asp:TextBox ID="txtPassportNo" runat="server" /></td></tr>
        <tr><td>Passport Expiry Date (dd/MM/yyyy)</td><td><asp:TextBox ID="txtPassportExpDate" runat="server" /></td></tr>
        <tr>
            <td>Guardian</td>
            <td>
                <asp:DropDownList ID="ddlGuardianType" runat="server">
                    <asp:ListItem>FATHER</asp:ListItem>
                    <asp:ListItem>MOTHER</asp:ListItem>
                    <asp:ListItem>HUSBAND</asp:ListItem>
                </asp:DropDownList>
            </td>
        </tr>
        <tr><td>Guardian Name</td><td><asp:TextBox ID="txtGuardianName" runat="server" /></td></tr>
        <tr>
            <td>Gender</td>
            <td>
                <asp:RadioButtonList ID="rdbGender" runat="server" RepeatDirection="Horizontal">
                    <asp:ListItem>Male</asp:ListItem>
                    <asp:ListItem>Female</asp:ListItem>
                </asp:RadioButtonList>
            </td>
        </tr>
        <tr><td>Personal Mobile No</td><td><asp:TextBox ID="txtPersonalMobileNo" runat="server" /></td></tr>
        <tr><td>Personal Phone No</td><td><asp:TextBox ID="txtPersonalPhoneNo" runat="server" /></td></tr>
        <tr><td>Personal Email ID</td><td><asp:TextBox ID="txtPersonalEmail" runat="server" /></td></tr>
        <tr><td>Present Address</td><td><asp:TextBox ID="txtPresentAddress1" runat="server" /></td></tr>
        <tr><td></td><td><asp:TextBox ID="txtPresentAddress2" runat="server" /></td></tr>
        <tr><td>Present State</td><td><asp:TextBox ID="txtPresentState" runat="server" /></td></tr>
        <tr><td>Present City</td><td><asp:TextBox ID="txtPresentCity" runat="server" /> (code or NAME [CODE])</td></tr>
        <tr><td>Present Pincode</td><td><asp:TextBox ID="txtPresentPincode" runat="server" /></td></tr>
        <tr>
            <td>Same As Present</td>
            <td>
                <asp:CheckBox ID="chkAddressSame" runat="server"
                    onclick="if (this.checked) { var inputs = this.form.getElementsByTagName('input'); for (var i = 0; i &lt; inputs.length; i++) { var present = document.getElementById(inputs[i].id.replace('txtPermanent', 'txtPresent')); if (present) inputs[i].value = present.value; } }" />
            </td>
        </tr>
        <tr><td>Permanent Address</td><td><asp:TextBox ID="txtPermanentAddress1" runat="server" /></td></tr>
        <tr><td></td><td><asp:TextBox ID="txtPermanentAddress2" runat="server" /></td></tr>
        <tr><td>Permanent State</td><td><asp:TextBox ID="txtPermanentState" runat="server" /></td></tr>
        <tr><td>Permanent City</td><td><asp:TextBox ID="txtPermanentCity" runat="server" /> (code or NAME [CODE])</td></tr>
        <tr><td>Permanent Pincode</td><td><asp:TextBox ID="txtPermanentPincode" runat="server" /></td></tr>
        <tr><td>Login Name</td><td><asp:TextBox ID="txtLoginName" runat="server" /></td></tr>
        <tr><td>Password</td><td><asp:TextBox ID="txtLoginPassword" runat="server" /></td></tr>
        <tr>
            <td>Role</td>
            <td>
                <asp:DropDownList ID="ddlRole" runat="server" />
            </td>
        </tr>
        <tr>
            <td></td>
            <td>
                <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
                <asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" />
                <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
            </td>
        </tr>
    </table>
    <p>
        <asp:TextBox ID="txtSearch" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
        <asp:LinkButton ID="lnkExport" runat="server" Text="Export to Excel" OnClick="lnkExport_Click" />
    </p>
    <asp:GridView ID="grdMasterView" runat="server" AllowPaging="true" PageSize="10"
        OnRowCommand="grdMasterView_RowCommand" OnRowDeleting="grdMasterView_RowDeleting"
        OnPageIndexChanging="grdMasterView_PageIndexChanging" OnRowCreated="grdMasterView_RowCreated">
        <Columns>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:LinkButton ID="lnkView" runat="server" Text="View" CommandName="VIEW" CommandArgument='<%# Eval("EmployeeID") %>' />
                    <asp:LinkButton ID="lnkEdit" runat="server" Text="Edit" CommandName="EDIT" CommandArgument='<%# Eval("EmployeeID") %>' />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="DELETE" CommandArgument='<%# Eval("EmployeeID") %>' />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
