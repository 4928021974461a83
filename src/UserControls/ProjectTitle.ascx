<%@ Control Language="C#" ClassName="ProjectTitle" %>
<script runat="server">
    public QuasaLia.WAModel.Projects.Project Project
    {
        get { return ViewState["Project"] as QuasaLia.WAModel.Projects.Project; }
        set { ViewState["Project"] = value; }
    }
</script>
<% if (Project != null) { %><h1><%: Project.ProjectName %></h1><% } %>
