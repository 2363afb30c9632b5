using System;
using System.Data.SqlClient;
using System.Data;
using System.Threading;

namespace DbDAL
{
    public class DBHelper
    {
        public DBHelper()
        {
        }
        /// <summary>
        /// Executes a query and retrieves a SqlDataReader pointing to the result
        /// </summary>
        /// <param name="SqlQuery">SQL Query String</param>
        /// <returns>SqlDataReader Pointing to the result</returns>
        public static SqlDataReader ExecuteQuery(string SqlQuery)
        {
            //Create Connection
            SqlConnection _objSqlConnection;
            // The ADVENTUREWORKS environment variable, when set, replaces the built-in connection
            // string.
            _objSqlConnection = new SqlConnection(Environment.GetEnvironmentVariable("ADVENTUREWORKS") ?? "Data Source=dbserver.example\\SQLEXPRESS;Initial Catalog=AdventureWorks;Persist Security Info=True;User ID=<user>;Password=<password>");
            _objSqlConnection.Open();

            //Create Command
            SqlCommand _objSqlCommand;
            _objSqlCommand = new SqlCommand(SqlQuery, _objSqlConnection);
            
            //Execute Command
            SqlDataReader _objSqlDataReader;
            IAsyncResult iar;
            // CloseConnection ties the connection to the reader, so the caller must close the
            // returned reader, which also closes the connection.
            iar = _objSqlCommand.BeginExecuteReader(CommandBehavior.CloseConnection);

            // Blocks the calling thread, checking every 100 ms until the query finishes.
            while (!iar.IsCompleted)
            {
                Thread.Sleep(100);
            }
            _objSqlDataReader = _objSqlCommand.EndExecuteReader(iar);

            return _objSqlDataReader;

        }
    }
}
