<%@ Control Language="C#" AutoEventWireup="false" Inherits="GridUserControlEditFormCS1.EmployeeDetailsCS" %>
<table>
	<tr>
		<td>Last name:</td>
		<td><asp:TextBox ID="TextBox7" runat="server" Text='<%# DataBinder.Eval(DataItem, "LastName") %>' />
			<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TextBox7" ErrorMessage="* required" /></td>
		<td>Title of courtesy:</td>
		<td><asp:DropDownList ID="ddlTOC" runat="server" /></td>
	</tr>
	<tr>
		<td>First name:</td>
		<td><asp:TextBox ID="TextBox8" runat="server" Text='<%# DataBinder.Eval(DataItem, "FirstName") %>' /></td>
		<td>Address:</td>
		<td><asp:TextBox ID="TextBox1" runat="server" Text='<%# DataBinder.Eval(DataItem, "Address") %>' /></td>
	</tr>
	<tr>
		<td>Title:</td>
		<td><asp:TextBox ID="TextBox9" runat="server" Text='<%# DataBinder.Eval(DataItem, "Title") %>' /></td>
		<td>City:</td>
		<td><asp:TextBox ID="TextBox6" runat="server" Text='<%# DataBinder.Eval(DataItem, "City") %>' /></td>
	</tr>
	<tr>
		<td>Birth date:</td>
		<td><asp:TextBox ID="TextBox10" runat="server" Text='<%# DataBinder.Eval(DataItem, "BirthDate", "{0:d}") %>' /></td>
		<td>Region:</td>
		<td><asp:TextBox ID="TextBox2" runat="server" Text='<%# DataBinder.Eval(DataItem, "Region") %>' /></td>
	</tr>
	<tr>
		<td>Hire date:</td>
		<td><asp:TextBox ID="TextBox11" runat="server" Text='<%# DataBinder.Eval(DataItem, "HireDate", "{0:d}") %>' /></td>
		<td>Postal code:</td>
		<td><asp:TextBox ID="TextBox3" runat="server" Text='<%# DataBinder.Eval(DataItem, "PostalCode") %>' /></td>
	</tr>
	<tr>
		<td>Home phone:</td>
		<td><asp:TextBox ID="TextBox4" runat="server" Text='<%# DataBinder.Eval(DataItem, "HomePhone") %>' /></td>
		<td>Country:</td>
		<td><asp:TextBox ID="Textbox5" runat="server" Text='<%# DataBinder.Eval(DataItem, "Country") %>' /></td>
	</tr>
	<tr>
		<td colspan="4">
			<asp:Button ID="btnUpdate" runat="server" Text='<%# (DataItem is Telerik.WebControls.GridInsertionObject) ? "Insert" : "Update" %>'
				CommandName='<%# (DataItem is Telerik.WebControls.GridInsertionObject) ? "PerformInsert" : "Update" %>' />
			<asp:Button ID="btnCancel" runat="server" Text="Cancel" CommandName="Cancel" CausesValidation="False" />
		</td>
	</tr>
</table>
