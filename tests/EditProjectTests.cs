/*
 * Drives the edit page of project 1 as its owner, user 1, through the base class's sign-in,
 * request and postback helpers, then checks the HTML or the database. Snapshot reduces the
 * project's rewards, FAQs, ad photos and text fields to one string. One comparison therefore
 * checks a save, and a failed save can be compared with the state before it. The upload test
 * checks the files on disk and reads each JPEG's size from its frame header.
 */
using System.Net;

public class EditProjectTests : SiteTest
{
    const string Url = "EditProject.aspx?ProjectID=1";

    /// <summary>
    /// Parts are joined by ' / ', and string_agg with ORDER BY keeps each list in a fixed order. A
    /// part with no rows for the project makes the whole string NULL.
    /// </summary>
    const string Snapshot = "SELECT (SELECT string_agg(RewardID || ':' || Amount || ':' || Description || ':' || Quantity, '|' ORDER BY RewardID) FROM projectreward WHERE ProjectID=1)"
        + " || ' / ' || (SELECT string_agg(Sequnce || ':' || QuestionTitle || ':' || Answer, '|' ORDER BY Sequnce) FROM projectfaq WHERE ProjectID=1)"
        + " || ' / ' || (SELECT string_agg(Addr, '|' ORDER BY PhotoID) FROM projectadphoto WHERE ProjectID=1)"
        + " || ' / ' || (SELECT concat_ws('|', Description, DetailDesc, VideoCode, ADContent, ADPhoto, BackEmail, CancelEmail) FROM project WHERE ProjectID=1)";

    static Dictionary<string, string> Save(string rewards)
    {
        // FAQs are posted in the order Q2, Q3, Q1; the save test expects them renumbered 1 to 3 in
        // that order.
        return new()
        {
            ["RewardInfo"] = rewards,
            ["FAQInfo"] = """[{"title":"Q2","answer":"A2"},{"title":"Q3","answer":"A3"},{"title":"Q1","answer":"A1"}]""",
            ["ADInfo"] = """[{"toolPhotoAddr":"ad/3.jpg"}]""",
            ["ProjectDesc"] = "New desc", ["ProjectDescDetail"] = "New detail", ["VideoCode"] = "video-2", ["ADContent"] = "New ad",
            ["ADForwardPhotoAddr"] = "ad/f2.jpg", ["BackEmailContent"] = "New back", ["CancelEmailContent"] = "New cancel",
        };
    }

    async Task<Page> Open()
    {
        await SignIn(1);
        return await Get(Url);
    }

    [Fact]
    public async Task SignedOutOrNotTheOwner_GoesToLogin()
    {
        await AssertOnlyTheOwnerGetsIn(Url);
    }

    [Fact]
    public async Task Show_FillsTheProjectItsHelpTextsRewardsFaqsAndAdPhotos()
    {
        string html = (await Open()).Html;
        string help = (string)Execute("SELECT string_agg(Content, '|') FROM pagemaintenance WHERE PageKey LIKE 'PROJECT\\_CREATE\\_EDIT\\_%'");
        Assert.Equal(5, help.Split('|').Length);
        foreach (string text in help.Split('|').Concat(new[] { ">Smart Pot<", ">广东 深圳<", ">editor-li<", ">科技<", ">A pot that waters itself<", ">Detail of the pot<",
            "\"video-1\"", ">Back the pot<", "\"ad/forward.jpg\"", ">Thanks for backing<", ">Sorry to see you go<" }))
            Assert.Contains(text, html);
        // Each reward row ends with its back count: reward 1 has one backing and reward 2 has
        // none.
        Assert.Matches("<tr data-id=\"1\">.*value=\"600.00\".*value=\"T-shirt\".*value=\"10\".*<td>1</td>", html);
        Assert.Matches("<tr data-id=\"2\">.*value=\"Thank-you card\".*<td>0</td>", html);
        Assert.Matches("(?s)value=\"Q1\".*>A1<.*value=\"Q2\".*>A2<.*value=\"ad/1.jpg\".*value=\"ad/2.jpg\"", html);
    }

