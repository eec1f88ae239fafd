<%@ Page Title="Add a call" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="NewCall.aspx.cs" Inherits="RendaLix.CO.Edit.NewCall" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:EntityDataSource ID="EntityDataSource1" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="RFPs" OrderBy="it.RFP_id" />
    <asp:Label ID="ContextLabel" runat="server" Text="Add a call for proposals" Font-Bold="true" />
    <asp:Table ID="Table1" runat="server">
        <asp:TableRow><asp:TableCell><asp:Label ID="Label1" runat="server" Text="Call" /></asp:TableCell><asp:TableCell><asp:TextBox ID="CallNameTxBx" runat="server" /><asp:RequiredFieldValidator ID="R1" runat="server" ControlToValidate="CallNameTxBx" ErrorMessage="Required" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label2" runat="server" Text="Description" /></asp:TableCell><asp:TableCell><asp:TextBox ID="DefinationTxBx" runat="server" /><asp:RequiredFieldValidator ID="R2" runat="server" ControlToValidate="DefinationTxBx" ErrorMessage="Required" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label3" runat="server" Text="Budget" /></asp:TableCell><asp:TableCell><asp:TextBox ID="BudgetTxBx" runat="server" /><asp:RequiredFieldValidator ID="R3" runat="server" ControlToValidate="BudgetTxBx" ErrorMessage="Required" /><asp:RegularExpressionValidator ID="REV2" runat="server" ControlToValidate="BudgetTxBx" ValidationExpression="\d+(\.\d{1,2})?" ErrorMessage="An amount" /></asp:TableCell></asp:TableRow>
    </asp:Table>
    <asp:Button ID="SaveBtn" runat="server" Text="Save" OnClick="SaveBtn_Click" />
    <asp:Button ID="CancelBtn" runat="server" Text="Back" CausesValidation="false" OnClick="CancelBtn_Click" />
    <asp:Label ID="error" runat="server" ForeColor="Red" Visible="false" />
    <asp:GridView ID="CallGridView" runat="server" AutoGenerateColumns="false" DataSourceID="EntityDataSource1">
        <Columns><asp:BoundField DataField="RFP_name" HeaderText="Call" /><asp:BoundField DataField="RFP_description" HeaderText="Description" /><asp:BoundField DataField="budget" HeaderText="Budget" DataFormatString="{0:N2}" /></Columns>
    </asp:GridView>
</asp:Content>
