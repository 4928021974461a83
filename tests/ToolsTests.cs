/// <summary>
/// Checks the tools page and the Tools.aspx widget script for project 1 of data.sql. The figures
/// are due days, backing percentage, total amount and backer count, together with ad photos and an
/// embed code shown as encoded text. The widget script must cap its progress bar at 100 while
/// showing 115%. Quotes and tags, whether from the ImageUrl query or from the project's name and
/// owner nickname, must come out HTML-encoded.
/// </summary>
public class ToolsTests : SiteTest
{
    [Fact]
    public async Task ProjectTools_ShowsTheComputedSummaryAdPhotosAndImageLinks()
    {
        string html = (await Get("ProjectTools.aspx?ProjectID=1")).Html;
        // Labels ending in 1 and 2 belong to the page's two summary blocks, and each is checked up
        // to the closing tag's "<".
        foreach (string label in new[] { "lblProjectName1\">Smart Pot<", "lblDueDays1\">10<", "lblProjectBackPercentage1\">115<", "lblTotalBackAmount1\">1150.00<",
            "lblBackCount2\">3<", "lblProjectAddr2\">广东 深圳<", "lblProjectCategory2\">科技<", "lblProjectOwner2\">alice<",
            "lblProjectDesc2\">A pot that waters itself<", "<h1>Smart Pot</h1>",
            "id=\"adphoto1\" src=\"ad/1.jpg\"", "id=\"adphoto2\" src=\"ad/2.jpg\"" })
            Assert.Contains(label, html);
        // The project has only two ad photos, so no third element may appear.
        Assert.DoesNotContain("adphoto3", html);
        // The embed snippet is shown encoded, with absolute links built from Address, so a user
        // can copy it as markup.
        Assert.Contains("&lt;a  href=&quot;" + Address + "/Project/ProjectDetail.aspx?ProjectID=1&quot;&gt;&lt;img  width=&quot;180&quot;", html);
        Assert.Contains("src=&quot;" + Address + "/images/jieli.png&quot;", html);
    }

    [Fact]
    public async Task Widget_PV1_WritesNameFiguresAndLinks_WithTheProgressBarCappedAt100()
    {
        string script = (await Get("Tools.aspx?ToolType=PV1&ProjectID=1&ImageUrl=pic.jpg")).Html;
        Assert.StartsWith("  document.write(", script);
        // The bar width is 100 even though the percentage is 115, so the width stops at 100.
        foreach (string text in new[] { "/Project/ProjectDetail.aspx?ProjectID=1\">Smart Pot</a>", "/Project/BackProject.aspx?ProjectID=1\">",
            "<img src=\"pic.jpg\" width=\"200\"", "project_process2.gif\" width=\"100\" height=\"8\"", "<b>115%<br />", "<b>￥1150.00<br />", "<b>10<br />" })
            Assert.Contains(text, script);
    }

    [Fact]
    public async Task Widget_EncodesAQuoteOrATagInTheImageUrl()
    {
        // The apostrophe must come out as &#39; and the angle brackets as &lt; and &gt;, inside
        // the double-quoted src.
        string script = (await Get("Tools.aspx?ToolType=PV3&ProjectID=1&ImageUrl=" + Uri.EscapeDataString("x'<b>"))).Html;
        Assert.Contains("src=\"x&#39;&lt;b&gt;\"", script);
    }

    [Fact]
    public async Task WidgetAndToolsPage_EncodeAQuoteOrATagInTheProjectsTexts()
    {
        // In SQL the doubled quote gives the literal name "Pot's <i>".
        Execute("UPDATE project SET ProjectName = 'Pot''s <i>' WHERE ProjectID=1; UPDATE users SET NickName = '<u>al</u>' WHERE UserID=1");
        string script = (await Get("Tools.aspx?ToolType=PV2&ProjectID=1")).Html;
        Assert.Contains("webget_priview2_name\">Pot&#39;s &lt;i&gt;</b>", script);
        Assert.Contains("由&lt;u&gt;al&lt;/u&gt;创建", script);
        // The tools page must encode the owner's nickname as well.
        Assert.Contains("lblProjectOwner2\">&lt;u&gt;al&lt;/u&gt;<", (await Get("ProjectTools.aspx?ProjectID=1")).Html);
    }
}
