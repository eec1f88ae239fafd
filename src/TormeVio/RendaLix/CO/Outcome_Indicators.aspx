<%@ Page Title="Outcome indicators" Language="C#" MasterPageFile="~/RendaLix/DeveloperSite.Master" AutoEventWireup="true" CodeBehind="Outcome_Indicators.aspx.cs" Inherits="TormeVio.RendaLix.CO.Outcome_Indicators" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:EntityDataSource ID="EntityDataSource1" runat="server" ContextTypeName="TormeVio.Data_Access.Dravalix_DatabaseEntities" EntitySetName="programme_outcome_indicators" OrderBy="it.programme_outcome_indicator_id" />
    <asp:Label ID="ContextLabel" runat="server" Text="Outcome indicators" Font-Bold="true" />
    <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" DataSourceID="EntityDataSource1">
        <Columns>
            <asp:BoundField DataField="programme_outcome_indicator_id" HeaderText="ID" />
            <asp:BoundField DataField="outcome_id" HeaderText="Outcome" />
            <asp:BoundField DataField="name" HeaderText="Indicator" />
            <asp:BoundField DataField="baseline" HeaderText="Baseline" />
            <asp:BoundField DataField="target" HeaderText="Target" />
            <asp:BoundField DataField="means_of_verification" HeaderText="Means of verification" />
            <asp:BoundField DataField="collection_method" HeaderText="Collection method" />
            <asp:BoundField DataField="responsibility" HeaderText="Responsibility" />
            <asp:BoundField DataField="risk_and_assumption" HeaderText="Risks and assumptions" />
        </Columns>
    </asp:GridView>
</asp:Content>
