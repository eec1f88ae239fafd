<%@ Page Title="Add an output" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="AddOutput.aspx.cs" Inherits="RendaLix.CO.Edit.AddOutput" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:EntityDataSource ID="EntityDataSource1" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="programme_outcome" OrderBy="it.outcome_id" />
    <asp:Label ID="error" runat="server" ForeColor="Red" Visible="false" />
    <asp:Label ID="Label3" runat="server" Text="Add a programme output" Font-Bold="true" />
    <asp:Table ID="Table1" runat="server">
        <asp:TableRow><asp:TableCell><asp:Label ID="Label4" runat="server" Text="Outcome" /></asp:TableCell><asp:TableCell><custom:customDropDownList ID="OutComeList" runat="server" DataSourceID="EntityDataSource1" DataTextField="name" DataValueField="outcome_id" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label2" runat="server" Text="Output ID" /></asp:TableCell><asp:TableCell><asp:TextBox ID="OutputIDTextBox" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="OutputIDTextBox" ErrorMessage="Required" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label1" runat="server" Text="Output" /></asp:TableCell><asp:TableCell><asp:TextBox ID="OutputTextBox" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="OutputTextBox" ErrorMessage="Required" /></asp:TableCell></asp:TableRow>
    </asp:Table>
    <asp:Button ID="SaveButton" runat="server" Text="Save" OnClick="SaveButton_Click" />
    <asp:Button ID="CancelButton" runat="server" Text="Back" CausesValidation="false" OnClick="CancelButton_Click" />
</asp:Content>
