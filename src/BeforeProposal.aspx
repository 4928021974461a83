<%@ Page Language="C#" AutoEventWireup="true" CodeFile="BeforeProposal.aspx.cs" Inherits="Project_BeforeProposal" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /></head>
<body>
<form id="form1" runat="server">
<p>提交项目提案前，请仔细阅读创建项目的协议。</p>
<asp:CheckBox ID="chkAgree" runat="server" Text="我已阅读并同意协议" />
<asp:Button ID="btnGOTOProposal" runat="server" Text="继续" OnClick="btnGOTOProposal_Click" />
</form>
</body>
</html>
