/*
 * Shows a public promotion page for one project: a summary of its figures, up to three ad photos,
 * and HTML snippets that link back to the project's detail page. Everything is filled on the first
 * GET from the numeric ProjectID in the query string. The id and loaded data are kept in
 * ViewState-backed properties. Any exception during loading is logged, and the page still renders
 * with whatever was filled before the failure.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using QuasaLia.WACommon.Log;
using QuasaLia.WADAL.Projects;
using QuasaLia.WAModel.Projects;
using QuasaLia.WADAL.Users;
using QuasaLia.WADAL.Common;
using QuasaLia.WAModel.Common;
using QuasaLia.WAModel.Users;
using QuasaLia.WAModel.Management;
using System.Configuration;

public partial class Project_ProjectTools : System.Web.UI.Page
{
    public QuasaLia.WADAL.Projects.Project projectDAL = new QuasaLia.WADAL.Projects.Project();
    QuasaLia.WADAL.Projects.ProjectADPhoto adDAL = new QuasaLia.WADAL.Projects.ProjectADPhoto();
    /// <summary>
    /// 项目ID
    /// </summary>
    public int ProjectID
    {
        get
        {
            if (ViewState["ProjectID"] != null)
                return int.Parse(ViewState["ProjectID"].ToString());
            return 0;
        }
        set
        {
            ViewState["ProjectID"] = value;
        }
    }

    /// <summary>
    /// When nothing is stored, the getter returns a new empty ProjectShowModel each time without
    /// putting it in ViewState.
    /// </summary>
    public ProjectShowModel ProjectModel
    {
        get
        {
            if (ViewState["ProjectModel"] != null)
            {
                return ViewState["ProjectModel"] as ProjectShowModel;
            }
            return new ProjectShowModel();
        }
        set
        {
            ViewState["ProjectModel"] = value;
        }
    }

    /// <summary>
    /// The project's ad photo address, or an empty string before it has been set.
    /// </summary>
    public string ADPhoto
    {
        get
        {
            if (ViewState["ADPhoto"] != null)
                return ViewState["ADPhoto"].ToString();
            return string.Empty;
        }
        set
        {
            ViewState["ADPhoto"] = value;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Request["ProjectID"] != null)
            {
                try
                {
                    int projectId;
                    // A ProjectID that is not an integer skips loading altogether, leaving every
                    // control at its markup default.
                    if (int.TryParse(Request["ProjectID"], out projectId))
                    {
                        ProjectID = projectId;

                        // The site base URL from configuration is placed in a hidden field with
                        // the id, so the page's client code can build links from them.
                        hfQuasaLias.Value = ConfigurationManager.AppSettings["WASite"].ToString();
                        hfProjectID.Value = projectId.ToString();

                        QuasaLia.WAModel.Projects.Project p = projectDAL.GetModel(projectId);
                        pt1.Project = p;

                        // The page title is the encoded ad text rather than the project name.
                        this.Title = HttpUtility.HtmlEncode(p.ADContent);
                        ADPhoto = p.ADPhoto;

                        ShowProjectModel();
                        BindADPhotoList();

                        ShowImageTools();
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteErrorLog(ex);
                }
            }
        }
    }

    /// <summary>
    /// Builds two HTML snippets as text. Each is an anchor to ProjectDetail.aspx for this project,
    /// wrapping a fixed-size image hosted on the configured site, and both use the same link with
    /// different images.
    /// </summary>
    private void ShowImageTools()
    {
        txtImageTool1.Text = "<a  href=\""
            + ConfigurationManager.AppSettings["WASite"].ToString()
            + "/Project/ProjectDetail.aspx?ProjectID=" + ProjectID + "\">"
            + "<img  width=\"180\" height=\"123\" src=\""
            + ConfigurationManager.AppSettings["WASite"].ToString()
            + "/images/zhilv.png\"></a>";


        txtImageTool2.Text = "<a  href=\""
            + ConfigurationManager.AppSettings["WASite"].ToString()
            + "/Project/ProjectDetail.aspx?ProjectID=" + ProjectID + "\">"
            + "<img  width=\"137\" height=\"77\" src=\""
            + ConfigurationManager.AppSettings["WASite"].ToString()
            + "/images/jieli.png\"></a>";
    }

    /// <summary>
    /// Takes the first element of the list returned for this ProjectID. Text fields are
    /// HTML-encoded before display, while the numeric figures are shown with ToString.
    /// </summary>
    private void ShowProjectModel()
    {
        ProjectShowModel p = projectDAL.GetProjectShowModelList("project.ProjectID=" + ProjectID, 1, 1)[0];
        ProjectModel = p;
        lblProjectName1.Text = HttpUtility.HtmlEncode(p.ProjectName);
        lblDueDays1.Text = p.DueDays.ToString();
        lblProjectBackPercentage1.Text = p.TotalBackPercentage.ToString();
        lblTotalBackAmount1.Text = p.TotalBack.ToString();

        lblBackCount2.Text = p.TotalBackCount.ToString();
        lblDueDays2.Text = p.DueDays.ToString();
        lblProjectAddr2.Text = HttpUtility.HtmlEncode(p.Address);
        lblProjectCategory2.Text = HttpUtility.HtmlEncode(p.Category);
        lblProjectDesc2.Text = HttpUtility.HtmlEncode(p.ProjectDescription);
        lblProjectName2.Text = HttpUtility.HtmlEncode(p.ProjectName);
        lblProjectOwner2.Text = HttpUtility.HtmlEncode(p.UserName);
        lblTotalBack2.Text = p.TotalBack.ToString();
        lblTotalBackPercentage2.Text = p.TotalBackPercentage.ToString();
    }
    /// <summary>
    /// Binds at most three ad photos in row order. The first image keeps its markup visibility, the
    /// second and third are made visible only when their rows exist, and any further rows are
    /// ignored; for example, two rows fill adphoto1 and adphoto2.
    /// </summary>
    private void BindADPhotoList()
    {
        System.Data.DataTable adPhotolist = adDAL.GetList("ProjectID=" + ProjectID).Tables[0];
        if (adPhotolist.Rows.Count > 0)
        {
            adphoto1.ImageUrl = adPhotolist.Rows[0]["Addr"].ToString();
        }
        if (adPhotolist.Rows.Count > 1)
        {
            adphoto2.Visible = true;
            adphoto2.ImageUrl = adPhotolist.Rows[1]["Addr"].ToString();
        }
        if (adPhotolist.Rows.Count > 2)
        {
            adphoto3.Visible = true;
            adphoto3.ImageUrl = adPhotolist.Rows[2]["Addr"].ToString();
        }
    }
}
