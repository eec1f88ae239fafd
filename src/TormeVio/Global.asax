<%@ Application Codebehind="Global.asax.cs" Inherits="TormeVio.Global" Language="C#" %>
