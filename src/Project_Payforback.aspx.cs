/*
 * Shows a confirmation for one project back record, found by the BackID query value on first load,
 * with its project, the project owner, the chosen reward and up to four projects from the same
 * category. ShowBack fills every control once and saves the project's ID and ad photo in view
 * state, so those values survive postbacks. The message button reads that saved ProjectID to
 * address the project owner, so it depends on a first load that ran ShowBack.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;

using WACommon.Web;
using QuasaLia.WADAL.Projects;
using QuasaLia.WAModel.Projects;
using QuasaLia.WADAL.Users;
using QuasaLia.WAModel.Users;
using QuasaLia.WADAL.Common;
using QuasaLia.WAModel.Common;

public partial class Project_Payforback : BasePage
{
    QuasaLia.WADAL.Projects.Project projectDAL = new QuasaLia.WADAL.Projects.Project();
    QuasaLia.WADAL.Projects.ProjectBack backDAL = new QuasaLia.WADAL.Projects.ProjectBack();
    QuasaLia.WADAL.Projects.ProjectReward rewardDAL = new QuasaLia.WADAL.Projects.ProjectReward();
    QuasaLia.WADAL.Users.User userDAL = new QuasaLia.WADAL.Users.User();
    QuasaLia.WADAL.Common.Location dalLoc = new QuasaLia.WADAL.Common.Location();
    QuasaLia.WADAL.Users.Message msgDAL = new QuasaLia.WADAL.Users.Message();

    /// <summary>
    /// Kept in view state because page fields are lost between requests; returns 0 until ShowBack
    /// has stored a value.
    /// </summary>
    public int ProjectID
    {
        get
        {
            if (ViewState["ProjectID"] != null)
            {
                return int.Parse(ViewState["ProjectID"].ToString());
            }
            return 0;
        }

        set
        {
            ViewState["ProjectID"] = value;
        }
    }

    public string ADPhoto
    {
        get
        {
            if (ViewState["ADPhoto"] != null)
            {
                return ViewState["ADPhoto"].ToString();
            }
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
            // Data is loaded only on the first request that carries a BackID; a value that is not
            // an integer makes int.Parse throw, and postbacks keep the controls' view-state
            // contents instead of reloading.
            if (Request["BackID"] != null)
            {
                ShowBack(int.Parse(Request["BackID"]));
            }
        }
    }

    private void ShowBack(int backId)
    {
        QuasaLia.WAModel.Projects.ProjectBack back = backDAL.GetModel(backId);
        // ProjectID here, and RewardID below, are nullable; .Value throws if the back row has
        // none.
        QuasaLia.WAModel.Projects.Project project = projectDAL.GetModel(back.ProjectID.Value);

        List<ProjectShowModel> similarProjects = projectDAL.GetProjectShowModelList("CategoryID=" + project.CategoryID, 1, 4);

        // Only exact counts from one to four fill the item controls, with slot i taking element i,
        // so an empty list leaves all four unset.
        if (similarProjects.Count == 1)
        {
            UCProject1.Project = similarProjects[0];
        }

        if (similarProjects.Count == 2)
        {
            UCProject1.Project = similarProjects[0];
            UCProject2.Project = similarProjects[1];
        }

        if (similarProjects.Count == 3)
        {
            UCProject1.Project = similarProjects[0];
            UCProject2.Project = similarProjects[1];
            UCProject3.Project = similarProjects[2];
        }

        if (similarProjects.Count == 4)
        {
            UCProject1.Project = similarProjects[0];
            UCProject2.Project = similarProjects[1];
            UCProject3.Project = similarProjects[2];
            UCProject4.Project = similarProjects[3];
        }

        Title = project.Description;

        pt1.Project = project;

        ProjectID = project.ProjectID;

        // This assignment replaces the Description-based title set just above, so the page title
        // ends up as the encoded ad content.
        Title = HttpUtility.HtmlEncode(project.ADContent);
        ADPhoto = project.ADPhoto;

        hylProjectName.Text = HttpUtility.HtmlEncode(project.ProjectName);
        hylProjectName.NavigateUrl = "ProjectDetail.aspx?ProjectID=" + project.ProjectID;
        hylProject.NavigateUrl = "ProjectDetail.aspx?ProjectID=" + project.ProjectID;

        // The thumbnail name joins creation code, category ID and user ID with a size suffix; for
        // example, code AB12, category 3 and user 57 give ProjectPics/AB12357105X80.jpg.
        imgProject.ImageUrl = "ProjectPics/" + project.CreationCode + project.CategoryID + project.UserID + "105X80.jpg";

        string ownerNickName = HttpUtility.HtmlEncode(userDAL.GetModel(project.UserID).NickName);

        lblProjectOwner2.Text = ownerNickName;

        lblAmount.Text = "￥" + back.Amount.ToString();
        hylProjectNameTitle.Text = HttpUtility.HtmlEncode(project.ProjectName);
        hylProjectNameTitle.NavigateUrl = "../Project/ProjectDetail.aspx?ProjectID=" + project.ProjectID;

        lblDueDate.Text = project.DueDate.Value.ToString();

        QuasaLia.WAModel.Projects.ProjectReward reward = rewardDAL.GetModel(back.RewardID.Value);
        if (reward != null)
        {
            lblBackDesc.Text = "￥" + reward.Amount.ToString() + ", " + reward.Description.ToString();
        }
        else
        {
            lblBackDesc.Text = "￥0, 不，谢谢。我只想帮助这个项目。";
        }

        // Text over 70 characters keeps its full form in a title tooltip and is cut to 67
        // characters plus three dots, so a 100-character text becomes exactly 70.
        if (lblBackDesc.Text.Length > 70)
        {
            lblBackDesc.Attributes.Add("title",lblBackDesc.Text.Trim());
            lblBackDesc.Text = lblBackDesc.Text.Substring(0, 67) + "...";
        }
        // Encoding runs after truncation, so the cut cannot split an HTML entity.
        lblBackDesc.Text = HttpUtility.HtmlEncode(lblBackDesc.Text);

        hylEdit.NavigateUrl = "BackProject.aspx?BackID=" + back.BackID;

        lblProjectOwnerMessage.Text = ownerNickName;
        lblProjectOwnerMessage1.Text = ownerNickName;
    }

    protected void btnSendMessage_Click(object sender, EventArgs e)
    {
        if (CurrentUser.IsAuthenticated)
        {
            QuasaLia.WAModel.Users.Message msg = new QuasaLia.WAModel.Users.Message();

            msg.Content = txtMessageContent.Text;
            msg.CreatedBy = CurrentUser.DisplayName;
            msg.CreatedTime = DateTime.Now;
            msg.From = CurrentUser.UserId;
            msg.MsgCategory = MessageCategory.Message.ToString();
            msg.Status = MessageStatus.UnRead.ToString();
            msg.ProjectId = ProjectID;
            // The recipient is the owner of the project saved in view state, reloaded on each
            // send; category and status are stored as their enum names.
            msg.To = projectDAL.GetModel(ProjectID).UserID;

            msgDAL.Add(msg);

            txtMessageContent.Text = string.Empty;
        }
        else
        {
            // Anonymous users are sent to the login page and no message is saved.
            Response.Redirect("../Account/Login.aspx?MainTab=UserLogin");
        }
    }
}
