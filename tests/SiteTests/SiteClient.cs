using System.Net;
using System.Text.RegularExpressions;

namespace SiteTests;

/// <summary>
/// Drives the running site as a browser does: it keeps the session cookie, and posts a page's form
/// back with its fields (enabled inputs, ticked boxes, selected options) and the hidden state.
/// Controls are named by their ID; the page's naming containers are found from the markup.
/// </summary>
public sealed class SiteClient
{
    private readonly HttpClient http = new(new HttpClientHandler { CookieContainer = new CookieContainer() })
    {
        BaseAddress = new Uri("http://127.0.0.1:8080")
    };

    /// <summary>A browser's User-Agent, without which the host leaves out the focus script.</summary>
    public SiteClient() => http.DefaultRequestHeaders.Add("User-Agent", "Mozilla/5.0 (X11; Linux x86_64) Chrome/120.0");

    public string Html { get; private set; } = "";
    public HttpResponseMessage Response { get; private set; } = null!;
    public string Path => Response.RequestMessage!.RequestUri!.AbsolutePath;

    public static async Task<SiteClient> SignIn(string path, string login = "admin", string password = "admin")
    {
        SiteClient client = new();
        await client.Get("/LogIn.aspx");
        await client.Submit("btnLogIn", ("txtLoginName", login), ("txtPassword", password));
        await client.Get(path);
        return client;
    }

    public async Task Get(string path) => await Read(await http.GetAsync(path));

    /// <summary>Fills the named controls (null clears a box or unticks it) and clicks the button.</summary>
    public Task Submit(string button, params (string Id, string? Value)[] values) =>
        Post(values, new() { [Name(button)] = Attribute(Tag(button), "value") });

    /// <summary>Posts back as a link does, with __EVENTTARGET (a control ID or a full name).</summary>
    public Task Click(string target, string argument = "", params (string Id, string? Value)[] values) =>
        Post(values, new() { ["__EVENTTARGET"] = target.Contains('$') ? target : Name(target), ["__EVENTARGUMENT"] = argument });

    /// <summary>The full name of a link in the grid row that has a cell with exactly this text.</summary>
    public string RowLink(string cellText, string link)
    {
        string row = Regex.Split(Html, "<tr").First(r => r.Contains("<td>" + WebUtility.HtmlEncode(cellText) + "</td>"));
        return Regex.Match(row, @"__doPostBack\(&#39;([^&]*\$" + link + ")&#39;").Groups[1].Value;
    }

    public string? Message => Regex.Match(Html, "class=\"message-\\w+\">([^<]*)") is { Success: true } m ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
    public int ListedRows => Html.Split(">Delete</a>").Length - 1;
    public string Value(string id) => Attribute(Tag(id), "value") ?? "";
    public bool Disabled(string id) => Tag(id).Contains("disabled=") || Tag(id).Contains("aspNetDisabled");
    public bool Checked(string id) => Tag(id).Contains("checked=");
    public string Selected(string id) =>
        WebUtility.HtmlDecode(Regex.Match(Select(id), "<option selected=\"selected\" value=\"[^\"]*\">([^<]*)").Groups[1].Value);

    public string Option(string id, string text) =>
        WebUtility.HtmlDecode(Regex.Match(Select(id), "value=\"([^\"]*)\">" + Regex.Escape(WebUtility.HtmlEncode(text)) + "<").Groups[1].Value);

    public string Tag(string id) => Regex.Match(Html, "<(input|select)[^>]*name=\"[^\"]*\\$" + id + "\"[^>]*>").Value;

    private string Name(string id) =>
        Regex.Match(Html, "(?:name=\"|__doPostBack\\(&#39;)([^\"&]*\\$" + id + ")[\"&]") is { Success: true } m ? m.Groups[1].Value : throw new ArgumentException("no control " + id);
    private string Select(string id) => Regex.Match(Html, "<select[^>]*\\$" + id + "\".*?</select>", RegexOptions.Singleline).Value;
    private static string? Attribute(string tag, string name) =>
        Regex.Match(tag, " " + name + "=\"([^\"]*)\"") is { Success: true } m ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;

    private async Task Post((string Id, string? Value)[] values, Dictionary<string, string?> extra)
    {
        Dictionary<string, string?> form = new();
        foreach (Match input in Regex.Matches(Html, "<input[^>]*>"))
        {
            string tag = input.Value, type = Attribute(tag, "type") ?? "text";
            if (Attribute(tag, "name") is not string name || tag.Contains("disabled=") || type is "submit" or "image") continue;
            if (type is "checkbox" or "radio" && !tag.Contains("checked=")) continue;
            form[name] = Attribute(tag, "value") ?? (type == "checkbox" ? "on" : "");
        }
        foreach (Match select in Regex.Matches(Html, "<select[^>]*name=\"([^\"]*)\"(.*?)</select>", RegexOptions.Singleline))
        {
            if (select.Value.Contains("disabled=")) continue;
            Match option = Regex.Match(select.Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
            if (!option.Success) option = Regex.Match(select.Value, "<option[^>]*value=\"([^\"]*)\"");
            if (option.Success) form[select.Groups[1].Value] = WebUtility.HtmlDecode(option.Groups[1].Value);
        }
        foreach ((string id, string? value) in values)
        {
            string name = Name(id);
            if (value == null) form.Remove(name); else form[name] = value;
        }
        foreach (var pair in extra) form[pair.Key] = pair.Value;
        await Read(await http.PostAsync(Path, new FormUrlEncodedContent(form)));
    }

    private async Task Read(HttpResponseMessage response)
    {
        Response = response;
        Html = await response.Content.ReadAsStringAsync();
    }
}
