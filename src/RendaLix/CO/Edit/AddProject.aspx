<%@ Page Title="Add a partner" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="AddProject.aspx.cs" Inherits="RendaLix.CO.Edit.AddProject" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:SiteMapPath ID="SiteMapPath1" runat="server" />
    <asp:EntityDataSource ID="EntityDataSource1" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="RFPs" OrderBy="it.RFP_name" />
    <asp:EntityDataSource ID="EntityDataSource2" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="programme_outcome" OrderBy="it.outcome_id" />
    <asp:EntityDataSource ID="EntityDataSource3" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="ip_classification" OrderBy="it.classification" />
    <asp:EntityDataSource ID="EntityDataSource4" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="regions" OrderBy="it.name" />
    <asp:Label ID="error" runat="server" ForeColor="Red" Visible="false" />
    <asp:Label ID="Label3" runat="server" Text="Add a partner" Font-Bold="true" />
    <asp:Table ID="Table1" runat="server">
        <asp:TableRow><asp:TableCell><asp:Label ID="Label7" runat="server" Text="Call" /></asp:TableCell><asp:TableCell><asp:DropDownList ID="RFPList" runat="server" DataSourceID="EntityDataSource1" DataTextField="RFP_name" DataValueField="RFP_id" /><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="RFPList" ErrorMessage="Required" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label1" runat="server" Text="Outcome" /></asp:TableCell><asp:TableCell><asp:DropDownList ID="ProgrammeList" runat="server" DataSourceID="EntityDataSource2" DataTextField="name" DataValueField="outcome_id" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label6" runat="server" Text="Classification" /></asp:TableCell><asp:TableCell><asp:DropDownList ID="ClassificationList" runat="server" DataSourceID="EntityDataSource3" DataTextField="classification" DataValueField="ip_classification_id" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label4" runat="server" Text="Region" /></asp:TableCell><asp:TableCell><asp:DropDownList ID="RegionList" runat="server" DataSourceID="EntityDataSource4" DataTextField="name" DataValueField="region_id" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label2" runat="server" Text="Partner" /></asp:TableCell><asp:TableCell><asp:TextBox ID="ProjectTextBox" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ProjectTextBox" ErrorMessage="Required" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label5" runat="server" Text="Abbreviation" /></asp:TableCell><asp:TableCell><asp:TextBox ID="AbbrevTextBox" runat="server" /></asp:TableCell></asp:TableRow>
    </asp:Table>
    <asp:Button ID="SaveButton" runat="server" Text="Save" OnClick="SaveButton_Click" />
</asp:Content>