    [Fact]
    public async Task Save_DeletesUpdatesAndAddsRewards_ReplacesFaqsInOrderAndAdPhotos_UpdatesTexts()
    {
        // Reward 2 is left out and so deleted. Rewards 1 and 3 are changed in place, and id 0
        // inserts a new reward that takes the next id, 4.
        Page result = await PostBack(await Open(), Save("""
            [{"rewardid":1,"amount":700,"description":"T-shirt XL","quantity":8},
             {"rewardid":3,"amount":50,"description":"Postcard","quantity":5},
             {"rewardid":0,"amount":200,"description":"Poster","quantity":20}]
            """));
        Assert.Equal(Address + "/Account/Settings.aspx?tab=projectlist", result.Location);
        Assert.Equal("1:700.00:T-shirt XL:8|3:50.00:Postcard:5|4:200.00:Poster:20 / 1:Q2:A2|2:Q3:A3|3:Q1:A1 / ad/3.jpg"
            + " / New desc|New detail|video-2|New ad|ad/f2.jpg|New back|New cancel", Execute(Snapshot));
    }

    [Fact]
    public async Task Save_ARewardIdOfAnotherProjectOrOfNone_AddsANewReward()
    {
        Execute("INSERT INTO projectreward (ProjectID, Amount, Description, Quantity) VALUES (2, 5, 'Other', 1)");
        await PostBack(await Open(), Save("""[{"rewardid":4,"amount":9,"description":"Mine","quantity":1},{"rewardid":99,"amount":8,"description":"Gone","quantity":2}]"""));
        // Reward 4 belongs to project 2 and 99 does not exist, so both entries are inserted as new
        // rewards 5 and 6 under project 1. Rewards 1 to 3 were not posted and are deleted, while
        // reward 4 is untouched.
        Assert.Equal("4:2:Other|5:1:Mine|6:1:Gone", Execute("SELECT string_agg(RewardID || ':' || ProjectID || ':' || Description, '|' ORDER BY RewardID) FROM projectreward"));
    }

    [Fact]
    public async Task Save_FailingInsideTheTransaction_LeavesTheProjectAsItWas()
    {
        object before = Execute(Snapshot);
        // The second reward's amount is too large to store, so its insert fails after reward 1 has
        // already been changed. An unchanged snapshot shows the whole save rolled back.
        Page result = await PostBack(await Open(), Save("""[{"rewardid":1,"amount":700,"description":"T-shirt XL","quantity":8},{"rewardid":0,"amount":100000000000000000,"description":"too much","quantity":1}]"""));
        Assert.Equal(HttpStatusCode.InternalServerError, result.Status);
        Assert.Equal(before, Execute(Snapshot));
    }

    [Fact]
    public async Task Upload_SavesTheOriginalAndFourJpegSizes_AndCallsBack()
    {
        string folder = Path.Combine(Root, "src", "ProjectPics");
        // Old C111 files are removed first, so the checks below only see files written by this
        // upload.
        foreach (string old in Directory.GetFiles(folder, "C111*"))
            File.Delete(old);
        Page result = await PostBack(await Open(), new(), "ProjectAvatar", File.ReadAllBytes(Path.Combine(Root, "tests", "avatar.jpg")));
        Assert.StartsWith("<script>parent.callbackUpload({", result.Html);
        Assert.True(File.Exists(Path.Combine(folder, "C111_Original.jpg")));
        foreach (var (width, height) in new[] { (280, 210), (200, 150), (140, 105), (105, 80) })
        {
            string path = $"ProjectPics/C111{width}X{height}.jpg";
            Assert.Contains($"\"fileName{width}X{height}path\":\"{path}\"", result.Html);
            Assert.Equal((width, height), JpegSize(File.ReadAllBytes(Path.Combine(Root, "src", path))));
        }
    }

    [Fact]
    public async Task ImgPreview_Opens()
    {
        Assert.Equal(HttpStatusCode.OK, (await Get("ImgPreview.aspx")).Status);
    }

    static (int, int) JpegSize(byte[] jpeg)
    {
        // Segments start after the 2-byte start-of-image marker. Each step skips 2 marker bytes
        // plus the big-endian segment length, until it reaches a baseline (C0) or progressive (C2)
        // frame header. That header holds the height at offsets 5-6 and the width at 7-8, which
        // are returned as (width, height).
        int i = 2;
        while (jpeg[i + 1] != 0xC0 && jpeg[i + 1] != 0xC2)
            i += 2 + (jpeg[i + 2] << 8 | jpeg[i + 3]);
        return (jpeg[i + 7] << 8 | jpeg[i + 8], jpeg[i + 5] << 8 | jpeg[i + 6]);
    }
}
