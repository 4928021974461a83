/*
 * Builds the page for sharing a project. On first load it fills a six-project image slider,
 * decides whether the share button is active for the current user and shows up to three
 * recommended companies. The share button itself only redirects, either to login or to the
 * proposal start page, depending on whether the user is signed in.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;

using WACommon.Web;
using QuasaLia.WAModel.Projects;
using QuasaLia.WADAL.Projects;
using QuasaLia.WAModel.Common;
using QuasaLia.WADAL.Common;

public partial class Project_ShareProject : BasePage
{
    QuasaLia.WADAL.Projects.Project projectDAL = new QuasaLia.WADAL.Projects.Project();
    QuasaLia.WADAL.Projects.ProjectProposal proposalDAL = new QuasaLia.WADAL.Projects.ProjectProposal();
    QuasaLia.WADAL.Projects.ProjectCreationCode pccDAL = new QuasaLia.WADAL.Projects.ProjectCreationCode();
    QuasaLia.WADAL.Common.Company companyDAL = new QuasaLia.WADAL.Common.Company();

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Title = "创新偶然之戒 - 微天使";
            ShowProjects();

            InitialPage();

            ShowCompanys();
        }
    }

    private void InitialPage()
    {
        System.Data.DataTable dtPublishedProjects = projectDAL.GetList("Status='" + ProjectStatus.Published.ToString() + "' AND UserID=" + CurrentUser.UserId).Tables[0];
        System.Data.DataTable dtUnCheckedProposals = proposalDAL.GetList("Status='" + ProposalStatus.UnChecked.ToString() + "' AND UserID=" + CurrentUser.UserId).Tables[0];
        System.Data.DataTable dtCreationCodes = pccDAL.GetList("UserID=" + CurrentUser.UserId + " AND IsUsed=0").Tables[0];

        // Any published project, unchecked proposal or unused creation code of the user disables
        // the button; an OnClientClick that returns false stops the browser from posting back, and
        // the CSS class changes its look.
        if (dtPublishedProjects.Rows.Count > 0 || dtUnCheckedProposals.Rows.Count > 0 || dtCreationCodes.Rows.Count>0)
        {
            lbtnShareProject.OnClientClick = "return false;";
            lbtnShareProject.CssClass = "ok_share_disabled";
        }
        else
        {
            lbtnShareProject.CssClass = "ok_share";
        }
    }

    private void ShowCompanys()
    {
        // Asks for at most three recommended companies, highest CompanyID first; the cumulative
        // checks fill one control per company found, so two results leave the third control unset.
        List<QuasaLia.WAModel.Common.Company> companyList = companyDAL.GetModelList(3, "Recommended=1", "CompanyID Desc");

        if (companyList.Count > 0)
        {
            UCCopmanyItem1.Company = companyList[0];
        }
        if (companyList.Count > 1)
        {
            UCCopmanyItem2.Company = companyList[1];
        }

        if (companyList.Count > 2)
        {
            UCCopmanyItem3.Company = companyList[2];
        }
    }

    private void ShowProjects()
    {
        List<ProjectShowModel> projectShowModelList = projectDAL.GetProjectShowModelListByRecommendCategory(RecommendCategory.ShareProject.ToString());

        // Fewer than six recommended projects leaves the slider and the main image empty; from a
        // longer list, only the first six are used.
        if (projectShowModelList.Count < 6)
        {
            return;
        }

        List<string> slideImgs = new List<string>();
        List<ProjectShowModel> projectCols = new List<ProjectShowModel>();

        // Both repeaters are bound from lists built in this one loop, so item i of the focus list
        // and image i of the slide list belong to the same project; the first image also becomes
        // the picture shown at start.
        for (int i = 0; i < 6; i++)
        {
            projectCols.Add(projectShowModelList[i]);

            if (i == 0)
            {
                imgShowing.ImageUrl = "ProjectPics/" + projectShowModelList[i].CreationCode + projectShowModelList[i].CategoryID + projectShowModelList[i].UserID + "280X210.jpg";
            }

            slideImgs.Add("ProjectPics/" + projectShowModelList[i].CreationCode + projectShowModelList[i].CategoryID + projectShowModelList[i].UserID + "280X210.jpg");
        }

        repFocusList.DataSource = projectCols;
        repFocusList.DataBind();

        repImgList.DataSource = slideImgs;
        repImgList.DataBind();
    }

    protected void lbtnShareProject_Click(object sender, EventArgs e)
    {
        if (!CurrentUser.IsAuthenticated)
        {
            Response.Redirect("../Account/LoginFromShare.aspx?Action=SHAREPROJECT&MainTab=Share");
        }
        else
        {
            Response.Redirect("BeforeProposal.aspx?MainTab=Share");
        }
    }
}
