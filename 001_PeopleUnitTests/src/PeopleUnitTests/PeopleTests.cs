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
			string stringvalue = targetItem[1].LoginID;
		    int intvalue = targetItem[1].EmployeeID;
        }
    }
}
