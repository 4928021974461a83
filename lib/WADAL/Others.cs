/*
 * Small data-access classes for users, messages, activity records, city names, companies and page
 * texts. Each one wraps a single DbHelper statement.
 */
using System.Collections.Generic;

namespace QuasaLia.WADAL.Users
{
    public class User
    {
        public QuasaLia.WAModel.Users.User GetModel(int userId)
        {
            // The anonymous object's property userId supplies @userId. The result is null when no
            // user has that id.
            return DbHelper.GetModel<QuasaLia.WAModel.Users.User>("SELECT * FROM users WHERE UserID=@userId", new { userId });
        }
    }

    public class Message
    {
        public void Add(QuasaLia.WAModel.Users.Message model)
        {
            // @From and @To bind to the model's From and To properties. Parameter names must match
            // model properties, not column names.
            DbHelper.Execute("INSERT INTO message (Content, CreatedBy, CreatedTime, FromUserID, ToUserID, MsgCategory, Status, ProjectID)"
                + " VALUES (@Content, @CreatedBy, @CreatedTime, @From, @To, @MsgCategory, @Status, @ProjectId)", model);
        }
    }

    public class Active
    {
        public void Add(QuasaLia.WAModel.Users.Active model)
        {
            DbHelper.Execute("INSERT INTO active (ActiveTypeId, OccurDate, ProjectID, UpdateID, UserID) VALUES (@ActiveTypeId, @OccurDate, @ProjectId, @UpdateId, @UserId)", model);
        }
    }
}

namespace QuasaLia.WADAL.Common
{
    public class Location
    {
        public string GetLocationByCityID(int cityId)
        {
            // Returns null when no city matches, since Execute gives null for an empty result.
            return (string)DbHelper.Execute("SELECT Name FROM location WHERE CityID=@cityId", new { cityId });
        }
    }

    public class Company
    {
        public List<QuasaLia.WAModel.Common.Company> GetModelList(int top, string strWhere, string orderBy)
        {
            // strWhere and orderBy are spliced into the SQL text as given. Only the row limit
            // travels as a parameter.
            return DbHelper.ToList<QuasaLia.WAModel.Common.Company>(DbHelper.Query("SELECT * FROM company WHERE " + strWhere
                + " ORDER BY " + orderBy + " LIMIT @top", new { top }).Tables[0]);
        }
    }
}

namespace QuasaLia.WADAL.Management
{
    public class PageMaintenance
    {
        public QuasaLia.WAModel.Management.PageMaintenance GetModel(string pageKey)
        {
            return DbHelper.GetModel<QuasaLia.WAModel.Management.PageMaintenance>("SELECT * FROM pagemaintenance WHERE PageKey=@pageKey", new { pageKey });
        }
    }
}
