using Xunit;

namespace TestApp.Tests
{
    public class UtilityTests
    {
        [Fact]
        public void FanLawsScaleBySpeedAndSizeRatios()
        {
            // Speed 1000 to 2000 (ratio 2), size 20 to 30 (ratio 1.5).
            Assert.Equal(6750, Utility.calculateCFM2(1000, 1000, 2000, 20, 30));   // 1000 x 2 x 1.5^3
            Assert.Equal(9.0, Utility.calculateSP2(1.0, 1000, 2000, 20, 30), 9);   // 1 x 2^2 x 1.5^2
            Assert.Equal(60.75, Utility.calculateHP2(1.0, 1000, 2000, 20, 30), 9); // 1 x 2^3 x 1.5^5
        }
    }
}
