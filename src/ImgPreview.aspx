<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Project_ImgPreview.aspx.cs" Inherits="Project_ImgPreview" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>图片预览</title></head>
<body>
<form id="form1" runat="server"></form>
</body>
</html>
