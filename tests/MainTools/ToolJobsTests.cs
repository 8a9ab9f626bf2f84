using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Main;
using Main.Forms;
using Main.UserControls;
using obritia.be.Mk5LibCom;
using obritia.be.Mk5msg;
using telvedor;
using telvedor.Ixnera;
using Telvedor.Tests.MainJobs;
using Xunit;

namespace Telvedor.Tests.MainTools
{
    /// <summary>The Tools tab's jobs on a configuration taken from a .cs5 file: the upgrade and the week timers.</summary>
    [Collection("MainJobs")]
    public class ToolJobsTests
    {
        /// <summary>A .cs5 file of the fixture's model (GA30) with the serial number given.</summary>
        private static string Cs5(MainJobsFixture f, string serialNumber)
        {
            f.SetText("txtSerialNumberManualDownload", serialNumber);
            string path = f.Temp.File(serialNumber + ".cs5");
            f.Call<downloadBlocks>("SolveAndCreateSectors", true, false, false, new ProgressBar(), false).SaveToFile(path, "");
            return path;
        }

        [Fact]
        public void Upgrade_OfACs5File_IsSolvedAgainComparedAndWrittenBack()
        {
            using (var f = NetworkNamespace.Answered(() => new MainJobsFixture()))
            {
                f.Prepare();
                f.FileToPick = Cs5(f, "AIP000010");
                f.SetText("txtSerialNumberManualDownload", "");
                string summary = null;
                f.Answer = dialog =>
                {
                    if (dialog is FrmReport)
                    {
                        summary = dialog.Controls.OfType<TextBox>().Single().Text;
                        f.FileToPick = f.Temp.File("upgraded.cs5"); // the next dialog saves the upgrade
                    }
                    return dialog is frmShowPassports || dialog is FrmReport || dialog is FrmInputbox ? DialogResult.OK : (DialogResult?)null;
                };

                f.Call("btnUpgradeFile_Click", null, EventArgs.Empty);

                Assert.Contains(f.Messages, m => m.Contains("Upgraded file saved successfully!"));
                Assert.Contains("No parameter changes were found", summary);
                downloadBlocks upgraded = downloadBlocks.FromFile(f.Temp.File("upgraded.cs5"), out _);
                Assert.Equal(("GA30", "AIP000010"), (upgraded.passport.Modelname, upgraded.passport.Serialnumber));
                Assert.StartsWith("[UL] upgraded.cs5", upgraded.passport.Log.Last().Comment);
            }
        }
    }
}
