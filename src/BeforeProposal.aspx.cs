/*
 * Shows a reading-guide page and sends the user on to proposal creation only when the agreement
 * checkbox is ticked; otherwise it registers a client-side alert.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using QuasaLia.WACommon.Log;

public partial class Project_BeforeProposal : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
            this.Title = "阅读指引>>创新偶然之戒 – ixlenex";
    }
    protected void btnGOTOProposal_Click(object sender, EventArgs e)
    {
        if (chkAgree.Checked)
        {
            Response.Redirect("CreateProposal.aspx?MainTab=Share");
        }
        else
        {
            Page.RegisterClientScriptBlock("alertdonotagree", "<script>alert('请仔细阅读协议并同意！');</script>");
        }
    }
}
