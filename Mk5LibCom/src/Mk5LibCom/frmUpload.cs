/*
 * Shows a modal dialog that reads chosen sector blocks from a controller into a downloadBlocks
 * object and reports progress while it does so. The static GetDownloadblocks methods read the
 * passport and memory map, build the ordered list of blocks, and return the filled downloadBlocks
 * only when the dialog ends with OK. Once shown, the form reads the blocks one at a time on a
 * background task, while Mk5FtpSender's eSectorHandled event drives the progress bar, the KB
 * counters and the time estimates. The background task and the event reach controls through the
 * Invoke-based helpers. A shared abort flag, checked between blocks, stops the loop and makes the
 * dialog end with Abort.
 */
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.Ixnera;
using telvedor.sql;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace Mk5LibCom
{
    public partial class FrmUpload : XtraForm
    {
        /// <summary>
        /// Memory map chosen by the passport's code. Its SectorSize is in KB, as the *1024
        /// conversions show, and it drives every size, progress and rate figure.
        /// </summary>
        private readonly ClsMemoryMap memoryMap;
        /// <summary>
        /// Result handed back to callers. Passport and hardware id are set at construction, and
        /// Upload fills in each block's stream.
        /// </summary>
        private readonly downloadBlocks downloadBlocks;
        /// <summary>
        /// Blocks to read, in the order Upload reads them.
        /// </summary>
        private readonly List<ClsSectorBlock> sectorBlocksToUpload;
        /// <summary>
        /// Set by the Abort button or by any failure inside the upload task. The loop checks it
        /// only after a block finishes, and it turns the final DialogResult into Abort.
        /// </summary>
        private bool abort;

        /// <summary>
        /// Sum of all wanted block sizes, each rounded up to whole sectors, in KB. Its gap to
        /// totalKBUploaded feeds the total time estimate.
        /// </summary>
        private readonly long totalKBToUpload;
        /// <summary>
        /// Grows by one SectorSize per eSectorHandled event, so it always holds a whole number of
        /// sectors.
        /// </summary>
        private long totalKBUploaded;

        /// <summary>
        /// Recent time estimates. totalQueue is never cleared here, so it spans all blocks;
        /// blockQueue is cleared whenever a sector event reports one or no handled sectors.
        /// </summary>
        private readonly TimeQueue totalQueue = new TimeQueue();
        private readonly TimeQueue blockQueue = new TimeQueue();
        /// <summary>
        /// Moment of the previous sector event, kept as DateTime.Now ticks wrapped in a TimeSpan.
        /// </summary>
        private TimeSpan endTimePrevSector;

        /// <summary>
        /// Private, so only the static methods below build the form. Order matters here:
        /// GetTotalRoundedStreamLength reads memoryMap and sectorBlocksToUpload, so both must be
        /// set before it runs. For Mk5s resources it already reads from the controller at this
        /// point.
        /// </summary>
        private FrmUpload(ClsMemoryMap memorymap, Mk5Passport passport, string hardwareID, List<ClsSectorBlock> sectorblocksToUpload)
        {
            InitializeComponent();

            //add settings to dialog

            this.cbCloseWindow.Checked = Properties.Settings.Default.FrmUpload_CloseWindow;
            this.cbtnDetails.Checked = Properties.Settings.Default.FrmUpload_ShowDetails;

            // Applying the layout explicitly keeps the height and panel in line with the saved
            // setting even when the assignment above raises no CheckedChanged.
            if (this.cbtnDetails.Checked)
            {
                this.Expand();
            }
            else
            {
                this.Collaps();
            }

            this.memoryMap = memorymap;

            this.downloadBlocks = new downloadBlocks()
            {
                passport = passport,
                HW_id = hardwareID
            };

            this.sectorBlocksToUpload = sectorblocksToUpload;

            // Static event: the subscription is removed in Form_Closing. Otherwise the static
            // delegate would keep this form referenced and still receiving progress after it
            // closes.
            Mk5FtpSender.eSectorHandled += this.SectorHandled;

            this.totalKBToUpload = this.GetTotalRoundedStreamLength(this.downloadBlocks.passport);
        }
        /// <summary>
        /// Overload that shows the dialog without an owner.
        /// </summary>
        public static downloadBlocks GetDownloadblocks(ClsCores cores, List<eSectorBlockType> sectorBlockTypesToUpload)
        {
            return GetDownloadblocks(cores, sectorBlockTypesToUpload, null);
        }
        /// <summary>
        /// Returns null when there is no passport, no matching memory map, an exception, or any
        /// dialog result other than OK.
        /// </summary>
        public static downloadBlocks GetDownloadblocks(ClsCores cores, List<eSectorBlockType> sectorBlockTypesToUpload, Form owner)
        {
            try
            {
                Mk5Passport passport = Mk5FtpSender.GetPassport(cores.Tc5);

                if (passport == null)
                {
                    MessageBox.Show("No passport on controller!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }

                // The passport's memory map code selects which layout of the data model applies to
                // this controller.
                ClsMemoryMap memoryMap = cores.Dc5.MemoryMaps[passport.Memorymapcode];

                // The double negative reads as memoryMap == null.
                if (null != memoryMap == false)
                {
                    MessageBox.Show("Memory map doesn't exist!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }

                List<ClsSectorBlock> sectorBlocksToUpload = new List<ClsSectorBlock>();

                // Blocks follow the order of the given type list, not the order of the map layout.
                foreach (eSectorBlockType sectorBlockType in sectorBlockTypesToUpload)
                {
                    sectorBlocksToUpload.Add(memoryMap.GetSectorBlock(sectorBlockType));
                }

                // Sector 0 is read here only for its hardware id, which travels with the result.
                string hardwareId = Mk5FtpSender.GetSector0().HW_ID; //current hardware id on controller

                // The using block disposes the form once the dialog returns. Abort, or closing
                // through the window's close box, falls through to null.
                using (FrmUpload frmUpload = new FrmUpload(memoryMap, passport, hardwareId, sectorBlocksToUpload))
                {
                    if (frmUpload.ShowDialog(owner) == DialogResult.OK)
                    {
                        return frmUpload.downloadBlocks;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures from the controller calls or the dialog end up here, and the caller
                // gets null.
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return null;
        }
        /// <summary>
        /// Overload that shows the dialog without an owner.
        /// </summary>
        public static downloadBlocks GetDownloadblocksFromMemoryMapLayout(ClsCores cores, bool skipOs, bool skipApp, bool skipHttp, bool skipResources, bool skipSector0)
        {
            return GetDownloadblocksFromMemoryMapLayout(cores, skipOs, skipApp, skipHttp, skipResources, skipSector0, null);
        }
        /// <summary>
        /// Walks the memory map layout in its order. Settings, passport, backup settings, license,
        /// special settings and the event log are always read, and the skip flags drop the others.
        /// Block types not listed here are never read, and the null cases match GetDownloadblocks.
        /// </summary>
        public static downloadBlocks GetDownloadblocksFromMemoryMapLayout(ClsCores cores, bool skipOs, bool skipApp, bool skipHttp, bool skipResources, bool skipSector0, Form owner)
        {
            try
            {
                Mk5Passport passport = Mk5FtpSender.GetPassport(cores.Tc5);

                if (passport == null)
                {
                    MessageBox.Show("No passport on controller!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }

                ClsMemoryMap memoryMap = cores.Dc5.MemoryMaps[passport.Memorymapcode];

                if (null != memoryMap == false)
                {
                    MessageBox.Show("Memory map doesn't exist!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return null;
                }

                List<ClsSectorBlock> sectorBlocksToUpload = new List<ClsSectorBlock>();

                // The upload order follows the memory map layout.
                foreach (var sectorBlock in memoryMap.LayOut)
                {
                    switch (sectorBlock.Blocktype)
                    {
                        case eSectorBlockType.page_0:
                            if (!skipSector0)
                            {
                                sectorBlocksToUpload.Add(sectorBlock);
                            }
                            break;

                        case eSectorBlockType.od2000:
                        case eSectorBlockType.passport:
                        case eSectorBlockType.od2000_backup:
                        case eSectorBlockType.licenses:
                        case eSectorBlockType.od2000_specials:
                        case eSectorBlockType.eventlog:

                            sectorBlocksToUpload.Add(sectorBlock);

                            break;

                        case eSectorBlockType.os:

                            if (!skipOs)
                            {
                                sectorBlocksToUpload.Add(sectorBlock);
                            }

                            break;

                        // The checksum block is bound to the application flag, so the two are read
                        // or skipped together.
                        case eSectorBlockType.iec_app:
                        case eSectorBlockType.iec_crc:

                            if (!skipApp)
                            {
                                sectorBlocksToUpload.Add(sectorBlock);
                            }

                            break;

                        case eSectorBlockType.http_source:

                            if (!skipHttp)
                            {
                                sectorBlocksToUpload.Add(sectorBlock);
                            }

                            break;

                        case eSectorBlockType.resources:

                            if (!skipResources)
                            {
                                sectorBlocksToUpload.Add(sectorBlock);
                            }

                            break;
                    }
                }

                string hardwareId = Mk5FtpSender.GetSector0().HW_ID; //current hardware id on controller

                using (FrmUpload frmUpload = new FrmUpload(memoryMap, passport, hardwareId, sectorBlocksToUpload))
                {
                    if (frmUpload.ShowDialog(owner) == DialogResult.OK)
                    {
                        return frmUpload.downloadBlocks;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return null;
        }
        /// <summary>
        /// Toggling the details button shows or hides panel3, which holds the per-block progress,
        /// the log list and the close-after-completion option.
        /// </summary>
        private void cbtnDetails_CheckedChanged(object sender, EventArgs e)
        {
            if (this.cbtnDetails.Checked)
            {
                this.Expand();
            }
            else
            {
                this.Collaps();
            }
        }
        /// <summary>
        /// ImageIndex 0 (the cancel image) marks an upload still running. Upload sets index 1 when
        /// it ends, so the same button then closes the dialog.
        /// </summary>
        private void btnAbortClose_Click(object sender, EventArgs e)
        {
            if (this.btnAbortClose.ImageIndex == 0)
            {
                // The loop sees this only after the current block read returns, so the caption
                // says aborting until then.
                this.abort = true;
                this.SetProgressPanelCaption("Aborting, please wait...");
                this.HideProgressPanelDescription(true);
                this.btnAbortClose.Text = "Aborting...";
            }
            else
            {
                // Setting DialogResult closes the modal dialog. An aborted run ends as Abort, so
                // the static callers return null.
                this.DialogResult = this.abort ? DialogResult.Abort : DialogResult.OK;
            }
        }
        /// <summary>
        /// Runs on every close path, including the automatic close after completion.
        /// </summary>
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            //save settings
            Properties.Settings.Default.FrmUpload_CloseWindow = this.cbCloseWindow.Checked;
            Properties.Settings.Default.FrmUpload_ShowDetails = this.cbtnDetails.Checked;
            Properties.Settings.Default.Save();
            Mk5FtpSender.eSectorHandled -= this.SectorHandled;
        }
        private void Form_Shown(object sender, EventArgs e)
        {
            // Upload is async void and not awaited, so the form stays responsive while the reads
            // run.
            this.Upload();
        }
        private async void Upload()
        {
            Stopwatch totalTime = Stopwatch.StartNew();
            Stopwatch blockTime = new Stopwatch();

            // Reads run on a worker thread. Every control update inside goes through the Invoke
            // helpers, and SectorHandled progress arrives during the Mk5FtpSender calls.
            await System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                try
                {
                    foreach (ClsSectorBlock sectorBlock in this.sectorBlocksToUpload)
                    {
                        // Entries in downloadBlocks.block are keyed by block type. Each records
                        // the start sector, the download flag and the sector count from the
                        // layout.
                        downloadSectorObj downloadSectorObj = this.downloadBlocks.block[sectorBlock.Blocktype];
                        downloadSectorObj.sector = sectorBlock.StartPos;
                        downloadSectorObj.toDownload = sectorBlock.Download;
                        downloadSectorObj.maxNumberBlocks = sectorBlock.Sectors;

                        this.SetProgressBarTitle("Uploading " + this.GetTitle(sectorBlock) + "...");
                        this.SetProgressBarValues("...", "...", 0);

                        // Branches on the entry's sectortype rather than on the block type.
                        // Settings and backup settings come from dedicated reads, and their logged
                        // size is the whole block.
                        if (downloadSectorObj.sectortype == sectorTypes.od2000)
                        {
                            blockTime = Stopwatch.StartNew();
                            downloadSectorObj.stream = Mk5FtpSender.GetOdFromController(this.memoryMap).GetStream();
                            // The logged size is maxNumberBlocks × SectorSize. For example, 3
                            // sectors of 64 KB give 3×64×1024 bytes, which rounds to exactly 192
                            // KB.
                            this.AddListBoxItem(string.Format("Upload {0} completed in {1} ({2} KB)", this.GetTitle(sectorBlock), this.FormatTime(blockTime.Elapsed), this.GetRoundedStreamLength(this.memoryMap.SectorSize * 1024 * downloadSectorObj.maxNumberBlocks)));
                        }
                        else if (downloadSectorObj.sectortype == sectorTypes.od2000_backup)
                        {
                            blockTime = Stopwatch.StartNew();
                            downloadSectorObj.stream = Mk5FtpSender.GetBackupOdFromController(this.memoryMap).GetStream();
                            this.AddListBoxItem(string.Format("Upload {0} completed in {1} ({2} KB)", this.GetTitle(sectorBlock), this.FormatTime(blockTime.Elapsed), this.GetRoundedStreamLength(this.memoryMap.SectorSize * 1024 * downloadSectorObj.maxNumberBlocks)));
                        }
                        else
                        {
                            // Other blocks read only as many bytes as the passport or controller
                            // reports. A length of zero leaves the stream unset and adds no log
                            // line.
                            long streamLength = this.GetWantedStreamLength(sectorBlock, this.downloadBlocks.passport);

                            if (streamLength > 0)
                            {
                                blockTime = Stopwatch.StartNew();
                                downloadSectorObj.stream = Mk5FtpSender.GetStreamFromSectorBlock(this.memoryMap, sectorBlock.Blocktype, (uint)streamLength);
                                this.AddListBoxItem(string.Format("Upload {0} completed in {1} ({2} KB)", this.GetTitle(sectorBlock), this.FormatTime(blockTime.Elapsed), this.GetRoundedStreamLength(downloadSectorObj.stream.Length)));
                            }
                        }

                        // Throwing here sends a user abort through the same catch as a read
                        // failure, so both log a reason and leave the remaining blocks unread.
                        if (this.abort)
                        {
                            throw new Exception("User aborted upload");
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.AddListBoxItem("Aborting! Reason: " + ex.Message);
                    // Marks the run as aborted so the final caption and DialogResult reflect it.
                    this.abort = true;
                }
            });

            // From here on the code runs back on the UI thread, because the await resumes in the
            // context of Form_Shown. That is why controls are set directly below.
            TimeSpan interval = new TimeSpan();

            if (this.totalKBUploaded > 0 && this.memoryMap.SectorSize > 0)
            {
                // totalKBUploaded / SectorSize is the number of sector events, at least 1 whenever
                // both are positive. For example, 3 s over 640 KB of 64 KB sectors gives 10
                // sectors and an interval of 0.3 s per sector.
                interval = new TimeSpan(totalTime.Elapsed.Ticks / (this.totalKBUploaded / this.memoryMap.SectorSize));
            }

            // The KB total comes from sector events, not from stream lengths, so blocks read
            // without progress events do not count toward it.
            string message = string.Format("Upload completed in {0} ({1} KB)", this.FormatTime(totalTime.Elapsed), this.totalKBUploaded);

            if (interval != TimeSpan.Zero)
            {
                message += string.Format(" with an average of {0} / {1} KB", this.FormatTime(interval), this.memoryMap.SectorSize);
            }

            this.AddListBoxItem(message);
            this.SetProgressPanelCaption(this.abort ? "Upload aborted" : "Upload completed");
            this.HideProgressPanelDescription(true);
            this.HideProgressBar();

            // Switches the button to its Close role, which btnAbortClose_Click recognises by
            // ImageIndex 1.
            this.btnAbortClose.Text = "Close";
            this.btnAbortClose.ImageIndex = 1;

            // The option is read only now, so the user can change it during the upload. The
            // one-second delay leaves the final state visible before the dialog closes.
            if (this.cbCloseWindow.Checked)
            {
                await System.Threading.Tasks.Task.Delay(1000);
                this.DialogResult = this.abort ? DialogResult.Abort : DialogResult.OK;
            }
        }
        /// <summary>
        /// Handles Mk5FtpSender progress for the block being read. It may run off the UI thread,
        /// which is why it updates controls only through the helpers.
        /// </summary>
        private void SectorHandled(int SectorsToHandle, int HandledSectors)
        {
            // Despite the names, these values are sector counts times SectorSize and are shown as
            // KB. For example, 20 sectors of 64 KB show as "1280 KB".
            long totalBytesToUpload = SectorsToHandle * this.memoryMap.SectorSize;
            long totalBytesUploaded = HandledSectors * this.memoryMap.SectorSize;

            // The decimal division avoids integer truncation, so 7 of 20 sectors gives 35. A count
            // of zero handled sectors shows 0 without dividing.
            this.SetProgressBarValues(totalBytesToUpload.ToString() + " KB", totalBytesUploaded.ToString() + " KB", (int)Math.Round(HandledSectors > 0 ? (decimal)HandledSectors / SectorsToHandle * 100 : 0));
            this.totalKBUploaded += this.memoryMap.SectorSize;

            // From the second sector on, the gap since the previous event gives a per-sector time.
            // Otherwise the timer and the block queue restart for a new block.
            if (HandledSectors > 1)
            {
                TimeSpan difTime = new TimeSpan(DateTime.Now.Ticks - this.endTimePrevSector.Ticks);
                this.endTimePrevSector = new TimeSpan(DateTime.Now.Ticks);

                // Example: a 0.5 s gap with 1200 KB remaining gives 0.5 × 1200 / 60 = 10. The
                // block estimate uses this block's remaining KB instead.
                double estimatedTotalTime = Math.Round(difTime.TotalSeconds * (this.totalKBToUpload - this.totalKBUploaded) / 60);
                double estimatedBlockTime = Math.Round(difTime.TotalSeconds * (totalBytesToUpload - totalBytesUploaded) / 60);

                this.totalQueue.Add(estimatedTotalTime);
                this.blockQueue.Add(estimatedBlockTime);
                
                // Only every ninth estimate refreshes the label, using the queue's GetAverage
                // result, so the text does not change on every sector.
                if (this.totalQueue.TimesEnqueued >= 9)
                {
                    this.totalQueue.ResetTimesEnqueued();
                    this.SetProgressPanelDescription("Total estimated time left: " + FormatTime(totalQueue.GetAverage()));
                }
                
                if (this.blockQueue.TimesEnqueued >= 9)
                {
                    this.blockQueue.ResetTimesEnqueued();
                    this.SetProgressBarTimeLeft(FormatTime(blockQueue.GetAverage()));
                }
            }
            else
            {
                this.endTimePrevSector = new TimeSpan(DateTime.Now.Ticks);
                this.blockQueue.Clear();
            }
        }
        /// <summary>
        /// Called once, from the constructor. For Mk5s resources it reads from the controller
        /// through GetWantedStreamLength.
        /// </summary>
        private long GetTotalRoundedStreamLength(Mk5Passport Passport)
        {
            long result = 0;

            foreach (ClsSectorBlock sectorBlock in this.sectorBlocksToUpload)
            {
                result += this.GetRoundedStreamLength(this.GetWantedStreamLength(sectorBlock, Passport));
            }

            return result;
        }
        /// <summary>
        /// Turns a byte count into KB rounded up to whole sectors. With 64 KB sectors, 100000 bytes
        /// is 1.53 sectors, which rounds up to 2 and gives 128 KB; 0 bytes gives 0.
        /// </summary>
        private long GetRoundedStreamLength(long streamLength)
        {
            return (long)(Math.Ceiling(streamLength / (double)(this.memoryMap.SectorSize * 1024))) * this.memoryMap.SectorSize;
        }
        /// <summary>
        /// Returns the number of bytes worth reading for a block. Most lengths come from the
        /// passport, while the checksum and Mk5s resources are asked of the controller.
        /// </summary>
        private long GetWantedStreamLength(ClsSectorBlock SectorBlock, Mk5Passport Passport)
        {
            switch (SectorBlock.Blocktype)
            {
                case eSectorBlockType.licenses:
                    return Passport.LicenceDataLength;
                case eSectorBlockType.os:
                    return Passport.osdatalength;
                case eSectorBlockType.iec_app:
                    return Passport.AppDataLength;
                case eSectorBlockType.iec_crc:
                    return Mk5FtpSender.GetCRCLength(this.memoryMap);
                case eSectorBlockType.http_source:
                    return Passport.WebAppDataLength;
                case eSectorBlockType.od2000_specials:
                    return Passport.OD2000SpecialsLenght;
                case eSectorBlockType.resources:
                    // On Mk5s the resources length is read from the first 12 bytes of the block
                    // itself. If all of them are 255, the block is treated as empty.
                    if (Passport.ControllerType == eControllerType.Mk5s)
                    {
                        System.IO.MemoryStream resourcesMemoryMap = Mk5FtpSender.GetStreamFromSectorBlock(this.memoryMap, eSectorBlockType.resources, 12);

                        bool isEmpty = true;
                        for (int i = 0; i < 12; i++)
                        {
                            if (resourcesMemoryMap.ReadByte() != 255)
                            {
                                isEmpty = false;
                                break;
                            }
                        }

                        // Bytes 8 to 11 hold the length, least significant first. For example, 00
                        // 10 02 00 gives 0 + 16×256 + 2×65536 = 135168.
                        resourcesMemoryMap.Position = 8;

                        return isEmpty ? 0 : Convert.ToUInt32(
                            resourcesMemoryMap.ReadByte() +
                            resourcesMemoryMap.ReadByte() * (1 << 8) +
                            resourcesMemoryMap.ReadByte() * (1 << 16) +
                            resourcesMemoryMap.ReadByte() * (1 << 24));
                    }
                    else
                    {
                        return Passport.ResourcesDataLength;
                    }
                default:
                    // Other block types are read in full, BlockLength KB converted to bytes.
                    return SectorBlock.BlockLength * 1024;
            }
        }
        /// <summary>
        /// Display names used in the progress title and the log lines.
        /// </summary>
        private string GetTitle(ClsSectorBlock SectorBlock)
        {
            switch (SectorBlock.Blocktype)
            {
                case eSectorBlockType.page_0:
                    return "Sector 0";
                case eSectorBlockType.od2000:
                    return "Settings";
                case eSectorBlockType.iec_crc:
                    return "Application Checksum";
                case eSectorBlockType.iec_app:
                    return "Application";
                case eSectorBlockType.http_source:
                    return "Web Files";
                case eSectorBlockType.os:
                    return "Operating System";
                case eSectorBlockType.resources:
                    return "Resources";
                case eSectorBlockType.saved_data:
                    return "Saved Data";
                case eSectorBlockType.retain:
                    return "Retain";
                case eSectorBlockType.passport:
                    return "Passport";
                case eSectorBlockType.Uboot:
                    return "UBoot";
                case eSectorBlockType.od2000_backup:
                    return "Backup Settings";
                case eSectorBlockType.licenses:
                    return "License";
                case eSectorBlockType.spm_data:
                    return "SPM Data";
                case eSectorBlockType.spare:
                    return "Spare";
                case eSectorBlockType.service_log:
                    return "Service Log";
                case eSectorBlockType.od2000_specials:
                    return "Special Settings";
                case eSectorBlockType.eventlog:
                    return "Event Log";
                default:
                    return "Unknown Sector Block Type";
            }
        }
        /// <summary>
        /// Examples: 1 h 5 min 3 s gives "1:05:03", 2 min 7 s gives "2:07", 1 s 250 ms gives "1,250
        /// s", and 250 ms gives "250 ms". Anything under a millisecond gives an empty string.
        /// </summary>
        private string FormatTime(TimeSpan TimeSpan)
        {
            string result = "";
            if (TimeSpan.Days > 0)
            {
                return TimeSpan.ToString();
            }
            else if (TimeSpan.Hours > 0)
            {
                result = TimeSpan.Hours.ToString() +
                         ":" + (TimeSpan.Minutes > 9 ? "" : "0") + TimeSpan.Minutes.ToString() +
                         ":" + (TimeSpan.Seconds > 9 ? "" : "0") + TimeSpan.Seconds.ToString();
            }
            else if (TimeSpan.Minutes > 0)
            {
                result = TimeSpan.Minutes.ToString() +
                         ":" + (TimeSpan.Seconds > 9 ? "" : "0") + TimeSpan.Seconds.ToString();
            }
            else if (TimeSpan.Seconds > 0)
            {
                if (TimeSpan.Seconds > 2)
                {
                    result += TimeSpan.Seconds.ToString() + " s";
                }
                else
                {
                    result +=
                    TimeSpan.Seconds.ToString() +
                    (TimeSpan.Milliseconds > 0 ? "," + TimeSpan.Milliseconds.ToString() + " s" : " s");
                }
            }
            else if (TimeSpan.Milliseconds > 0)
            {
                result += TimeSpan.Milliseconds.ToString() + " ms";
            }

            return result;
        }

        /// <summary>
        /// Derives the expanded state from the image index that Expand and Collaps set, not from
        /// the check state.
        /// </summary>
        private bool IsExpanded { get { return this.cbtnDetails.ImageIndex == 1; } }
        /// <summary>
        /// The fixed heights show or hide panel3 below the progress panel; 175 leaves only the
        /// progress panel and the buttons.
        /// </summary>
        private void Expand()
        {
            this.Height = 400;
            this.panel3.Visible = true;
            this.cbtnDetails.ToolTip = "Hide details";
            this.cbtnDetails.ImageIndex = 1; ;
        }
        private void Collaps()
        {
            this.Height = 175;
            this.panel3.Visible = false;
            this.cbtnDetails.ToolTip = "Show details";
            this.cbtnDetails.ImageIndex = 0;
        }

        /// <summary>
        /// Each helper below runs its update through Invoke when called off the UI thread, which
        /// blocks the worker until the UI thread has applied it.
        /// </summary>
        private void SetProgressPanelCaption(string caption)
        {
            if (this.ProgressPanel.InvokeRequired)
            {
                Action action = () => this.ProgressPanel.Caption = caption;
                this.ProgressPanel.Invoke(action);
            }
            else
            {
                this.ProgressPanel.Caption = caption;
            }
        }
        private void SetProgressPanelDescription(string description)
        {
            if (this.ProgressPanel.InvokeRequired)
            {
                Action action = () => this.ProgressPanel.Description = description;
                this.ProgressPanel.Invoke(action);
            }
            else
            {
                this.ProgressPanel.Description = description;
            }
        }
        private void HideProgressPanelDescription(bool hideDescription)
        {
            if (this.ProgressPanel.InvokeRequired)
            {
                Action action = () =>
                {
                    this.ProgressPanel.ShowDescription = !hideDescription;
                    // A height of 0 hides the line animation together with the description; 11
                    // matches the designer value.
                    this.ProgressPanel.LineAnimationElementHeight = hideDescription ? 0 : 11;
                };
                this.ProgressPanel.Invoke(action);
            }
            else
            {
                this.ProgressPanel.ShowDescription = !hideDescription;
                this.ProgressPanel.LineAnimationElementHeight = hideDescription ? 0 : 11;
            }
        }
        /// <summary>
        /// Has no Invoke path, so it must run on the UI thread, as it does after the await in
        /// Upload.
        /// </summary>
        private void HideProgressBar()
        {
            this.ProgressBarItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            this.EmptySpaceItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
        }
        private void SetProgressBarTitle(string title)
        {
            if (this.UploadSectorBlock.InvokeRequired)
            {
                Action action = () => this.UploadSectorBlock.Title = title;
                this.UploadSectorBlock.Invoke(action);
            }
            else
            {
                this.UploadSectorBlock.Title = title;
            }
        }
        private void SetProgressBarTimeLeft(string time)
        {
            if (this.UploadSectorBlock.InvokeRequired)
            {
                Action action = () => this.UploadSectorBlock.TimeLeft = time;
                this.UploadSectorBlock.Invoke(action);
            }
            else
            {
                this.UploadSectorBlock.TimeLeft = time;
            }
        }
        private void SetProgressBarValues(string bytesToUpload, string bytesUploaded, int value)
        {
            if (this.UploadSectorBlock.InvokeRequired)
            {
                Action action = () =>
                {
                    this.UploadSectorBlock.BytesToUpload = bytesToUpload;
                    this.UploadSectorBlock.BytesUploaded = bytesUploaded;
                    this.UploadSectorBlock.ProgressValue = value;
                };
                this.UploadSectorBlock.Invoke(action);
            }
            else
            {
                this.UploadSectorBlock.BytesToUpload = bytesToUpload;
                this.UploadSectorBlock.BytesUploaded = bytesUploaded;
                this.UploadSectorBlock.ProgressValue = value;
            }
        }
        /// <summary>
        /// Inserts at the top, so the newest log line is shown first.
        /// </summary>
        private void AddListBoxItem(string item)
        {
            if (this.ListBox.InvokeRequired)
            {
                Action action = () => this.ListBox.Items.Insert(0, item);
                this.ListBox.Invoke(action);
            }
            else
            {
                this.ListBox.Items.Insert(0, item);
            }
        }
    }
}
