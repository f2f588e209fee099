<%@ Page Language="C#" AutoEventWireup="false" Inherits="AJAXEnabledWebApplication1._Default" %>
<%@ Register TagPrefix="radM" Namespace="Telerik.WebControls" Assembly="GridWebApps" %>
<%@ Register TagPrefix="telerik" Namespace="Telerik.Web.UI" Assembly="GridWebApps" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Transitional//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd">
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
	<title>AJAX Enabled Web Application</title>
</head>
<body>
	<form id="form1" runat="server">
		<asp:ScriptManager ID="ScriptManager1" runat="server" />
		<telerik:RadAjaxManager ID="ajaxManager" runat="server" />
		<div>
			<radM:RadMenu ID="RadMenu1" runat="server" />
			<telerik:RadToolTipManager ID="RadToolTipManager1" runat="server" />
			<asp:Button ID="btnAjax" runat="server" Text="Fire Ajax" />
			<asp:Label ID="lblAjax" runat="server" />
		</div>
	</form>
</body>
</html>
