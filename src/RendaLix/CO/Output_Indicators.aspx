<%@ Page Title="Output indicators" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="Output_Indicators.aspx.cs" Inherits="RendaLix.CO.Output_Indicators" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:EntityDataSource ID="EntityDataSource1" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="indicators" AutoGenerateWhereClause="true" OrderBy="it.output_indicator_id">
        <WhereParameters><asp:Parameter Name="indicator_type_id" Type="Int32" DefaultValue="1" /></WhereParameters>
    </asp:EntityDataSource>
    <asp:Label ID="ContextLabel" runat="server" Text="Output indicators" Font-Bold="true" />
    <asp:Button ID="AddOutputIndicatorButton" runat="server" Text="Add an output indicator" OnClick="AddOutputIndicatorButton_Click" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataSourceID="EntityDataSource1" OnRowDataBound="GridView1_RowDataBound">
        <Columns>
            <asp:BoundField DataField="output_indicator_id" HeaderText="ID" />
            <asp:BoundField DataField="output_id" HeaderText="Output" />
            <asp:BoundField DataField="name" HeaderText="Indicator" />
            <asp:BoundField DataField="baseline" HeaderText="Baseline" />
            <asp:BoundField DataField="target" HeaderText="Target" />
            <asp:TemplateField><ItemTemplate><asp:Button ID="DeleteButton" runat="server" Text="Delete" CommandName="Delete" UseSubmitBehavior="false" CommandArgument='<%# Eval("indicator_id") %>' OnClick="DeleteButton_Click" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:GridView ID="GridView2" runat="server" AutoGenerateColumns="false" DataSourceID="EntityDataSource1" Visible="false">
        <Columns><asp:BoundField DataField="name" HeaderText="Indicator" /></Columns>
    </asp:GridView>
</asp:Content>
