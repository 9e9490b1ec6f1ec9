using Xunit;

namespace Tests
{
    // Placeholder until the first job test lands; removed then.
    public class SmokeTests
    {
        [Fact]
        public void AssembliesLoad()
        {
            Assert.NotNull(typeof(SmokeTests).Assembly);
        }
    }
}
