/*
 * Data access for projects and the records attached to them: rewards, FAQs, ad photos, proposals,
 * creation codes, backings, updates and notice subscriptions. Most list methods take a WHERE
 * fragment that is appended to the SQL as text. Single-row lookups and writes pass their values as
 * parameters through DbHelper. Project's show-model queries build one row per project with owner
 * name, place, category, days left and backing totals, which ToList maps onto ProjectShowModel by
 * column name.
 */
using System.Collections.Generic;
using System.Data;
using QuasaLia.WAModel.Common;

namespace QuasaLia.WADAL.Projects
{
    public class Project
    {
        /// <summary>
        /// The inner select is wrapped as a derived table named project, so a caller's WHERE
        /// fragment can refer to computed columns such as DueDays by bare name. Backings are summed
        /// per project in a subquery and left-joined, and coalesce gives 0 for a project without
        /// backings. DueDays is the due date minus today: due in 3 days gives 3, and past due gives
        /// a negative number. TotalBackPercentage floors total*100/goal, so 450 of 1000 gives 45.
        /// nullif turns a zero goal into NULL, so the percentage becomes 0 instead of a division
        /// error.
        /// </summary>
        private const string ShowModelSql = "SELECT * FROM (SELECT p.ProjectID, p.ProjectName, p.Description AS ProjectDescription,"
            + " u.NickName AS UserName, l.Name AS Address, c.CategoryName AS Category, p.CreationCode, p.CategoryID, p.UserID,"
            + " p.RecommendCategory, p.DueDate::date - current_date AS DueDays, coalesce(b.TotalBack, 0) AS TotalBack,"
            + " coalesce(b.TotalBackCount, 0) AS TotalBackCount, coalesce(floor(b.TotalBack * 100 / nullif(p.Goal, 0)), 0) AS TotalBackPercentage"
            + " FROM project p JOIN users u ON u.UserID=p.UserID LEFT JOIN location l ON l.CityID=p.CityCode"
            + " LEFT JOIN category c ON c.CategoryID=p.CategoryID LEFT JOIN (SELECT ProjectID, sum(Amount) AS TotalBack,"
            + " count(*) AS TotalBackCount FROM projectback GROUP BY ProjectID) b ON b.ProjectID=p.ProjectID) project WHERE ";

        public QuasaLia.WAModel.Projects.Project GetModel(int projectId)
        {
            // CategoryName is aliased to CategoryDesc so it lands in the model's CategoryDesc
            // property.
            return DbHelper.GetModel<QuasaLia.WAModel.Projects.Project>("SELECT p.*, c.CategoryName AS CategoryDesc FROM project p"
                + " LEFT JOIN category c ON c.CategoryID=p.CategoryID WHERE p.ProjectID=@projectId", new { projectId });
        }

        public void Update(QuasaLia.WAModel.Projects.Project model)
        {
            // Only the seven descriptive text fields change. Name, category, owner and due date
            // are left as they are.
            DbHelper.Execute("UPDATE project SET Description=@Description, DetailDesc=@DetailDesc, VideoCode=@VideoCode, ADContent=@ADContent,"
                + " ADPhoto=@ADPhoto, BackEmail=@BackEmail, CancelEmail=@CancelEmail WHERE ProjectID=@ProjectID", model);
        }

        public DataSet GetList(string strWhere)
        {
            return DbHelper.Query("SELECT * FROM project WHERE " + strWhere);
        }

        public List<ProjectShowModel> GetProjectShowModelList(string strWhere, int pageIndex, int pageSize)
        {
            // pageIndex counts from 1: page 3 of size 10 gives offset 20, which is rows 21 to 30.
            // Ordering by ProjectID keeps the pages stable between calls.
            return DbHelper.ToList<ProjectShowModel>(DbHelper.Query(ShowModelSql + strWhere + " ORDER BY ProjectID LIMIT @pageSize OFFSET @offset",
                new { pageSize, offset = (pageIndex - 1) * pageSize }).Tables[0]);
        }

        public List<ProjectShowModel> GetProjectShowModelListByRecommendCategory(string category)
        {
            return DbHelper.ToList<ProjectShowModel>(DbHelper.Query(ShowModelSql + "RecommendCategory=@category ORDER BY ProjectID", new { category }).Tables[0]);
        }
    }

    public class ProjectReward
    {
        public DataTable GetListRewardWithBackInfo(string strWhere)
        {
            // BackCount comes from a correlated subquery for each reward and is 0 for a reward
            // nobody has backed.
            return DbHelper.Query("SELECT PR.*, (SELECT count(*) FROM projectback b WHERE b.RewardID=PR.RewardID) AS BackCount"
                + " FROM projectreward PR WHERE " + strWhere + " ORDER BY PR.RewardID").Tables[0];
        }

        public QuasaLia.WAModel.Projects.ProjectReward GetModel(int rewardId)
        {
            return DbHelper.GetModel<QuasaLia.WAModel.Projects.ProjectReward>("SELECT * FROM projectreward WHERE RewardID=@rewardId", new { rewardId });
        }

        public void Add(QuasaLia.WAModel.Projects.ProjectReward model)
        {
            DbHelper.Execute("INSERT INTO projectreward (ProjectID, Amount, Description, Quantity) VALUES (@ProjectID, @Amount, @Description, @Quantity)", model);
        }

        public void Update(QuasaLia.WAModel.Projects.ProjectReward model)
        {
            DbHelper.Execute("UPDATE projectreward SET Amount=@Amount, Description=@Description, Quantity=@Quantity WHERE RewardID=@RewardID", model);
        }

