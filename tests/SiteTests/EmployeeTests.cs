/*
 * Drives the Employee master page end to end through a SiteClient. Each test first calls
 * OpenWithState, which builds on the StateTests and CountryTests helpers to sign in, save a fresh
 * state and open the page. It then posts employee forms built by Employee. The three tests cover
 * saving under a reporting person and signing in as that employee; search, view and update; and
 * refused input, export and delete. Codes come from CountryTests.Unique, and every assertion looks
 * for rows holding those codes.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace SiteTests;

public class EmployeeTests
{
    private const string Page = "/Master/EmployeeMaster.aspx";

    /// <summary>Signs in, adds a state of its own (the employees' addresses need one) and opens the Employee screen.</summary>
    private static async Task<(SiteClient Client, string State)> OpenWithState()
    {
        (SiteClient client, string country) = await StateTests.OpenWithCountry();
        string state = CountryTests.Unique("STATE");
        await StateTests.Save(client, country, "27", state, "");
        // The Employee page is opened only after the state is saved, and Employee reads the
        // ddlRole option from whatever page the client holds at that point.
        await client.Get(Page);
        return (client, state);
    }

    /// <summary>
    /// Builds a complete, valid employee form. Some inputs are deliberately loose: the city is
    /// "mum", the permanent state is lower-cased and so is the login name. The view test later
    /// expects these back as "MUMBAI [MUM]" and the original state. Pairs in changes are appended
    /// after the defaults rather than replacing them, so an overridden field is posted twice.
    /// </summary>
    private static (string, string?)[] Employee(SiteClient client, string code, string state, params (string, string?)[] changes) =>
        new (string, string?)[]
        {
            ("txtEmployeeCode", code), ("txtEmployeeName", "name of " + code), ("txtOfficeName", "HO"), ("txtDepartment", "accounts"),
            ("txtDesignation", "Administrator"), ("txtJoiningDate", "01/04/2020"), ("txtDOB", "15/08/1990"), ("txtDrivingLicence", "dl-1"),
            ("txtDrivingLicenceExp", "31/12/2030"), ("txtPassportNo", "p-1"), ("txtPassportExpDate", "30/06/2028"), ("ddlGuardianType", "MOTHER"),
            ("txtGuardianName", "asha"), ("rdbGender", "Female"), ("txtPresentAddress1", "1 main road"), ("txtPresentState", state),
            ("txtPresentCity", "mum"), ("txtPresentPincode", "400001"), ("txtPermanentAddress1", "2 hill road"), ("txtPermanentState", state.ToLower()),
            ("txtPermanentCity", "PUNE [PUN]"), ("txtLoginName", code.ToLower()), ("txtLoginPassword", "secret"), ("ddlRole", client.Option("ddlRole", "USER"))
        }.Concat(changes).ToArray();

    [Fact]
    public async Task EmployeesAreSavedUnderAReportingPersonAndCanSignIn()
    {
        (SiteClient client, string state) = await OpenWithState();
        string head = CountryTests.Unique("E"), member = CountryTests.Unique("E");
        await client.Submit("btnSave", Employee(client, head, state));
        Assert.Equal("Record added successfully !", client.Message);
        // The reporting person is given as the head's lower-cased code. The listing on the next
        // check shows it as "NAME OF code [code]".
        await client.Submit("btnSave", Employee(client, member, state, ("txtReportTo", head.ToLower())));
        Assert.Equal("Record added successfully !", client.Message);
        // The grid upper-cases the name, shows the reporting person as "NAME [CODE]" and expands
        // the office "HO" to "HEAD OFFICE [HO]".
        Assert.Contains("<td>" + member + "</td><td>NAME OF " + member + "</td><td>NAME OF " + head + " [" + head + "]</td><td>HEAD OFFICE [HO]</td><td>ACCOUNTS</td><td>ADMINISTRATOR</td>", client.Html);

        // The login name was saved lower-cased, yet signing in with the code as typed still lands
        // on the Employee page.
        SiteClient employee = await SiteClient.SignIn("/Master/EmployeeMaster.aspx", head, "secret");
        Assert.Equal(Page, employee.Path);
    }

    [Fact]
    public async Task EmployeesAreSearchedViewedAndUpdatedWithTheirDatesApart()
    {
        (SiteClient client, string state) = await OpenWithState();
        string prefix = CountryTests.Unique("E");
        await client.Submit("btnSave", Employee(client, prefix + "1", state));
        await client.Submit("btnSave", Employee(client, prefix + "2", state, ("txtReportTo", prefix + "1")));
        // This third employee gets an unrelated unique code, so a search by prefix should list
        // only the two prefixed ones.
        await client.Submit("btnSave", Employee(client, CountryTests.Unique("E"), state));

        await client.Submit("btnSearch", ("txtSearch", prefix));
        Assert.Equal(2, client.ListedRows);

        await client.Click(client.RowLink(prefix + "2", "lnkView"));
        Assert.Equal("NAME OF " + prefix + "1 [" + prefix + "1]", client.Value("txtReportTo"));
        Assert.Equal("HEAD OFFICE [HO]", client.Value("txtOfficeName"));
        Assert.Equal("MUMBAI [MUM]", client.Value("txtPresentCity"));
        Assert.Equal("PUNE [PUN]", client.Value("txtPermanentCity"));
        Assert.Equal(state, client.Value("txtPermanentState"));
        Assert.Equal("15/08/1990", client.Value("txtDOB"));
        Assert.Equal("31/12/2030", client.Value("txtDrivingLicenceExp"));
        Assert.Equal("30/06/2028", client.Value("txtPassportExpDate"));
        // The saved password never comes back: the field is empty and "secret" appears in neither
        // the HTML nor the Base64-decoded view state.
        Assert.Equal("", client.Value("txtLoginPassword"));
        Assert.DoesNotContain("secret", client.Html + Encoding.UTF8.GetString(Convert.FromBase64String(client.Value("__VIEWSTATE"))));
        Assert.Equal("USER", client.Selected("ddlRole"));
        Assert.Equal("MOTHER", client.Selected("ddlGuardianType"));
        Assert.Contains("checked", Regex.Match(client.Html, "<input[^>]*value=\"Female\"[^>]*>").Value);
        Assert.True(client.Disabled("txtEmployeeCode") && client.Disabled("ddlRole"));

        await client.Click(client.RowLink(prefix + "2", "lnkEdit"));
        // Only the passport expiry and the re-entered password are posted. The checks that follow
        // show that the other dates and the reporting person are kept.
        await client.Submit("btnUpdate", ("txtPassportExpDate", "01/01/2029"), ("txtLoginPassword", "secret"));
        Assert.Equal("Record updated successfully !", client.Message);
        await client.Click(client.RowLink(prefix + "2", "lnkView"));
        Assert.Equal("NAME OF " + prefix + "1 [" + prefix + "1]", client.Value("txtReportTo"));
        Assert.Equal("31/12/2030", client.Value("txtDrivingLicenceExp"));
        Assert.Equal("01/01/2029", client.Value("txtPassportExpDate"));
    }

    [Fact]
    public async Task WrongInputIsRefusedAndEmployeesAreDeletedAndExported()
    {
        (SiteClient client, string state) = await OpenWithState();
        string code = CountryTests.Unique("E");
        await client.Submit("btnSave", Employee(client, code, state, ("txtOfficeName", "NOWHERE [XX]")));
        Assert.Equal("Please Check Office Name !", client.Message);
        // A yyyy-MM-dd birth date is refused with some message, and no row for the code is listed.
        await client.Submit("btnSave", Employee(client, code, state, ("txtDOB", "1990-08-15")));
        Assert.NotNull(client.Message);
        Assert.DoesNotContain("<td>" + code + "</td>", client.Html);

        await client.Submit("btnSave", Employee(client, code, state));
        await client.Click("lnkExport");
        Assert.Equal("EmployeeMaster.xls", client.Response.Content.Headers.ContentDisposition?.FileName);
        Assert.StartsWith("<table border=\"1\"><tr><th>SL#</th><th>Employee Code</th>", client.Html);
        Assert.Contains("<td>" + code + "</td>", client.Html);

        // The client still holds the exported table, so the page is reloaded to get the delete
        // link.
        await client.Get(Page);
        await client.Click(client.RowLink(code, "lnkDelete"));
        Assert.Equal("Record deleted successfully !", client.Message);
        Assert.DoesNotContain("<td>" + code + "</td>", client.Html);
    }
}
