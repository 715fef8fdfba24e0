/*
 * Checks the first screen: Search with no code gives the institute-code alert, and once it is
 * dismissed the code greenfield leads to the mobile number page.
 */
using Xunit;

namespace Cydanor.Tests
{
    public class GettingInTests
    {
        [Fact]
        public void InstituteCodeLeadsToTheMobileNumberPage()
        {
            Assert.Contains("Institute Verification", Phone.Fresh());
            Phone.Run("tap Search");
            Assert.Contains("Please enter valid Institute Code.", Phone.Screen);
            Phone.Run("answer OK");
            Phone.Run("type #2 greenfield");
            Assert.Contains("[Enter Mobile No.]", Phone.Run("tap Search"));
        }
    }
}
