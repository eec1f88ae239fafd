<%@ Page Title="Add an outcome" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="AddOutcome.aspx.cs" Inherits="RendaLix.CO.Edit.AddOutcome" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:Label ID="error" runat="server" ForeColor="Red" Visible="false" />
    <asp:Label ID="Label3" runat="server" Text="Add a programme outcome" Font-Bold="true" />
    <asp:Table ID="Table1" runat="server">
        <asp:TableRow><asp:TableCell><asp:Label ID="Label2" runat="server" Text="Outcome ID" /></asp:TableCell><asp:TableCell><asp:TextBox ID="OutcomeIDTextBox" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="OutcomeIDTextBox" ErrorMessage="Required" /><asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="OutcomeIDTextBox" ValidationExpression="\d+" ErrorMessage="A number" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label4" runat="server" Text="Thematic area" /></asp:TableCell><asp:TableCell><asp:TextBox ID="ThematicAreaTxBx" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="ThematicAreaTxBx" ErrorMessage="Required" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label1" runat="server" Text="Outcome" /></asp:TableCell><asp:TableCell><asp:TextBox ID="OutcomeTextBox" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="OutcomeTextBox" ErrorMessage="Required" /></asp:TableCell></asp:TableRow>
    </asp:Table>
    <asp:Button ID="SaveOutcomeButton" runat="server" Text="Save" OnClick="SaveOutcomeButton_Click" />
    <asp:Button ID="CancelButton" runat="server" Text="Back" CausesValidation="false" OnClick="CancelButton_Click" />
</asp:Content>
