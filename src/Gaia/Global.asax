<%@ Application Codebehind="Global.asax.cs" Inherits="Gaia.MvcApplication" Language="C#" %>
