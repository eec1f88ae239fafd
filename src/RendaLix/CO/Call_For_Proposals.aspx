<%@ Page Title="Calls for proposals" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="Call_For_Proposals.aspx.cs" Inherits="RendaLix.CO.Call_For_Proposals" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:EntityDataSource ID="EntityDataSource1" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="RFPs" OrderBy="it.RFP_id" />
    <asp:Label ID="ContextLabel" runat="server" Text="Calls for proposals" Font-Bold="true" />
    <asp:Button ID="AddCallButton" runat="server" Text="Add a call" OnClick="AddCallButton_Click" />
    <asp:Button ID="AddIPtoCallButton" runat="server" Text="Add a partner to a call" OnClick="AddIPtoCallButton_Click" />
    <asp:GridView ID="CallGridView" runat="server" AutoGenerateColumns="false" DataSourceID="EntityDataSource1">
        <Columns><asp:BoundField DataField="RFP_name" HeaderText="Call" /><asp:BoundField DataField="RFP_description" HeaderText="Description" /><asp:BoundField DataField="budget" HeaderText="Budget" DataFormatString="{0:N2}" /></Columns>
    </asp:GridView>
    <asp:GridView ID="GridView2" runat="server" Visible="false" />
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
