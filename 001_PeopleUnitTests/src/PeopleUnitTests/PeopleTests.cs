/*
 * NUnit tests checking the HR Employees collection and DbDAL.DBHelper.ExecuteQuery against a
 * database whose HumanResources.Employee rows must match the expected values.
 */
using System.Data.SqlClient;
using HR;
using NUnit.Framework;

namespace PeopleUnitTests
{
    [TestFixture]
    public class PeopleTests
    {
        [Test]
        public void PeopleReturnTest()
        {
			Employees targetItem = new Employees();
			// Index 1 is expected to hold employee ID 2 with login terri0.
			string stringvalue = targetItem[1].LoginID;
		    int intvalue = targetItem[1].EmployeeID;
            Assert.That(targetItem.Count, Is.EqualTo(3));
            Assert.That(stringvalue, Is.EqualTo("terri0"));
            Assert.That(intvalue, Is.EqualTo(2));
        }

        [Test]
        public void ExecuteQueryReturnsTheRowsItSelects()
        {
            SqlDataReader reader = DbDAL.DBHelper.ExecuteQuery("select LoginID from HumanResources.Employee where EmployeeID = 3");
            Assert.That(reader.Read(), Is.True);
            Assert.That(reader["LoginID"], Is.EqualTo("roberto0"));
            // The second Read must return false, so the query yields exactly one row.
            Assert.That(reader.Read(), Is.False);
            reader.Close();
        }

        [Test]
        public void ExecuteQueryThrowsOnABadQuery()
        {
            // The lambda lets Throws catch the SqlException raised by ExecuteQuery itself.
            Assert.That(() => DbDAL.DBHelper.ExecuteQuery("select * from HumanResources.Missing"), Throws.TypeOf<SqlException>().With.Message.Contains("Missing"));
        }
    }
}
