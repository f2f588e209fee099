<%@ Page Language="C#" AutoEventWireup="false" Inherits="Grid3xNET1.WebForm1" %>
<%@ Register TagPrefix="radG" Namespace="Telerik.WebControls" Assembly="RadGrid" %>
<!DOCTYPE html>
<html>
<head>
	<title>Hierarchy: customers, orders, order details</title>
</head>
<body>
	<form id="Form1" method="post" runat="server">
		<radG:RadGrid ID="RadGrid1" runat="server">
			<MasterTableView DataMember="Customers" AutoGenerateColumns="False" DataKeyNames="CustomerID">
				<Columns>
					<radG:GridBoundColumn DataField="CustomerID" HeaderText="CustomerID" />
					<radG:GridBoundColumn DataField="CompanyName" HeaderText="Company" />
					<radG:GridBoundColumn DataField="ContactName" HeaderText="Contact" />
					<radG:GridBoundColumn DataField="Country" HeaderText="Country" />
				</Columns>
				<DetailTables>
					<radG:GridTableView DataMember="Orders" AutoGenerateColumns="False" DataKeyNames="OrderID" Width="100%">
						<Columns>
							<radG:GridBoundColumn DataField="OrderID" HeaderText="OrderID" />
							<radG:GridBoundColumn DataField="OrderDate" HeaderText="Order date" DataFormatString="{0:d}" />
							<radG:GridBoundColumn DataField="ShipCity" HeaderText="Ship city" />
						</Columns>
						<DetailTables>
							<radG:GridTableView DataMember="OrderDetails" AutoGenerateColumns="False" Width="100%">
								<Columns>
									<radG:GridBoundColumn DataField="ProductID" HeaderText="ProductID" />
									<radG:GridBoundColumn DataField="UnitPrice" HeaderText="Unit price" />
									<radG:GridBoundColumn DataField="Quantity" HeaderText="Quantity" />
								</Columns>
							</radG:GridTableView>
						</DetailTables>
					</radG:GridTableView>
				</DetailTables>
			</MasterTableView>
		</radG:RadGrid>
	</form>
</body>
</html>
