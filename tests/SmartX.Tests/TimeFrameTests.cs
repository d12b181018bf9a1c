using PelraTro.Model;
using Xunit;

namespace SmartX.Tests
{
    public class TimeFrameTests
    {
        [Fact]
        public void Placeholder() => Assert.NotNull(TimeFrame.TimeFrame1Min);
    }
}
