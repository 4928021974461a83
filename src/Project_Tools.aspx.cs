/*
 * Produces JavaScript that writes one of three project widgets into a page with document.write,
 * chosen by the ToolType query value PV1, PV2 or PV3, for the project named by the ProjectID query
 * value. Each widget branch first calls OutputStyle to emit the shared style sheet, then writes
 * its own markup, with each Response.Write producing one complete document.write statement. Text
 * from the request or the project passes through EncodeForDocumentWrite so it fits inside the
 * single-quoted script strings, while links and image paths are made absolute with the WASite app
 * setting. The project is loaded on every first request, even when no ToolType matches, in which
 * case this code writes nothing.
 */
using System.Web.UI;
using System.Configuration;
using QuasaLia.WADAL.Projects;
public partial class Project_Tools : Page
{
    public Project projectDAL = new Project();
    protected void Page_Load(object sender, System.EventArgs e)
    {
        if (!IsPostBack)
        {
            
                int projectId;
                // A missing or non-numeric ProjectID leaves projectId at 0, which is still used in
                // the lookup.
                int.TryParse(Request["ProjectID"], out projectId);
                // The filter names a single project and [0] takes the first row; an empty result
                // makes the indexer throw, so every ToolType depends on the project existing.
                QuasaLia.WAModel.Common.ProjectShowModel ProjectShow = projectDAL.GetProjectShowModelList("project.ProjectID=" + projectId, 1, 12)[0];
                // Progress is the bar width in pixels: the backed percentage capped at 100, and it
                // is assigned only in the PV1 and PV2 branches.
                int Progress;


                // The three ToolType checks are separate ifs on exact, case-sensitive strings, so
                // at most one branch runs and an unknown value writes no widget.
                if (Request["ToolType"] == "PV3")
                {
                    // PV3 is the smallest widget: the caller-supplied ImageUrl as a 70-pixel
                    // picture, a fixed line of text and a link to BackProject.aspx; it uses
                    // nothing of the project but its ID.
                    OutputStyle();
                    Response.Write("  document.write('<div class=\"webget_priview3\"> ');");
                    // ImageUrl comes straight from the query string, so it is encoded before it
                    // lands in the src attribute inside the script literal.
                    Response.Write("       document.write('<img width=\"70\" height=\"70\" src=\"" + EncodeForDocumentWrite(Request["ImageUrl"]) + "\" style=\"background:#333;\" />  ');");
                    Response.Write("      document.write('  <p>  ');");
                    Response.Write("     document.write('      有您，我的梦会更精彩！<br />成为我的微天使  ');");
                    Response.Write("     document.write('  </p>  ');");
                    // WASite must be present in appSettings; a missing key makes ToString throw,
                    // leaving the script cut off after the writes already made.
                    Response.Write("     document.write('  <a class=\"webget_priview3_link\" href=\"" + System.Configuration.ConfigurationManager.AppSettings["WASite"].ToString() + "/Project/BackProject.aspx?ProjectID=" + ProjectShow.ProjectID + "\">接力</a>  ');");
                    Response.Write("    document.write('</div>  ');");

                }

                if (Request["ToolType"] == "PV1")
                {
                    // PV1 is the tall card: linked project name, picture, a button image linking
                    // to BackProject.aspx, the powerby.png image and a meta row of percentage,
                    // pledged total and days left.
                    OutputStyle();
                    // Each write holds its own complete document.write call, so one element's
                    // markup can span several calls, which the browser inserts in order.
                    Response.Write("  document.write(' <div class=\"webget_priview1\"> ');");
                    Response.Write("  document.write('               <p><a href=\"" + System.Configuration.ConfigurationManager.AppSettings["WASite"].ToString() + "/Project/ProjectDetail.aspx?ProjectID=" + ProjectShow.ProjectID + "\">" + EncodeForDocumentWrite(ProjectShow.ProjectName) + "</a></p> ');");
                    Response.Write("  document.write('               <img src=\"" + EncodeForDocumentWrite(Request["ImageUrl"]) + "\" width=\"200\" height=\"150\" /> ');");
                    Response.Write("  document.write('                 <p class=\"webget_priview1_desc\"> ');");
                    Response.Write("  document.write('                     <a href=\"" + System.Configuration.ConfigurationManager.AppSettings["WASite"].ToString() + "/Project/BackProject.aspx?ProjectID=" + ProjectShow.ProjectID + "\"> ');");
                    Response.Write("  document.write('                          <img src=\"" + System.Configuration.ConfigurationManager.AppSettings["WASite"].ToString() + "/images/widget_btn.gif\" width=\"98\" height=\"35\" style=\"margin-top:20px;\" /> ');");
                    Response.Write("  document.write('                     </a> ');");
                    Response.Write("  document.write('                   <img src=\"" + System.Configuration.ConfigurationManager.AppSettings["WASite"].ToString() + "/images/powerby.png\" width=\"100\" height=\"26\" align=\"right\" style=\"margin-top:20px; margin-right:-10px;\" /> ');");
                    Response.Write("  document.write('                 </p> ');");
                    Response.Write("  document.write('                 <p class=\"webget_priview1_meta\"> ');");
                    // Capping keeps the bar on its 100-pixel scale; at 135 percent backing, the
                    // image is 100 wide.
                    if (ProjectShow.TotalBackPercentage > 100)
                    {
                        Progress = 100;
                    }
                    else
                    {
                        Progress = ProjectShow.TotalBackPercentage;
                    }
                    Response.Write("  document.write('     <span class=\"processbar\"><img src=\"" + System.Configuration.ConfigurationManager.AppSettings["WASite"].ToString() + "/images/project_process2.gif\" width=\"" + Progress + "\" height=\"8\" /></span>');");
                    // The label shows the uncapped percentage, so it can read above 100 while the
                    // bar stays full.
                    Response.Write("  document.write('                   <b>" + ProjectShow.TotalBackPercentage + "%<br />已资助比例</b> ');");
                    Response.Write("  document.write('                  <b>￥" + ProjectShow.TotalBack + "<br />承诺金额</b> ');");
                    Response.Write("  document.write('                  <b>" + ProjectShow.DueDays.ToString() + "<br />剩余天数</b> ');");
                    Response.Write("  document.write('               </p> ');");
                    Response.Write("  document.write('           </div> ');");

                }

                if (Request["ToolType"] == "PV2")
                {
                    // PV2 is the wide card: a 280x210 picture, name, creator, description, address
                    // and category links, then progress, backer count and days left.
                    OutputStyle();

                    // The runat and id attributes are written as plain text into client markup,
                    // where the browser gives runat no meaning.
                    Response.Write("  document.write('      <div class=\"webget_priview2\" runat=\"server\" id=\"divPreview2\"> ');");
                    Response.Write("  document.write('           <div class=\"webget_priview2_avatar\"><img width=280 height=210 src=\"" + EncodeForDocumentWrite(Request["ImageUrl"]) + "\" /></div> ');");
                    Response.Write("  document.write('            <div class=\"webget_priview2_meta\"> ');");
                    Response.Write("  document.write('                <b class=\"webget_priview2_name\">" + EncodeForDocumentWrite(ProjectShow.ProjectName) + "</b><br /> ');");
                    Response.Write("  document.write('                <span style=\"color:#999;\">由" + EncodeForDocumentWrite(ProjectShow.UserName) + "创建</span> ');");
                    Response.Write("  document.write('            <p class=\"webget_priview2_desc\">" + EncodeForDocumentWrite(ProjectShow.ProjectDescription) + "</p> ');");                    
                    Response.Write("  document.write('          <p> ');");
                    Response.Write("  document.write('            <a class=\"webget_priview2_addr\" href=\"#\">" + EncodeForDocumentWrite(ProjectShow.Address) + "</a> ');");
                    // The HTML comment opened at the end of this write is closed in the next one,
                    // so the image link between them is not displayed.
                    Response.Write("  document.write('            <a class=\"webget_priview2_class\" href=\"#\">" + EncodeForDocumentWrite(ProjectShow.Category) + "</a><!-- ');");
                    Response.Write("  document.write('             <a style=\"position:relative; right:-150px; bottom:-2px;\"><img src=\"" + System.Configuration.ConfigurationManager.AppSettings["WASite"].ToString() + "/images/powerby.png\" width=\"100\" height=\"26\" /></a>--> ');");
                    Response.Write("  document.write('           </p> ');");
                    Response.Write("  document.write('           <div class=\"webget_priview2_process\"> ');");
                    
                    // This is the same cap as the PV1 bar, on a bar 10 pixels high.
                    if (ProjectShow.TotalBackPercentage > 100)
                    {
                        Progress = 100;
                    }
                    else
                    {
                        Progress = ProjectShow.TotalBackPercentage;
                    }
                    Response.Write("  document.write('           <span class=\"processbar\"><img src=\"" + System.Configuration.ConfigurationManager.AppSettings["WASite"].ToString() + "/images/project_process2.gif\" width=\"" + Progress + "\" height=\"10\" style=\"margin-bottom:5px;\"  /></span><br />  ');");
                    // The pledged total and the uncapped percentage are written as the model gives
                    // them, without passing through EncodeForDocumentWrite.
                    Response.Write("  document.write('               <span style=\"float:left;\"><b style=\"color:#000;\">" + ProjectShow.TotalBack + "</b> 承诺</span><span style=\"float:right;\"><b style=\"color:#000;\">" + ProjectShow.TotalBackPercentage + "%</b>的承诺</span> ');");
                    Response.Write("  document.write('           </div> ');");
                    Response.Write("  document.write('           <div class=\"webget_priview2_support\"> ');");
                    Response.Write("  document.write('              <b style=\"color:#000;\">" + ProjectShow.TotalBackCount.ToString() + "</b><br />支持者 ');");
                    Response.Write("  document.write('           </div> ');");
                    Response.Write("  document.write('          <div class=\"webget_priview2_day\"> ');");
                    Response.Write("  document.write('               <b style=\"color:#000;\">" + ProjectShow.DueDays.ToString() + "</b><br />后结束 ');");
                    Response.Write("  document.write('          </div> ');");
                    Response.Write("  document.write('       </div> ');");
                    Response.Write("  document.write('       </div> ');");

                }
            
        }

    }

