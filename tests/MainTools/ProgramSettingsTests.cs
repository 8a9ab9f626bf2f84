using System.Windows.Forms;
using Main;
using Telvedor.Tests.MainJobs;
using Xunit;

namespace Telvedor.Tests.MainTools
{
    /// <summary>The Program Settings tab: what is set there is saved at once and comes back when the settings are loaded.</summary>
    [Collection("MainJobs")]
    public class ProgramSettingsTests
    {
        [Fact]
        public void ProgramSettings_AreSavedAndReadBack()
        {
            using (var f = NetworkNamespace.Answered(() => new MainJobsFixture()))
            {
                f.Prepare();
                f.Get<NumericUpDown>("tbMaxSNlength").Value = 12;
                f.Get<NumericUpDown>("tbMinSNlength").Value = 6;
                f.Get<CheckBox>("cbAllowPing").Checked = false;
                f.Call("cbAllowPing_Click", f.Get("cbAllowPing"), System.EventArgs.Empty);
                f.SetText("tbSpecialsFolder", f.Temp.Path); // each change is saved at once

                // read back as the program's next start does
                var saved = new PdpSettingsHandler();
                saved.LoadSettings();
                Assert.Equal((12m, 6m, false, f.Temp.Path),
                    (saved.ExtraSettings.MaxSnLength, saved.ExtraSettings.MinSnLength, saved.ExtraSettings.AllowPing, saved.ExtraSettings.SpecialsFolder));
            }
        }
    }
}
