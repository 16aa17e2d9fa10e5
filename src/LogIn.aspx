<%@ Page Language="C#" MasterPageFile="~/Site.master" AutoEventWireup="true" CodeFile="LogIn.aspx.cs" Inherits="LogIn" Title="Sign in" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Sign in</h2>
    <cf:Message ID="MessageBox" runat="server" />
    <table>
        <tr><td>Login Name</td><td><asp:TextBox ID="txtLoginName" runat="server" /></td></tr>
        <tr><td>Password</td><td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></td></tr>
        <tr><td></td><td><asp:Button ID="btnLogIn" runat="server" Text="Sign in" OnClick="btnLogIn_Click" /></td></tr>
    </table>
</asp:Content>
