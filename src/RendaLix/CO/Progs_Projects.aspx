<%@ Page Title="Partners" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="Progs_Projects.aspx.cs" Inherits="RendaLix.CO.Progs_Projects" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:EntityDataSource ID="EntityDataSource3" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="programme_outcome" OrderBy="it.outcome_id" />
    <asp:Button ID="AddProjButton" runat="server" Text="Add a partner" OnClick="AddProjButton_Click" />
    <asp:Button ID="AddProjMetaDataButton" runat="server" Text="Partner documents" OnClick="AddProjMetaDataButton_Click" />
    <asp:Label ID="Error" runat="server" ForeColor="Red" Visible="false" />
    <ajaxToolkit:Accordion ID="MyAccordion" runat="server" DataSourceID="EntityDataSource3" OnItemDataBound="MyAccordion_ItemDataBound">
        <HeaderTemplate><h3><%# Eval("outcome_id") %> <%# Eval("name") %></h3></HeaderTemplate>
        <ContentTemplate>
            <asp:Label ID="proj_label" runat="server" Text='<%# Eval("outcome_id") %>' Visible="false" />
            <asp:GridView ID="ProjectGridView" runat="server" AutoGenerateColumns="false" DataKeyNames="ip_id,outcome_id"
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
            <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataKeyNames="ip_id,outcome_id" Visible="false">
                <Columns><asp:BoundField DataField="name" HeaderText="Partner" /><asp:BoundField DataField="abbreviation" HeaderText="Abbreviation" /></Columns>
            </asp:GridView>
        </ContentTemplate>
    </ajaxToolkit:Accordion>
</asp:Content>
