/*
 * These tests cover the Designation screen, where a designation may name a parent designation and
 * must have a short name. They check that an unknown parent or an empty short name is refused and
 * nothing is saved. They also check search and export, and the view, edit and delete cycle. Names
 * come from CountryTests.Unique, and grid rows read as parent, name, short name, then YES or NO
 * for active.
 */
namespace SiteTests;

public class DesignationTests
{
    private const string Page = "/Master/DesignationMaster.aspx";

    /// <summary>
    /// An empty parent saves a designation that has no parent.
    /// </summary>
    private static Task Save(SiteClient client, string parent, string name, string shortName) =>
        client.Submit("btnSave", ("txtParentDesignation", parent), ("txtDesignationName", name), ("txtShortName", shortName));

    [Fact]
    public async Task DesignationsAreSavedUnderAKnownParentOnly()
    {
        SiteClient client = await SiteClient.SignIn(Page);
        string parent = CountryTests.Unique("HEAD"), child = CountryTests.Unique("DEPUTY"), refused = CountryTests.Unique("DEPUTY");
        await Save(client, "", parent, "HD");
        Assert.Equal("Record added successfully !", client.Message);
        // The parent is typed in lower case and must still be found. The short name "dy" is
        // expected back as DY.
        await Save(client, parent.ToLower(), child, "dy");
        Assert.Equal("Record added successfully !", client.Message);
        Assert.Contains("<td>" + parent + "</td><td>" + child + "</td><td>DY</td><td>YES</td>", client.Html);

        // A parent that no designation has must be refused. The page is reloaded afterwards to
        // prove the refused row was never stored.
        await Save(client, CountryTests.Unique("NOBODY"), refused, "DY");
        Assert.Equal("Please Check Parent Designation !", client.Message);
        await client.Get(Page);
        Assert.DoesNotContain(refused, client.Html);
    }

    [Fact]
    public async Task ShortNameIsRequiredAndTakesTheFocus()
    {
        SiteClient client = await SiteClient.SignIn(Page);
        await Save(client, "", CountryTests.Unique("CLERK"), "");
        Assert.Equal("Please Check Short Name !", client.Message);
        // WebForm_AutoFocus is emitted only for a browser-like User-Agent, which SiteClient sends.
        // The match shows the focus goes to txtShortName.
        Assert.Matches("WebForm_AutoFocus\\('[^']*txtShortName'\\)", client.Html);
    }

    [Fact]
    public async Task SearchByShortNameListsAndExportsOnlyTheMatches()
    {
        SiteClient client = await SiteClient.SignIn(Page);
        // The two short names built from this prefix match the search, while the third row gets a
        // different Unique value and must not match.
        string shortName = CountryTests.Unique("S");
        await Save(client, "", CountryTests.Unique("ONE"), shortName + "A");
        await Save(client, "", CountryTests.Unique("TWO"), shortName + "B");
        await Save(client, "", CountryTests.Unique("THREE"), CountryTests.Unique("S"));

        await StateTests.SearchListsAndExportsTwo(client, shortName, "DesignationMaster.xls");
        Assert.Contains("<td>" + shortName + "B</td>", client.Html);
    }

    [Fact]
    public async Task DesignationsAreViewedUpdatedWithoutParentAndDeleted()
    {
        SiteClient client = await SiteClient.SignIn(Page);
        string parent = CountryTests.Unique("HEAD"), child = CountryTests.Unique("DEPUTY");
        await Save(client, "", parent, "HD");
        await Save(client, parent, child, "DY");

        await client.Click(client.RowLink(child, "lnkView"));
        Assert.Equal(parent, client.Value("txtParentDesignation"));
        Assert.True(client.Disabled("txtParentDesignation") && client.Disabled("txtDesignationName") && client.Disabled("chkIsActive"));
        Assert.True(client.Checked("chkIsActive"));

        await client.Click(client.RowLink(child, "lnkEdit"));
        Assert.False(client.Disabled("txtParentDesignation"));
        // Posting an empty parent clears it, and the grid then shows &nbsp; in the parent cell. A
        // null chkIsActive unticks the box, so the row turns NO.
        await client.Submit("btnUpdate", ("txtParentDesignation", ""), ("chkIsActive", null));
        Assert.Equal("Record updated successfully !", client.Message);
        Assert.Contains("<td>&nbsp;</td><td>" + child + "</td><td>DY</td><td>NO</td>", client.Html);

        // The parent can be deleted here because the child no longer refers to it.
        await client.Click(client.RowLink(parent, "lnkDelete"));
        Assert.Equal("Record deleted successfully !", client.Message);
        Assert.DoesNotContain(parent, client.Html);
    }
}
