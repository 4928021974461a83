<%@ Control Language="C#" ClassName="CompanyItem" %>
<script runat="server">
    public QuasaLia.WAModel.Common.Company Company { get; set; }
</script>
<% if (Company != null) { %><div class="company-item"><b><%: Company.CompanyName %></b> <%: Company.Description %></div><% } %>
