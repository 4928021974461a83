/*
 * Row shapes that DbHelper.ToList fills by property name. ProjectShowModel matches the columns of
 * the project show query; Company matches the company table.
 */
using System;

namespace QuasaLia.WAModel.Common
{
    [Serializable]
    public class ProjectShowModel
    {
        public int ProjectID { get; set; }
        public string ProjectName { get; set; }
        public string ProjectDescription { get; set; }
        public string UserName { get; set; }
        public string Address { get; set; }
        public string Category { get; set; }
        public string CreationCode { get; set; }
        public int CategoryID { get; set; }
        public int UserID { get; set; }
        /// <summary>
        /// Days from today to the due date. It is negative once the date has passed, and 0 when no
        /// due date is set, because ToList skips NULL.
        /// </summary>
        public int DueDays { get; set; }
        public decimal TotalBack { get; set; }
        public int TotalBackCount { get; set; }
        public int TotalBackPercentage { get; set; }
    }

    public class Company
    {
        public int CompanyID { get; set; }
        public string CompanyName { get; set; }
        public string Description { get; set; }
    }
}
