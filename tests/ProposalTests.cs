/// <summary>
/// Checks the steps before creating a proposal or project. The agreement page goes on only when its
/// box is ticked. The creation-code page opens project creation only for a known, unused, unexpired
/// code.
/// </summary>
public class ProposalTests : SiteTest
{
    [Fact]
    public async Task BeforeProposal_GoesOnOnlyWhenAgreed()
    {
        Page page = await Get("BeforeProposal.aspx");
        Page agreed = await PostBack(page, new() { ["chkAgree"] = "on", ["btnGOTOProposal"] = "继续" });
        Assert.Equal(Address + "/CreateProposal.aspx?MainTab=Share", agreed.Location);

        Page refused = await PostBack(page, new() { ["btnGOTOProposal"] = "继续" });
        Assert.Null(refused.Location);
        Assert.Contains("<script>alert('请仔细阅读协议并同意！');</script>", refused.Html);
    }

    [Fact]
    public async Task CreationCode_UnusedAndUnexpired_OpensCreateProject()
    {
        Page page = await Get("CreationCodeCheck.aspx");
        // The code is posted with spaces around it and arrives trimmed in the redirect.
        Page result = await PostBack(page, new() { ["txtCreationCode"] = " GOOD ", ["ibtnGoCreateProject"] = "创建项目" });
        Assert.Equal(Address + "/CreateProject.aspx?CreationCode=GOOD", result.Location);
    }

    [Fact]
    public async Task CreationCode_UnknownUsedOrExpired_Alerts()
    {
        Page page = await Get("CreationCodeCheck.aspx");
        // One code each for unknown, already used and expired; all three get the same alert.
        foreach (string code in new[] { "NOPE", "USED", "OLD" })
        {
            Page result = await PostBack(page, new() { ["txtCreationCode"] = code, ["ibtnGoCreateProject"] = "创建项目" });
            Assert.Null(result.Location);
            Assert.Contains("alert('创建码不存在或者已经过期，请重新输入！')", result.Html);
        }
    }
}
