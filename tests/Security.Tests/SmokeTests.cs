using Xunit;
namespace Security.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Runs() { Assert.True(Daldevel.Utils.ArrayUtils.IsNullOrEmpty(new int[0])); }
    }
}
