<%@ WebService Language="C#" CodeBehind="AutoComplete.asmx.cs" Class="TormeVio.BrivoMex.Classes.AutoComplete" %>
