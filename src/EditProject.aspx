<%@ Page Language="C#" AutoEventWireup="true" CodeFile="EditProject.aspx.cs" Inherits="Project_EditProject" %>
<%@ Import Namespace="System.Data" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /></head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
<% QuasaLia.WAModel.Projects.Project p = CurrentProject ?? new QuasaLia.WAModel.Projects.Project(); %>
<h1><asp:Label ID="lblProjectName" runat="server" /></h1>
<p><asp:Label ID="lblProjectAddr" runat="server" />，<asp:Label ID="lblCategory" runat="server" />，编辑 <asp:Label ID="lblEditor" runat="server" /></p>
<h2>项目图片</h2>
<input type="file" name="ProjectAvatar" onchange="upload()" />
<div id="pictures"></div>
<iframe name="uploadFrame" style="display:none"></iframe>
<h2>项目描述</h2>
<asp:Label ID="lblDescFAQ" runat="server" /><br />
<textarea name="ProjectDesc"><%: p.Description %></textarea>
<textarea name="ProjectDescDetail"><%: p.DetailDesc %></textarea>
视频代码：<input name="VideoCode" value="<%: p.VideoCode %>" />
<h2>回报</h2>
<asp:Label ID="lblRewardFAQ" runat="server" />
<table id="rewards">
<tr style="display:none" data-id="0"><td><input placeholder="金额" /></td><td><input placeholder="回报内容" /></td><td><input placeholder="数量" /></td><td>0</td><td><button type="button" onclick="removeRow(this)">删除</button></td></tr>
<% if (RewardInfoDT != null) foreach (DataRow dr in RewardInfoDT.Rows) { %>
<tr data-id="<%= dr["RewardID"] %>"><td><input value="<%= dr["Amount"] %>" /></td><td><input value="<%: dr["Description"] %>" /></td><td><input value="<%= dr["Quantity"] %>" /></td><td><%= dr["BackCount"] %></td><td><button type="button" onclick="removeRow(this)">删除</button></td></tr>
<% } %>
</table>
<button type="button" onclick="addRow('rewards')">添加回报</button>
<h2>邮件</h2>
<asp:Label ID="lblEMAILFAQINFO" runat="server" /><br />
<textarea name="BackEmailContent"><%: p.BackEmail %></textarea>
<textarea name="CancelEmailContent"><%: p.CancelEmail %></textarea>
<h2>常见问题</h2>
<asp:Label ID="lblFAQINFO" runat="server" />
<table id="faqs">
<tr style="display:none"><td><input placeholder="问题" /></td><td><textarea placeholder="回答"></textarea></td><td><button type="button" onclick="moveUp(this)">上移</button><button type="button" onclick="removeRow(this)">删除</button></td></tr>
<% if (FAQInfoDT != null) foreach (DataRow dr in FAQInfoDT.Rows) { %>
<tr><td><input value="<%: dr["QuestionTitle"] %>" /></td><td><textarea><%: dr["Answer"] %></textarea></td><td><button type="button" onclick="moveUp(this)">上移</button><button type="button" onclick="removeRow(this)">删除</button></td></tr>
<% } %>
</table>
<button type="button" onclick="addRow('faqs')">添加问题</button>
<h2>推广</h2>
<asp:Label ID="lblADFAQINFO" runat="server" /><br />
<textarea name="ADContent"><%: p.ADContent %></textarea>
转发图片：<input name="ADForwardPhotoAddr" value="<%: p.ADPhoto %>" />
<table id="ads">
<tr style="display:none"><td><input placeholder="图片地址" /></td><td><button type="button" onclick="removeRow(this)">删除</button></td></tr>
<% if (ADInfoDT != null) foreach (DataRow dr in ADInfoDT.Rows) { %>
<tr><td><input value="<%: dr["Addr"] %>" /></td><td><button type="button" onclick="removeRow(this)">删除</button></td></tr>
<% } %>
</table>
<button type="button" onclick="addRow('ads')">添加图片</button>
<p>有问题请联系编辑 <asp:Label ID="lblProjectOwnerMessage1" runat="server" /></p>
<input type="hidden" name="RewardInfo" />
<input type="hidden" name="FAQInfo" />
<input type="hidden" name="ADInfo" />
<button type="button" onclick="save()">保存</button>
</form>
<script>
    function rows(id, read) {
        var list = [], trs = document.getElementById(id).rows;
        for (var i = 1; i < trs.length; i++) list.push(read(trs[i], trs[i].querySelectorAll('input, textarea')));
        return JSON.stringify(list);
    }
    function addRow(id) {
        var template = document.getElementById(id).rows[0], row = template.cloneNode(true);
        row.style.display = '';
        template.parentNode.appendChild(row);
    }
    function removeRow(button) {
        var row = button.parentNode.parentNode;
        row.parentNode.removeChild(row);
    }
    function moveUp(button) {
        var row = button.parentNode.parentNode, previous = row.previousElementSibling;
        if (previous.rowIndex > 0) row.parentNode.insertBefore(row, previous);
    }
    function save() {
        var form = document.forms[0];
        form.RewardInfo.value = rows('rewards', function (r, v) { return { rewardid: +r.getAttribute('data-id'), amount: +v[0].value, description: v[1].value, quantity: +v[2].value }; });
        form.FAQInfo.value = rows('faqs', function (r, v) { return { title: v[0].value, answer: v[1].value }; });
        form.ADInfo.value = rows('ads', function (r, v) { return { toolPhotoAddr: v[0].value }; });
        form.ProjectAvatar.disabled = true;
        form.target = '';
        form.submit();
    }
    function upload() {
        var form = document.forms[0];
        form.target = 'uploadFrame';
        form.submit();
        form.target = '';
    }
    function callbackUpload(pictures) {
        var html = '';
        for (var key in pictures) html += '<img src="' + pictures[key] + '" /> ';
        document.getElementById('pictures').innerHTML = html;
    }
</script>
</body>
</html>
