using System.Windows.Forms;
using obritia.be.Mk5LibCom;
using Telvedor.Tests.MainJobs;
using Xunit;
using Xunit.Abstractions;
namespace Telvedor.Tests.MainTools
{
    [Collection("MainJobs")]
    public class ZzDebug
    {
        private readonly ITestOutputHelper o; public ZzDebug(ITestOutputHelper o) { this.o = o; }
        [Fact]
        public void Dbg()
        {
            using (var f = NetworkNamespace.Answered(() => new MainJobsFixture()))
            {
                f.Prepare();
                f.SetText("txtSerialNumberManualDownload", "AIP000010");
                var b = f.Call<downloadBlocks>("SolveAndCreateSectors", true, false, false, new ProgressBar(), false);
                o.WriteLine("solved app=" + b.passport.Appnumber + " os=" + b.passport.Osnumber + " mm=" + b.passport.Memorymapcode);
                b.SaveToFile(f.Temp.File("x.cs5"), "");
                var r = downloadBlocks.FromFile(f.Temp.File("x.cs5"), out string err);
                f.Answer = d => d is global::Main.frmShowPassports || d is telvedor.FrmReport ? DialogResult.OK : (DialogResult?)null;
                o.WriteLine("fill " + f.Call("Upgrade_FillOutFamily", true, r));
                var args = new object[] { true, null };
                o.WriteLine("fam " + typeof(global::Main.FrmApp).GetMethod("Upgrade_GetFamilyPassport", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(f.Form, args));
                var args2 = new object[] { true, r, null };
                o.WriteLine("cmp " + typeof(global::Main.FrmApp).GetMethod("Upgrade_Compare", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(f.Form, args2));
                o.WriteLine("read app=" + r.passport.Appnumber + " os=" + r.passport.Osnumber + " mm=" + r.passport.Memorymapcode + " err=" + err + " sn=" + r.passport.Serialnumber);
            }
        }
    }
}
