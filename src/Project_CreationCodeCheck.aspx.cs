/*
 * Checks a typed project creation code and sends the user to project creation when the code is
 * valid, otherwise registers a browser alert.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using QuasaLia.WADAL.Projects;
using QuasaLia.WAModel.Projects;

public partial class Project_CreationCodeCheck : System.Web.UI.Page
{
    QuasaLia.WADAL.Projects.ProjectCreationCode pccDAL = new QuasaLia.WADAL.Projects.ProjectCreationCode();

    protected void Page_Load(object sender, EventArgs e)
    {

    }
    protected void ibtnGoCreateProject_Click(object sender, EventArgs e)
    {
        QuasaLia.WAModel.Projects.ProjectCreationCode pcc = pccDAL.GetModel(txtCreationCode.Text.Trim());

        // A redirect happens only when the trimmed code exists, is not used and its ExpiredDate is
        // now or later, so an expiry equal to the current moment still passes; every other outcome
        // falls through to the alert below.
        if (pcc != null)
        {
            if (!pcc.IsUsed)
            {
                if (pcc.ExpiredDate >= DateTime.Now)
                {
                    Response.Redirect("CreateProject.aspx?CreationCode=" + pcc.CreateCode);
                    return;
                }
            }
        }

        ClientScript.RegisterClientScriptBlock(typeof(System.Web.UI.Page), "creationcodedoesnotexist", "<script>alert('创建码不存在或者已经过期，请重新输入！');</script>");
    }
}
