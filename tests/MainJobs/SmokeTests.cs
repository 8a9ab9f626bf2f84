using Xunit;

namespace Telvedor.Tests.MainJobs
{
    [Collection("MainJobs")]
    public class SmokeTests
    {
        [Fact]
        public void Smoke()
        {
            using (var f = new MainJobsFixture())
            {
                Assert.NotNull(f.Form);
            }
        }
    }
}
