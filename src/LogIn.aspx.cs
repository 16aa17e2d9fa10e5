using System;
using System.Configuration;
using CeaseFireLibrary;

public partial class LogIn : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        MessageBox.Visible = false;
        if (!Page.IsPostBack)
        {
            txtLoginName.Focus();
        }
    }

    /// <summary>
    /// Checks the login name and password against the employees; on success the session gets the
    /// company and the employee's office, which the master screens require.
    /// </summary>
    protected void btnLogIn_Click(object sender, EventArgs e)
    {
        string officeCode;
        try
        {
            officeCode = InformationManager.GetLogInOfficeCode(txtLoginName.Text, txtPassword.Text);
        }
        catch (Exception ex)
        {
            MessageBox.Show(Message.MessageType.Error, ex.Message);
            return;
        }
        if (string.IsNullOrEmpty(txtLoginName.Text) || officeCode == null)
        {
            MessageBox.Show(Message.MessageType.Error, "Please Check Login Name and Password !");
            txtLoginName.Focus();
            return;
        }
        SessionManager.CompanyName = ConfigurationManager.AppSettings["CompanyName"];
        SessionManager.OfficeCode = officeCode;
        Response.Redirect("~/Master/CountryMaster.aspx");
    }
}
