using System.Configuration;
using System.Data;
using System.Net.Mail;
using System.Text;
using QuasaLia.WAModel.Projects;

/// <summary>
/// The mail about a project's update to the project's subscribers, sent from the named account;
/// each {key} of its subject and body is filled by AddEmailDatas.
/// </summary>
public class ProjectUpdateEmail : MailMessage
{
    public ProjectUpdateEmail(ProjectUpdate update, string account)
    {
        From = new MailAddress(account + "@" + ConfigurationManager.AppSettings["MailDomain"]);
        DataTable subscribers = new QuasaLia.WADAL.Projects.ProjectNoticeSubscribe().GetList("ProjectID=" + update.ProjectID).Tables[0];
        QuasaLia.WADAL.Users.User userDAL = new QuasaLia.WADAL.Users.User();
        foreach (DataRow dr in subscribers.Rows)
        {
            To.Add(userDAL.GetModel(int.Parse(dr["UserID"].ToString())).Email);
        }
        SubjectEncoding = BodyEncoding = Encoding.UTF8;
        Subject = "{projectName} 第{updateNumber}次更新";
        Body = "{nickName} 发布了项目“{projectName}”的第{updateNumber}次更新：\n\n{updateContent}\n\n"
            + ConfigurationManager.AppSettings["WASite"] + "/Project/ProjectDetail.aspx?ProjectID={projectId}";
    }

    public void AddEmailDatas(string key, string value)
    {
        Subject = Subject.Replace("{" + key + "}", value);
        Body = Body.Replace("{" + key + "}", value);
    }
}
