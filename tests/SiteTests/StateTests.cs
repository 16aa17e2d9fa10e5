/*
 * These tests cover the State screen. Each test first adds a country of its own through the
 * Country screen, so the country list has a known option to pick. Saves send the country, state
 * type, code, name and GST number. The refusals checked use the messages of Helper.ValidateGSTIN,
 * whose checks run in order: length, format, state code, check character. SearchListsAndExportsTwo
 * is shared with DesignationTests.
 */
namespace SiteTests;

public class StateTests
{
    private const string Page = "/Master/StateMaster.aspx";

    /// <summary>Signs in, adds a country of its own and opens the State screen.</summary>
    internal static async Task<(SiteClient Client, string Country)> OpenWithCountry()
    {
        // Signing in lands on the Country screen, where the test's own country is added before it
        // moves on.
        SiteClient client = await SiteClient.SignIn("/Master/CountryMaster.aspx");
        string country = CountryTests.Unique("LAND");
        await client.Submit("btnSave", ("txtCountryName", country), ("txtCurrencyName", "RUPEE"));
        await client.Get(Page);
        return (client, country);
    }

    /// <summary>
    /// The country list posts an option value, so Option maps the country's text to that value. The
    /// type defaults to STATE.
    /// </summary>
    internal static Task Save(SiteClient client, string country, string code, string name, string gstNo, string type = "STATE") =>
        client.Submit("btnSave", ("ddlCountryName", client.Option("ddlCountryName", country)), ("ddlStateType", type),
            ("txtStateCode", code), ("txtStateName", name), ("txtGSTNo", gstNo));

    [Fact]
    public async Task StatesAreSavedWithTheirCountryAndAWrongGSTNumberIsRefused()
    {
        (SiteClient client, string country) = await OpenWithCountry();
        string first = CountryTests.Unique("STATE"), second = CountryTests.Unique("STATE");
        // This GST number is expected to pass for state code 27, and the row lists the type UNION
        // TERRITORY.
        await Save(client, country, "27", first, "27AAPFU0939F1ZV", "UNION TERRITORY");
        Assert.Equal("Record added successfully !", client.Message);
        // An empty GST number is accepted and is shown as &nbsp; in the grid.
        await Save(client, country, "29", second, "");
        Assert.Contains("<td>27</td><td>" + first + "</td><td>" + country + "</td><td>UNION TERRITORY</td><td>27AAPFU0939F1ZV</td><td>YES</td>", client.Html);
        Assert.Contains("<td>29</td><td>" + second + "</td><td>" + country + "</td><td>STATE</td><td>&nbsp;</td><td>YES</td>", client.Html);

        string refused = CountryTests.Unique("STATE");
        // The same valid number under code 29 passes the length and format checks but fails the
        // state-code check.
        await Save(client, country, "29", refused, "27AAPFU0939F1ZV");
        Assert.Equal("GST Number does not belong to State Code 29 !", client.Message);
        // Changing only the last character keeps the length, format and state code valid, so the
        // check-character test is what refuses it.
        await Save(client, country, "27", refused, "27AAPFU0939F1ZA");
        Assert.Equal("GST Number has a wrong check character !", client.Message);
        // The page is reloaded to show that neither refused save stored a row.
        await client.Get(Page);
        Assert.DoesNotContain(refused, client.Html);
    }

    [Fact]
    public async Task SearchListsAndExportsOnlyTheMatches()
    {
        (SiteClient client, string country) = await OpenWithCountry();
        string prefix = CountryTests.Unique("FIND");
        await Save(client, country, "10", prefix + "ONE", "");
        await Save(client, country, "11", prefix + "TWO", "");
        await Save(client, country, "12", CountryTests.Unique("OTHER"), "");

        // A lower-case search is expected to match the upper-case stored names.
        await SearchListsAndExportsTwo(client, prefix.ToLower(), "StateMaster.xls");
        Assert.Contains("<td>" + prefix + "TWO</td>", client.Html);
    }

    /// <summary>Searches, expects two rows listed, and the same two in the export.</summary>
    internal static async Task SearchListsAndExportsTwo(SiteClient client, string search, string fileName)
    {
        // ListedRows counts the Delete links, one per grid row.
        await client.Submit("btnSearch", ("txtSearch", search));
        Assert.Equal(2, client.ListedRows);
        await client.Click("lnkExport");
        Assert.Equal(fileName, client.Response.Content.Headers.ContentDisposition?.FileName);
        // The export's serial column is expected to reach 2 but not 3, meaning exactly the two
        // listed rows are exported.
        Assert.Contains("<td>2</td>", client.Html);
        Assert.DoesNotContain("<td>3</td>", client.Html);
    }

    [Fact]
    public async Task StatesAreViewedDeactivatedAndDeleted()
    {
        (SiteClient client, string country) = await OpenWithCountry();
        string name = CountryTests.Unique("STATE"), other = CountryTests.Unique("STATE");
        await Save(client, country, "29", name, "29AAGCB7383J1Z4", "UNION TERRITORY");
        await Save(client, country, "30", other, "");

        await client.Click(client.RowLink(name, "lnkView"));
        Assert.Equal(country, client.Selected("ddlCountryName"));
        Assert.Equal("UNION TERRITORY", client.Selected("ddlStateType"));
        Assert.True(client.Checked("chkIsActive"));
        Assert.Equal("29AAGCB7383J1Z4", client.Value("txtGSTNo"));
        Assert.True(client.Disabled("txtStateName") && client.Disabled("ddlCountryName") && client.Disabled("txtGSTNo"));
        // Cancel is expected to clear the form and hide chkIsActive, which the view had shown.
        await client.Submit("btnCancel");
        Assert.Equal("", client.Value("txtGSTNo"));
        Assert.Empty(client.Tag("chkIsActive"));

        await client.Click(client.RowLink(name, "lnkEdit"));
        // Only the active box is unticked, so the GST number and type must survive the update
        // unchanged.
        await client.Submit("btnUpdate", ("chkIsActive", null));
        Assert.Equal("Record updated successfully !", client.Message);
        Assert.Contains("<td>" + name + "</td><td>" + country + "</td><td>UNION TERRITORY</td><td>29AAGCB7383J1Z4</td><td>NO</td>", client.Html);

        // Deleting other leaves the deactivated state in place.
        await client.Click(client.RowLink(other, "lnkDelete"));
        Assert.Equal("Record deleted successfully !", client.Message);
        Assert.DoesNotContain(other, client.Html);
    }
}
