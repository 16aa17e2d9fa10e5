<%@ Page Language="C#" MasterPageFile="~/Site.master" AutoEventWireup="true" CodeFile="DesignationMaster.aspx.cs" Inherits="Master_DesignationMaster" Title="Designation Master" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Designation Master</h2>
    <cf:Message ID="MessageBox" runat="server" />
    <table>
        <tr><td>Parent Designation</td><td><asp:TextBox ID="txtParentDesignation" runat="server" /></td></tr>
        <tr><td>Designation Name</td><td><asp:TextBox ID="txtDesignationName" runat="server" /></td></tr>
        <tr><td>Short Name</td><td><asp:TextBox ID="txtShortName" runat="server" /></td></tr>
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
                    <asp:LinkButton ID="lnkView" runat="server" Text="View" CommandName="VIEW" CommandArgument='<%# Eval("DesignationID") %>' />
                    <asp:LinkButton ID="lnkEdit" runat="server" Text="Edit" CommandName="EDIT" CommandArgument='<%# Eval("DesignationID") %>' />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="DELETE" CommandArgument='<%# Eval("DesignationID") %>' />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
</asp:Content>
