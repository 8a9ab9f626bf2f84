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
                var family = f.Ds5.ModelLinkings.GetFamily("GA30", 1, new System.Collections.Generic.Dictionary<string, string>(), f.Dc5, new telvedor.ClsAppSettings(new telvedor.sql.ClsCores(f.Dc5, f.Tc5), f.Ds5));
                Assert.NotNull(family);
                var solution = new telvedor.ClsSolution();
                solution.Setmodel("GA30", 1);
                solution.SetAnswers(new System.Collections.Generic.Dictionary<string, string>());
                solution.DGuid = System.Guid.NewGuid();
                solution.DLangs.Add("EN");
                Assert.True(family.Solve(solution, new System.Windows.Forms.ProgressBar(), false));
            }
        }
    }
}