    /// <summary>
    /// Makes a value fit inside a single-quoted JavaScript string whose content document.write
    /// inserts as HTML: it HTML-encodes first, then escapes what would end or break the literal,
    /// and null becomes an empty string. Backslashes are doubled first so the ones added for quotes
    /// and line breaks are not doubled again; C:\dir followed by a line feed and x becomes
    /// C:\\dir\nx, with backslash-n as two characters. U+2028 and U+2029 count as line breaks in
    /// JavaScript source, so they are escaped as well.
    /// </summary>
    private static string EncodeForDocumentWrite(string value)
    {
        if (value == null)
        {
            return string.Empty;
        }
        return System.Web.HttpUtility.HtmlEncode(value)
            .Replace("\\", "\\\\")
            .Replace("'", "\\'")
            .Replace("\r", "\\r")
            .Replace("\n", "\\n")
            .Replace("\u2028", "\\u2028")
            .Replace("\u2029", "\\u2029");
    }

    /// <summary>
    /// Emits a style element as a series of document.write calls, with rules for all three widget
    /// classes whatever ToolType asked for; background images use absolute WASite URLs. Each widget
    /// branch calls it once, so a response carries one copy.
    /// </summary>
    private void OutputStyle()
    {
        Response.Write("  document.write('  <style type=\"text/css\"> ');");
        Response.Write("   document.write('    a { color:#55a4f2; text-decoration:none; } ');");
        Response.Write("   document.write('    img { border:0; } ');");
        Response.Write("    document.write('    .webget_priview1 { width:222px; height:382px; float:left; background:url(" + System.Configuration.ConfigurationManager.AppSettings["WASite"].ToString() + "/images/hero_new_project_bg.gif) no-repeat; margin:0 8px; padding-top:10px; text-align:center; font-size:13px;  font-weight:bold; } ');");
        Response.Write("    document.write('    .webget_priview1 p { margin:5px 0; text-align:justify; padding:0 35px; } ');");
        Response.Write("   document.write('     p.webget_priview1_desc { height:120px; overflow:hidden; line-height:20px; text-align:center; } ');");
        Response.Write("    document.write('     a.webget_priview1_addr { width:155px; height:13px; padding-left:10px; background:url(" + System.Configuration.ConfigurationManager.AppSettings["WASite"].ToString() + "/images/addr_icon.gif) no-repeat; color:#111; font-weight:bold; } ');");
        Response.Write("    document.write('     a.webget_priview1_addr:hover { background:url(" + System.Configuration.ConfigurationManager.AppSettings["WASite"].ToString() + "/images/addr_icon_h.gif) no-repeat; } ');");
        Response.Write("    document.write('     a.webget_priview1_class { width:155px; height:13px; padding-left:10px; background:url(" + System.Configuration.ConfigurationManager.AppSettings["WASite"].ToString() + "/images/class_icon.gif) no-repeat; color:#111; font-weight:bold; } ');");
        Response.Write("    document.write('     a.webget_priview1_class:hover { background:url(" + System.Configuration.ConfigurationManager.AppSettings["WASite"].ToString() + "/images/class_icon_h.gif) no-repeat; } ');");
        Response.Write("    document.write('    p.webget_priview1_meta { height:49px; padding:10px 10px 0 10px; } ');");
        Response.Write("   document.write('      p.webget_priview1_meta b { float:left; padding:0px 3px 0 3px; margin:0; color:#666; text-align:center; font-size:12px; } ');");
        Response.Write("   document.write('     .webget_priview2 { width:800px; height:211px; padding:15px; background:url(" + System.Configuration.ConfigurationManager.AppSettings["WASite"].ToString() + "/images/p_l_bg.gif) no-repeat; clear:both; font-weight:bold;color:#95d441; font-size:13px; } ');");
        Response.Write("   document.write('    .webget_priview2_avatar { width:280px; height:210px; background:#333; float:left; } ');");
        // The underscore-prefixed declarations are the well-known hack read only by old Internet
        // Explorer versions, which get a different background position here.
        Response.Write("  document.write('     .webget_priview2_meta { float:left; margin-left:20px; margin-top:10px; line-height:20px; width:370px; height:auto; overflow:hidden; background:url(" + System.Configuration.ConfigurationManager.AppSettings["WASite"].ToString() + "/images/powerby.png) no-repeat right 70%; _background:url(" + System.Configuration.ConfigurationManager.AppSettings["WASite"].ToString() + "/images/powerby.png) no-repeat right 62%; } ');");
        Response.Write("  document.write('    .webget_priview2_meta b { font-size:16px; color:#55a4f2; } ');");
        Response.Write("  document.write('     a.webget_priview2_addr { width:155px; display:inline-block; height:13px; padding-left:10px; background:url(" + System.Configuration.ConfigurationManager.AppSettings["WASite"].ToString() + "/images/addr_icon.gif) no-repeat left 50%; color:#999; font-weight:bold; position:relative; top:10px; } ');");
        Response.Write("  document.write('    a.webget_priview2_addr:hover { background:url(" + System.Configuration.ConfigurationManager.AppSettings["WASite"].ToString() + "/images/addr_icon_h.gif) no-repeat left 50%; color:#55a4f2; } ');");
        Response.Write("  document.write('     a.webget_priview2_class { width:155px; height:13px; padding-left:10px; background:url(" + System.Configuration.ConfigurationManager.AppSettings["WASite"].ToString() + "/images/class_icon.gif) no-repeat left 50%; color:#999; font-weight:bold; position:relative; top:10px; } ');");
        Response.Write(" document.write('     a.webget_priview2_class:hover { background:url(" + System.Configuration.ConfigurationManager.AppSettings["WASite"].ToString() + "/images/class_icon_h.gif) no-repeat left 50%; color:#55a4f2; } ');");
        Response.Write(" document.write('      .webget_priview2_desc { height:58px; _height:45px; overflow:hidden; } ');");
        Response.Write(" document.write('     .webget_priview2_process { width:201px; padding-top:10px; float:left; font-size:13px; font-weight:bold; color:#999; line-height:20px; } ');");
        Response.Write(" document.write('     .webget_priview2_support { margin-left:18px; padding-top:5px; float:left; text-align:center; font-size:13px; font-weight:bold; color:#999; line-height:20px; } ');");
        Response.Write(" document.write('    .webget_priview2_day { margin-left:22px; padding-top:5px; float:left; font-size:13px; font-weight:bold; color:#999; line-height:20px; } ');");
        Response.Write(" document.write('    .webget_priview3 { width:280px; height:106px; padding:10px; background:url(" + System.Configuration.ConfigurationManager.AppSettings["WASite"].ToString() + "/images/priview3.gif) no-repeat; font-weight:bold; color:#95d441; font-size:13px; } ');");
        Response.Write(" document.write('    .webget_priview3 img { float:left; margin-right:10px; } ');");
        Response.Write(" document.write('   .webget_priview3 p { float:left; width:160px; margin:0; } ');");
        Response.Write(" document.write('   a.webget_priview3_link { width:77px; height:26px;float:left; background:url(" + System.Configuration.ConfigurationManager.AppSettings["WASite"].ToString() + "/images/btn.gif) no-repeat; display:block; line-height:26px; color:#fff; font-weight:bold; text-align:center; margin-top:10px } ');");
        // The closing tag has to stay last, since every rule above is written as separate
        // document.write calls into the same style element.
        Response.Write(" document.write('    </style>  ');");
    }
}
