<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="RadTreeViewWithWCFWeb._Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>RadTreeViewWithWCF</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
