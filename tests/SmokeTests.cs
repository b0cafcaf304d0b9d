using MyNamespace;
using Xunit;

namespace MultiCalc.Tests
{
    public class SmokeTests : Calculator
    {
        [Fact]
        public void Mul()
        {
            int a = Set("a", "12345678901234567890"), b = Set("b", "98765432109876543210");
            int z = Set("z", "0");
            XCCalLst.MulN(Common.nList[a], Common.nList[b], z);
            Assert.Equal("1219326311370217952237463801111263526900", Str(Common.nList[z]));
            XCCalLst.DivN(MultiCD.cOne, MultiCD.cTwo, z);
            Assert.Equal("0.5", Str(Common.nList[z]));
        }
    }
}
