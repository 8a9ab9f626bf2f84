using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Main.Forms;
using Mk5Common.Logic.Extensions;
using Mk5LibCom.COP;
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.Common.Constants;

namespace Main
{
    public partial class FrmApp : Form, IMainForm
    {
        /// <summary>
        /// Entering the Tools tab makes the next connection check look for errors in the
        /// commissioning screen shown there again (see tmrCheckConnection_Tick).
        /// </summary>
        private void SelectedIndexChanged()
        {
            FieldControlFactory.LastChange = DateTime.Now;
        }

        /// <summary>
        /// Solves the current configuration and, when download is set, downloads it to the
        /// controller, as DoDownloadToFile saves it to a file; after a download the display panel
        /// (COP) is updated when Update COP is ticked. Each step tells the user why it fails, and
        /// the result is then false.
        /// </summary>
        private async Task<bool> DoDownloadAsync(bool automatic, bool download)
        {
            var param = GetCurrParamDic(true);
            if (param == null) return false;

            downloadBlocks downloadblocks;
            using (frmSolveAndCreateSectors = new FrmBusy("Prepare Download", "Resetting Family") { TopMost = true })
            {
                frmSolveAndCreateSectors.Show(this);

                ResetFamily(param);
                frmSolveAndCreateSectors.BusyText = "Solving...";
                Family.CompilingLanguageDelegate += new Action<string>(frmSolveAndCreateSectors.UpdateBusyText);

                downloadblocks = SolveAndCreateSectors(false, automatic, download, frmSolveAndCreateSectors.progressBar1);
            }
            if (downloadblocks is null || downloadblocks.CanBeDownloaded == false) return false;
            if (!download) return true;

            if (!await OpenFrmDownloadAsync(downloadblocks)) return false;
            _downloadTracker?.RecordDownload(downloadblocks, GetController(false, false));

            if (cbUpdateCOP.Checked)
            {
                (bool success, _, string message) = await UpdateCOPAsync(false);
                if (!string.IsNullOrEmpty(message))
                    MessageBox.Show(message, "COP Update", MessageBoxButtons.OK, success ? MessageBoxIcon.Information : MessageBoxIcon.Error);
                return success;
            }
            return true;
        }

        /// <summary>
        /// A quick download goes on only to a controller in a downloadable state whose memory map
        /// is the one the blocks were made for; otherwise the user is told why.
        /// </summary>
        private async Task<bool> CheckIfDownloadPossibleAsync(downloadBlocks dlBlocks, string memoryMapCode)
        {
            if (!await udpSender.IsControllerDownloadableAsync())
            {
                MessageBox.Show(GetDownloadNotPossibleText(), "Download", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            if (dlBlocks.passport.Memorymapcode != memoryMapCode)
            {
                MessageBox.Show($"This configuration is made for memory map {dlBlocks.passport.Memorymapcode}, but the connected controller has memory map {memoryMapCode}.",
                    "Controller mismatch...", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The controller holds the SPM licence when it answers for its SPM input object.
        /// </summary>
        private async Task<bool> HasSPMLicenceAsync()
        {
            var answer = await udpSender.ReadSubIndexAsync((ushort)SDO2000.SPMInput, 1);
            return answer?.RecordsAreUsable == true;
        }

        /// <summary>
        /// Brings the display panel (COP) of the selected controller to the latest version the
        /// settings list. RequireRestart tells that the COP was written, through a boot to run. A
        /// COP that needs no update, or a controller without one, is reported only on a manual
        /// update.
        /// </summary>
        private async Task<(bool Success, bool RequireRestart, string Message)> UpdateCOPAsync(bool manual)
        {
            string networkCardIp = ScanListener.GetIpOfNetworkCard(settingsHandler.ExtraSettings.CardName)?.ToString();
            (COPUpdate update, Version copVersion, string message) = COPVersion.COPVersionUpdatedRequired(this, lbSelectedController.Text, networkCardIp);
            switch (update)
            {
                case COPUpdate.Required:
                    fWait = new("COP Update", "Updating..", false, true);
                    fWait.Show(this);
                    (bool success, string updateMessage) = await UpdateCOPVersionAsync(copVersion);
                    fWait.Close();
                    return (success, success, updateMessage);
                case COPUpdate.NotRequired:
                    return (true, false, manual ? message : string.Empty);
                default:
                    return (false, false, message);
            }
        }
    }
}
