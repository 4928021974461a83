/*
 * Lets a project's owner write new progress updates and edit existing ones. The first GET checks
 * the login and ownership, stores ProjectID in ViewState, and lists the updates. Choosing Edit in
 * the grid stores the update's id in EditingUpdateID and loads its text into the inputs. Save then
 * inserts or updates accordingly. In the same transaction, it records an activity entry and one
 * notice per subscriber, and starts a notification email.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Transactions;

using QuasaLia.WAModel.Projects;
using WACommon.Web;
using QuasaLia.WACommon.Log;
using QuasaLia.WADAL.Projects;

public partial class Project_UpdateProject : WACommon.Web.BasePage
{
    QuasaLia.WADAL.Projects.ProjectUpdate updateDAL = new QuasaLia.WADAL.Projects.ProjectUpdate();
    QuasaLia.WADAL.Users.Active activeDAL = new QuasaLia.WADAL.Users.Active();
    QuasaLia.WADAL.Projects.ProjectNoticeSubscribe pnsDAL = new QuasaLia.WADAL.Projects.ProjectNoticeSubscribe();
    QuasaLia.WADAL.Projects.ProjectNoticeInfo pniDAL = new QuasaLia.WADAL.Projects.ProjectNoticeInfo();

    /// <summary>
    /// 项目ID
    /// </summary>
    private int ProjectID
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
    /// 修改的更新ID
    /// </summary>
    private int EditingUpdateID
    {
        get
        {
            if (ViewState["EditingUpdateID"] != null)
                return (int)ViewState["EditingUpdateID"];
            return 0;
        }
        set
        {
            ViewState["EditingUpdateID"] = value;
            if (value != 0)
            {
                lblUpdateID.Text = value.ToString();
            }
            else
            {
                lblUpdateID.Text = string.Empty;
            }
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Set on every request, postbacks included, unlike the checks below.
        Title = "更新报告>>项目管理 - ixlenex";
        if (!IsPostBack)
        {
            if (!CurrentUser.IsAuthenticated)
            {
                Response.Redirect("../Account/Login.aspx?MainTab=UserLogin");
            }
            if (Request["ProjectID"] != null)
            {
                int projectId;
                if (int.TryParse(Request["ProjectID"], out projectId))
                {
                    QuasaLia.WAModel.Projects.Project p = new QuasaLia.WADAL.Projects.Project().GetModel(projectId);
                    // A missing project and a project owned by someone else both lead to the login
                    // page.
                    if (p == null || p.UserID != CurrentUser.UserId)
                        Response.Redirect("../Account/Login.aspx?MainTab=UserLogin");
                    ProjectID = projectId;
                    ShowUpdateList();
                }
            }
        }
    }
    private void ShowUpdateList()
    {
        gvUpdateList.DataSource = updateDAL.GetUpdateList("ProjectID=" + ProjectID);
        gvUpdateList.DataBind();
    }
    protected void gvUpdateList_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "EditUpdate")
        {
            // The grid row's CommandArgument carries the UpdateID of that row.
            int updateID = int.Parse(e.CommandArgument.ToString());
            EditingUpdateID = updateID;
            QuasaLia.WAModel.Projects.ProjectUpdate update = updateDAL.GetModel(updateID);
            txtUpdateDescription.Text = update.UpdateContent;
            txtUpdateTitle.Text = update.UpdateTitle;
            chkBackerSee.Checked = update.OnlyBacker;
        }
    }
    protected void btnSaveUpdate_Click(object sender, EventArgs e)
    {
        try
        {
            using (TransactionScope ts = new TransactionScope())
            {
                int updateId;
                QuasaLia.WAModel.Projects.ProjectUpdate pu;
                if (EditingUpdateID == 0)
                {
                    pu = new QuasaLia.WAModel.Projects.ProjectUpdate();
                    // A new update is numbered one past the project's current highest sequence; if
                    // the highest is 3, this update gets 4.
                    pu.Sequnce = updateDAL.GetMaxSequnce(ProjectID) + 1;
                    SetUpdateProperty(pu);
                    updateId=updateDAL.Add(pu);
                }
                else
                {
                    pu = updateDAL.GetModel(EditingUpdateID);
                    SetUpdateProperty(pu);
                    // Reset before the update is written, so the following save starts a new
                    // update instead of editing this one again.
                    EditingUpdateID = 0;
                    updateDAL.Update(pu);
                    updateId = pu.UpdateID;
                }
                // Runs for both new and edited updates, so an edit also produces a fresh activity
                // entry and fresh notices.
                AddActivity(updateId);
                AddNotice(updateId);
                ProjectUpdateEmail pue = new ProjectUpdateEmail(pu, "no-reply");
                pue.AddEmailDatas("updateNumber", pu.Sequnce.ToString());
                QuasaLia.WADAL.Projects.Project pDAL = new QuasaLia.WADAL.Projects.Project();
                QuasaLia.WAModel.Projects.Project p = pDAL.GetModel(pu.ProjectID.Value);
                pue.AddEmailDatas("projectName", p.ProjectName);
                pue.AddEmailDatas("nickName", CurrentUser.DisplayName);
                pue.AddEmailDatas("updateContent", pu.UpdateContent);
                pue.AddEmailDatas("projectId", pu.ProjectID.ToString());
                // Failures in sending the mail are logged here and do not stop the transaction
                // from being completed.
                try
                {
                    Bingo.Infrastructure.Emails.MailServer.Instance.SendWithThread(pue);
                }
                catch (Exception ex)
                {
                    Logger.WriteErrorLog(ex);
                }

                ts.Complete();
            }
            // Runs only after a successful commit. On failure, the outer catch logs the error and
            // shows an alert, and the inputs are kept.
            ShowUpdateList();

            ClearInputs();
        }
        catch (Exception ex)
        {
            Logger.WriteErrorLog("保存项目更新出错:" + ex);
            ClientScript.RegisterClientScriptBlock(typeof(System.Web.UI.Page), "saveupdatefailed", "<script>alert('保存项目更新出错，请重试！');</script>");
        }
    }

    /// <summary>
    /// 添加系统通知
    /// </summary>
    /// <param name="updateId"></param>
    private void AddNotice(int updateId)
    {
        DataTable dt = pnsDAL.GetList("ProjectID=" + ProjectID).Tables[0];
        QuasaLia.WAModel.Projects.ProjectNoticeInfo pni;
        foreach (DataRow dr in dt.Rows)
        {
            pni = new QuasaLia.WAModel.Projects.ProjectNoticeInfo();
            pni.CreatedTime = DateTime.Now;
            pni.ProjectUpdateID = updateId;
            pni.UserID =int.Parse( dr["UserID"].ToString());
            pni.Status =QuasaLia.WAModel.Users.MessageStatus.Received.ToString();
            pniDAL.Add(pni);
        }
    }

    /// <summary>
    /// Records an activity entry of type 2 for the current user, linked to this project and update.
    /// </summary>
    private void AddActivity(int updateId)
    {
        QuasaLia.WAModel.Users.Active a = new QuasaLia.WAModel.Users.Active();
        a.ActiveTypeId = 2;
        a.OccurDate = DateTime.Now;
        a.ProjectId = ProjectID;
        a.UpdateId = updateId;
        a.UserId = CurrentUser.UserId;
        activeDAL.Add(a);
    }
    /// <summary>
    /// 清空输入框
    /// </summary>
    private void ClearInputs()
    {
        txtUpdateTitle.Text = string.Empty;
        txtUpdateDescription.Text = string.Empty;
    }
    /// <summary>
    /// 设置ProjectUpdate属性
    /// </summary>
    /// <param name="update"></param>
    private void SetUpdateProperty(QuasaLia.WAModel.Projects.ProjectUpdate update)
    {
        update.OnlyBacker = chkBackerSee.Checked;
        update.ProjectID = ProjectID;
        update.UpdateContent = txtUpdateDescription.Text;
        update.UpdateTitle = txtUpdateTitle.Text;
        update.UpdateTime = DateTime.Now;
    }
}
