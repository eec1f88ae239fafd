<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ReportGen.cs" Inherits="TormeVio.ReportGen" %>
<!DOCTYPE html>
<html><head><title>Reports</title></head><body></body></html>
