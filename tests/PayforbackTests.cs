/// <summary>
/// Checks the page shown after backing a project: a backing with a reward, one without, and one
/// with a long reward text. It also checks that the owner's name, the reward and the title text are
/// HTML-encoded, and that a message to the owner is stored only for a signed-in user.
/// </summary>
public class PayforbackTests : SiteTest
{
    static Dictionary<string, string> Message => new() { ["txtMessageContent"] = "When does it ship?", ["btnSendMessage"] = "发送" };

    [Fact]
    public async Task Show_TheBackItsRewardOrNoneACutLongRewardAndSimilarProjects()
    {
        string html = (await Get("Payforback.aspx?BackID=1")).Html;
        foreach (string text in new[] { "<h1>Smart Pot</h1>", "href=\"ProjectDetail.aspx?ProjectID=1\">Smart Pot</a>", "src=\"ProjectPics/C111105X80.jpg\"",
            "href=\"../Project/ProjectDetail.aspx?ProjectID=1\">Smart Pot</a>", "lblProjectOwner2\">alice<", "lblAmount\">￥600.00<",
            "lblBackDesc\">￥600.00, T-shirt<", "href=\"BackProject.aspx?BackID=1\"", "lblProjectOwnerMessage1\">alice<" })
            Assert.Contains(text, html);
        // Four project-item blocks are expected: this project, then projects 2 to 4, in that
        // order.
        Assert.Equal(4, html.Split("class=\"project-item\"").Length - 1);
        Assert.Matches("(?s)Smart Pot</a>.*Project 2</a>.*Project 3</a>.*Project 4</a>", html);

        // Backing 2 has no reward, so the fixed no-reward text is shown with amount 0.
        Assert.Contains("lblBackDesc\">￥0, 不，谢谢。我只想帮助这个项目。<", (await Get("Payforback.aspx?BackID=2")).Html);

        string cut = (await Get("Payforback.aspx?BackID=3")).Html;
        // The title keeps the full reward text, while the visible text is cut and ends in "...".
        Assert.Contains("title=\"￥50.00, A long reward text that goes on and on about the postcard, the sticker and the signed letter\""
            + ">￥50.00, A long reward text that goes on and on about the postcard, ...<", cut);
    }

    [Fact]
    public async Task Show_EncodesATagInTheOwnersNameTheRewardAndTheTitle()
    {
        Execute("UPDATE users SET NickName = '<u>al</u>' WHERE UserID=1; UPDATE projectreward SET Description = '<i>T</i>' WHERE RewardID=1;"
            + "UPDATE project SET ADContent = '</title><i>' WHERE ProjectID=1");
        string html = (await Get("Payforback.aspx?BackID=1")).Html;
        Assert.Contains("lblProjectOwner2\">&lt;u&gt;al&lt;/u&gt;<", html);
        Assert.Contains("lblBackDesc\">￥600.00, &lt;i&gt;T&lt;/i&gt;<", html);
        // ADContent appears as encoded text.
        Assert.Contains("&lt;/title&gt;&lt;i&gt;", html);
    }

    [Fact]
    public async Task Message_SignedIn_IsStoredForTheOwnerAndTheBoxCleared()
    {
        await SignIn(2);
        Page result = await PostBack(await Get("Payforback.aspx?BackID=1"), Message);
        Assert.Matches("id=\"txtMessageContent\">\\s*</textarea>", result.Html);
        // User 2 writes to the owner, user 1, about project 1. Status and category are stored as
        // the enum names UnRead and Message.
        Assert.Equal("When does it ship?|bob|2|1|1|UnRead|Message",
            Execute("SELECT concat_ws('|', Content, CreatedBy, FromUserID, ToUserID, ProjectID, Status, MsgCategory) FROM message"));
    }

    [Fact]
    public async Task Message_SignedOut_GoesToLogin()
    {
        Page result = await PostBack(await Get("Payforback.aspx?BackID=1"), Message);
        Assert.Equal(Address + "/Account/Login.aspx?MainTab=UserLogin", result.Location);
        // count(*) comes back as a long, hence 0L.
        Assert.Equal(0L, Execute("SELECT count(*) FROM message"));
    }
}
