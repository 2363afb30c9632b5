CREATE SCHEMA HumanResources
GO
CREATE TABLE HumanResources.Employee (EmployeeID int NOT NULL, LoginID nvarchar(256) NOT NULL);
