<%@ Page Language="C#" MasterPageFile="~/Site.master" AutoEventWireup="true" CodeFile="CountryMaster.aspx.cs" Inherits="Master_CountryMaster" Title="Country Master" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Country Master</h2>
    <cf:Message ID="MessageBox" runat="server" />
    <table>
        <tr><td>Country Name</td><td><asp:TextBox ID="txtCountryName" runat="server" /></td></tr>
        <tr><td>Currency Name</td><td><asp:TextBox ID="txtCurrencyName" runat="server" /></td></tr>
        <tr><td>International</td><td><asp:CheckBox ID="chkIsInternational" runat="server" /></td></tr>
        <tr>
            <td></td>
            <td>
                <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
                <asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" />
                <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
            </td>
        </tr>
    </table>
    <asp:LinkButton ID="lnkExport" runat="server" Text="Export to Excel" OnClick="lnkExport_Click" />
    <asp:GridView ID="grdMasterView" runat="server" AllowPaging="true" PageSize="10"
        OnRowCommand="grdMasterView_RowCommand" OnRowDeleting="grdMasterView_RowDeleting"
        OnPageIndexChanging="grdMasterView_PageIndexChanging" OnRowCreated="grdMasterView_RowCreated">
        <Columns>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:LinkButton ID="lnkView" runat="server" Text="View" CommandName="VIEW" CommandArgument='<%# Eval("CountryID") %>' />
                    <asp:LinkButton ID="lnkEdit" runat="server" Text="Edit" CommandName="EDIT" CommandArgument='<%# Eval("CountryID") %>' />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="DELETE" CommandArgument='<%# Eval("CountryID") %>' />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
