using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.Ixnera;

namespace Main.Forms
{
    /// <summary>
    /// The quick download of an edited controller: its settings, its resources when they changed,
    /// and its passport with a log entry are written to the controller, which then saves its
    /// retained values and restarts.
    /// </summary>
    public static class FrmQuickDownload
    {
        public static async Task<bool> DownloadAsync(ClsDc5 dc5, Mk5UdpSender udpSender, ClsMemoryMap memoryMap, aClsController controller, downloadBlocks dlBlocks, bool downloadResources, IWin32Window owner, ePasspProgram program, string comment)
        {
            using (var busy = new FrmBusy("Quick download", "Downloading settings..."))
            {
                try
                {
                    busy.Show(owner);
                    dlBlocks.passport.AddLog(new Mk5PassportLog
                    {
                        Dc5Version = dc5.History.Version,
                        Tc5Edition = (ushort)controller.Source.AppSettings.Cores.Tc5.Info.Edition,
                        Tc5Revision = (ushort)controller.Source.AppSettings.Cores.Tc5.Info.Revision,
                        Program = program,
                        ProgramVersion = Application.ProductVersion,
                        Comment = comment
                    });
                    dlBlocks.block[sectorTypes.passport].stream = dlBlocks.passport.ToStream();
                    Mk5FtpSender.eraseOnwrite = true;
                    Mk5FtpSender.WriteStreamToSectorBlock(dlBlocks.block[sectorTypes.od2000].stream, memoryMap, eSectorBlockType.od2000);
                    if (downloadResources)
                    {
                        busy.BusyText = "Downloading resources...";
                        Mk5FtpSender.WriteStreamToSectorBlock(dlBlocks.block[sectorTypes.resources].stream, memoryMap, eSectorBlockType.resources);
                    }
                    busy.BusyText = "Downloading passport...";
                    Mk5FtpSender.WriteStreamToSectorBlock(dlBlocks.block[sectorTypes.passport].stream, memoryMap, eSectorBlockType.passport);
                    await udpSender.SaveRetainControllerAsync();
                    return await udpSender.SendCommandAsync(eMk5Cmd.Reset);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Download failed:\n\n" + ex.Message, "Quick download", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
        }
    }
}
