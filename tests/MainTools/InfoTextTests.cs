using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.Ixnera;
using telvedor.sql;
using telvedor.Tc5;
using Xunit;

namespace Telvedor.Tests.MainTools
{
    /// <summary>The Tools tab's info-text change, on the controller stand-in reached through a card of a network namespace.</summary>
    [Collection("MainJobs")]
    public class InfoTextTests
    {
        /// <summary>The controller holds a Graphic application's passport and resources; the info core offers two texts.</summary>
        [Fact, Trait("Network", "namespace")]
        public void InfoTextTwice_BothLand_AndTheResourcesReadBackWhole()
        {
            NetworkNamespace.WithForm(f =>
            {
                var blocks = downloadBlocks.FromFile(f.Cs5("AIP000001"), out _);
                f.App.Hardware.MasterModule = eMasterModule.Mk5_Graphic;
                f.Dc5.Listings["Module types", 1].Add(2, "Graphic", "");
                // the model's resources, settings (and their backup) and passport on the controller
                foreach (var (from, to) in new[] { (sectorTypes.resources, eSectorBlockType.resources), (sectorTypes.od2000, eSectorBlockType.od2000), (sectorTypes.od2000, eSectorBlockType.od2000_backup), (sectorTypes.passport, eSectorBlockType.passport) })
                    Mk5FtpSender.WriteStreamToSectorBlock(blocks.block[from].stream, f.MemoryMap, to);
                var infoCore = new ClsInfoCore();
                infoCore.HelpTexts.Add(new ClsHelpText { Name = "VMT", Value = "VMT Rental" });
                infoCore.HelpTexts.Add(new ClsHelpText { Name = "Acme", Value = "Acme Hire" });
                infoCore.Save();
                var answerDefault = f.Answer;
                int choice = 0;
                f.Answer = dialog =>
                {
                    if (!(dialog is FrmChooseInfoText)) return answerDefault(dialog);
                    dialog.Controls.OfType<ListBox>().Single().SelectedIndex = choice; // past the current text
                    return DialogResult.OK;
                };

                for (choice = 1; choice <= 2; choice++)
                    f.Await(f.Call<Task>("ChangeInfoTextAsync"));

                Assert.Equal(2, f.Messages.Count(m => m.Contains("Download of Infotext successful!")));
                var read = downloadBlocks.FromController(f.Get<ClsCores>("Cores"), true, true); // passport, then resources of the length it gives
                Assert.Equal("Acme Hire", read.CreateController(f.Call<ClsAppSettings>("GetAppSettings"), false, eControllerType.Mk5).ResMem.GetTextFromResLang("HELP", "EN", 1, true, false));

                // a passport write that fails after the machine went inoperative: the machine is made operative again
                f.MemoryMap.GetSectorBlock(eSectorBlockType.passport).ReadWriteAccess = ClsSectorBlock.eReadWriteAccess.Read;
                choice = 1;
                f.Await(f.Call<Task>("ChangeInfoTextAsync"));
                Assert.Contains("Unexpected error while changing Infotext", f.Messages.Last());
                Assert.Equal(eMk5MainLoop.Operative, f.Await(f.Get<Mk5UdpSender>("udpSender").GetStatusAsync()));

                f.App.Hardware.MasterModule = eMasterModule.Mk5_Standard;
                f.Await(f.Call<Task>("ChangeInfoTextAsync"));
                Assert.Contains("The info text can't be set on a Standard controller application!", f.Messages.Last());
            });
        }
    }
}
