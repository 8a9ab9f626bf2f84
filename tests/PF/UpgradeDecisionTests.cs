using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using telvedor;
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source.Upgrade_SDO;
using Telvedor.Tests.Storage;
using Xunit;

namespace Telvedor.Tests.PF
{
    /// <summary>Runs alone: it points the application-data folder (Trukendoos.txt) at a temp folder.</summary>
    [CollectionDefinition("ApplicationData", DisableParallelization = true)]
    public class ApplicationDataCollection { }

    /// <summary>Whether a loaded dataset is replaced by its upgraded version.</summary>
    [Collection("ApplicationData")]
    public class UpgradeDecisionTests
    {
        /// <summary>Answers the upgrade prompt once it shows.</summary>
        private static UpgradeResult Answer(UpgradeSDOHelper helper, DialogResult answer, bool dontAskAgain)
        {
            var user = new Timer { Interval = 100 };
            user.Tick += (sender, e) =>
            {
                FrmUpgradeSdo prompt = Application.OpenForms.OfType<FrmUpgradeSdo>().FirstOrDefault();
                if (prompt == null) return;
                user.Stop();
                prompt.Controls.OfType<CheckBox>().Single().Checked = dontAskAgain;
                prompt.Controls.OfType<Button>().Single(b => b.DialogResult == answer).PerformClick();
            };
            user.Start();
            try { return helper.CheckSDOUpgrade(true, 0x2681, "Converter setup from version 1 to 2"); }
            finally { user.Dispose(); }
        }

        [Fact]
        public void UpgradeDecision_SkippedWithoutCheck_AskedOtherwise_IgnoredOnceTheUserSaidSo()
        {
            var source = new aClsMk5Source();
            var helper = new UpgradeSDOHelper(source,
                DatasetHandlerTests.Sdo("2681", 1, ("Status", eParamType.U8)),
                DatasetHandlerTests.Sdo("2681", 2, ("Status", eParamType.U8), ("Converter Type", eParamType.U8)));

            Assert.Equal(UpgradeResult.UpgradeSkip, helper.CheckSDOUpgrade(false, 0x2681, "no change"));
            Assert.Equal(UpgradeResult.Upgrade, Answer(helper, DialogResult.OK, false));
            Assert.Empty(source.sdoIgnoreList);
            Assert.Equal(UpgradeResult.UpgradeSkip, Answer(helper, DialogResult.Cancel, true));
            Assert.Contains((ushort)0x2681, source.sdoIgnoreList);

            // the ignore list counts only with "Ik_haat_SDO_Upgrades" in Trukendoos.txt
            Assert.Equal(UpgradeResult.Upgrade, Answer(helper, DialogResult.OK, false));
            string config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            using (var temp = new TempFolder())
            {
                try
                {
                    Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", temp.Path);
                    Directory.CreateDirectory(temp.File("Mk5"));
                    File.WriteAllText(Path.Combine(temp.Path, "Mk5", "Trukendoos.txt"), "Ik_haat_SDO_Upgrades\r\n");

                    Assert.Equal(UpgradeResult.UpgradeIgnore, helper.CheckSDOUpgrade(true, 0x2681, "asked before"));
                }
                finally { Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config); }
            }
        }
    }
}
