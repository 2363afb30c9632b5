using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using HR;

namespace HR
{
    // Define a struct that implements the interface.  
    public struct Employee : IEmployee
    {
        private int _employeeID;
        public int EmployeeID
        {
            get { return _employeeID; }
            set { _employeeID = value; }
        }

        private string _loginID;
        public string LoginID
        {
            get { return _loginID; }
            set { _loginID = value; }
        }
    }
}

// Declare the Employees class, derived from List<T>.  
namespace HR
{
    using HR;
    using System.Data.SqlClient;

    public class Employees : System.Collections.Generic.List<IEmployee>
    {
        //Constructs an Employees list populated with all Employee records.
        public Employees()
        {
            String SqlQuery = "select * from HumanResources.Employee";
            IEmployee Employee;

            SqlDataReader iDataReader = DbDAL.DBHelper.ExecuteQuery(SqlQuery);
            while (iDataReader.Read())
            {
                // Employee is a struct, so this boxes a fresh copy each pass; the setters below
                // change that boxed copy, which is what Add stores, so each list entry stays
                // distinct.
                Employee = new Employee();

                // These casts throw InvalidCastException if a column holds DBNull.
                Employee.EmployeeID = (int)iDataReader["EmployeeID"];
                Employee.LoginID = (string)iDataReader["LoginID"];
                this.Add(Employee);
            }
            // Because the reader was opened with CloseConnection, closing it also closes its
            // connection.
            iDataReader.Close();
        }

        /// <summary>
        /// Executes the asynchronous query.
        /// </summary>
        /// <param name="SqlQuery">The SQL query.</param>
        /// <returns>The reader containing the results of the executed query.</returns>
        private static SqlDataReader ExecuteQuery(string SqlQuery)
        {
            // BeginExecuteReader requires Asynchronous Processing=true in this connection string.
            SqlConnection iSqlConnection = new SqlConnection("Data Source=dbserver.example\\SQLEXPRESS;Initial Catalog=AdventureWorks;Persist Security Info=True;User ID=aspnet;Password=YOUR_PASSWORD;Asynchronous Processing=true");
            iSqlConnection.Open();

            //*** ASYNCHRONOUS processing commences ***
            SqlCommand iSqlCommand = new SqlCommand(SqlQuery, iSqlConnection);
            SqlDataReader iDataReader;
            IAsyncResult Ar = iSqlCommand.BeginExecuteReader(System.Data.CommandBehavior.CloseConnection);

            // Polling every 100 ms blocks the calling thread, so callers still wait for the whole
            // query.
            while (!Ar.IsCompleted)
            {
                System.Threading.Thread.Sleep(100);
            }

            //*** ASYNCHRONOUS processing concludes ***
            iDataReader = iSqlCommand.EndExecuteReader(Ar);
            return iDataReader;
        }
    }

    // Define the Employee interface, having properties.  
    public interface IEmployee
    {
        int EmployeeID { get; set; }
        string LoginID { get; set; }
    }

    // Lists every employee.
    public class Program
    {
        static void Main()
        {
            foreach (IEmployee Employee in new Employees())
                Console.WriteLine(Employee.EmployeeID + " " + Employee.LoginID);
        }
    }
}
