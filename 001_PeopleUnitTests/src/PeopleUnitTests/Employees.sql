INSERT INTO HumanResources.Employee (EmployeeID, LoginID) VALUES (1, 'ken0'), (2, 'terri0'), (3, 'roberto0');
