/*
 * Backs the image preview page with a page class that runs no code of its own on load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using WACommon.Image.Imager;

public partial class Project_ImgPreview : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
