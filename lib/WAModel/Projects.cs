/*
 * Plain property classes for project records. DbHelper reads their public properties as SQL
 * parameters by name and fills them from result columns of the same name. Renaming a property
 * therefore breaks the SQL that refers to it.
 */
using System;

namespace QuasaLia.WAModel.Projects
{
    public enum ProjectStatus { Published }

    public enum ProposalStatus { UnChecked }

    public enum RecommendCategory { ShareProject }

    [Serializable]
    public class Project
    {
        public int ProjectID { get; set; }
        public string ProjectName { get; set; }
        public int UserID { get; set; }
        public int CategoryID { get; set; }
        /// <summary>
        /// Not a project column; GetModel fills it through its join with category.
        /// </summary>
        public string CategoryDesc { get; set; }
        public int CityCode { get; set; }
        public string Editor { get; set; }
        public string CreationCode { get; set; }
        public string Description { get; set; }
        public string DetailDesc { get; set; }
        public string VideoCode { get; set; }
        public string ADContent { get; set; }
        public string ADPhoto { get; set; }
        public string BackEmail { get; set; }
        public string CancelEmail { get; set; }
        /// <summary>
        /// Stays null when the column is NULL, since ToList skips NULL values.
        /// </summary>
        public DateTime? DueDate { get; set; }
    }

    public class ProjectReward
    {
        public int RewardID { get; set; }
        public int ProjectID { get; set; }
        public decimal Amount { get; set; }
        public string Description { get; set; }
        public int Quantity { get; set; }
    }

    public class ProjectFAQ
    {
        public int ProjectID { get; set; }
        /// <summary>
        /// Sequnce names both the column and the SQL parameter, so this property must keep that
        /// name.
        /// </summary>
        public int Sequnce { get; set; }
        public string QuestionTitle { get; set; }
        public string Answer { get; set; }
        public DateTime LastUpdate { get; set; }
    }

    public class ProjectADPhoto
    {
        public int ProjectID { get; set; }
        public string Addr { get; set; }
    }

    public class ProjectCreationCode
    {
        public string CreateCode { get; set; }
        public int UserID { get; set; }
        /// <summary>
        /// The creation-code tests expect a code to be refused once it is used or past ExpiredDate.
        /// </summary>
        public bool IsUsed { get; set; }
        public DateTime ExpiredDate { get; set; }
    }

    public class ProjectBack
    {
        public int BackID { get; set; }
        /// <summary>
        /// Nullable, so a backing with no project or no reward loads as null rather than 0.
        /// </summary>
        public int? ProjectID { get; set; }
        public int? RewardID { get; set; }
        public decimal Amount { get; set; }
    }

    public class ProjectUpdate
    {
        public int UpdateID { get; set; }
        public int? ProjectID { get; set; }
        public int Sequnce { get; set; }
        public string UpdateTitle { get; set; }
        public string UpdateContent { get; set; }
        public bool OnlyBacker { get; set; }
        public DateTime UpdateTime { get; set; }
    }

    public class ProjectNoticeInfo
    {
        public int ProjectUpdateID { get; set; }
        public int UserID { get; set; }
        public string Status { get; set; }
        public DateTime CreatedTime { get; set; }
    }
}