        public void Delete(int rewardId)
        {
            DbHelper.Execute("DELETE FROM projectreward WHERE RewardID=@rewardId", new { rewardId });
        }
    }

    public class ProjectFAQ
    {
        public DataSet GetList(string strWhere)
        {
            return DbHelper.Query("SELECT * FROM projectfaq WHERE " + strWhere + " ORDER BY Sequnce");
        }

        public void Add(QuasaLia.WAModel.Projects.ProjectFAQ model)
        {
            DbHelper.Execute("INSERT INTO projectfaq (ProjectID, Sequnce, QuestionTitle, Answer, LastUpdate) VALUES (@ProjectID, @Sequnce, @QuestionTitle, @Answer, @LastUpdate)", model);
        }

        /// <summary>
        /// An FAQ entry is addressed by its sequence number within the project.
        /// </summary>
        public void Delete(int sequnce, int projectId)
        {
            DbHelper.Execute("DELETE FROM projectfaq WHERE Sequnce=@sequnce AND ProjectID=@projectId", new { sequnce, projectId });
        }
    }

    public class ProjectADPhoto
    {
        public DataSet GetList(string strWhere)
        {
            return DbHelper.Query("SELECT * FROM projectadphoto WHERE " + strWhere + " ORDER BY PhotoID");
        }

        public void Add(QuasaLia.WAModel.Projects.ProjectADPhoto model)
        {
            DbHelper.Execute("INSERT INTO projectadphoto (ProjectID, Addr) VALUES (@ProjectID, @Addr)", model);
        }

        /// <summary>
        /// Removes every photo of the project with that address, so duplicated addresses all go in
        /// one call.
        /// </summary>
        public void Delete(int projectId, string addr)
        {
            DbHelper.Execute("DELETE FROM projectadphoto WHERE ProjectID=@projectId AND Addr=@addr", new { projectId, addr });
        }
    }

    public class ProjectProposal
    {
        public DataSet GetList(string strWhere)
        {
            return DbHelper.Query("SELECT * FROM projectproposal WHERE " + strWhere);
        }
    }

    public class ProjectCreationCode
    {
        public QuasaLia.WAModel.Projects.ProjectCreationCode GetModel(string code)
        {
            // Looks up the code by the CreateCode column and returns null when no such code
            // exists. Whether it is used or expired is left to the caller.
            return DbHelper.GetModel<QuasaLia.WAModel.Projects.ProjectCreationCode>("SELECT * FROM projectcreationcode WHERE CreateCode=@code", new { code });
        }

        public DataSet GetList(string strWhere)
        {
            return DbHelper.Query("SELECT * FROM projectcreationcode WHERE " + strWhere);
        }
    }

    public class ProjectBack
    {
        public QuasaLia.WAModel.Projects.ProjectBack GetModel(int backId)
        {
            return DbHelper.GetModel<QuasaLia.WAModel.Projects.ProjectBack>("SELECT * FROM projectback WHERE BackID=@backId", new { backId });
        }
    }

    public class ProjectUpdate
    {
        public DataTable GetUpdateList(string strWhere)
        {
            return DbHelper.Query("SELECT * FROM projectupdate WHERE " + strWhere + " ORDER BY Sequnce").Tables[0];
        }

        public QuasaLia.WAModel.Projects.ProjectUpdate GetModel(int updateId)
        {
            return DbHelper.GetModel<QuasaLia.WAModel.Projects.ProjectUpdate>("SELECT * FROM projectupdate WHERE UpdateID=@updateId", new { updateId });
        }

        public int GetMaxSequnce(int projectId)
        {
            // coalesce returns 0 rather than NULL for a project without updates, which keeps the
            // int cast from failing.
            return (int)DbHelper.Execute("SELECT coalesce(max(Sequnce), 0) FROM projectupdate WHERE ProjectID=@projectId", new { projectId });
        }

        public int Add(QuasaLia.WAModel.Projects.ProjectUpdate model)
        {
            // RETURNING makes ExecuteScalar hand back the UpdateID the database generated for the
            // new row.
            return (int)DbHelper.Execute("INSERT INTO projectupdate (ProjectID, Sequnce, UpdateTitle, UpdateContent, OnlyBacker, UpdateTime)"
                + " VALUES (@ProjectID, @Sequnce, @UpdateTitle, @UpdateContent, @OnlyBacker, @UpdateTime) RETURNING UpdateID", model);
        }

        public void Update(QuasaLia.WAModel.Projects.ProjectUpdate model)
        {
            // ProjectID and Sequnce are not written, so an edited update keeps its place in its
            // project's sequence.
            DbHelper.Execute("UPDATE projectupdate SET UpdateTitle=@UpdateTitle, UpdateContent=@UpdateContent, OnlyBacker=@OnlyBacker,"
                + " UpdateTime=@UpdateTime WHERE UpdateID=@UpdateID", model);
        }
    }

    public class ProjectNoticeSubscribe
    {
        public DataSet GetList(string strWhere)
        {
            return DbHelper.Query("SELECT * FROM projectnoticesubscribe WHERE " + strWhere);
        }
    }

    public class ProjectNoticeInfo
    {
        public void Add(QuasaLia.WAModel.Projects.ProjectNoticeInfo model)
        {
            DbHelper.Execute("INSERT INTO projectnoticeinfo (ProjectUpdateID, UserID, Status, CreatedTime) VALUES (@ProjectUpdateID, @UserID, @Status, @CreatedTime)", model);
        }
    }
}
