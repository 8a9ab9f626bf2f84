using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Main;
using Xunit;

namespace Telvedor.Tests.MainJobs
{
    [Collection("MainJobs")]
    public class DebugTests
    {
        [Fact]
        public void DebugSolve()
        {
            string log = "/tmp/mjdbg_" + System.Diagnostics.Process.GetCurrentProcess().Id + ".txt";
            System.IO.File.AppendAllText(log, "start\n");
            using (var f = new MainJobsFixture())
            {
                System.IO.File.AppendAllText(log, "fixture\n");
                f.Prepare();
                System.IO.File.AppendAllText(log, "prepared\n");
                f.SetText("txtSerialNumberManualDownload", "AIP000001");
                var b = f.Call("SolveAndCreateSectors", true, false, false, new ProgressBar(), false) as obritia.be.Mk5LibCom.downloadBlocks;
                Assert.True(false, "blocks " + (b == null) + " " + b?.CanBeDownloaded + " " + string.Join(" | ", f.Messages));
                var m = typeof(FrmApp).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic).First(x => x.Name == "Solve" && x.GetParameters().Length == 4);
                var args = new object[] { null, null, new ProgressBar(), false };
                object r1 = m.Invoke(f.Form, args);
                log = "solve " + r1 + " " + string.Join(" | ", f.Messages);
                object r2 = f.Call("FillOutServiceConnect", false, args[0], args[1]);
                log += " fill " + r2 + " " + string.Join(" | ", f.Messages);
                object r3 = f.Call("FillInCANModuleInfo", "AIP000001", false, true);
                log += " can " + r3 + " " + string.Join(" | ", f.Messages);
                Assert.True(false, log);
            }
        }
    }
}
