/*
 * These tests drive the Country screen of the running site through SiteClient. They cover the
 * sign-in gate, the save, view, edit and delete cycle, paging of the list, the Excel export and
 * the Enter-key wiring. Each row a test adds gets a name from Unique, so rows left by earlier runs
 * or other tests cannot collide with it. Assertions read grid cells in the order name, currency,
 * then YES or NO for the international flag.
 */
using System.Text.RegularExpressions;

namespace SiteTests;

public class CountryTests
{
    /// <summary>
    /// LogIn redirects here after a successful sign-in, which is why the sign-in test expects this
    /// path afterwards.
    /// </summary>
    private const string Page = "/Master/CountryMaster.aspx";

    /// <summary>A name no other test uses, in the upper case that the screens store.</summary>
    public static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N")[..8].ToUpper();

    /// <summary>
    /// A client that has not signed in is redirected. Path reads the URI of the final request after
    /// HttpClient follows the redirect.
    /// </summary>
    [Fact]
    public async Task ScreensNeedSignInAndAWrongPasswordIsRefused()
    {
        SiteClient client = new();
        await client.Get(Page);
        Assert.Equal("/LogIn.aspx", client.Path);

        await client.Submit("btnLogIn", ("txtLoginName", "admin"), ("txtPassword", "wrong"));
        Assert.Equal("/LogIn.aspx", client.Path);
        Assert.Equal("Please Check Login Name and Password !", client.Message);

        await client.Submit("btnLogIn", ("txtLoginName", "admin"), ("txtPassword", "admin"));
        Assert.Equal(Page, client.Path);
        Assert.Contains("Country Master", client.Html);
    }

    [Fact]
    public async Task CountriesAreSavedViewedUpdatedAndDeleted()
    {
        SiteClient client = await SiteClient.SignIn(Page);
        string first = Unique("LAND"), second = Unique("LAND");
        // The name and currency are typed in lower case but expected back in upper case. "on" is
        // the posted value of a ticked check box.
        await client.Submit("btnSave", ("txtCountryName", first.ToLower()), ("txtCurrencyName", "crown"), ("chkIsInternational", "on"));
        Assert.Equal("Record added successfully !", client.Message);
        await client.Submit("btnSave", ("txtCountryName", second), ("txtCurrencyName", "MARK"));
        Assert.Contains("<td>" + first + "</td><td>CROWN</td><td>YES</td>", client.Html);
        Assert.Contains("<td>" + second + "</td><td>MARK</td><td>NO</td>", client.Html);

        // RowLink finds the postback name of lnkView in the grid row that has a cell equal to
        // first.
        await client.Click(client.RowLink(first, "lnkView"));
        Assert.Equal(first, client.Value("txtCountryName"));
        Assert.True(client.Disabled("txtCountryName") && client.Disabled("txtCurrencyName"));
        Assert.True(client.Checked("chkIsInternational"));
        // An empty Tag means no btnUpdate input is rendered while a record is only being viewed.
        Assert.Empty(client.Tag("btnUpdate"));

        string renamed = Unique("LAND");
        await client.Click(client.RowLink(first, "lnkEdit"));
        Assert.False(client.Disabled("txtCountryName"));
        // A null value removes chkIsInternational from the form, which unticks it. The currency is
        // not posted anew, so it stays CROWN and the flag turns NO.
        await client.Submit("btnUpdate", ("txtCountryName", renamed), ("chkIsInternational", null));
        Assert.Equal("Record updated successfully !", client.Message);
        Assert.Contains("<td>" + renamed + "</td><td>CROWN</td><td>NO</td>", client.Html);
        Assert.DoesNotContain(first, client.Html);

        await client.Click(client.RowLink(second, "lnkDelete"));
        Assert.Equal("Record deleted successfully !", client.Message);
        Assert.DoesNotContain(second, client.Html);
    }

    [Fact]
    public async Task MoreThanTenCountriesPageOntoASecondPage()
    {
        SiteClient client = await SiteClient.SignIn(Page);
        string prefix = Unique("ZZ");
        // The values 10 to 20 give eleven two-digit names, one more than the ten rows a page is
        // expected to show, so a second page must exist.
        for (int i = 10; i <= 20; i++)
        {
            await client.Submit("btnSave", ("txtCountryName", prefix + i), ("txtCurrencyName", "C"));
        }
        string[] firstPage = ListedNames(client.Html);
        Assert.Equal(10, firstPage.Length);
        // "Page$2" is the grid's postback argument for moving to page 2.
        await client.Click("grdMasterView", "Page$2");
        string[] secondPage = ListedNames(client.Html);
        Assert.NotEmpty(secondPage);
        Assert.Empty(secondPage.Intersect(firstPage));
    }

    /// <summary>
    /// The capture is the cell just before the currency and YES/NO cells, which is the country
    /// name.
    /// </summary>
    private static string[] ListedNames(string html) =>
        Regex.Matches(html, "</td><td>([^<]*)</td><td>[^<]*</td><td>(YES|NO)</td>").Select(m => m.Groups[1].Value).ToArray();

    [Fact]
    public async Task ExportIsAnExcelDownloadOfTheListedRows()
    {
        SiteClient client = await SiteClient.SignIn(Page);
        string name = Unique("EXPORT");
        await client.Submit("btnSave", ("txtCountryName", name), ("txtCurrencyName", "EURO"));
        // After the export, Html holds the downloaded HTML table rather than the page.
        await client.Click("lnkExport");
        Assert.Equal("CountryMaster.xls", client.Response.Content.Headers.ContentDisposition?.FileName);
        Assert.StartsWith("<table", client.Html);
        // The exported table is expected to carry a serial-number column headed SL#.
        Assert.Contains("<th>SL#</th>", client.Html);
        Assert.Contains("<td>" + name + "</td><td>EURO</td><td>NO</td>", client.Html);
    }

    [Fact]
    public async Task EnterKeyLeadsFromCountryToCurrencyToSaveAndEmptyNameIsRefused()
    {
        SiteClient client = await SiteClient.SignIn(Page);
        // The apostrophes in the handler are HTML-encoded as &#39; inside the attribute. The id
        // ends in _txtCurrencyName because of its naming-container prefix.
        Assert.Matches("onkeydown=\"[^\"]*_txtCurrencyName&#39;\\)\\.focus\\(\\)", client.Tag("txtCountryName"));
        Assert.Matches("onkeydown=\"[^\"]*_btnSave&#39;\\)\\.click\\(\\)", client.Tag("txtCurrencyName"));

        await client.Submit("btnSave", ("txtCountryName", ""), ("txtCurrencyName", "RUPEE"));
        Assert.Equal("Please Enter Country Name !", client.Message);
    }
}
