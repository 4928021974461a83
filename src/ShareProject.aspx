<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Project_ShareProject.aspx.cs" Inherits="Project_ShareProject" %>
<%@ Register Src="~/UserControls/CompanyItem.ascx" TagName="CompanyItem" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /></head>
<body>
<form id="form1" runat="server">
<asp:Image ID="imgShowing" runat="server" />
<ul>
<asp:Repeater ID="repFocusList" runat="server">
<ItemTemplate><li><a href="ProjectDetail.aspx?ProjectID=<%# Eval("ProjectID") %>"><%# HttpUtility.HtmlEncode(Eval("ProjectName")) %></a></li></ItemTemplate>
</asp:Repeater>
</ul>
<asp:Repeater ID="repImgList" runat="server">
<ItemTemplate><img src="<%# HttpUtility.HtmlAttributeEncode((string)Container.DataItem) %>" /></ItemTemplate>
</asp:Repeater>
<asp:LinkButton ID="lbtnShareProject" runat="server" Text="分享我的项目" OnClick="lbtnShareProject_Click" />
<uc:CompanyItem ID="UCCopmanyItem1" runat="server" />
<uc:CompanyItem ID="UCCopmanyItem2" runat="server" />
<uc:CompanyItem ID="UCCopmanyItem3" runat="server" />
</form>
</body>
</html>
