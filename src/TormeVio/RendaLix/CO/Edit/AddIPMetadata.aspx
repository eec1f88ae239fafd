<%@ Page Title="Partner documents" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="AddIPMetadata.aspx.cs" Inherits="TormeVio.RendaLix.CO.Edit.AddIPMetadata" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:SiteMapPath ID="SiteMapPath1" runat="server" />
    <asp:EntityDataSource ID="RFPDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="RFPs" />
    <asp:Label ID="error" runat="server" ForeColor="Red" />
    <asp:Label ID="Label3" runat="server" Text="Upload the partner's documents" Font-Bold="true" />
    <asp:Table ID="Table1" runat="server">
        <asp:TableRow><asp:TableCell><asp:Label ID="Label4" runat="server" Text="Contract" /></asp:TableCell><asp:TableCell><ajaxToolkit:AjaxFileUpload ID="ContractFileUpload" runat="server" OnUploadComplete="ContractFileUpload_UploadComplete" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label5" runat="server" Text="Work plan" /></asp:TableCell><asp:TableCell><ajaxToolkit:AjaxFileUpload ID="WorkPlanFileUpload" runat="server" OnUploadComplete="WorkPlanFileUpload_UploadComplete" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label6" runat="server" Text="Budget" /></asp:TableCell><asp:TableCell><ajaxToolkit:AjaxFileUpload ID="BudgetFileUpload" runat="server" OnUploadComplete="BudgetFileUpload_UploadComplete" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label7" runat="server" Text="Log frame" /></asp:TableCell><asp:TableCell><ajaxToolkit:AjaxFileUpload ID="LogFrameFileUpload" runat="server" OnUploadComplete="LogFrameFileUpload_UploadComplete" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label8" runat="server" Text="Registration certificate" /></asp:TableCell><asp:TableCell><ajaxToolkit:AjaxFileUpload ID="RegCertFileUpload" runat="server" OnUploadComplete="RegCertFileUpload_UploadComplete" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label9" runat="server" Text="FACE form" /></asp:TableCell><asp:TableCell><ajaxToolkit:AjaxFileUpload ID="FaceFormFileUpload" runat="server" OnUploadComplete="FaceFormFileUpload_UploadComplete" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label10" runat="server" Text="Specimen signature" /></asp:TableCell><asp:TableCell><ajaxToolkit:AjaxFileUpload ID="SpecSignFileUpload" runat="server" OnUploadComplete="SpecSignFileUpload_UploadComplete" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label11" runat="server" Text="Vendor form" /></asp:TableCell><asp:TableCell><ajaxToolkit:AjaxFileUpload ID="VendorFormFileUpload" runat="server" OnUploadComplete="VendorFormFileUpload_UploadComplete" /></asp:TableCell></asp:TableRow>
    </asp:Table>
    <asp:Label ID="lblMessage" runat="server" />
</asp:Content>
