/// <summary>
/// Checks the share page against the data of data.sql, reached through the SiteTest helpers.
/// Projects appear only once project 6 is also marked ShareProject, and then all six show with link
/// and picture. Three companies appear in a fixed order. The share button is disabled for some
/// users and enabled for others, and its postback redirects depending on sign-in.
/// </summary>
public class ShareProjectTests : SiteTest
{
    /// <summary>
    /// Posting __EVENTTARGET as lbtnShareProject makes WebForms run that link button's click. The
    /// property builds a new dictionary on each read.
    /// </summary>
    static Dictionary<string, string> Share => new() { ["__EVENTTARGET"] = "lbtnShareProject" };

    [Fact]
    public async Task Show_SixRecommendedProjectsOrNone_AndThreeRecommendedCompanies()
    {
        string five = (await Get("ShareProject.aspx")).Html;
        Assert.DoesNotContain("ProjectDetail.aspx", five);
        // The companies must appear in this order, and a fourth company from the data must not
        // appear at all.
        Assert.Matches("(?s)<b>Initech</b>.*<b>Globex</b>.*<b>Acme</b>", five);
        Assert.DoesNotContain("Hooli", five);

        Execute("UPDATE project SET RecommendCategory='ShareProject' WHERE ProjectID=6");
        string six = (await Get("ShareProject.aspx")).Html;
        // Project 6's picture is the first one in imgShowing; its file name has 2 where the others
        // have 1.
        Assert.Contains("id=\"imgShowing\" src=\"ProjectPics/C111280X210.jpg\"", six);
        for (int i = 1; i <= 6; i++)
        {
            Assert.Contains($"href=\"ProjectDetail.aspx?ProjectID={i}\">{(i == 1 ? "Smart Pot" : "Project " + i)}</a>", six);
            Assert.Contains($"<img src=\"ProjectPics/C{i}{(i == 6 ? 2 : 1)}1280X210.jpg\" />", six);
        }
    }

    [Fact]
    public async Task ShareButton_DisabledForAPublishedProjectAnUncheckedProposalOrAnUnusedCode()
    {
        foreach (var (user, disabled) in new[] { (1, true), (4, true), (5, true), (3, false) })
        {
            await SignIn(user);
            string html = (await Get("ShareProject.aspx")).Html;
            // Disabled means both the disabled class and the onclick that cancels the click; the
            // enabled class must then be missing.
            Assert.Equal(disabled, html.Contains("class=\"ok_share_disabled\"") && html.Contains("onclick=\"return false;"));
            Assert.Equal(!disabled, html.Contains("class=\"ok_share\""));
        }
    }

    [Fact]
    public async Task ShareClick_SignedOutGoesToLogin_SignedInToBeforeProposal()
    {
        Page signedOut = await PostBack(await Get("ShareProject.aspx"), Share);
        Assert.Equal(Address + "/Account/LoginFromShare.aspx?Action=SHAREPROJECT&MainTab=Share", signedOut.Location);

        await SignIn(3);
        Page signedIn = await PostBack(await Get("ShareProject.aspx"), Share);
        Assert.Equal(Address + "/BeforeProposal.aspx?MainTab=Share", signedIn.Location);
    }
}
