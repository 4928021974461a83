/*
 * Checks UpdateProject.aspx for project 1, which user 1 owns. The tests cover the login redirect
 * for everyone else and the grid of updates. Edit loads the first update into the form. Saving a
 * new update stores it with the next sequence, one activity row, one notice per subscriber and one
 * mail to all of them. Saving while editing rewrites that update and adds none.
 */
using System.Text;

public class UpdateProjectTests : SiteTest
{
    const string Url = "UpdateProject.aspx?ProjectID=1";

    /// <summary>
    /// A checked checkbox posts "on", stored as OnlyBacker true. The button must be posted under
    /// its own name for its click to run.
    /// </summary>
    static Dictionary<string, string> Save(string title) => new()
    {
        ["txtUpdateTitle"] = title, ["txtUpdateDescription"] = "Shipping starts", ["chkBackerSee"] = "on", ["btnSaveUpdate"] = "保存",
    };

    async Task<Page> EditFirstUpdate()
    {
        await SignIn(1);
        // In WebForms grid naming ctl02 is the first data row, after the header row.
        return await PostBack(await Get(Url), new() { ["gvUpdateList$ctl02$btnEdit"] = "编辑" });
    }

    [Fact]
    public async Task SignedOutOrNotTheOwner_GoesToLogin()
    {
        await AssertOnlyTheOwnerGetsIn(Url);
    }

    [Fact]
    public async Task List_AndEditLoadsTheUpdate()
    {
        Page page = await EditFirstUpdate();
        Assert.Contains("<td>1</td><td>First update</td>", page.Html);
        Assert.Contains("lblUpdateID\">1<", page.Html);
        Assert.Contains("value=\"First update\" name=\"txtUpdateTitle\"", page.Html);
        Assert.Matches("id=\"txtUpdateDescription\">\\s*We started</textarea>", page.Html);
        // The first update in data.sql is not for backers only, so the checkbox loads unchecked.
        Assert.DoesNotContain("checked=\"checked\"", page.Html);
    }

    [Fact]
    public async Task SaveNew_AddsTheNextUpdate_TheActivity_ANoticeAndAMailForEachSubscriber()
    {
        // Emptying the folder first makes the single file found later the mail from this save.
        foreach (string old in Directory.GetFiles(MailFolder))
            File.Delete(old);
        await SignIn(1);
        Page page = await PostBack(await Get(Url), Save("Second update"));
        Assert.Contains("<td>2</td><td>Second update</td>", page.Html);
        // After a save, the title box comes back without a value, ready for the next update.
        Assert.Contains("<input type=\"text\" name=\"txtUpdateTitle\"", page.Html);
        // Concat_ws renders the PostgreSQL boolean true as t.
        Assert.Equal("2|Second update|Shipping starts|t", Execute("SELECT concat_ws('|', Sequnce, UpdateTitle, UpdateContent, OnlyBacker) FROM projectupdate WHERE UpdateID=2"));
        // Exactly one activity row: type 2, project 1, update 2, user 1.
        Assert.Equal("2|1|2|1", Execute("SELECT string_agg(concat_ws('|', ActiveTypeId, ProjectID, UpdateID, UserID), ',') FROM active"));
        // Users 2 and 3 each get one Received notice for update 2, which matches the two mail
        // recipients below.
        Assert.Equal("2:2:Received,3:2:Received", Execute("SELECT string_agg(concat_ws(':', UserID, ProjectUpdateID, Status), ',' ORDER BY UserID) FROM projectnoticeinfo"));

        // The mail file may appear after the response, so the test polls up to 50 times 200 ms,
        // about 10 seconds.
        for (int i = 0; i < 50 && Directory.GetFiles(MailFolder).Length == 0; i++)
            await Task.Delay(200);
        string mail = File.ReadAllText(Directory.GetFiles(MailFolder).Single());
        Assert.Contains("To: bob@example.com, carol@example.com", mail);
        // The body is Base64 after the blank line that ends the headers; FromBase64String skips
        // the leading CRLFs and line breaks as whitespace.
        string body = Encoding.UTF8.GetString(Convert.FromBase64String(mail.Substring(mail.IndexOf("\r\n\r\n"))));
        // The 2 in the text is the new update's sequence, followed by the content and an absolute
        // link to the project.
        Assert.Equal("alice 发布了项目“Smart Pot”的第2次更新：\n\nShipping starts\n\n" + Address + "/Project/ProjectDetail.aspx?ProjectID=1", body);
    }

    [Fact]
    public async Task SaveEdited_ChangesThatUpdateOnly()
    {
        Page page = await PostBack(await EditFirstUpdate(), Save("First update, revised"));
        Assert.Contains("<td>1</td><td>First update, revised</td>", page.Html);
        // One aggregated row for the whole table shows that no second update was added.
        Assert.Equal("1|First update, revised|Shipping starts|t", Execute("SELECT string_agg(concat_ws('|', Sequnce, UpdateTitle, UpdateContent, OnlyBacker), ',') FROM projectupdate"));
    }
}
