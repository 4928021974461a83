<%-- Stand-in for the site's sign-in, another part of the site: no password. Login.aspx?UserID=N signs user N
     of the database in for this browser's session, where WACommon.Web.BasePage.CurrentUser finds it. --%>
<%@ Page Language="C#" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        int userId;
        if (int.TryParse(Request["UserID"], out userId))
        {
            QuasaLia.WAModel.Users.User user = new QuasaLia.WADAL.Users.User().GetModel(userId);
            Session["CurrentUser"] = user == null ? null : new WACommon.Web.WebUser { UserId = user.UserID, DisplayName = user.NickName };
        }
    }
</script>
<html>
<head><meta charset="utf-8" /></head>
<body>
<form method="get">
<p>Signed in: <%: Session["CurrentUser"] == null ? "nobody" : ((WACommon.Web.WebUser)Session["CurrentUser"]).DisplayName %></p>
User ID: <input name="UserID" /> <input type="submit" value="Sign in" />
</form>
</body>
</html>
