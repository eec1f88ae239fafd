<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Test.aspx.cs" Inherits="TormeVio.BrivoMex.Test" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Monitoring plan of partner 2</title></head>
<body>
    <form id="form1" runat="server">
        <asp:EntityDataSource ID="EntityDataSource1" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="monitoring_plan_view" />
        <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="true" />
    </form>
</body>
</html>
