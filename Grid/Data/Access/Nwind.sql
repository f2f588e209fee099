-- Sample data for the grid pages (002, 003): the build makes the SQLite file Nwind.mdb from it.
CREATE TABLE Customers (CustomerID CHAR(5) PRIMARY KEY, CompanyName VARCHAR(40), ContactName VARCHAR(30), ContactTitle VARCHAR(30), Address VARCHAR(60), City VARCHAR(15), Region VARCHAR(15), PostalCode VARCHAR(10), Country VARCHAR(15), Phone VARCHAR(24), Fax VARCHAR(24));
INSERT INTO Customers VALUES ('BERGS', 'Bergstrom Provisions', 'Anna Bergstrom', 'Owner', 'Kungsgatan 12', 'Lulea', NULL, 'S-958 22', 'Sweden', '0921-12 34 65', '0921-12 34 67');
INSERT INTO Customers VALUES ('CASTE', 'Casa Estrella', 'Lucia Moreno', 'Sales Manager', 'Calle Mayor 41', 'Madrid', NULL, '28013', 'Spain', '(91) 555 22 82', NULL);
INSERT INTO Customers VALUES ('HARBR', 'Harbor Trading Co.', 'James Whitfield', 'Purchasing Agent', '8 Quay Street', 'Portland', 'OR', '97201', 'USA', '(503) 555-0142', '(503) 555-0143');
INSERT INTO Customers VALUES ('LUMIE', 'Lumiere Epicerie', 'Claire Dubois', 'Marketing Manager', '17 rue des Lilas', 'Lyon', NULL, '69004', 'France', '78.32.54.10', NULL);
INSERT INTO Customers VALUES ('NORDW', 'Nordwind Feinkost', 'Jonas Keller', 'Accounting Manager', 'Hafenstr. 9', 'Hamburg', NULL, '20457', 'Germany', '040-3325617', NULL);

CREATE TABLE Employees (EmployeeID INT PRIMARY KEY, LastName VARCHAR(20), FirstName VARCHAR(10), Title VARCHAR(30), TitleOfCourtesy VARCHAR(25), BirthDate DATETIME, HireDate DATETIME, Address VARCHAR(60), City VARCHAR(15), Region VARCHAR(15), PostalCode VARCHAR(10), Country VARCHAR(15), HomePhone VARCHAR(24), Extension VARCHAR(4), Notes MEMO, ReportsTo INT);
INSERT INTO Employees VALUES (1, 'Ferris', 'Helen', 'Vice President, Sales', 'Dr.', '1958-03-14 00:00:00', '1992-08-01 00:00:00', '210 Elm Avenue', 'Tacoma', 'WA', '98401', 'USA', '(206) 555-0198', '3457', 'Holds a doctorate in international marketing.', NULL);
INSERT INTO Employees VALUES (2, 'Hale', 'Robert', 'Sales Representative', 'Mr.', '1966-11-02 00:00:00', '1993-05-03 00:00:00', '14 Garden Row', 'London', NULL, 'SW1 8JR', 'UK', '(71) 555-0147', '428', 'Joined after ten years in retail.', 1);
INSERT INTO Employees VALUES (3, 'Lindqvist', 'Maria', 'Sales Manager', 'Mrs.', '1961-07-21 00:00:00', '1992-04-01 00:00:00', '77 Lake Road', 'Kirkland', 'WA', '98033', 'USA', '(206) 555-0133', '5176', 'Speaks Swedish and German.', 1);
INSERT INTO Employees VALUES (4, 'Osei', 'Nora', 'Inside Sales Coordinator', 'Ms.', '1970-01-09 00:00:00', '1994-03-05 00:00:00', '5 Station Lane', 'Seattle', 'WA', '98105', 'USA', '(206) 555-0171', '2344', 'Coordinates telephone orders.', 3);

CREATE TABLE Orders (OrderID INT PRIMARY KEY, CustomerID CHAR(5), EmployeeID INT, OrderDate DATETIME, RequiredDate DATETIME, ShippedDate DATETIME, ShipVia INT, Freight MONEY, ShipName VARCHAR(40), ShipAddress VARCHAR(60), ShipCity VARCHAR(15), ShipRegion VARCHAR(15), ShipPostalCode VARCHAR(10), ShipCountry VARCHAR(15));
INSERT INTO Orders VALUES (10301, 'BERGS', 2, '1996-09-09 00:00:00', '1996-10-07 00:00:00', '1996-09-17 00:00:00', 2, 45.08, 'Bergstrom Provisions', 'Kungsgatan 12', 'Lulea', NULL, 'S-958 22', 'Sweden');
INSERT INTO Orders VALUES (10315, 'BERGS', 4, '1996-09-26 00:00:00', '1996-10-24 00:00:00', '1996-10-03 00:00:00', 1, 41.76, 'Bergstrom Provisions', 'Kungsgatan 12', 'Lulea', NULL, 'S-958 22', 'Sweden');
INSERT INTO Orders VALUES (10322, 'CASTE', 3, '1996-10-04 00:00:00', '1996-11-01 00:00:00', '1996-10-23 00:00:00', 3, 0.40, 'Casa Estrella', 'Calle Mayor 41', 'Madrid', NULL, '28013', 'Spain');
INSERT INTO Orders VALUES (10340, 'HARBR', 1, '1996-10-29 00:00:00', '1996-11-26 00:00:00', '1996-11-08 00:00:00', 3, 166.31, 'Harbor Trading Co.', '8 Quay Street', 'Portland', 'OR', '97201', 'USA');
INSERT INTO Orders VALUES (10352, 'HARBR', 2, '1996-11-12 00:00:00', '1996-11-26 00:00:00', NULL, 3, 1.30, 'Harbor Trading Co.', '8 Quay Street', 'Portland', 'OR', '97201', 'USA');
INSERT INTO Orders VALUES (10366, 'LUMIE', 3, '1996-11-28 00:00:00', '1997-01-09 00:00:00', '1996-12-30 00:00:00', 2, 10.14, 'Lumiere Epicerie', '17 rue des Lilas', 'Lyon', NULL, '69004', 'France');

CREATE TABLE [Order Details] (OrderID INT, ProductID INT, UnitPrice MONEY, Quantity SMALLINT, Discount REAL, PRIMARY KEY (OrderID, ProductID));
INSERT INTO [Order Details] VALUES (10301, 40, 14.70, 10, 0);
INSERT INTO [Order Details] VALUES (10301, 56, 30.40, 20, 0);
INSERT INTO [Order Details] VALUES (10315, 34, 11.20, 14, 0);
INSERT INTO [Order Details] VALUES (10315, 70, 12.00, 30, 0);
INSERT INTO [Order Details] VALUES (10322, 52, 5.60, 20, 0);
INSERT INTO [Order Details] VALUES (10340, 18, 50.00, 20, 0.05);
INSERT INTO [Order Details] VALUES (10340, 41, 7.70, 12, 0.05);
INSERT INTO [Order Details] VALUES (10340, 43, 36.80, 40, 0.05);
INSERT INTO [Order Details] VALUES (10352, 24, 3.60, 10, 0);
INSERT INTO [Order Details] VALUES (10366, 65, 16.80, 5, 0);
INSERT INTO [Order Details] VALUES (10366, 77, 10.40, 5, 0);
