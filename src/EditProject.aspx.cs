/*
 * Edits an existing project for its owner. On the first GET, the project and its reward rows are
 * loaded into ViewState and the editing panels are filled. A later request that carries RewardInfo
 * but no ProjectAvatar file saves the edit in one transaction. That save reconciles rewards,
 * replaces FAQs and ad photos, and updates the project row from the posted form fields. A request
 * that carries a ProjectAvatar file instead saves that image, writes resized copies, and answers
 * with a script for the parent frame. Both save paths read CurrentProject from ViewState, so they
 * only work on requests posted back from a page that was first loaded with a ProjectID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Transactions;
using System.Drawing;
using QuasaLia.WAModel.Projects;
using QuasaLia.WADAL.Projects;
using QuasaLia.WACommon.Log;
using QuasaLia.WADAL.Common;
using QuasaLia.WADAL.Management;

public partial class Project_EditProject : WACommon.Web.BasePage
{
    QuasaLia.WADAL.Projects.ProjectReward rewardDAL = new QuasaLia.WADAL.Projects.ProjectReward();
    QuasaLia.WADAL.Projects.Project projectDAL = new QuasaLia.WADAL.Projects.Project();
    QuasaLia.WADAL.Projects.ProjectFAQ faqDAL = new QuasaLia.WADAL.Projects.ProjectFAQ();
    QuasaLia.WADAL.Projects.ProjectADPhoto adDAL = new QuasaLia.WADAL.Projects.ProjectADPhoto();
    QuasaLia.WADAL.Projects.ProjectProposal proposalDAL = new QuasaLia.WADAL.Projects.ProjectProposal();
    QuasaLia.WADAL.Projects.ProjectCreationCode pccDAL = new QuasaLia.WADAL.Projects.ProjectCreationCode();
    Location locDAL = new Location();
    PageMaintenance pageDAL = new PageMaintenance();

    /// <summary>
    /// Held in ViewState so that the save and upload requests can reach the project loaded on the
    /// first GET.
    /// </summary>
    public QuasaLia.WAModel.Projects.Project CurrentProject
    {
        get
        {
            return ViewState["CurrentProject"] as QuasaLia.WAModel.Projects.Project;
        }
        set
        {
            ViewState["CurrentProject"] = value;
        }
    }

    /// <summary>
    /// The reward rows as they were when the page was shown. Saving compares the posted rewards
    /// against this snapshot to find which ones to delete.
    /// </summary>
    public DataTable RewardInfoDT
    {
        get
        {
            return ViewState["RewardInfoDT"] as DataTable;
        }
        private set
        {
            ViewState["RewardInfoDT"] = value;
        }
    }

    /// <summary>
    /// Unlike RewardInfoDT, this is a plain property and is not kept in ViewState, so it has a
    /// value only during the request in which ShowProject runs.
    /// </summary>
    public DataTable FAQInfoDT
    {
        get;
        private set;
    }

    public DataTable ADInfoDT
    {
        get;
        private set;
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
            this.Title = "编辑项目 - ixlenex";

		// A request counts as a save when the JSON fields are posted and no avatar file comes with
		// it. An avatar file sends the request to the upload branch instead.
		if (Request["RewardInfo"] != null
			&& Request.Files["ProjectAvatar"] == null)
		{
			// These setters only change the in-memory CurrentProject. The change reaches the
			// database through projectDAL.Update at the end of the transaction.
			SetDescription();
			SetADInfo();
			SetEmailInfo();
			List<RewardJSONEditView> rewardInfoList = JSON.parse<List<RewardJSONEditView>>(Request["RewardInfo"]);
			List<FAQJSONView> faqInfoList = JSON.parse<List<FAQJSONView>>(Request["FAQInfo"]);

			List<ADView> adInfoList = JSON.parse<List<ADView>>(Request["ADInfo"]);
			// All reward, FAQ and ad-photo changes and the project update are grouped here. If
			// anything throws before Complete, work enlisted in the scope is rolled back.
			using (TransactionScope ts = new TransactionScope())
			{
				//回报信息处理
				bool exists;
				// Deletes each previously shown reward whose RewardID no longer appears in the
				// posted list. For example, if rows 5, 6 and 7 were shown and the post holds 5 and
				// 7, reward 6 is deleted.
				foreach (DataRow dr in RewardInfoDT.Rows)
				{
					exists = false;
					foreach (RewardJSONEditView rjv in rewardInfoList)
					{
						if (dr["RewardID"].ToString() == rjv.rewardid.ToString())
						{
							exists = true;
						}
					}
					if (!exists)
					{
						rewardDAL.Delete(int.Parse(dr["RewardID"].ToString()));
					}
				}

				//保存or更新回报
				QuasaLia.WAModel.Projects.ProjectReward model;
				foreach (RewardJSONEditView rjv in rewardInfoList)
				{
					if (rjv.rewardid == 0)
						model = new QuasaLia.WAModel.Projects.ProjectReward();
					else
						model = rewardDAL.GetModel(rjv.rewardid);
					// A posted id that is unknown or belongs to another project is not edited; a
					// fresh model is filled in its place, so the values end up added under the
					// current project.
					if (model == null || model.ProjectID != CurrentProject.ProjectID)
						model = new QuasaLia.WAModel.Projects.ProjectReward();
					model.Amount = rjv.amount;
					model.Description = rjv.description;
					model.ProjectID = CurrentProject.ProjectID;
					model.Quantity =rjv.quantity;
					// Models with RewardID 0 are inserted; models loaded from the database are
					// updated in place.
					if (model.RewardID == 0)
					{
						rewardDAL.Add(model);
					}
					else
					{
						rewardDAL.Update(model);
					}
				}

				//保存FAQ信息
				DataTable dt = faqDAL.GetList("ProjectID=" + CurrentProject.ProjectID).Tables[0];
				// FAQs are not matched one by one. Every stored FAQ for the project is deleted and
				// the posted list is inserted again.
				foreach (DataRow dr in dt.Rows)
				{
					faqDAL.Delete(int.Parse(dr["Sequnce"].ToString()), int.Parse(dr["ProjectID"].ToString()));
				}
				QuasaLia.WAModel.Projects.ProjectFAQ faq;
				// Sequnce follows the posted order starting at 1, so three posted FAQs are stored
				// as 1, 2 and 3.
				int index = 1;
				foreach (FAQJSONView fjv in faqInfoList)
				{
					faq=new QuasaLia.WAModel.Projects.ProjectFAQ();
					faq.Answer=fjv.answer;
					faq.LastUpdate=DateTime.Now;
					faq.ProjectID=CurrentProject.ProjectID;
					faq.QuestionTitle=fjv.title;
					faq.Sequnce=index;
					++index;
					faqDAL.Add(faq);
				}
                //保存AD广告图片

                DataTable dtAD = adDAL.GetList("ProjectID=" + CurrentProject.ProjectID).Tables[0];
                // Ad photos are replaced the same way as the FAQs: each stored (ProjectID, Addr)
                // pair is deleted, then each posted address is added.
                foreach (DataRow dr in dtAD.Rows)
                {
                    adDAL.Delete(int.Parse(dr["ProjectID"].ToString()), dr["Addr"].ToString());
                }
                QuasaLia.WAModel.Projects.ProjectADPhoto projectADPhoto;
                foreach (ADView adView in adInfoList)
                {
                    projectADPhoto = new QuasaLia.WAModel.Projects.ProjectADPhoto();
                    projectADPhoto.Addr = adView.toolPhotoAddr;
                    projectADPhoto.ProjectID = CurrentProject.ProjectID;
                    adDAL.Add(projectADPhoto);
                }
                // Writes the description, video, ad and email fields set at the start of this
                // branch.
                projectDAL.Update(CurrentProject);
				ts.Complete();
			}
			// Runs after the scope has been completed and disposed, so the redirect only happens
			// once the save has succeeded.
			Response.Redirect("../Account/Settings.aspx?tab=projectlist");
		}
        if (Request.Files["ProjectAvatar"] != null)
        {
            UploadProjectPhoto();
        }

        //显示当前项目基本信息
        if (!IsPostBack && Request["ProjectID"] != null)
        {
            // Only the owner may edit the project; any other user is sent to the login page before
            // CurrentProject is set.
            QuasaLia.WAModel.Projects.Project p = projectDAL.GetModel(Int32.Parse(Request["ProjectID"]));
            if (p.UserID != CurrentUser.UserId)
                Response.Redirect("../Account/Login.aspx?MainTab=UserLogin");
            CurrentProject = p;
            lblProjectName.Text = p.ProjectName;
            lblProjectAddr.Text = locDAL.GetLocationByCityID(p.CityCode);
            ShowProject();
        }
    }

    /// <summary>
    /// Handles an avatar posted to this page. It needs CurrentProject from ViewState to build the
    /// file names, all of which share the prefix CreationCode + CategoryID + UserID.
    /// </summary>
    private void UploadProjectPhoto()
    {
        HttpPostedFile hpf = Request.Files["ProjectAvatar"];
        // The uploaded file is saved under this name unchanged. Each resized copy below is made
        // from this saved original.
        string file280X210Original = "ProjectPics/" + CurrentProject.CreationCode + CurrentProject.CategoryID + CurrentProject.UserID + "_Original.jpg";
        hpf.SaveAs(Server.MapPath(file280X210Original));

        string file280X210Name = CurrentProject.CreationCode + CurrentProject.CategoryID + CurrentProject.UserID + "280X210.jpg";
        string file280X210 = "ProjectPics/" + file280X210Name;
        // Writes a 280x210 copy; the three calls after it repeat this for 200x150, 140x105 and
        // 105x80.
        WACommon.Web.ImageHelper.ResizeImages(Server.MapPath(file280X210Original), Server.MapPath(file280X210), new Size(280, 210), 100L);

        string file200X150Name = CurrentProject.CreationCode + CurrentProject.CategoryID + CurrentProject.UserID + "200X150.jpg";
        string file200X150 = "ProjectPics/" + file200X150Name;
        WACommon.Web.ImageHelper.ResizeImages(Server.MapPath(file280X210Original), Server.MapPath(file200X150), new Size(200, 150), 100L);

        string file140X105Name = CurrentProject.CreationCode + CurrentProject.CategoryID + CurrentProject.UserID + "140X105.jpg";
        string file140X105 = "ProjectPics/" + file140X105Name;
        WACommon.Web.ImageHelper.ResizeImages(Server.MapPath(file280X210Original), Server.MapPath(file140X105), new Size(140, 105), 100L);

        string file105X80Name = CurrentProject.CreationCode + CurrentProject.CategoryID + CurrentProject.UserID + "105X80.jpg";
        string file105X80 = "ProjectPics/" + file105X80Name;
        WACommon.Web.ImageHelper.ResizeImages(Server.MapPath(file280X210Original), Server.MapPath(file105X80), new Size(105, 80), 100L);


        // Returns the four relative paths as an object passed to callbackUpload on the parent
        // window, so the posting page can pick them up from a child frame.
        Response.Write("<script>parent.callbackUpload({"
            + "\"fileName280X210path\":\"" + file280X210 + "\", " +
            "\"fileName200X150path\":\"" + file200X150 + "\", " +
            "\"fileName140X105path\":\"" + file140X105 + "\"" +
            ", \"fileName105X80path\":\"" + file105X80 + "\""
            + "});</script>");
        // Stops the page here, so only the script is sent back and the rest of Page_Load and
        // rendering never run.
        Response.End();
    }
	/// <summary>
	/// Loads the reward, FAQ and ad tables for CurrentProject, then fills the help labels from
	/// page-maintenance entries looked up by fixed keys.
	/// </summary>
	private void ShowProject()
	{
        QuasaLia.WAModel.Projects.Project p = CurrentProject;
		RewardInfoDT = rewardDAL.GetListRewardWithBackInfo("PR.ProjectID=" + p.ProjectID);
		FAQInfoDT = faqDAL.GetList("ProjectID=" + p.ProjectID).Tables[0];
		ADInfoDT = adDAL.GetList("ProjectID=" + p.ProjectID).Tables[0];

		this.lblEditor.Text = p.Editor;

		lblDescFAQ.Text = pageDAL.GetModel("PROJECT_CREATE_EDIT_DESCRIPTION_FAQ").Content;

		lblRewardFAQ.Text = pageDAL.GetModel("PROJECT_CREATE_EDIT_REWARD_FAQ").Content;

		lblEMAILFAQINFO.Text = pageDAL.GetModel("PROJECT_CREATE_EDIT_EMAIL_FAQ").Content;

		lblFAQINFO.Text = pageDAL.GetModel("PROJECT_CREATE_EDIT_FAQ_FAQ").Content;

		lblADFAQINFO.Text = pageDAL.GetModel("PROJECT_CREATE_EDIT_AD_FAQ").Content;
		lblCategory.Text = p.CategoryDesc;

		lblProjectOwnerMessage1.Text = p.Editor;
	}

	/// <summary>
	/// Copies the description text, detail text and video code from the posted form onto
	/// CurrentProject.
	/// </summary>
	private void SetDescription()
	{
		CurrentProject.Description = Request["ProjectDesc"];
		CurrentProject.DetailDesc = Request["ProjectDescDetail"];
		CurrentProject.VideoCode = Request["VideoCode"];
	}

	private void SetADInfo()
	{
		CurrentProject.ADContent = Request["ADContent"];
        CurrentProject.ADPhoto = Request["ADForwardPhotoAddr"];
	}

	private void SetEmailInfo()
	{
		CurrentProject.BackEmail = Request["BackEmailContent"];
		CurrentProject.CancelEmail = Request["CancelEmailContent"];
	}
}

/// <summary>
/// Shape of each element in the posted RewardInfo JSON. A rewardid of 0 marks a new reward.
/// </summary>
public class RewardJSONEditView
{
	public int rewardid { get; set; }
    public decimal amount { get; set; }
    public string description { get; set; }
    public int quantity { get; set; }
}
