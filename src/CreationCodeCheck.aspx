<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Project_CreationCodeCheck.aspx.cs" Inherits="Project_CreationCodeCheck" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>创建码</title></head>
<body>
<form id="form1" runat="server">
创建码：<asp:TextBox ID="txtCreationCode" runat="server" />
<asp:Button ID="ibtnGoCreateProject" runat="server" Text="创建项目" OnClick="ibtnGoCreateProject_Click" />
</form>
</body>
</html>
