<%@ Control Language="C#" ClassName="ProjectItem" %>
<script runat="server">
    public QuasaLia.WAModel.Common.ProjectShowModel Project
    {
        get { return ViewState["Project"] as QuasaLia.WAModel.Common.ProjectShowModel; }
        set { ViewState["Project"] = value; }
    }
</script>
<% if (Project != null) { %>
<div class="project-item">
<a href="ProjectDetail.aspx?ProjectID=<%= Project.ProjectID %>"><img src="ProjectPics/<%: Project.CreationCode + Project.CategoryID + Project.UserID %>200X150.jpg" width="200" height="150" /><br /><%: Project.ProjectName %></a>
<p><%= Project.TotalBackPercentage %>% ￥<%= Project.TotalBack %> <%= Project.DueDays %>天</p>
</div>
<% } %>
