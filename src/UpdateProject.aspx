<%@ Page Language="C#" AutoEventWireup="true" CodeFile="UpdateProject.aspx.cs" Inherits="Project_UpdateProject" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /></head>
<body>
<form id="form1" runat="server">
<asp:GridView ID="gvUpdateList" runat="server" AutoGenerateColumns="false" OnRowCommand="gvUpdateList_RowCommand">
<Columns>
<asp:BoundField DataField="Sequnce" HeaderText="#" />
<asp:BoundField DataField="UpdateTitle" HeaderText="标题" />
<asp:BoundField DataField="UpdateTime" HeaderText="时间" />
<asp:TemplateField>
<ItemTemplate><asp:Button ID="btnEdit" runat="server" Text="编辑" CommandName="EditUpdate" CommandArgument='<%# Eval("UpdateID") %>' /></ItemTemplate>
</asp:TemplateField>
</Columns>
</asp:GridView>
<p>更新 <asp:Label ID="lblUpdateID" runat="server" /></p>
标题：<asp:TextBox ID="txtUpdateTitle" runat="server" /><br />
<asp:TextBox ID="txtUpdateDescription" runat="server" TextMode="MultiLine" /><br />
<asp:CheckBox ID="chkBackerSee" runat="server" Text="仅支持者可见" />
<asp:Button ID="btnSaveUpdate" runat="server" Text="保存" OnClick="btnSaveUpdate_Click" />
</form>
</body>
</html>
