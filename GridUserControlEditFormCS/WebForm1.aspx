<%@ Page Language="C#" AutoEventWireup="false" Inherits="GridUserControlEditFormCS.WebForm1" %>
<%@ Register TagPrefix="radG" Namespace="Telerik.WebControls" Assembly="RadGrid" %>
<!DOCTYPE html>
<html>
<head>
	<title>Edit form: user control</title>
</head>
<body>
	<form id="Form1" method="post" runat="server">
		<radG:RadGrid ID="RadGrid1" runat="server" Width="100%">
			<MasterTableView AutoGenerateColumns="False" DataKeyNames="EmployeeID" CommandItemDisplay="Top">
				<EditFormSettings EditFormType="WebUserControl" UserControlName="~/GridUserControlEditFormCS1/EmployeeDetailsCS.ascx" />
				<Columns>
					<radG:GridButtonColumn CommandName="Edit" Text="Edit" />
					<radG:GridBoundColumn DataField="EmployeeID" HeaderText="ID" ReadOnly="True" />
					<radG:GridBoundColumn DataField="TitleOfCourtesy" HeaderText="TOC" />
					<radG:GridBoundColumn DataField="FirstName" HeaderText="First name" />
					<radG:GridBoundColumn DataField="LastName" HeaderText="Last name" />
					<radG:GridBoundColumn DataField="Title" HeaderText="Title" />
					<radG:GridButtonColumn CommandName="UploadFile" Text="UploadFile" />
				</Columns>
			</MasterTableView>
		</radG:RadGrid>
	</form>
</body>
</html>
