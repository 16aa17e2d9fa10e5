<%@ Page Language="C#" MasterPageFile="~/Site.master" AutoEventWireup="true" CodeFile="StateMaster.aspx.cs" Inherits="Master_StateMaster" Title="State Master" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>State Master</h2>
    <cf:Message ID="MessageBox" runat="server" />
    <table>
        <tr><td>Country</td><td><asp:DropDownList ID="ddlCountryName" runat="server" /></td></tr>
        <tr>
            <td>State Type</td>
            <td>
                <asp:DropDownList ID="ddlStateType" runat="server">
                    <asp:ListItem>STATE</asp:ListItem>
                    <asp:ListItem>UNION TERRITORY</asp:ListItem>
                </asp:DropDownList>
            </td>
        </tr>
        <tr><td>State Code</td><td><asp:TextBox ID="txtStateCode" runat="server" /></td></tr>
        <tr><td>State Name</td><td><asp:TextBox ID="txtStateName" runat="server" /></td></tr>
        <tr><td>GST Number</td><td><asp:TextBox ID="txtGSTNo" runat="server" MaxLength="15" /></td></tr>
        <tr id="trActive" runat="server" visible="false"><td>Active</td><td><asp:CheckBox ID="chkIsActive" runat="server" /></td></tr>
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
                    <asp:LinkButton ID="lnkView" runat="server" Text="View" CommandName="VIEW" CommandArgument='<%# Eval("StateID") %>' />
                    <asp:LinkButton ID="lnkEdit" runat="server" Text="Edit" CommandName="EDIT" CommandArgument='<%# Eval("StateID") %>' />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="DELETE" CommandArgument='<%# Eval("StateID") %>' />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
