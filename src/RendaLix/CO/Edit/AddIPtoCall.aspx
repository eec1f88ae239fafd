<%@ Page Title="Add a partner to a call" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="AddIPtoCall.aspx.cs" Inherits="RendaLix.CO.Edit.AddIPtoCall" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:EntityDataSource ID="EntityDataSource1" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="RFPs" OrderBy="it.RFP_id" />
    <asp:EntityDataSource ID="IPDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="implementing_partner" OrderBy="it.name" />
    <asp:EntityDataSource ID="CallDataSource" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="RFPs" OrderBy="it.RFP_name" />
    <asp:Label ID="ContextLabel" runat="server" Text="Add a partner to a call" Font-Bold="true" />
    <asp:Table ID="Table1" runat="server">
        <asp:TableRow><asp:TableCell><asp:Label ID="Label4" runat="server" Text="Call" /></asp:TableCell>
            <asp:TableCell><asp:DropDownList ID="CallList" runat="server" DataSourceID="CallDataSource" DataTextField="RFP_name" DataValueField="RFP_id" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell><asp:Label ID="Label3" runat="server" Text="Partner" /></asp:TableCell>
            <asp:TableCell><asp:DropDownList ID="IPList" runat="server" DataSourceID="IPDataSource" DataTextField="name" DataValueField="ip_id" /></asp:TableCell></asp:TableRow>
        <asp:TableRow><asp:TableCell ColumnSpan="2"><asp:Button ID="SaveBtn" runat="server" Text="Save" OnClick="SaveBtn_Click" />
            <asp:Button ID="CancelBtn" runat="server" Text="Back" CausesValidation="false" OnClick="CancelBtn_Click" /></asp:TableCell></asp:TableRow>
    </asp:Table>
    <asp:Label ID="Error" runat="server" ForeColor="Red" Visible="false" />
    <ajaxToolkit:Accordion ID="Accordion1" runat="server" DataSourceID="EntityDataSource1" OnItemDataBound="Accordion1_ItemDataBound">
        <HeaderTemplate><h3><%# Eval("RFP_name") %></h3></HeaderTemplate>
        <ContentTemplate>
            <asp:Label ID="proj_label" runat="server" Text='<%# Eval("RFP_id") %>' Visible="false" />
            <asp:GridView ID="ProjectGridView" runat="server" AutoGenerateColumns="false" DataKeyNames="ip_id,RFP_id"
                OnRowEditing="ProjectGridView_RowEditing" OnRowUpdating="ProjectGridView_RowUpdating"
                OnRowCancelingEdit="ProjectGridView_RowCancelingEdit" OnRowDeleting="ProjectGridView_RowDeleting">
                <Columns>
                    <asp:TemplateField HeaderText="Partner">
                        <ItemTemplate><%# Eval("name") %></ItemTemplate>
                        <EditItemTemplate><asp:TextBox ID="TxProject" runat="server" Text='<%# Eval("name") %>' /></EditItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Abbreviation">
                        <ItemTemplate><%# Eval("abbreviation") %></ItemTemplate>
                        <EditItemTemplate><asp:TextBox ID="TxAbbreviation" runat="server" Text='<%# Eval("abbreviation") %>' /></EditItemTemplate>
                    </asp:TemplateField>
                    <asp:CommandField ShowEditButton="true" ShowDeleteButton="true" />
                </Columns>
            </asp:GridView>
            <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="ip_id,RFP_id" Visible="false">
                <Columns><asp:BoundField DataField="name" HeaderText="Partner" /><asp:BoundField DataField="abbreviation" HeaderText="Abbreviation" /></Columns>
            </asp:GridView>
        </ContentTemplate>
    </ajaxToolkit:Accordion>
</asp:Content>
