/*
 * Base for the site tests, which run one at a time because they share one database and one mail
 * folder. Settings come from src/web.config, found by walking up from the test output folder. Get,
 * SignIn and PostBack all go through Send on one HttpClient per test. Redirects are not followed,
 * so a test sees a redirect as Page.Location.
 */
using System.Net;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Npgsql;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Location is null without a Location header, otherwise an absolute URL.
/// </summary>
public record Page(string Url, HttpStatusCode Status, string Html, string Location);

/// <summary>
/// Drives the started site (./site.sh) like a browser: each test gets its own cookies and the data of data.sql.
/// </summary>
public abstract class SiteTest
{
    /// <summary>
    /// The nearest ancestor of the output folder that holds src/web.config.
    /// </summary>
    public static readonly string Root = FindRoot(AppContext.BaseDirectory);
    static readonly XElement Config = XElement.Load(Path.Combine(Root, "src", "web.config"));
    /// <summary>
    /// Single throws when the key is missing or appears twice, so a bad web.config fails every test
    /// at type initialization.
    /// </summary>
    public static readonly string Address = Setting("appSettings", "key", "WASite", "value");
    /// <summary>
    /// The pickup folder where the site's mails are written as files that tests read back.
    /// </summary>
    public static readonly string MailFolder = Config.Descendants("specifiedPickupDirectory").Single().Attribute("pickupDirectoryLocation").Value;
    static readonly string ConnectionString = Setting("connectionStrings", "name", "WA", "connectionString");

    /// <summary>
    /// The cookie container keeps whatever cookies SignIn's response sets for the later requests of
    /// the same test.
    /// </summary>
    readonly HttpClient client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() });

    protected SiteTest()
    {
        // xUnit builds a new instance for each test, so this reruns data.sql before every test.
        Execute(File.ReadAllText(Path.Combine(Root, "tests", "data.sql")));
    }

    static string FindRoot(string dir)
    {
        // The trailing '/' is trimmed so GetDirectoryName moves up a level instead of just
        // dropping the slash.
        return File.Exists(Path.Combine(dir, "src", "web.config")) ? dir : FindRoot(Path.GetDirectoryName(dir.TrimEnd('/')));
    }

    static string Setting(string section, string keyName, string key, string valueName)
    {
        return Config.Element(section).Elements("add").Single(e => (string)e.Attribute(keyName) == key).Attribute(valueName).Value;
    }

    public static object Execute(string sql)
    {
        using var conn = new NpgsqlConnection(ConnectionString);
        conn.Open();
        // Returns the first column of the first row; tests compare it with concat_ws or string_agg
        // results and ignore it for plain updates.
        return new NpgsqlCommand(sql, conn).ExecuteScalar();
    }

    protected Task<Page> Get(string path)
    {
        return Send(new HttpRequestMessage(HttpMethod.Get, Address + "/" + path));
    }

    protected Task SignIn(int userId)
    {
        // The site signs in by the UserID query value.
        return Get("Account/Login.aspx?UserID=" + userId);
    }

    /// <summary>Opens the page signed out, then as user 2, who owns no project of data.sql: both go to Login.</summary>
    protected async Task AssertOnlyTheOwnerGetsIn(string path)
    {
        Assert.Equal(Address + "/Account/Login.aspx?MainTab=UserLogin", (await Get(path)).Location);
        await SignIn(2);
        Assert.Equal(Address + "/Account/Login.aspx?MainTab=UserLogin", (await Get(path)).Location);
    }

    /// <summary>Posts the page's form back: its hidden fields, then the given fields; with a file, as multipart.</summary>
    protected Task<Page> PostBack(Page page, Dictionary<string, string> fields, string fileField = null, byte[] file = null)
    {
        var form = new Dictionary<string, string>();
        // Only hidden inputs written with type first and name before value are picked up; values
        // are HTML-decoded, so "&amp;" in a view state becomes "&".
        foreach (Match m in Regex.Matches(page.Html, "<input type=\"hidden\"[^>]*?name=\"([^\"]+)\"[^>]*?value=\"([^\"]*)\""))
            form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
        // Given fields override hidden ones with the same name, such as __EVENTTARGET.
        foreach (var field in fields)
            form[field.Key] = field.Value;
        HttpContent content = new FormUrlEncodedContent(form);
        // With a file, the same fields are resent as multipart parts, and the file is sent under
        // fileField as avatar.jpg.
        if (file != null)
        {
            var multipart = new MultipartFormDataContent();
            foreach (var field in form)
                multipart.Add(new StringContent(field.Value), field.Key);
            multipart.Add(new ByteArrayContent(file), fileField, "avatar.jpg");
            content = multipart;
        }
        // A postback goes to the page's own URL, query string included.
        return Send(new HttpRequestMessage(HttpMethod.Post, page.Url) { Content = content });
    }

    async Task<Page> Send(HttpRequestMessage request)
    {
        HttpResponseMessage response = await client.SendAsync(request);
        Uri location = response.Headers.Location;
        // A relative Location such as "/Account/Login.aspx" is resolved against the request URL,
        // which is why tests compare with Address plus the path.
        return new Page(request.RequestUri.ToString(), response.StatusCode, await response.Content.ReadAsStringAsync(),
            location == null ? null : new Uri(request.RequestUri, location).ToString());
    }
}
