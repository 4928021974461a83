<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Project_Payforback.aspx.cs" Inherits="Project_Payforback" %>
<%@ Register Src="~/UserControls/ProjectTitle.ascx" TagName="ProjectTitle" TagPrefix="uc" %>
<%@ Register Src="~/UserControls/ProjectItem.ascx" TagName="ProjectItem" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /></head>
<body>
<form id="form1" runat="server">
<uc:ProjectTitle ID="pt1" runat="server" />
<p>感谢您支持 <asp:HyperLink ID="hylProjectName" runat="server" />！</p>
<asp:HyperLink ID="hylProject" runat="server"><asp:Image ID="imgProject" runat="server" /></asp:HyperLink>
<p><asp:HyperLink ID="hylProjectNameTitle" runat="server" />，发起人 <asp:Label ID="lblProjectOwner2" runat="server" /></p>
<p>支持金额 <asp:Label ID="lblAmount" runat="server" />，截止 <asp:Label ID="lblDueDate" runat="server" /></p>
<p>回报：<asp:Label ID="lblBackDesc" runat="server" /> <asp:HyperLink ID="hylEdit" runat="server" Text="修改" /></p>
<p>给 <asp:Label ID="lblProjectOwnerMessage" runat="server" /> 留言：</p>
<asp:TextBox ID="txtMessageContent" runat="server" TextMode="MultiLine" />
<asp:Button ID="btnSendMessage" runat="server" Text="发送" OnClick="btnSendMessage_Click" />
<p><asp:Label ID="lblProjectOwnerMessage1" runat="server" /> 会看到您的留言。</p>
<p>同类项目：</p>
<uc:ProjectItem ID="UCProject1" runat="server" />
<uc:ProjectItem ID="UCProject2" runat="server" />
<uc:ProjectItem ID="UCProject3" runat="server" />
<uc:ProjectItem ID="UCProject4" runat="server" />
</form>
</body>
</html>
