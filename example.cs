// The DbDAL DLL's example: runs the query given as its argument and writes each row, tab-separated.
#:project 002_06querysqlserverfromdll/src/DbDAL/DbDAL.csproj
using System.Data.SqlClient;

SqlDataReader reader = DbDAL.DBHelper.ExecuteQuery(args[0]);
while (reader.Read())
{
    object[] values = new object[reader.FieldCount];
    reader.GetValues(values);
    Console.WriteLine(string.Join("\t", values));
}
// Closing the reader also closes its connection, because ExecuteQuery opens the reader with
// CloseConnection.
reader.Close();
