using Xunit;

namespace Cydanor.Tests
{
    public class GettingInTests
    {
        [Fact]
        public void InstituteCodeIsChecked()
        {
            Assert.Contains("Institute Verification", Phone.Fresh());
            Phone.Run("tap Search");
            Assert.Contains("Please enter valid Institute Code.", Phone.Screen);
        }
    }
}
