/*
 * Provides the form's controller maintenance tools. Most controller actions first check the
 * selected controller against the configured card, open FTP, open UDP, and probe the status.
 * Serial number and GUID changes then check that the controller can be downloaded to and that its
 * brand is accepted, and the clock sync does the same checks. The serial number and GUID changes
 * then force the controller inoperative, rewrite flash sector blocks through the static
 * Mk5FtpSender, make it operative again and power-cycle it. Other tools erase fixed log sectors
 * over FTP and load local XML reports for posting. The steps share udpSender's loop count,
 * Mk5FtpSender's progress bar and erase flag, and tabControlMain.Enabled, which is switched off
 * while an action runs.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.Ixnera;
using ElektronikonServiceLibrary;
using Main.Classes;
using Main.Forms;
using DialogResult=System.Windows.Forms.DialogResult;

#endregion

namespace Main;

public partial class FrmApp : Form, IMainForm
{
    /// <summary>
    /// Rewrites the passport, website, machine definition and event log blocks using data read from
    /// the controller, so the serial number chosen in FrmMachineSN reaches flash. Every exit before
    /// the writes leaves the controller untouched; after a successful write the controller is made
    /// operative and power-cycled.
    /// </summary>
    private async Task ChangeMachineSNAsync()
    {
        if (!ScanListener.CheckControllerOnCard(lbSelectedController.Text, settingsHandler.ExtraSettings.CardName)) return;
        if (!TryToConnectFTP())
            return;

        if (!TryToConnectUDP())
        {
            MessageBox.Show("The machine state is unclear.\nThe machine serial number can't be changed!");
            return;
        }

        udpSender.NumberOf1secLoops = 1; //cannot assume machine is connected!

        // With a single one-second loop, a controller that is absent reports StatusUnavailable
        // quickly instead of blocking the UI for the full timeout.
        var status = await udpSender.GetStatusAsync();
        if (status == eMk5MainLoop.StatusUnavailable)
        {
            MessageBox.Show("The machine does not respond.\nThe machine serial number can't be changed!");
            // The click handler also re-enables the tab control in its finally block, so this line
            // only restores the UI earlier.
            tabControlMain.Enabled = true;
            return;
        }

        var isDownloadable = await udpSender.IsControllerDownloadableAsync();
        if (!isDownloadable)
        {
            MessageBox.Show("The machine serial number can't be changed because machine is in a wrong state!\nThis error occurs for example if the machine is 'running'.");
            tabControlMain.Enabled = true;
            return;
        }

        // The short probe is over, so the slower block download and state commands get the
        // user-configured timeout.
        udpSender.NumberOf1secLoops = (int)tbResetTimeout.Value;

        // retrieve the info blocks from the machine, the passport is essential...
        var DlBlocks = downloadBlocks.FromController(Cores, true, true, false, false, true);

        // A null result means the blocks could not be read, and the method stops before any
        // command is sent to the controller.
        if (DlBlocks == null)
        {
            MessageBox.Show("The machine data cannot be read.\nThe machine serial number can't be changed!");
            return;
        }
        else
        {
            // Only machines whose passport brand is "obritia" or "no brand" pass, compared
            // case-insensitively; any other brand stops here before anything is written to the
            // controller.
            if (!string.Equals(DlBlocks.passport.BrandName, "obritia", StringComparison.OrdinalIgnoreCase) && !string.Equals(DlBlocks.passport.BrandName, "no brand", StringComparison.OrdinalIgnoreCase))
            {
                MessageBox.Show("You are not allowed to edit other brand machines!", "Restricted", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
        }

//Enter new machine serial number...
        var sn = DlBlocks.passport.Serialnumber;
        // The upper length bound is the larger of the current serial number length and the
        // configured maximum, so an existing number is never too long to keep; for example, a
        // 12-character serial with a maximum of 10 gives a bound of 12. The writes below take all
        // their data from DlBlocks.
        var frm = new FrmMachineSN(dc5, tc5, DlBlocks, ePasspProgram.Speci5, Application.ProductVersion, sn, (int)tbMinSNlength.Value, Math.Max(sn.Length, (int)tbMaxSNlength.Value));
        DialogResult dr = frm.ShowDialog();

        //Change the machine serial number and retain the original machine definition
        if (dr != DialogResult.OK)
        {
            tabControlMain.Enabled = true;
            return;
        }

        //Onderstaande comandos zorgen ervoor dat de machine
        // 1) willekeurig in welke run state ook, naar stop gaat
        status = await udpSender.SendCommandAndWaitOnAsync(eMk5Cmd.MakeInOp, eMk5MainLoop.Inoperative);

        // Flash sectors are only written while the controller is inoperative; any other status
        // returned after the command ends the method with nothing written.
        if (status != eMk5MainLoop.Inoperative)
        {
            MessageBox.Show("The machine refuses to go inoperative!");
            return;
        }

        // The memory map chosen by the passport's code tells the FTP sender where each sector
        // block lies on this controller.
        var MM = dc5.MemoryMaps[DlBlocks.passport.Memorymapcode];

        var frmBusy = new FrmBusy("Change Machine SN", "Updating passport");
        try
        {
            frmBusy.Show();
            // Mk5FtpSender is static, so the progress bar it updates is shared state; it is set
            // back to null on every exit after this point so later FTP work does not update a
            // closed form.
            Mk5FtpSender.pbar = frmBusy.progressBar1;
            frmBusy.progressBar1.Style = ProgressBarStyle.Continuous;
            // With eraseOnwrite set, each block write erases its sectors before writing.
            Mk5FtpSender.eraseOnwrite = true;


            frmBusy.lblText.Text = "Updating passport";
            // The passport carrying the serial number is written first; the website, machine
            // definition and event log blocks are rewritten after it from the same downloaded set.
            Mk5FtpSender.WriteStreamToSectorBlock(DlBlocks.passport.ToStream(), MM, eSectorBlockType.passport);

            frmBusy.lblText.Text = "Updating website";
            Mk5FtpSender.WriteStreamToSectorBlock(DlBlocks.block[sectorTypes.http_source].stream, MM, eSectorBlockType.http_source);

            frmBusy.lblText.Text = "Updating Machine Definition";
            // The machine definition and event log blocks are erased explicitly before their
            // write, in addition to the erase-on-write setting.
            Mk5FtpSender.EraseSectorBlock(MM, eSectorBlockType.od2000);
            Mk5FtpSender.WriteStreamToSectorBlock(DlBlocks.block[sectorTypes.od2000].stream, MM, eSectorBlockType.od2000);

            Mk5FtpSender.EraseSectorBlock(MM, eSectorBlockType.eventlog);
            Mk5FtpSender.WriteStreamToSectorBlock(DlBlocks.block[sectorTypes.eventlog].stream,                       MM, eSectorBlockType.eventlog);
            //  renew web, base program check, log file die overschreven is door running, reset, ...

            frmBusy.progressBar1.Style = ProgressBarStyle.Marquee;
            frmBusy.lblText.Text = "Setting machine operative...";

            // The controller must be operative again before the power cycle; if it refuses, no
            // reset is attempted and the user is told.
            var success = await udpSender.MakeOperativeAsync(true);

            if (!success)
            {
                tabControlMain.Enabled = true;
                frmBusy.Close();
                Mk5FtpSender.pbar = null;
                MessageBox.Show("Controller failed to go operative after changing machine serial number!", "Change Machine SN");
                return;
            }
            else
            {
                tabControlMain.Enabled = true;
                frmBusy.Close();

                // The success message only appears when the power cycle reports success.
                if (ResetAfterDownload(PowerResetType.PowerCycle))
                    MessageBox.Show("Machine serial number changed successfully!", "Change Machine SN", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show("Unexpected error while changing machine serial number:\n\n" + ex.Message, "Changing Serial Number", MessageBoxButtons.OK, MessageBoxIcon.Error);
            // After an unexpected error the controller is asked to return to operative so it is
            // not left stopped; the result of that request is not checked.
            await udpSender.MakeOperativeAsync(true);
        }

        // Reached after the success branch and after the catch block, so the UI and the shared
        // progress bar are reset on both paths.
        tabControlMain.Enabled = true;
        frmBusy.Close();
        Mk5FtpSender.pbar = null;
    }

    /// <summary>
    /// Follows the same checks and inoperative-write-operative-reset sequence as the serial number
    /// change, but uses frmChangeMachineGUID and writes back only the machine definition and event
    /// log blocks.
    /// </summary>
    private async Task ChangeMachineGUIDAsync()
    {
        if (!ScanListener.CheckControllerOnCard(lbSelectedController.Text, settingsHandler.ExtraSettings.CardName)) return;
        if (!TryToConnectFTP())
            return;

        if (!TryToConnectUDP())
        {
            MessageBox.Show("The machine state is unclear.\nThe machine GUID can't be changed!");
            return;
        }

        udpSender.NumberOf1secLoops = 1; //cannot assume machine is connected!

        var status = await udpSender.GetStatusAsync();
        if (status == eMk5MainLoop.StatusUnavailable)
        {
            MessageBox.Show("The machine does not respond.\nThe machine GUID can't be changed!");
            tabControlMain.Enabled = true;
            return;
        }

        var isDownloadable = await udpSender.IsControllerDownloadableAsync();
        if (!isDownloadable)
        {
            MessageBox.Show("The machine GUID can't be changed because machine is in a wrong state!\nThis error occurs for example if the machine is 'running'.");
            tabControlMain.Enabled = true;
            return;
        }

        // A fixed ten one-second loops is used here, unlike the serial number change, which takes
        // the timeout from tbResetTimeout.
        udpSender.NumberOf1secLoops = 10;

        // retrieve the info blocks from the machine, the passport is essential...
        var DlBlocks = downloadBlocks.FromController(Cores, true, true, false, false, true);

        if (DlBlocks == null)
        {
            MessageBox.Show("The machine data cannot be read.\nThe machine serial number can't be changed!");
            return;
        }
        else
        {
            // Same brand gate as the serial number change: only the two accepted brand names,
            // compared case-insensitively, may be edited.
            if (!string.Equals(DlBlocks.passport.BrandName, "obritia", StringComparison.OrdinalIgnoreCase) && !string.Equals(DlBlocks.passport.BrandName, "no brand", StringComparison.OrdinalIgnoreCase))
            {
                MessageBox.Show("You are not allowed to edit other brand machines!", "Restricted", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
        }

//Enter new machine GUID...
        var frm = new frmChangeMachineGUID(DlBlocks);
        // The dialog receives the downloaded blocks, and the writes below take their data from
        // that same object.
        DialogResult dr = frm.ShowDialog();

        if (dr != DialogResult.OK)
        {
            tabControlMain.Enabled = true;
            return;
        }

        //Onderstaande comandos zorgen ervoor dat de machine
        // 1) willekeurig in welke run state ook, naar stop gaat
        status = await udpSender.SendCommandAndWaitOnAsync(eMk5Cmd.MakeInOp, eMk5MainLoop.Inoperative);

        if (status != eMk5MainLoop.Inoperative)
        {
            MessageBox.Show("The machine refuses to go inoperative!");
            return;
        }

        var MM = dc5.MemoryMaps[DlBlocks.passport.Memorymapcode];
        var frmBusy = new FrmBusy("Change Machine GUID", "Updating GUID");
        try
        {
            frmBusy.Show();
            Mk5FtpSender.pbar = frmBusy.progressBar1;
            frmBusy.progressBar1.Style = ProgressBarStyle.Continuous;
            Mk5FtpSender.eraseOnwrite = true;


            // The passport and website blocks are not rewritten here; only the machine definition
            // and the event log are erased and written.
            Mk5FtpSender.EraseSectorBlock(MM, eSectorBlockType.od2000);
            Mk5FtpSender.WriteStreamToSectorBlock(DlBlocks.block[sectorTypes.od2000].stream, MM, eSectorBlockType.od2000);

            Mk5FtpSender.EraseSectorBlock(MM, eSectorBlockType.eventlog);
            Mk5FtpSender.WriteStreamToSectorBlock(DlBlocks.block[sectorTypes.eventlog].stream,                       MM, eSectorBlockType.eventlog);

            //renew web, base program check, log file die overschreven is door running, reset, ...

            //Ervoor moet de machine naar operative
            frmBusy.progressBar1.Style = ProgressBarStyle.Marquee;
            frmBusy.lblText.Text = "Setting machine operative...";

            // As with the serial number change, the power cycle only runs if the controller
            // confirms it is operative.
            var success = await udpSender.MakeOperativeAsync(true);

            if (!success)
            {
                tabControlMain.Enabled = true;
                frmBusy.Close();
                Mk5FtpSender.pbar = null;
                MessageBox.Show("Controller failed to go operative after changing machine GUID!", "Change Machine GUID");
                return;
            }
            else
            {
                tabControlMain.Enabled = true;
                frmBusy.Close();

                if (ResetAfterDownload(PowerResetType.PowerCycle))
                    MessageBox.Show("Machine GUID changed successfully!", "Change Machine GUID", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show("Unexpected error while changing machine GUID:\n\n" + ex.Message, "Changing GUID", MessageBoxButtons.OK, MessageBoxIcon.Error);
            await udpSender.MakeOperativeAsync(true);
        }

        tabControlMain.Enabled = true;
        frmBusy.Close();
        Mk5FtpSender.pbar = null;
    }

    /// <summary>
    /// Disables the tab control and shows the wait cursor while the async operation runs, so no
    /// second controller action can start; both are restored after an error as well.
    /// </summary>
    private async void btChangeInfoText_Click(object sender, EventArgs e)
    {
        tabControlMain.Enabled = false;
        Cursor = Cursors.WaitCursor;
        try
        {
            await ChangeInfoTextAsync();
        }
        catch (Exception ex)
        {
            MessageBox.Show("Unexpected error while changing Info Text:\n" + ex.Message);
        }

        Cursor = Cursors.Arrow;
        tabControlMain.Enabled = true;
    }

    /// <summary>
    /// Unlike the info text handler, the UI is restored in finally, and the error dialog shows the
    /// full exception text including the stack trace.
    /// </summary>
    private async void btChangeMachineSN_Click(object sender, EventArgs e)
    {
        tabControlMain.Enabled = false;
        Cursor = Cursors.WaitCursor;

        try
        {
            await ChangeMachineSNAsync();
        }
        catch (Exception ex)
        {
            MessageBox.Show("Unexpected error while changing Machine serial number:\n\n" + ex.ToString());
        }
        finally
        {
            Cursor = Cursors.Arrow;
            tabControlMain.Enabled = true;
        }
    }

    private async void btnChangeMachineGUID_Click(object sender, EventArgs e)
    {
        tabControlMain.Enabled = false;
        Cursor = Cursors.WaitCursor;

        try
        {
            await ChangeMachineGUIDAsync();
        }
        catch (Exception ex)
        {
            MessageBox.Show("Unexpected error while changing Machine GUID:\n\n" + ex.ToString());
        }
        finally
        {
            Cursor = Cursors.Arrow;
            tabControlMain.Enabled = true;
        }
    }

    /// <summary>
    /// Sets the controller clock to the PC's local time. Before that, it reads the passport and
    /// machine definition, checks the brand and loads the controller application from the DataCore,
    /// and only proceeds when the application's master module supports a clock.
    /// </summary>
    private async Task SyncMk5ClockAsync()
    {
        if (!ScanListener.CheckControllerOnCard(lbSelectedController.Text, settingsHandler.ExtraSettings.CardName)) return;
        if (!TryToConnectFTP())
            return;

        if (!TryToConnectUDP())
        {
            MessageBox.Show("The machine state is unclear.\nThe clock can't be changed!");
            return;
        }

        udpSender.NumberOf1secLoops = 1; //cannot assume machine is connected!

        //Check the state of the controller
        var status = await udpSender.GetStatusAsync();
        if (status == eMk5MainLoop.StatusUnavailable)
        {
            MessageBox.Show("The machine does not respond.\nThe clock can't be changed!");
            tabControlMain.Enabled = true;
            return;
        }

        var isDownloadable = await udpSender.IsControllerDownloadableAsync();
        if (!isDownloadable)
        {
            MessageBox.Show("The clock can't be changed because machine is in a wrong state!\nThis error occurs for example if the machine is 'running'.");
            tabControlMain.Enabled = true;
            return;
        }

        udpSender.NumberOf1secLoops = 10;

        //Get passport and machine definition :
        var Info = Mk5LibCom.FrmUpload.GetDownloadblocks(Cores, new List<eSectorBlockType> { eSectorBlockType.passport, eSectorBlockType.od2000 }, this);

        // The method needs the passport for the brand and application number and the machine
        // definition block to be present; if either is missing, it stops.
        if (Info == null || Info.passport == null || Info.block[sectorTypes.od2000] == null)
        {
            MessageBox.Show("The machine data cannot be read.\nThe clock can't be changed!");
            return;
        }

        if (!string.Equals(Info.passport.BrandName, "obritia", StringComparison.OrdinalIgnoreCase) && !string.Equals(Info.passport.BrandName, "no brand", StringComparison.OrdinalIgnoreCase))
        {
            MessageBox.Show("You are not allowed to edit other brand machines!", "Restricted", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        //Get a encoded machine definition application, that has a clock...
        var app = dc5.LoadApplication(Info.passport.Appnumber);
        // A null application means its number is not in the DataCore, so the hardware type cannot
        // be checked.
        if (app == null)
        {
            MessageBox.Show("Controller application " + Info.passport.Appnumber + " is not defined in the DataCore.\nThe Info text can't be set!");
            return;
        }

        // Only the Standard and StandardPlus master modules are rejected; every other module value
        // falls through to the clock setting.
        switch (app.Hardware.MasterModule)
        {
            case eMasterModule.Mk5_Standard:
                MessageBox.Show("The clock can't be set on a Standard controller application!", "Error...", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            case eMasterModule.Mk5_StandardPlus:
                MessageBox.Show("The clock can't be set on a StandardPlus controller application!", "Error...", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
        }

        //Set clock & check...
        var clockSet = false;
        // This first read is replaced by the read-back after each successful set.
        DateTime? dtksp = await udpSender.GetClockAsync();

        // Runs exactly three attempts with i = 1, 2, 3, with no early exit after success. Once any
        // attempt reads back a clock, clockSet stays true even if a later attempt fails; for
        // example, a failed read on attempt 1 and a good one on attempt 2 still counts as success.
        for (var i = 1; i < 4; i++)
        {
            var timeSet = await udpSender.SetClockAsync(DateTime.Now);
            if (timeSet)
            {
                dtksp = await udpSender.GetClockAsync();
                // A set the controller accepted still counts as failed when the clock cannot be
                // read back; a set that returns false adds no message at all.
                if (!dtksp.HasValue)
                    AddMessage("Clock set failed (" + i + " of 3)");
                else
                {
                    AddMessage("Clock set on " + DateTime.Now.ToLongDateString());
                    clockSet = true;
                }
            }
        }

        // The time shown is the PC's time at the moment the dialog appears, not the value read
        // back from the controller.
        if (clockSet)
            MessageBox.Show("Mk5 Clock successfully set to " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() + " !", "Sync Mk5 clock", MessageBoxButtons.OK, MessageBoxIcon.Information);
        else
            MessageBox.Show("Mk5 Clock could not be set!\nCheck manually if controller time is right or redownload controller.", "Sync Mk5 clock", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    private async void btnChangeMk5Clock_Click(object sender, EventArgs e)
    {
        tabControlMain.Enabled = false;
        Cursor = Cursors.WaitCursor;

        try
        {
            await SyncMk5ClockAsync();
        }
        catch (Exception ex)
        {
            MessageBox.Show("Unexpected error while changing Mk5 clock:\n\n" + ex.ToString());
        }
        finally
        {
            Cursor = Cursors.Arrow;
            tabControlMain.Enabled = true;
        }
    }

    /// <summary>
    /// Runs the card check and FTP connection shared by the three state setters; UDP is connected
    /// separately by each caller.
    /// </summary>
    private bool InitNetwork()
    {
        if (!ScanListener.CheckControllerOnCard(lbSelectedController.Text, settingsHandler.ExtraSettings.CardName)) return false;
        if (!TryToConnectFTP())
            return false;
        return true;
    }

    #region Controller Operative


    /// <summary>
    /// Returns whether the step succeeded, with a message for the caller to show; the message is
    /// empty when the card or FTP check fails.
    /// </summary>
    private async Task<(bool, string?)> SetControllerPreOperativeAsync()
    {
        if (!InitNetwork())
            return (false, "");

        if (!TryToConnectUDP())
        {
            return (false, "The machine state is unclear.\nCan't set the controller pre operative!");
        }

        //Check the state of the controller
        var status = await udpSender.GetStatusAsync();
        if (status == eMk5MainLoop.StatusUnavailable)
        {
            tabControlMain.Enabled = true;
            return (false, "The machine does not respond.\nCan't set the controller pre operative!");
        }

        var isDownloadable = await udpSender.IsControllerDownloadableAsync();
        if (!isDownloadable)
        {
            tabControlMain.Enabled = true;
            return (false, "The controller can't be set pre operative because the machine is in a wrong state!\nThis error occurs for example if the machine is 'running'.");
        }

        return await ControllerHelper.SetControllerPreOperativeAsync(udpSender);
    }

    private async Task<(bool, string?)> SetControllerInoperativeAsync()
    {
        if (!InitNetwork())
            return (false, "");

        if (!TryToConnectUDP())
        {
            return (false, "Could not set controller inoperative. UDP Connection failed.");
        }

        var status = await udpSender.GetStatusAsync();

        // Going inoperative requires the status to be exactly Operative, whereas the pre-operative
        // and operative requests instead require the controller to accept a download.
        if (status != eMk5MainLoop.Operative)
        {
            return (false, "Could not set controller inoperative. The controller is currently in a state that doesn't allow an inoperative command.");
        }

        return await ControllerHelper.SetControllerInOperativeAsync(udpSender);
    }

    private async Task<(bool, string?)> SetControllerOperativeAsync()
    {
        if (!InitNetwork())
            return (false, "");

        if (!TryToConnectUDP())
        {
            return (false, "The machine state is unclear.\nCan't set the controller operative!");
        }

        //Check the state of the controller
        var status = await udpSender.GetStatusAsync();
        if (status == eMk5MainLoop.StatusUnavailable)
        {
            tabControlMain.Enabled = true;
            return (false, "The machine does not respond.\nCan't set the controller operative!");
        }

        var isDownloadable = await udpSender.IsControllerDownloadableAsync();
        if (!isDownloadable)
        {
            tabControlMain.Enabled = true;
            return (false, "The controller can't be set operative because the machine is in a wrong state!\nThis error occurs for example if the machine is 'running'.");
        }

        return await ControllerHelper.SetControllerOperativeAsync(udpSender);
    }

    /// <summary>
    /// The message box only appears on failure, with the text returned by
    /// SetControllerOperativeAsync; success is silent.
    /// </summary>
    private async void btnControllerOperative_Click(object sender, EventArgs e)
    {
        tabControlMain.Enabled = false;
        Cursor = Cursors.WaitCursor;
        try
        {
            var result = await SetControllerOperativeAsync();

            if (!result.Item1)
                MessageBox.Show(result.Item2, "Set Controller Operative", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Exception ex)
        {
            MessageBox.Show("Unexpected error while setting mk5 operative:\n\n" + ex.ToString());
        }
        finally
        {
            Cursor = Cursors.Arrow;
            tabControlMain.Enabled = true;
        }
    }


    #endregion

    /// <summary>
    /// The erase runs synchronously on the UI thread, so the tool buttons are disabled around it
    /// and enabled again afterwards whatever the result.
    /// </summary>
    private void btnEraseSoftwareLog_Click(object sender, EventArgs e)
    {
        btChangeInfoText.Enabled = false;
        btChangeMachineSN.Enabled = false;
        btnChangeMk5Clock.Enabled = false;
        btnControllerOperative.Enabled = false;
        btnEraseSoftwareLog.Enabled = false;
        btnEraseRtxViewLog.Enabled = false;

        var erased = EraseSoftwareLogSector();
        MessageBox.Show(erased ? "The Software Log Sector successfully erased" : "Failed to erase Software Log Sector", "Erase SoftwareLog Sector");

        btChangeInfoText.Enabled = true;
        btChangeMachineSN.Enabled = true;
        btnChangeMk5Clock.Enabled = true;
        btnControllerOperative.Enabled = true;
        btnEraseSoftwareLog.Enabled = true;
        btnEraseRtxViewLog.Enabled = true;
    }

    private bool EraseSoftwareLogSector()
    {
        // A fixed sector number that is checked against the controller's memory map before it is
        // erased.
        const int softwareLogSector = 500;

        if (!TryToConnectFTP())
            return false;

        // The passport is read only to learn which memory map applies to this controller.
        var passport = Mk5FtpSender.GetPassportWithIncompleteTestIOs();
        if (passport == null)
            return false;

        var memoryMap = dc5.MemoryMaps[passport.Memorymapcode];
        // Nothing is erased unless the memory map is known and contains the sector.
        if (memoryMap == null || !Mk5FtpSender.SectorExists(memoryMap, softwareLogSector))
            return false;

        // EraseSectors is asked for one sector, and the call counts as success only when the
        // returned value equals that count.
        return Mk5FtpSender.EraseSectors(softwareLogSector, 1) == 1;
    }

    private void btnEraseRtxViewLog_Click(object sender, EventArgs e)
    {
        btChangeInfoText.Enabled = false;
        btChangeMachineSN.Enabled = false;
        btnChangeMk5Clock.Enabled = false;
        btnControllerOperative.Enabled = false;
        btnEraseSoftwareLog.Enabled = false;
        btnEraseRtxViewLog.Enabled = false;

        var erased = EraseRtxViewLog();
        MessageBox.Show(erased ? "The RtxView Log Sectors successfully erased" : "Failed to erase RtxView Log Sectors", "Erase RtxView Log Sectors");

        btChangeInfoText.Enabled = true;
        btChangeMachineSN.Enabled = true;
        btnChangeMk5Clock.Enabled = true;
        btnControllerOperative.Enabled = true;
        btnEraseSoftwareLog.Enabled = true;
        btnEraseRtxViewLog.Enabled = true;
    }

    private bool EraseRtxViewLog()
    {
        // The RtxView log occupies two fixed sectors; both must exist in the memory map before
        // either one is erased.
        const int firstRtxViewSector = 498;
        const int secondRtxViewSector = 499;

        if (!TryToConnectFTP())
            return false;

        var passport = Mk5FtpSender.GetPassportWithIncompleteTestIOs();
        if (passport == null)
            return false;

        var memoryMap = dc5.MemoryMaps[passport.Memorymapcode];
        if (memoryMap == null)
            return false;

        if (!Mk5FtpSender.SectorExists(memoryMap, firstRtxViewSector) || !Mk5FtpSender.SectorExists(memoryMap, secondRtxViewSector))
            return false;

        // The && short-circuits, so the second sector is only erased when the first erase returns
        // 1.
        return Mk5FtpSender.EraseSectors(firstRtxViewSector, 1) == 1 && Mk5FtpSender.EraseSectors(secondRtxViewSector, 1) == 1;
    }

    /// <summary>
    /// The reports tab is added only after the correct password is entered; once it is present,
    /// later clicks select it without asking again.
    /// </summary>
    private void btPostLocalReports_Click(object sender, EventArgs e)
    {
        if (tabControlMain.TabPages.Contains(tabLocReports))
            tabControlMain.SelectedTab = tabLocReports;
        else if (FrmInputbox.AskPassword("Please enter the local reports password.", "Enter Password") == "Mk5Postit")
        {
            tabControlMain.TabPages.Add(tabLocReports);
            tabControlMain.SelectedTab = tabLocReports;
        }
    }

    /// <summary>
    /// Rebuilds the list on each entry to the tab, showing each XML file in the report folder by
    /// its name without extension.
    /// </summary>
    private void tabLocReports_Enter(object sender, EventArgs e)
    {
        lbLocalReports.Items.Clear();

        if (Directory.Exists(PathLocReport))
            foreach (var f in Directory.GetFiles(PathLocReport, "*.xml"))
                lbLocalReports.Items.Add(Path.GetFileNameWithoutExtension(f)!);
    }

    /// <summary>
    /// Loads the selected report file and fills the product and product-download views from it. It
    /// then fetches matching documents from the product and service connections, and enables each
    /// posting source that has the needed nodes.
    /// </summary>
    private void lbLocalReports_SelectedIndexChanged(object sender, EventArgs e)
    {
        tabControlMain.Enabled = false;
        // A negative index means nothing is selected, so the detail panel is hidden and nothing is
        // loaded.
        splitLocReport.Visible = lbLocalReports.SelectedIndex >= 0;
        if (lbLocalReports.SelectedIndex < 0)
        {
            tabControlMain.Enabled = true;
            return;
        }

        DocPost = new XmlDocument();
        try
        {
            // The path is built by plain concatenation, so PathLocReport must end with a directory
            // separator; a load failure re-enables the UI and then rethrows.
            DocPost.Load(PathLocReport + lbLocalReports.Text + ".xml");
        }
        catch
        {
            tabControlMain.Enabled = true;
            throw;
        }

        // The XML node is kept in the text box's Tag so the product section from the file can be
        // posted later.
        var productInfo = DocPost.SelectSingleNode("Elektronikon/Product");
        if (productInfo == null)
        {
            tbLocReportFileProd.ForeColor = Color.Red;
            tbLocReportFileProd.Text = "### Doesn't exist! ###";
            tbLocReportFileProd.Tag = null;
        }
        else
        {
            tbLocReportFileProd.ForeColor = SystemColors.ControlText;
            tbLocReportFileProd.Text = GetProdText(productInfo);
            tbLocReportFileProd.Tag = productInfo;
        }

        // The file option is only usable when the file has a Product node; the Checked values set
        // here are replaced at the end of the method.
        rbLocReportPostProdFile.Enabled = productInfo != null;
        rbLocReportPostProdFile.Checked = productInfo == null;

        // Same pattern for the product download section of the file.
        var productDownloadInfo = DocPost.SelectSingleNode("Elektronikon/ProductDwnl");
        if (productDownloadInfo == null)
            tbLocReportFileProdDwnl.Text = "### Doesn't exist! ###";
        else
        {
            tbLocReportFileProdDwnl.Text = GetProdDwnlText(productDownloadInfo);
            tbLocReportFileProdDwnl.Tag = productDownloadInfo;
        }

        rbLocReportPostProdDwnlFile.Enabled = productDownloadInfo != null;
        rbLocReportPostProdDwnlFile.Checked = productDownloadInfo == null;

        // The product document from the server is kept only when the connection succeeded and it
        // has at least one Feature; any failure, thrown or reported, leaves it null.
        try
        {
            (DocPostProd, var isConnected, _) = ProductConnect.GetNewXml(lbLocalReports.Text, settingsHandler.ExtraSettings.ServiceConnectLink);
            if (!isConnected || DocPostProd.SelectSingleNode("Elektronikon/Product/ProductDefinition/Feature") == null)
                DocPostProd = null;
        }
        catch
        {
            DocPostProd = null;
        }

        rbLocReportPostProdProd.Enabled = DocPostProd != null;

        try
        {
            // The saved service document is kept only if it has a ProductDwnl node, so a non-null
            // DocPostServ always provides a download section.
            DocPostServ = ServiceConnect.GetSavedXml(lbLocalReports.Text, settingsHandler.ExtraSettings.ServiceConnectLink, -1).Item1;
            if (DocPostServ?.SelectSingleNode("Elektronikon/ProductDwnl") == null)
                DocPostServ = null;
        }
        catch
        {
            DocPostServ = null;
        }

        // The service product option also needs a Product node, while the service download option
        // needs only the document itself.
        rbLocReportPostProdServ.Enabled = DocPostServ is not null && DocPostServ.SelectSingleNode("Elektronikon/Product") != null;
        rbLocReportPostProdDwnlServ.Enabled = DocPostServ is not null;

        // Both file sources always end up checked, overriding the assignments made earlier in the
        // method.
        rbLocReportPostProdFile.Checked = true;
        rbLocReportPostProdDwnlFile.Checked = true;

        tabControlMain.Enabled = true;
    }

    /// <summary>
    /// Shows the number of files waiting in the report folder on the post button, highlighting it
    /// in yellow when there are any. It runs only when isPdp is set and the folder exists. All
    /// files are counted, not just the XML ones listed on the tab; for example, three files give
    /// "Post local reports [3 items]".
    /// </summary>
    private void UpdateteLocalReportButton()
    {
        if (!isPdp || !Directory.Exists(PathLocReport))
            return;
        var filecount = Directory.GetFiles(PathLocReport).Length;
        if (filecount > 0)
        {
            btPostLocalReports.Text = $"Post local reports [{filecount} items]";
            btPostLocalReports.BackColor = Color.Yellow;
        }
        else
        {
            btPostLocalReports.Text = "Post local reports";
            btPostLocalReports.BackColor = SystemColors.Control;
            // Switching back to visual-style background undoes the yellow highlight set when files
            // were present.
            btPostLocalReports.UseVisualStyleBackColor = true;
        }
    }
}
