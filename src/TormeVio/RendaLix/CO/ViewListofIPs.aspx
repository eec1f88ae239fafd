<%@ Page Title="Partner documents" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="ViewListofIPs.aspx.cs" Inherits="TormeVio.RendaLix.CO.ViewListofIPs" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:Label ID="ContextLabel" runat="server" Text="Partners per call" Font-Bold="true" />
    <asp:Label ID="lblMessage" runat="server" />
    <asp:EntityDataSource ID="IPMetadataDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="implementing_partner_metadata" Include="implementing_partner,RFP" OrderBy="it.RFP_id, it.ip_id" />
    <asp:GridView ID="IPMetadataGridView" runat="server" AutoGenerateColumns="false" DataSourceID="IPMetadataDataSource" DataKeyNames="id"
        OnRowCommand="IPMetadataGridView_RowCommand" OnRowDataBound="IPMetadataGridView_RowDataBound">
        <Columns>
            <asp:TemplateField HeaderText="Call"><ItemTemplate><%# Eval("RFP.RFP_name") %></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Partner"><ItemTemplate><%# Eval("implementing_partner.name") %> (<%# Eval("implementing_partner.abbreviation") %>)</ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Documents">
                <ItemTemplate>
                    <asp:LinkButton ID="LnkDownloadContract" runat="server" CommandName="download_contract" CommandArgument='<%# Eval("id") %>' Text="Contract" />
                    <asp:LinkButton ID="LnkDownloadWorkplan" runat="server" CommandName="download_workplan" CommandArgument='<%# Eval("id") %>' Text="Work plan" />
                    <asp:LinkButton ID="LnkDownloadBudget" runat="server" CommandName="download_budget" CommandArgument='<%# Eval("id") %>' Text="Budget" />
                    <asp:LinkButton ID="LnkDownloadLogframe" runat="server" CommandName="download_logframe" CommandArgument='<%# Eval("id") %>' Text="Log frame" />
                    <asp:LinkButton ID="LnkDownloadRegCert" runat="server" CommandName="download_regcert" CommandArgument='<%# Eval("id") %>' Text="Registration certificate" />
                    <asp:LinkButton ID="LnkDownloadFaceForm" runat="server" CommandName="download_faceform" CommandArgument='<%# Eval("id") %>' Text="FACE form" />
                    <asp:LinkButton ID="LnkDownloadSpecSignature" runat="server" CommandName="download_specimensignature" CommandArgument='<%# Eval("id") %>' Text="Specimen signature" />
                    <asp:LinkButton ID="LnkDownloadVendorForm" runat="server" CommandName="download_vendorform" CommandArgument='<%# Eval("id") %>' Text="Vendor form" />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField><ItemTemplate><asp:LinkButton ID="UploadLinkButton" runat="server" CommandArgument='<%# Eval("id") %>' OnClick="UploadLinkButton_Click" Text="Upload" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:Label ID="Label3" runat="server" />
</asp:Content>
