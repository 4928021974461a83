<%@ Page Language="C#" AutoEventWireup="true" CodeFile="ProjectTools.aspx.cs" Inherits="Project_ProjectTools" %>
<%@ Register Src="~/UserControls/ProjectTitle.ascx" TagName="ProjectTitle" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /></head>
<body>
<form id="form1" runat="server">
<asp:HiddenField ID="hfQuasaLias" runat="server" />
<asp:HiddenField ID="hfProjectID" runat="server" />
<uc:ProjectTitle ID="pt1" runat="server" />
<p><asp:Label ID="lblProjectName1" runat="server" />：剩余 <asp:Label ID="lblDueDays1" runat="server" /> 天，已资助 <asp:Label ID="lblProjectBackPercentage1" runat="server" />%，￥<asp:Label ID="lblTotalBackAmount1" runat="server" /></p>
<p><asp:Label ID="lblProjectName2" runat="server" />，由 <asp:Label ID="lblProjectOwner2" runat="server" /> 创建，<asp:Label ID="lblProjectAddr2" runat="server" />，<asp:Label ID="lblProjectCategory2" runat="server" /></p>
<p><asp:Label ID="lblProjectDesc2" runat="server" /></p>
<p>支持者 <asp:Label ID="lblBackCount2" runat="server" />，承诺 ￥<asp:Label ID="lblTotalBack2" runat="server" />，<asp:Label ID="lblTotalBackPercentage2" runat="server" />%，剩余 <asp:Label ID="lblDueDays2" runat="server" /> 天</p>
<asp:Image ID="adphoto1" runat="server" />
<asp:Image ID="adphoto2" runat="server" Visible="false" />
<asp:Image ID="adphoto3" runat="server" Visible="false" />
<p>图片链接：</p>
<asp:TextBox ID="txtImageTool1" runat="server" TextMode="MultiLine" />
<asp:TextBox ID="txtImageTool2" runat="server" TextMode="MultiLine" />
<p>小工具：</p>
<textarea id="widget1"></textarea>
<textarea id="widget2"></textarea>
<textarea id="widget3"></textarea>
</form>
<script>
    var site = document.getElementById('<%= hfQuasaLias.ClientID %>').value;
    var projectId = document.getElementById('<%= hfProjectID.ClientID %>').value;
    var picture = site + '/ProjectPics/<%: ProjectModel.CreationCode + ProjectModel.CategoryID + ProjectModel.UserID %>';
    var sizes = ['200X150', '280X210', '105X80'];
    for (var i = 1; i <= 3; i++) {
        document.getElementById('widget' + i).value = '<script src="' + site + '/Tools.aspx?ToolType=PV' + i + '&ProjectID=' + projectId
            + '&ImageUrl=' + encodeURIComponent(picture + sizes[i - 1] + '.jpg') + '"><\/script>';
    }
</script>
</body>
</html>
