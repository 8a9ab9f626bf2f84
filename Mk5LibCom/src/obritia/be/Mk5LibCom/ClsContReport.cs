/*
 * Builds a service report for one connected controller and writes it out as an Excel workbook.
 * CreateAsync runs the Init steps in a fixed order. They upload the controller image and build a
 * controller object, then read counters, I/O and real-time data over UDP. Next they step through
 * up to 30 event-history samples, read hardware, service, software and RtxView logs from the
 * memory map, and diff the controller against its backup dataset. SaveInExcel then turns the
 * collected fields into sheets through the Add methods, which share the static Workbook with the
 * styling helpers. An exception that escapes a sheet builder abandons the workbook and is shown in
 * a message box.
 */
using Mk5LibCom;
using Mk5LibCom.Controller_Data;
using obritia.be.Mk5msg;
using core;
using core.Handlers;
using telvedor;
using telvedor.Common;
using telvedor.Ixnera;
using telvedor.PF.Handlers.Classes.Sdo;
using telvedor.PF.Handlers.Sdo.ConverterSetup;
using telvedor.sql;
using NPOI;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SixLabors.ImageSharp;
using System.Windows.Forms;

namespace obritia.be.Mk5LibCom
{
    /// <summary>
    /// Holds everything gathered for one report. The Init methods are public, but each one reads
    /// fields that earlier ones set (DlBlocks, Passport, Cont, LogMotors), so calling them outside
    /// CreateAsync needs the same order InitializeAsync uses.
    /// </summary>
    public sealed class ClsContReport
    {
        #region Excel Definitions

        /// <summary>
        /// Static, so it is shared by every instance. SaveInExcel assigns a new workbook on each
        /// call, and the static helpers create styles and fonts through it, so they rely on
        /// SaveInExcel having assigned it first.
        /// </summary>
        private static XSSFWorkbook Workbook;

        //Color Coding Excel File
        private static XSSFColor SteelBlueColor = new XSSFColor(Color.SteelBlue);
        /// <summary>
        /// Font colour for headers and sub-headers drawn on the steel-blue fill.
        /// </summary>
        private static XSSFColor White = new XSSFColor(Color.White);
        /// <summary>
        /// Font colour SetErrorStyle uses on the light error fill.
        /// </summary>
        private static XSSFColor Black = new XSSFColor(Color.Black);
        /// <summary>
        /// Fill SetErrorStyle applies; the service history uses it to mark rows of non-service
        /// records.
        /// </summary>
        private static XSSFColor ErrorColor = new XSSFColor(Color.FromRgb(221, 235, 247));

        #endregion Excel Definitions

        #region Data Members

        //General Printinfo
        public CounterValues CtrValues;
        /// <summary>
        /// Live I/O values, read once in InitIOAsync with every I/O ticked. They are listed on the
        /// Real Time Data sheet and searched by MPL number to find the I/O that triggered an event.
        /// </summary>
        public List<ClsLogController.ClsLoggedIO> LoggedIOs;
        /// <summary>
        /// Display text of the xS field of the RTD whose SDO index string is 3001, or an error text
        /// when that RTD or its field is absent.
        /// </summary>
        public string MachineStatus;
        /// <summary>
        /// RTDs with SDO index 3021. Their count decides whether event history reads motor data,
        /// and their order is matched by position with LogRS485Failures.
        /// </summary>
        public List<ClsLogRTD> LogMotors;
        /// <summary>
        /// RTDs with SDO index 3026 or 3031. Each becomes its own block at the end of the Real Time
        /// Data sheet.
        /// </summary>
        public List<ClsLogRTD> LogRS485Failures;
        /// <summary>
        /// Label/value pairs for the Hardware Info sheet, written out in insertion order.
        /// </summary>
        public List<ValueTuple<string, string>> HardwareInfo = new List<(string, string)>();
        /// <summary>
        /// First service plan of the controller source. It stays null when the source has none, and
        /// the service plan block is then left out.
        /// </summary>
        public ClsSdo ServicePlan;

        //EventHistory
        public List<ClsLogRTD> EventHistory;
        /// <summary>
        /// Filled together with EventHistory and EventHistoryCounters, one entry per accepted
        /// sample, so index n in each list refers to the same event. All four lists stay null when
        /// the application has no RTD 3121.
        /// </summary>
        public List<List<ClsLogController.ClsLoggedIO>> EventHistoryIOs;
        public List<CounterValues> EventHistoryCounters;
        /// <summary>
        /// One list per sample with a fresh read of every motor RTD in LogMotors order. Entries are
        /// only added when LogMotors is non-empty.
        /// </summary>
        public List<List<ClsLogRTD>> EventHistoryMotors;

        //Servicelog
        public List<ServiceLogSample> ServiceLogSamples;

        //SoftwareLog
        public List<uint[]> SoftwareLog;

        /// <summary>
        /// Four RtxView logs, two from sector 498 and two from sector 499. They are only read for
        /// the module types HasSoftwareLogSector accepts.
        /// </summary>
        public List<RtxViewLog> RtxViewLogs;

        #region Core Controller

        /// <summary>
        /// Data core version as text, printed on the Report info sheet.
        /// </summary>
        public string DataCore { get; set; }
        public string TextCore { get; set; }
        /// <summary>
        /// Moment InitReportInfo ran, printed as the report's creation time.
        /// </summary>
        public DateTime DateAndTime { get; set; }

        /// <summary>
        /// Data core from the app settings. AddReportInfo passes it with Tc5 to Passport.ToString.
        /// </summary>
        private ClsDc5 Dc5;
        public ClsTc5 Tc5;
        /// <summary>
        /// Controller built from the uploaded blocks. Later steps read its Source for the
        /// application, texts, counters and general settings.
        /// </summary>
        public aClsController Cont;
        /// <summary>
        /// Passport of the uploaded image. It supplies the app number and memory map code, plus the
        /// serial number, model and generation used in the workbook title and file name.
        /// </summary>
        public Mk5Passport Passport { get; set; }

        #endregion Core Controller

        /// <summary>
        /// Uploaded blocks, kept after InitControllerObjectAsync because the memory map lookup and
        /// the backup comparison read their passport and streams.
        /// </summary>
        private downloadBlocks DlBlocks;
        /// <summary>
        /// Comparison text against the backup controller. It stays null when InitBackupController
        /// fails, and AddReportHistory then writes only the differences header.
        /// </summary>
        private String sDiff;
        /// <summary>
        /// Prefix that marks a detail line in the comparison text. AddReportHistory strips it and
        /// places such lines in column 3.
        /// </summary>
        private const String sTab = "    - ";

        #endregion Data Members

        #region Private Methods

        /// <summary>
        /// True only for the three master module values listed. It gates both the reading and the
        /// writing of the software log and the RtxView log, so the two sides stay consistent.
        /// </summary>
        private bool HasSoftwareLogSector()
        {
            eMasterModule[] softwareLogModules = { eMasterModule.Mk5s_Touch, eMasterModule.Mk5s_TouchSSR, eMasterModule.Mk5s_TouchNoIO };
            return softwareLogModules.Contains(Cont.Source.App.Hardware.MasterModule);
        }

        #endregion

        #region Creation

        /// <summary>
        /// Async factory: a constructor cannot await, so the instance is made empty and filled by
        /// InitializeAsync. Only appSett is checked here; the other arguments are checked by the
        /// steps that use them.
        /// </summary>
        public static Task<ClsContReport> CreateAsync(
            Mk5UdpSender udpSender, ClsAppSettings appSett, ClsUnitSettings unitSett, eControllerType controllerType, bool askLanguage = true, delCreatingItem CreatingItem = null)
        {
            if (appSett == null) { throw new ArgumentNullException(nameof(appSett)); }

            var instance = new ClsContReport();
            return instance.InitializeAsync(udpSender, appSett, unitSett, controllerType, askLanguage, CreatingItem);
        }

        private async Task<ClsContReport> InitializeAsync(
            Mk5UdpSender udpSender, ClsAppSettings appSett, ClsUnitSettings unitSett, eControllerType controllerType, bool askLanguage, delCreatingItem CreatingItem)
        {
            // Stored for later: AddReportInfo passes both cores to Passport.ToString, and
            // TryGetText looks texts up in Tc5.
            Dc5 = appSett.Cores.Dc5;
            Tc5 = appSett.Cores.Tc5;

            // The order is required. The controller step sets DlBlocks, Passport and Cont for all
            // later steps. The I/O step returns the log controller the next two steps reuse. The
            // motor step fills LogMotors, which the event history reads. The service-history step
            // returns the memory map that the software and RtxView log steps read sectors from.
            InitReportInfo(appSett);
            await InitControllerObjectAsync(udpSender, appSett, controllerType, askLanguage, CreatingItem);
            ClsLogController logController = await InitIOAsync(udpSender, unitSett, CreatingItem);
            await InitMachineStatusAndMotorValuesAsync(logController, udpSender, CreatingItem);
            InitServicePlan(CreatingItem);
            // Needs Passport and LogMotors from the earlier steps; it adds motor reads per sample
            // only when motors were found.
            await InitEventHistoryAsync(logController, udpSender, appSett, unitSett, CreatingItem);
            await InitHardwareInfoAsync(udpSender);
            ClsMemoryMap memoryMap = InitServicePlanHistory(appSett);
            InitSoftwareLogSector(memoryMap);
            InitRtxViewLog(memoryMap);
            // Runs last. It needs DlBlocks and Cont, and its failures only show a message without
            // stopping the report.
            InitBackupController(controllerType, CreatingItem);

            return this;
        }

        public void InitReportInfo(ClsAppSettings appSett)
        {
            if (appSett == null) { throw new ArgumentNullException(nameof(appSett)); }

            DateAndTime = DateTime.Now;
            // The data core version is turned into text here, while TextCore takes the text core's
            // EdRev string as it is.
            DataCore = appSett.Cores.Dc5.History.Version.ToString();
            TextCore = appSett.Cores.Tc5.Info.EdRev;
        }

        public async Task InitControllerObjectAsync(
            Mk5UdpSender udpSender, ClsAppSettings appSett, eControllerType controllerType, bool askLanguage, delCreatingItem CreatingItem)
        {
            if (appSett == null) { throw new ArgumentNullException(nameof(appSett)); }

            // A null result is treated as a failed upload and stops report creation with an
            // exception.
            DlBlocks = FrmUpload.GetDownloadblocksFromMemoryMapLayout(appSett.Cores, true, true, false, false, true);

            if (DlBlocks == null)
            {
                throw new Core5Exception("Could not upload the controller!");
            }

            // The passport is taken from the uploaded blocks before the controller is built, so
            // the later steps can read it.
            Passport = DlBlocks.passport;

            CreatingItem?.Invoke("Interpreting Controller Data...");
            // A null controller is turned into an exception, so the later steps can assume Cont is
            // set.
            Cont = DlBlocks.CreateController(appSett, askLanguage, controllerType, false);

            if (Cont == null)
            {
                throw new Core5Exception("Could not create a controller!");
            }

            CreatingItem?.Invoke("Creating Counters...");
            // Counters are read live with the default offset, then rounded against the
            // controller's application before they are stored.
            CtrValues = await CounterValues.FromControllerAsync(udpSender, Cont.Source.App);
            CtrValues.RoundCounterValues(Cont.Source.App);

            if (CtrValues == null)
            {
                throw new Core5Exception("Could not read the counters!");
            }
        }

        public async Task<ClsLogController> InitIOAsync(Mk5UdpSender udpSender, ClsUnitSettings unitSett, delCreatingItem CreatingItem)
        {
            if (udpSender == null) { throw new ArgumentNullException(nameof(udpSender)); }

            CreatingItem?.Invoke("Creating IO...");
            // The log controller talks to the controller and network card addresses taken from
            // udpSender.
            ClsLogController logController = new ClsLogController(Cont, udpSender.ControllerIP, udpSender.NetworkCardIP, unitSett);

            // Ticks every I/O in every list, so LogAllIOsAsync returns all of them rather than
            // only a selection.
            foreach (var ioList in logController.IOs)
            {
                foreach (var io in ioList)
                {
                    io.Checked = true;
                }
            }

            // Offset 0 gives the live values. The event history calls the same method with 288 to
            // get the values for a selected sample.
            LoggedIOs = await logController.LogAllIOsAsync(unitSett, 0, udpSender);
            return logController;
        }

        public async Task InitMachineStatusAndMotorValuesAsync(ClsLogController logController, Mk5UdpSender udpSender, delCreatingItem CreatingItem)
        {
            if (logController == null) { throw new ArgumentNullException(nameof(logController)); }

            //Read RTD Elements
            CreatingItem?.Invoke("Creating Motor Values...");

            ClsLogRTD LogMS = null;
            LogMotors = new List<ClsLogRTD>();
            LogRS485Failures = new List<ClsLogRTD>();

            // Sorts the RTDs by SDO index string. Motor and RS485 RTDs are ticked and collected;
            // the 3001 RTD is only remembered, and if several carry 3001 the last one wins.
            foreach (ClsLogRTD LogRTD in logController.LogRTDs)
            {
                switch (LogRTD.Sdo.SdoDef.IndexAsString)
                {
                    case "3001": LogMS = LogRTD; break;
                    case "3021": LogRTD.Checked = true; LogMotors.Add(LogRTD); break;
                    case "3026": LogRTD.Checked = true; LogRS485Failures.Add(LogRTD); break;
                    case "3031": LogRTD.Checked = true; LogRS485Failures.Add(LogRTD); break;
                }
            }
            // The values are read after the sort, so the ticked RTDs in LogMotors and
            // LogRS485Failures hold fresh data.
            await logController.RefreshAllRTDAsync(udpSender);

            if (LogMS != null)
            {
                aClsField field = LogMS.Sdo["xS", true];
                // A status RTD without an xS field yields an error text rather than an exception,
                // so the report still builds.
                MachineStatus = field != null ? field.Visual.GetDispText() : "### Error: RTD Machinestatus has no xS field! ###";
            }
            else
            {
                MachineStatus = "### Error: RTD Machinestatus does not exist! ###";
            }
        }

        public void InitServicePlan(delCreatingItem creatingItem)
        {
            // Only the first plan is used; with no plans ServicePlan keeps its previous value,
            // which is null on a new instance.
            if (Cont.Source.ServicePlans.Count > 0)
            {
                creatingItem?.Invoke("Creating Service Plan...");
                ServicePlan = Cont.Source.ServicePlans[0];
            }
        }

        public async Task InitEventHistoryAsync(ClsLogController logController, Mk5UdpSender udpSender, ClsAppSettings appSett, ClsUnitSettings unitSett, delCreatingItem CreatingItem)
        {
            if (logController == null) { throw new ArgumentNullException(nameof(logController)); }
            if (udpSender == null) { throw new ArgumentNullException(nameof(udpSender)); }
            if (appSett == null) { throw new ArgumentNullException(nameof(appSett)); }

            //Read Event History
            ClsApp app = appSett.Cores.Dc5.LoadApplication(Passport.Appnumber);
            // Looks up RTD 3121 in the application loaded by the passport's app number. Without
            // it, event history is skipped and its lists stay null, which SaveInExcel checks
            // before AddReportEH.
            ClsRTD EventHistoryStatus = app.RealTimeDatas.Find(delegate (ClsRTD rtd) { return rtd.SdoIndexWithOffset == "3121"; });

            if (EventHistoryStatus != null)
            {
                CreatingItem?.Invoke("Creating Event History...");

                EventHistory = new List<ClsLogRTD>();
                EventHistoryIOs = new List<List<ClsLogController.ClsLoggedIO>>();
                EventHistoryCounters = new List<CounterValues>();
                EventHistoryMotors = new List<List<ClsLogRTD>>();

                // Samples are numbered 1 to 30. The loop can end early: the first sample the
                // controller does not switch to ends the whole history.
                for (byte nSample = 1; nSample <= 30; nSample++)
                {
                    ClsLogRTD LogSDS = new ClsLogRTD(Cont, EventHistoryStatus);

                    // Writes nSample to object 0x3131 to select that sample on the controller. The
                    // reads below then return its data.
                    await udpSender.CreateMessageAndSendAsync(ePsiFunc.Question, eACFunc.write, 0x3131, 1, 0, 0, 0, nSample);

                    // Polls up to 10 times, 100 ms apart, until the RTD's Active Sample equals
                    // nSample, giving the controller about one second to switch. The check comes
                    // before each read, so no read happens if the new RTD already shows nSample.
                    for (int nRetry = 10; nRetry > 0 && (UInt16)LogSDS.Sdo["Active Sample", true].Value != nSample; nRetry--)
                    {
                        await LogSDS.ReadFromControllerAsync(0, udpSender);
                        System.Threading.Thread.Sleep(100);
                    }
                    // An unconfirmed sample stops the history. Samples already added stay, so the
                    // lists hold samples 1 to n-1.
                    if ((UInt16)LogSDS.Sdo["Active Sample", true].Value != nSample) { break; }

                    EventHistory.Add(LogSDS);
                    // I/O and counters for the selected sample use offset 288, and the motors
                    // below use offset 272, in place of the live reads' 0.
                    EventHistoryIOs.Add(await logController.LogAllIOsAsync(unitSett, 288, udpSender));
                    CounterValues counterValues = await CounterValues.FromControllerAsync(udpSender, Cont.Source.App, 288);
                    // Rounded the same way as the live counters, so both sheets show comparable
                    // values.
                    counterValues.RoundCounterValues(Cont.Source.App);
                    EventHistoryCounters.Add(counterValues);

                    // With no motor RTDs nothing is added, so EventHistoryMotors can be shorter
                    // than EventHistory. AddReportEH checks LogMotors.Count before indexing it.
                    if (LogMotors.Count > 0)
                    {
                        List<ClsLogRTD> EventMotors = new List<ClsLogRTD>();
                        foreach (ClsLogRTD Motor in LogMotors)
                        {
                            // A new ClsLogRTD per motor and per sample keeps each sample's values
                            // separate from the live values held in LogMotors.
                            ClsLogRTD EventMotor = new ClsLogRTD(Cont, Motor.RTD);
                            await EventMotor.ReadFromControllerAsync(272, udpSender);
                            EventMotors.Add(EventMotor);
                        }
                        EventHistoryMotors.Add(EventMotors);
                    }
                }
            }
        }

        public async Task InitHardwareInfoAsync(Mk5UdpSender udpSender)
        {
            if (udpSender == null)
            {
                throw new ArgumentNullException(nameof(udpSender));
            }

            // Clearing first makes a repeated call replace the list rather than append to it.
            HardwareInfo.Clear();

            // Sector 0 supplies the board serial number, hardware ID and MAC address. Without it
            // the step throws and report creation stops.
            Sector0 sector0 = Mk5FtpSender.GetSector0();
            if (sector0 == null)
            {
                throw new Exception("Could not retrieve Sector 0.");
            }

            HardwareInfo.Add(("Board SN", sector0.PRSN_number));
            HardwareInfo.Add(("HW ID", sector0.HW_ID));
            HardwareInfo.Add(("MAC address", sector0.MAC_address));

            // Connectivity values are matched to these five labels by position. Example: with
            // three values returned, IMSI and Firmware Version get "Data N/A"; values beyond the
            // fifth are ignored.
            string[] connectivityItems = { "IMEI", "Serial Number", "SIM ICCID", "IMSI", "Firmware Version" };
            string[] connectivityData = (await udpSender.GetConnectivityInformationAsync()).ToArray();

            for (int i = 0; i < connectivityItems.Length; i++)
            {
                if (i >= connectivityData.Length || string.IsNullOrEmpty(connectivityData[i]))
                {
                    HardwareInfo.Add((connectivityItems[i], "Data N/A"));
                }
                else
                {
                    HardwareInfo.Add((connectivityItems[i], connectivityData[i]));
                }
            }
        }

        public ClsMemoryMap InitServicePlanHistory(ClsAppSettings appSett)
        {
            if (appSett == null) { throw new ArgumentNullException(nameof(appSett)); }
            ServiceLogSamples = new List<ServiceLogSample>();

            //Read Servicelog
            ClsMemoryMap memoryMap = appSett.Cores.Dc5.MemoryMaps[DlBlocks.passport.Memorymapcode];
            // The memory map is chosen by the passport's memory map code, and its service log
            // block is parsed into samples.
            ServiceLogSector serviceLogSector = new ServiceLogSector(Mk5FtpSender.GetStreamFromSectorBlock(memoryMap, eSectorBlockType.service_log));

            // Only samples whose Flag equals 0xAA are kept. An empty result makes
            // AddReportServiceHistory skip its sheet.
            ServiceLogSamples = serviceLogSector.Samples
                .Where(sample => sample.Flag == 0xAA)
                .ToList();

            return memoryMap;
        }

        public void InitSoftwareLogSector(ClsMemoryMap memoryMap)
        {
            if (HasSoftwareLogSector())
            {
                // Reads sector 500 as 64 samples of 256 four-byte values, so 64 × 256 × 4 = 65536
                // bytes are consumed in order.
                MemoryStream SoftwareStream = Mk5FtpSender.GetStreamFromSectors(memoryMap, 500);

                SoftwareLog = new List<uint[]>();

                for (int nS = 0; nS < 64; nS++)
                {
                    uint[] sample = new uint[256];
                    for (int nI = 0; nI < 256; nI++)
                    {
                        byte[] byts = new byte[4];
                        SoftwareStream.Read(byts, 0, 4);
                        // Each group of four bytes becomes one uint in BitConverter's byte order.
                        sample[nI] = BitConverter.ToUInt32(byts, 0);
                    }
                    SoftwareLog.Add(sample);
                }
            }
        }

        public void InitRtxViewLog(ClsMemoryMap memoryMap)
        {
            if (HasSoftwareLogSector())
            {
                // Each log is 32472 bytes. The second log in a sector starts at offset 32768, so
                // in both sectors the logs occupy bytes 0–32471 and 32768–65239.
                RtxViewLogs = new List<RtxViewLog>();

                MemoryStream rtxViewStream = Mk5FtpSender.GetStreamFromSectors(memoryMap, 498);
                byte[] firstLog = new byte[32472];
                rtxViewStream.Read(firstLog, 0, 32472);
                RtxViewLogs.Add(new RtxViewLog(firstLog));

                byte[] secondLog = new byte[32472];
                rtxViewStream.Position = 32768;
                rtxViewStream.Read(secondLog, 0, 32472);
                RtxViewLogs.Add(new RtxViewLog(secondLog));

                // Sector 499 has the same two-log layout as sector 498, giving logs three and
                // four.
                MemoryStream rtxViewStream2 = Mk5FtpSender.GetStreamFromSectors(memoryMap, 499);
                byte[] thirdLog = new byte[32472];
                rtxViewStream2.Read(thirdLog, 0, 32472);
                RtxViewLogs.Add(new RtxViewLog(thirdLog));

                byte[] fourthLog = new byte[32472];
                rtxViewStream2.Position = 32768;
                rtxViewStream2.Read(fourthLog, 0, 32472);
                RtxViewLogs.Add(new RtxViewLog(fourthLog));
            }
        }

        public void InitBackupController(eControllerType controllerType, delCreatingItem CreatingItem)
        {
            // Progress text is reported before the streams are checked, so it shows even if the
            // comparison then fails.
            if (CreatingItem != null) { CreatingItem("Comparing Factory Settings..."); }

            try
            {
                // A null OD backup or http stream throws here, and the catch below only reports
                // it, leaving sDiff unchanged.
                MemoryStream streamResources = (MemoryStream)DlBlocks.block[sectorTypes.resources].stream;
                MemoryStream streamHttp = (MemoryStream)DlBlocks.block[sectorTypes.http_source].stream;

                MemoryStream streamOD = (MemoryStream)DlBlocks.block[sectorTypes.od2000_backup].stream
                    ?? throw new Exception("No Backup OD found");

                if (streamHttp == null)
                    throw new Exception("No Http Stream found");

                aClsController backupController;
                
                // Standard controllers get the http stream as the resources argument; other
                // controller kinds get the resources stream.
                if (Cont is ClsMk5Standard)
                {
                    backupController = CreateBackupController(Cont.Source.AppSettings, controllerType,
                    DlBlocks.passport, streamOD, streamHttp, "Backup of controller", false, Passport.BrandName);
                }
                else
                {
                    backupController = CreateBackupController(Cont.Source.AppSettings, controllerType,
                    DlBlocks.passport, streamOD, streamResources, "Backup of controller", false, Passport.BrandName);
                }

                // The comparison result is stored for the Controller History sheet.
                sDiff = CompareToController(backupController);
            }
            catch (Exception ex)
            {
                // Failures are shown but not rethrown, so report creation goes on without a
                // differences list.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Builds a controller from a passport and raw streams. It returns null after a message
        /// when a core is too old or the application or memory map is unknown, and throws for
        /// controller types other than Mk5 and Mk5s.
        /// </summary>
        public static aClsController CreateBackupController(ClsAppSettings appSett, eControllerType ControllerType, Mk5Passport passport, Stream OD, Stream Resources,
            string name, bool askLanguageAlways, string _Brand)
        {
            if (appSett == null) { throw new ArgumentNullException(nameof(appSett)); }
            if (passport == null) { throw new ArgumentNullException(nameof(passport)); }

            //Check if Dc5 version is up to date
            if (appSett.Cores.Dc5.History.Version < passport.GetDc5Edition())
            {
                MessageBox.Show(string.Format("Your DataCore is out of date! Please update to the latest version! (minimum : {0})", passport.GetDc5Edition()));
                return null;
            }

            //Get the Application
            ClsApp thisApp = appSett.Cores.Dc5.LoadApplication(passport.Appnumber);
            if (thisApp == null)
            {
                MessageBox.Show("Application not defined in controller. Please update your DataCore to view this controller!\nApp = " + passport.Appnumber);
                return null;
            }

            //Check if Tc5 revision is up to date
            int nEditionOld = passport.GetTc5Edition();
            int nRevisionOld = passport.GetTc5Revision();

            // The text core is checked against the edition and revision recorded in the passport;
            // the check itself belongs to Tc5.Info.IsCompatible.
            if (!appSett.Cores.Tc5.Info.IsCompatible(nEditionOld, nRevisionOld))
            {
                MessageBox.Show(string.Format("Your TextCore is out of date! Please update to the latest version! (minimum : {0}.{1})", nEditionOld, nRevisionOld));
                return null;
            }

            // look for memorymap in DataCore
            ClsMemoryMap memorymap = appSett.Cores.Dc5.MemoryMaps[passport.Memorymapcode];

            if (memorymap == null)
            {
                MessageBox.Show(string.Format("Memorymap {0} is not defined in the DataCore!\nDc5 Version = {1}", passport.Memorymapcode, appSett.Cores.Dc5.History.Version));
                return null;
            }

            // For Mk5 the memory map flag picks the standard or the graphic class. Mk5s always
            // gets the touch class, which is the only one that takes the brand.
            if (ControllerType == eControllerType.Mk5)
            {
                // Std or Graphic
                return
                    memorymap.IsStandardController
                    ? new ClsMk5Standard(thisApp, appSett, passport.FreeCSIs, name, OD, Resources, passport.MplOtiTextTypeMap,
                                           passport.Langcodes, askLanguageAlways, false,null)
                    : (aClsController)new ClsMk5Graphic(thisApp, appSett, passport.FreeCSIs, name, OD, Resources, passport.MplOtiTextTypeMap,
                                                            passport.IoLocker, askLanguageAlways, false, null);
            }
            else if (ControllerType == eControllerType.Mk5s)
            {
                // No Std sTouch
                return
                    new ClsMk5sTouch(thisApp, appSett, passport.FreeCSIs, name, OD, Resources, passport.MplOtiTextTypeMap,
                                       passport.IoLocker, askLanguageAlways, _Brand, false, null);
            }
            else
            {
                throw new Exception("Could not create a controller: Controller Type is unknown.");
            }
        }

        #endregion Creation

        #region Report

        public void SaveInExcel()
        {
            // Switches the thread to en-US while the sheets are built, so date and number texts do
            // not follow the user's culture. The finally block restores the previous culture even
            // after an error.
            CultureInfo prevCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

            try
            {
                // A new workbook on each call is assigned to the static field the helpers use, and
                // it is disposed when the using block ends.
                using (Workbook = new XSSFWorkbook())
                {
                    if (Workbook == null)
                    {
                        MessageBox.Show("Excel can't be started.\nCan't create a controller report!", "Report creation failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    POIXMLProperties properties = Workbook.GetProperties();
                    // Workbook properties: the title carries the serial number, the subject
                    // carries model and generation.
                    properties.CoreProperties.Title = "Controller report " + Passport.Serialnumber;
                    properties.CoreProperties.Subject = "Servicereport of " + Passport.Modelname + " Gen. " + Passport.Generation + "\r\nGenerated by Speci5";
                    properties.CoreProperties.Creator = "Speci5";

                    // Sheets appear in the workbook in the order of these calls. Event History is
                    // added only when samples were read; the software and RtxView sheets only for
                    // modules HasSoftwareLogSector accepts.
                    AddReportInfo();
                    AddHardwareInfo();
                    AddReportHistory();
                    AddReportRTD();
                    if (EventHistory != null) { AddReportEH(); }
                    AddReportServiceHistory();
                    if (HasSoftwareLogSector())
                    {
                        AddSoftwareLog();
                        AddRtxViewLog();
                    }

                    try
                    {
                        // The default file name is built from model, generation and serial number.
                        // Cancelling the dialog writes nothing.
                        SaveFileDialog saveFileDlg = new SaveFileDialog
                        {
                            Filter = "Excel Workbook (*.xlsx)|*.xlsx",
                            DefaultExt = "xlsx",
                            FileName = "Controller Report " + Passport.Modelname + " Gen. " + Passport.Generation + " (" + Passport.Serialnumber + ")"
                        };

                        if (saveFileDlg.ShowDialog() == DialogResult.OK)
                        {
                            // File.Create replaces an existing file. An IOException, for example a
                            // file held open elsewhere, gets its own message; other errors show
                            // the full exception text.
                            using (FileStream fileStream = File.Create(saveFileDlg.FileName))
                            {
                                Workbook.Write(fileStream);
                            }
                        }
                    }
                    catch (IOException)
                    {
                        MessageBox.Show("Can't access the file! It's likly being used by another process");
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.ToString());
                    }
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = prevCulture;
            }
        }

        private void AddReportInfo()
        {
            ISheet workSheet = Workbook.CreateSheet("Report info");
            // Rows are short because the helpers take short row numbers. Row 0 and column 0 are
            // left empty as a margin.
            short currentRow = 1;
            short startRow;

            // NPOI widths are in 1/256 of a character, so 38400 is about 150 characters.
            workSheet.SetColumnWidth(1, 38400);

            PopulateRow(workSheet, currentRow, new string[] { "Report info" }, 1, 1);
            SetHeaderStyle(workSheet, currentRow, 1, 1);
            // The header gets its own border first; a second pass at the end draws one around the
            // whole info block.
            DrawBorderAround(workSheet, startRow = currentRow, 1, currentRow, 1);

            // Each line is a single cell in column 1, filled by PopulateRow with one value.
            PopulateRow(workSheet, ++currentRow, new string[] { "Created at " + DateAndTime.ToLongDateString() + "  " + DateAndTime.ToShortTimeString() }, 1, 1);
            PopulateRow(workSheet, ++currentRow, new string[] { Application.ProductName + " " + Application.ProductVersion }, 1, 1);
            PopulateRow(workSheet, ++currentRow, new string[] { "Data Core " + DataCore }, 1, 1);
            PopulateRow(workSheet, ++currentRow, new string[] { "Text Core " + TextCore }, 1, 1);

            DrawBorderAround(workSheet, startRow, 1, currentRow, 1);

            currentRow++;
            startRow = ++currentRow;

            PopulateRow(workSheet, currentRow, new string[] { "Passport (" + Passport.Serialnumber + ")" }, 1, 1);
            SetHeaderStyle(workSheet, currentRow, 1, 1);
            DrawBorderAround(workSheet, startRow, 1, currentRow, 1);

            // Passport sections 1 to 3 each go into one wrapped cell. Carriage returns are removed
            // and trailing newlines trimmed, so the cell has no blank last line. Section 3 also
            // replaces "?????" with "Option not activated".
            PopulateRow(workSheet, ++currentRow, new string[] { Passport.ToString(Dc5, Tc5, 1).Replace("\r", string.Empty).TrimEnd('\n') }, 1, 1);
            PopulateRow(workSheet, ++currentRow, new string[] { Passport.ToString(Dc5, Tc5, 2).Replace("\r", string.Empty).TrimEnd('\n') }, 1, 1);
            PopulateRow(workSheet, ++currentRow, new string[] { Passport.ToString(Dc5, Tc5, 3).Replace("\r", string.Empty).Replace("?????", "Option not activated").TrimEnd('\n') }, 1, 1);

            DrawBorderAround(workSheet, startRow, 1, currentRow, 1);
        }

        private void AddHardwareInfo()
        {
            ISheet workSheet = Workbook.CreateSheet("Hardware Info");

            // 5 × 1024 = 5120 gives about 20 characters for the item column; 7680 gives about 30
            // for the value.
            workSheet.SetColumnWidth(1, 5 * 1024);
            workSheet.SetColumnWidth(2, 7680);

            short currentRow = 1;
            short startRow = currentRow;

            PopulateRow(workSheet, currentRow, new string[] { "HW Item", "Info" }, 1, 2);
            SetHeaderStyle(workSheet, currentRow, 1, 2);
            // Borders the header row alone, columns 1 to 2; the border at the end encloses header
            // and data together.
            DrawBorderAround(workSheet, currentRow, 1, 2);

            foreach (var info in HardwareInfo)
            {
                // CreateRow gives both cells a wrap-text style before the values are written.
                CreateRow(workSheet, ++currentRow, 1, 2);

                workSheet.GetRow(currentRow).GetCell(1).SetCellValue(info.Item1);
                workSheet.GetRow(currentRow).GetCell(2).SetCellValue(info.Item2);
            }

            DrawBorderAround(workSheet, startRow, 1, currentRow, 2);
        }

        private void AddReportHistory()
        {
            ISheet workSheet = Workbook.CreateSheet("Controller History");

            // Widths for program, comment, date, time and the two core columns, in 1/256-character
            // units.
            workSheet.SetColumnWidth(1, 5 * 1024);
            workSheet.SetColumnWidth(2, 15 * 1024);
            workSheet.SetColumnWidth(3, 7680);
            workSheet.SetColumnWidth(4, 2560);
            workSheet.SetColumnWidth(5, 3840);
            workSheet.SetColumnWidth(6, 3840);

            short currentRow = 1;

            PopulateRow(workSheet, currentRow, new string[] { "Program", "Comment", "Date", "Time", "Data_core", "Text_Core" }, 1, 6);
            SetHeaderStyle(workSheet, currentRow, 1, 6);
            DrawBorderAround(workSheet, currentRow, 1, 6);

            // One row per passport log entry. The program column combines name and version, and
            // the last column combines text core edition and revision.
            foreach (Mk5PassportLog log in Passport.Log)
            {
                PopulateRow(workSheet, ++currentRow, new string[] { string.Format("{0} {1}", log.Program, log.ProgramVersion), log.FullComment,
                    log.Time.ToLongDateString(), log.Time.ToShortTimeString(), log.Dc5Version.ToString(),  string.Format("'{0}.{1}", log.Tc5Edition, log.Tc5Revision)  }, 1, 6);
            }

            // Encloses the header and every log row, starting at row 1.
            DrawBorderAround(workSheet, 1, 1, currentRow, 6);
            // Leaves one empty row before the differences block.
            currentRow += 2;

            // The differences header spans columns 1 to 7 and is merged across them.
            PopulateRow(workSheet, currentRow, new string[] { "Differences with factory settings" }, 1, 7);
            SetHeaderStyle(workSheet, currentRow, 1, 7);
            DrawBorderAround(workSheet, currentRow, 1);
            MergeCells(workSheet, currentRow, 1, 7);

            int nStartRow = currentRow;

            // Column 7 is widened only here, because only the differences block uses it.
            workSheet.SetColumnWidth(7, 12800);

            // Header lines go in column 1, merged over 1–2; detail lines lose their prefix and go
            // in column 3, merged over 3–7. A detail straight after a header shares the header's
            // row. Example: "Sdo X\n    - a\n    - b" puts "Sdo X" and "a" on one row and "b" on
            // the next.
            if (sDiff != null)
            {
                bool bWasHeader = false;
                string[] sLines = sDiff.Split('\n');

                foreach (var sLine in sLines)
                {
                    // Blank lines, such as the one left by a trailing newline, are skipped without
                    // taking a row.
                    if (!string.IsNullOrEmpty(sLine))
                    {
                        if (sLine.StartsWith(sTab))
                        {
                            if (!bWasHeader)
                            {
                                currentRow++;
                                CreateRow(workSheet, currentRow, 1, 7);
                            }
                            // Cleared after the first detail, so any further detail lines under
                            // the same header each start a new row.
                            bWasHeader = false;

                            workSheet.GetRow(currentRow).GetCell(3).SetCellValue(sLine.Replace(sTab, string.Empty));
                            MergeCells(workSheet, currentRow, 3, 7);
                        }
                        else
                        {
                            currentRow++;
                            bWasHeader = true;
                            PopulateRow(workSheet, currentRow, new string[] { sLine }, 1, 7);
                            MergeCells(workSheet, currentRow, 1, 2);
                        }
                    }
                }
            }

            // The border starts at the differences header and runs to the last row written. With
            // no differences it encloses only the header.
            DrawBorderAround(workSheet, nStartRow, 1, currentRow, 7);
        }

        private void AddReportRTD()
        {
            ISheet workSheet = Workbook.CreateSheet("Real Time Data");

            workSheet.SetColumnWidth(1, 12800);
            workSheet.SetColumnWidth(2, 5120);
            workSheet.SetColumnWidth(3, 12800);

            short currentRow = 1;
            short startRow = currentRow;

            // Machine Info header. SetHeaderStyle is given column 1 only, but CreateRow shares one
            // style across the row, so the fill carries over to columns 2 and 3.
            PopulateRow(workSheet, currentRow, new string[] { "Machine Info" }, 1, 3);
            SetHeaderStyle(workSheet, currentRow, 1);
            DrawBorderAround(workSheet, startRow, 1, currentRow, 1);
            MergeCells(workSheet, currentRow, 1, 3);

            PopulateRow(workSheet, ++currentRow, new string[] { "Machine State", MachineStatus }, 1, 3);
            // Merges the value over columns 2–3, because the status text has no unit.
            MergeCells(workSheet, currentRow, 2, 3);

            foreach (ClsLogRTD LogMotor in LogMotors)
            {
                // One speed row per motor RTD in LogMotors order. The AMS field's display text and
                // short unit go in columns 2 and 3.
                aClsField field = LogMotor.Sdo["AMS", true];
                PopulateRow(workSheet, ++currentRow, new string[] { "Actual Motor Speed", field.Visual.GetDispText(), ClsUnitDef2.GetShortType(field.Visual.GetDispUnit()) }, 1, 3);
            }

            DrawBorderAround(workSheet, startRow, 1, currentRow, 3);

            currentRow += 2;
            startRow = currentRow;

            PopulateRow(workSheet, currentRow, new string[] { "Counters" }, 1, 3);
            SetHeaderStyle(workSheet, currentRow, 1);
            DrawBorderAround(workSheet, startRow, 1, currentRow, 1);
            MergeCells(workSheet, currentRow, 1, 3);

            // One row per counter key. Counters in a percentage group show PctValue with "%".
            // Others show their display value and unit name, with underscores turned into spaces;
            // no unit is shown when the unit is Count.
            foreach (UInt16 nCounter in CtrValues.Keys)
            {
                CreateRow(workSheet, ++currentRow, 1, 3);

                ClsAppCounter AppCtr = Cont.Source.App.Counters.GetCounter(nCounter);
                ClsCounterDef Ctr = AppCtr.Counter;
                if (AppCtr.PercentageGroup != null)
                {
                    workSheet.GetRow(currentRow).GetCell(2).SetCellValue((double)CtrValues[nCounter].PctValue);
                    workSheet.GetRow(currentRow).GetCell(3).SetCellValue("%");
                }
                else
                {
                    workSheet.GetRow(currentRow).GetCell(2).SetCellValue(string.Format("{0}", Ctr.GetDispValue(CtrValues[nCounter].Value)));
                    if (Ctr.DisplayUnit != eCtrDispUnit.Count)
                        workSheet.GetRow(currentRow).GetCell(3).SetCellValue(Ctr.DisplayUnit.ToString().Replace('_', ' '));
                }

                ClsText text;
                // A counter without a text in the edit language throws, and SaveInExcel then
                // abandons the whole workbook.
                if (TryGetText(Cont.Source.TextType, Cont.Source.AppSettings.EditLanguage, "COUNT", nCounter, out text))
                {
                    workSheet.GetRow(currentRow).GetCell(1).SetCellValue(string.Format("[{0}] {1}", nCounter, text.Text));
                }
                else
                {
                    throw new Exception(string.Format("Could not find text {0}_COUNT_{1} for Real Time Data", Cont.Source.AppSettings.EditLanguage, nCounter));
                }
            }

            DrawBorderAround(workSheet, startRow, 1, currentRow, 3);

            currentRow += 2;

            // The block is skipped when no service plan was found, and then no extra spacing rows
            // are added.
            if (ServicePlan != null)
            {
                startRow = currentRow;

                PopulateRow(workSheet, currentRow, new string[] { "Service plan settings" }, 1, 3);
                SetHeaderStyle(workSheet, currentRow, 1);
                DrawBorderAround(workSheet, startRow, 1, currentRow, 3);
                MergeCells(workSheet, currentRow, 1, 3);

                PopulateRow(workSheet, ++currentRow, new string[] { "Level", "Running Hours", "Real Time Hours" }, 1, 3);
                // Uses the params overload, so exactly columns 1, 2 and 3 get the sub-header
                // style.
                SetSubHeaderStyle(workSheet, currentRow, 1, 2, 3);
                DrawBorderAround(workSheet, startRow, 1, currentRow, 3);

                // Tries levels A to Z by field name and writes a row only when both the
                // running-hours and real-time-hours fields exist and at least one of them is
                // non-zero. Example: if only levels A and C have values, two rows are written.
                const string letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                for (int i = 0; i < letters.Length; i++)
                {
                    aClsField fieldRunning = ServicePlan["RH Level " + letters[i].ToString()];
                    aClsField fieldRealTime = ServicePlan["RTH Level " + letters[i].ToString()];

                    if (fieldRunning != null && fieldRealTime != null)
                    {
                        if (fieldRunning.Int64Value != 0 || fieldRealTime.Int64Value != 0)
                        {
                            PopulateRow(workSheet, ++currentRow, new string[] { "Level " + letters[i].ToString(), fieldRunning.Visual.GetDispText(), fieldRealTime.Visual.GetDispText() }, 1, 3);
                        }
                    }
                }

                DrawBorderAround(workSheet, startRow, 1, currentRow, 3);

                currentRow += 2;
            }

            startRow = currentRow;

            PopulateRow(workSheet, currentRow, new string[] { "I/O" }, 1, 3);
            SetHeaderStyle(workSheet, currentRow, 1);
            DrawBorderAround(workSheet, startRow, 1, currentRow, 1);
            MergeCells(workSheet, currentRow, 1, 3);

            // One row per live I/O with its MPL number and name. Digital inputs and outputs pass
            // their value through Convert2.ToCoreFD; other types show the display value as it is.
            foreach (ClsLogController.ClsLoggedIO LoggedIO in LoggedIOs)
            {
                PopulateRow(workSheet, ++currentRow, new string[] { string.Format("[{0}] {1}", LoggedIO.MPLNumber, LoggedIO.Name) }, 1, 3);

                if ((LoggedIO.IOType == "DigIn") || (LoggedIO.IOType == "DigOut"))
                    workSheet.GetRow(currentRow).GetCell(2).SetCellValue(Convert2.ToCoreFD(LoggedIO.DispValue));
                else
                    workSheet.GetRow(currentRow).GetCell(2).SetCellValue(LoggedIO.DispValue);

                workSheet.GetRow(currentRow).GetCell(3).SetCellValue(ClsUnitDef2.GetShortType(LoggedIO.DispUnit));
            }

            DrawBorderAround(workSheet, startRow, 1, currentRow, 3);

            // With the increment at the top of the loop, this leaves one empty row between the I/O
            // block and each RS485 block.
            currentRow++;

            // Each RS485 RTD becomes a block. An error inside a block is shown in a message, and
            // the loop goes on to the next block from the row reached so far.
            foreach (ClsLogRTD LogRS485 in LogRS485Failures)
            {
                try
                {
                    currentRow++;
                    startRow = currentRow;

                    // The title drops " RS485 Failures" from the RTD text.
                    PopulateRow(workSheet, currentRow, new string[] { LogRS485.Text.Replace(" RS485 Failures", string.Empty) }, 1, 3);
                    SetHeaderStyle(workSheet, currentRow, 1);
                    DrawBorderAround(workSheet, startRow, 1, currentRow, 1);
                    MergeCells(workSheet, currentRow, 1, 3);

                    // The RS485 RTD's position picks the motor RTD at the same position, so the
                    // nth RS485 block shows the status and control words of the nth motor RTD.
                    int nLogNumber = LogRS485Failures.IndexOf(LogRS485);

                    PopulateRow(workSheet, ++currentRow, new string[] { "Status Word (hex)" }, 1, 3);
                    // The status word is written only when the motor SDO has that field, and it is
                    // formatted as uppercase hex without a prefix.
                    if ((LogMotors[nLogNumber] != null) && LogMotors[nLogNumber].Sdo.Contains("Status Word"))
                    {
                        workSheet.GetRow(currentRow).GetCell(2).SetCellValue(((UInt16)LogMotors[nLogNumber].Sdo["Status Word", true].Value).ToString("X"));
                    }
                    workSheet.GetRow(currentRow).GetCell(3).CellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Right;

                    PopulateRow(workSheet, ++currentRow, new string[] { "Control Word (hex)" }, 1, 3);
                    if ((LogMotors[nLogNumber] != null) && LogMotors[nLogNumber].Sdo.Contains("Control Word"))
                    {
                        workSheet.GetRow(currentRow).GetCell(2).SetCellValue(((UInt16)LogMotors[nLogNumber].Sdo["Control Word", true].Value).ToString("X"));
                    }
                    workSheet.GetRow(currentRow).GetCell(3).CellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Right;

                    // Message counts and per-minute rates come straight from the RS485 SDO fields,
                    // with the rate wrapped in parentheses in column 3.
                    PopulateRow(workSheet, ++currentRow, new string[] { "Sent messages",
                                                                        string.Format("{0}", LogRS485.Sdo["Nr of send messages", true].Value),
                                                                        string.Format("({0} per minute)", LogRS485.Sdo["Send messages per minute", true].Value)}, 1, 3);
                    PopulateRow(workSheet, ++currentRow, new string[] { "Received messages",
                                                                        string.Format("{0}", LogRS485.Sdo["Nr of received messages", true].Value),
                                                                        string.Format("({0} per minute)", LogRS485.Sdo["Received messages per minute", true].Value) }, 1, 3);

                    int nTotalComErrors = 0;
                    // The six error counters start at parameter 2 for SDO 3031, at 10 for SDO 3026
                    // and at 6 for any other index. Example: for 3026 the sum covers parameters 10
                    // to 15.
                    int nCommunicationErrorStartIndex = LogRS485.Sdo.SdoDef.IndexAsString == "3031" ? 2 : 6; // 3031 starts at index 2, otherwise it's 6
                    nCommunicationErrorStartIndex = LogRS485.Sdo.SdoDef.IndexAsString == "3026" ? 10 : nCommunicationErrorStartIndex; // "3026" unique case start at index 10

                    for (int i = 0; i < 6; i++) // Each of these communication errors rtd has 6 constant errors
                    {
                        ClsParamInfo pi = LogRS485.Sdo.SdoDef.GetParamInfo(nCommunicationErrorStartIndex + i); //communication errors information starting from index
                        nTotalComErrors += Convert.ToInt32(LogRS485.Sdo[pi.Name, true].Value);  //Accumulate the number of communication errors from each field
                    }

                    PopulateRow(workSheet, ++currentRow, new string[] { "Communication Errors", nTotalComErrors.ToString() }, 1, 3);

                    DrawBorderAround(workSheet, startRow, 1, currentRow, 3);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("{0}\n\n{1}", ex.Message, ex));
                }
            }
        }

        private void AddReportEH()
        {
            // An empty history creates no sheet. A null history never reaches here, because
            // SaveInExcel checks for it.
            if (EventHistory.Count == 0) { return; }

            ISheet workSheet = Workbook.CreateSheet("Event History");

            workSheet.SetColumnWidth(1, 12800);
            workSheet.SetColumnWidth(2, 5120);
            workSheet.SetColumnWidth(3, 5120);

            short currentRow = 1;
            short startRow = currentRow;

            // Each sample writes a header and trigger row, protection status, optional state, then
            // I/O, counters and converter blocks, followed by two empty rows.
            for (int nEH = 0; nEH < EventHistory.Count; nEH++)
            {
                startRow = currentRow;

                ClsSdo SdoEH = EventHistory[nEH].Sdo;
                // Trigger Time is converted by Core5Funcs.DateTimeFromSS.
                DateTime StopTime = Core5Funcs.DateTimeFromSS((UInt32)SdoEH["Trigger Time", true].Value);

               // A time equal to 1 January 1970 counts as "no date". The digital, special and
               // unknown headers then omit the date text, while the analog header always prints
               // it.
               bool displayDate = (StopTime != new DateTime(1970, 1, 1));

                // Finds the live I/O whose MPL number matches the event's trigger field. If none
                // matches, Trigger is null, cases 1 and 2 throw, and the catch writes the "not
                // defined" text.
                ClsLogController.ClsLoggedIO Trigger = LoggedIOs.Find(
                   delegate (ClsLogController.ClsLoggedIO lio) { return lio.MPLNumber == (UInt16)SdoEH["Input MPL / Special alarm CSI", true].Value; });

        
                try
                {
                    switch ((UInt16)SdoEH["Trigger", true].Value)
                    {
                        case 1: //AIP
                            PopulateRow(workSheet, currentRow, new string[] { "Analog Input Protection: " + StopTime.ToLongDateString() + " - " + StopTime.ToShortTimeString() }, 1, 3);
                            SetHeaderStyle(workSheet, currentRow, 1, 3);
                            DrawBorderAround(workSheet, currentRow, 1, 3);
                            MergeCells(workSheet, currentRow, 1, 3);

                            // The trigger value is cut to its low 16 bits as a signed number, so
                            // 0x0000FFFF becomes -1, then converted from the I/O's internal unit
                            // to its display unit.
                            PopulateRow(workSheet, ++currentRow, new string[] { string.Format("[{0}] {1}", Trigger.MPLNumber, Trigger.Name), Dc5.UnitDefs.Convert(Trigger.InternalUnit, Trigger.DispUnit, (Int16)(UInt32)SdoEH["Trigger Value", true].Value).ToString(), ClsUnitDef2.GetShortType(Trigger.DispUnit) }, 1, 3);
                            break;

                        case 2: //DIP
                                PopulateRow(workSheet, currentRow, new string[] { CreateStringWithOptionalDate("Digital Input Protection: {0}{1}{2}", new string[] { StopTime.ToLongDateString(), " - ", StopTime.ToShortTimeString() }, displayDate) }, 1, 3);
                            SetHeaderStyle(workSheet, currentRow, 1, 3);
                            DrawBorderAround(workSheet, currentRow, 1, 3);
                            MergeCells(workSheet, currentRow, 1, 3);

                            // A trigger value of 0 shows the I/O's open text; any other value
                            // shows its closed text.
                            PopulateRow(workSheet, ++currentRow, new string[] { string.Format("[{0}] {1}", Trigger.MPLNumber, Trigger.Name), ((UInt32)SdoEH["Trigger Value", true].Value == 0) ? Trigger.DigOpenText : Trigger.DigClosedText, ClsUnitDef2.GetShortType(Trigger.DispUnit) }, 1, 3);
                            break;

                        case 3: //Special
                            PopulateRow(workSheet, currentRow, new string[] { CreateStringWithOptionalDate("Special Protection: {0}{1}{2}",new string[] { StopTime.ToLongDateString(), " - ", StopTime.ToShortTimeString()}, displayDate) }, 1, 3);
                            SetHeaderStyle(workSheet, currentRow, 1, 3);
                            DrawBorderAround(workSheet, currentRow, 1, 3);
                            MergeCells(workSheet, currentRow, 1, 3);

                            // Special triggers show the alarm text for the CSI number in the edit
                            // language, with newlines turned into spaces.
                            PopulateRow(workSheet, ++currentRow, new string[] { Cont.ResMem.GetTextFromResLang("ALARM", Cont.Source.AppSettings.EditLanguage, (UInt16)SdoEH["Input MPL / Special alarm CSI", true].Value, true, true).Replace('\n', ' ') }, 1, 3);
                            MergeCells(workSheet, currentRow, 1, 3);
                            break;

                        // Unknown trigger types show the raw type number. Unlike the other cases,
                        // the header row is not merged here.
                        default:
                            PopulateRow(workSheet, currentRow, new string[] { CreateStringWithOptionalDate("{0}{1}{2}", new string[] { StopTime.ToLongDateString(), " - ", StopTime.ToShortTimeString() }, displayDate) }, 1, 3);
                            SetHeaderStyle(workSheet, currentRow, 1, 3);
                            DrawBorderAround(workSheet, currentRow, 1, 3);

                            PopulateRow(workSheet, ++currentRow, new string[] { string.Format("Trigger type [{0}] unknown !", (UInt16)SdoEH["Trigger", true].Value) }, 1, 3);
                            MergeCells(workSheet, currentRow, 1, 3);
                            break;
                    }
                }
                catch
                {
                    // Fallback for any exception above. It writes over the header row with date
                    // and time, then names the trigger I/O number that could not be shown.
                    PopulateRow(workSheet, currentRow, new string[] { string.Format("{0} - {1}", StopTime.ToLongDateString(), StopTime.ToShortTimeString()) }, 1, 3);
                    MergeCells(workSheet, currentRow, 1, 3);

                    PopulateRow(workSheet, ++currentRow, new string[] { string.Format("Trigger IO [{0}] not defined in controller !", (UInt16)SdoEH["Input MPL / Special alarm CSI", true].Value) }, 1, 3);
                    MergeCells(workSheet, currentRow, 1, 3);
                }

                currentRow++;

                try
                {
                    string sProtext = string.Empty;
                    // Bit positions follow the order of the bit-coding entries, counting unnamed
                    // ones too, and only named set bits are listed. Example: value 5 with names
                    // "A", "", "C" gives " / A / C", and the Remove below cuts the leading " / "
                    // to leave "A / C".
                    BitVector32 bits = new BitVector32((Int32)SdoEH["Protection Trigger Status", true].Int64Value);
                    int nBit = 0;

                    foreach (ClsBitCodingBit bitcod in SdoEH["Protection Trigger Status", true].ParamInfo.BitCoding.Bits)
                    {
                        if (!string.IsNullOrEmpty(bitcod.Name))
                        {
                            if (bits[1 << nBit])
                            {
                                sProtext += " / ";
                                sProtext += bitcod.Name;
                            }
                        }
                        nBit++;
                    }
                    // The first three characters are always the separator, so removing them leaves
                    // the names joined by " / ".
                    if (!string.IsNullOrEmpty(sProtext)) { sProtext = sProtext.Remove(0, 3); }

                    PopulateRow(workSheet, currentRow, new string[] { sProtext }, 1, 3);
                    MergeCells(workSheet, currentRow, 1, 3);
                }
                catch
                {
                    PopulateRow(workSheet, currentRow, new string[] { "Protection status cannot be determined !" }, 1, 3);
                    MergeCells(workSheet, currentRow, 1, 3);
                }

                // The state row is written only when the State field exists and is a FieldU16sl.
                // Its label comes from header text 278 or falls back to "State".
                aClsField fieldState = SdoEH["State", false] as FieldU16sl;
                if (fieldState != null)
                {
                    if (!TryGetText(Cont.Source.TextType, Cont.Source.AppSettings.EditLanguage, "HEADER", 278, out ClsText textState))
                    {
                        textState = new ClsText { Text = "State" };
                    }
                    // Like the other rows in this block, the state row follows the previous one
                    // without a gap.
                    PopulateRow(workSheet, ++currentRow, new string[] { textState.Text, fieldState.ToString() }, 1, 3);
                }

                DrawBorderAround(workSheet, startRow, 1, currentRow, 3);

                // Blocks for I/O and counters follow directly, and each starts its own bordered
                // range with a sub-header.
                if (EventHistoryIOs[nEH].Count > 0)
                {
                    startRow = ++currentRow;
                    PopulateRow(workSheet, currentRow, new string[] { "I/O" }, 1, 3);
                    SetSubHeaderStyle(workSheet, currentRow, 1, 3);
                    DrawBorderAround(workSheet, currentRow, 1, 3);
                    MergeCells(workSheet, currentRow, 1, 3);

                    foreach (ClsLogController.ClsLoggedIO LoggedIO in EventHistoryIOs[nEH])
                    {
                        PopulateRow(workSheet, ++currentRow, new string[] { string.Format("[{0}] {1}", LoggedIO.MPLNumber, LoggedIO.Name) }, 1, 3);

                        string sIO = LoggedIO.DispValue;
                        if ((LoggedIO.IOType == "DigIn") || (LoggedIO.IOType == "DigOut"))
                        {
                            sIO = Convert2.ToCoreFD(LoggedIO.DispValue);
                            // Inverted outputs swap the shown text. The part of DispValue after
                            // the first ']' is compared with the open text: if it matches, the
                            // closed text is shown, otherwise the open text.
                            if (LoggedIO.InvertedOutput)
                            {
                                sIO = (string.Equals(LoggedIO.DispValue.Split(']')[1].Trim(), LoggedIO.DigOpenText)) ? LoggedIO.DigClosedText : LoggedIO.DigOpenText;
                            }
                        }
                        workSheet.GetRow(currentRow).GetCell(2).SetCellValue(sIO);
                        workSheet.GetRow(currentRow).GetCell(3).SetCellValue(ClsUnitDef2.GetShortType(LoggedIO.DispUnit));
                    }
                    DrawBorderAround(workSheet, startRow, 1, currentRow, 3);
                }

                if (EventHistoryCounters[nEH].Count > 0)
                {
                    startRow = ++currentRow;
                    PopulateRow(workSheet, currentRow, new string[] { "Counters" }, 1, 3);
                    SetSubHeaderStyle(workSheet, currentRow, 1, 3);
                    DrawBorderAround(workSheet, currentRow, 1, 3);
                    MergeCells(workSheet, currentRow, 1, 3);

                    // Same layout as the live counters on the Real Time Data sheet, but the values
                    // come from the counters read for this sample.
                    foreach (UInt16 nCounter in EventHistoryCounters[nEH].Keys)
                    {
                        CreateRow(workSheet, ++currentRow, 1, 3);

                        ClsAppCounter AppCtr = Cont.Source.App.Counters.GetCounter(nCounter);
                        ClsCounterDef Ctr = AppCtr.Counter;

                        if (AppCtr.PercentageGroup != null)
                        {
                            workSheet.GetRow(currentRow).GetCell(2).SetCellValue((double)EventHistoryCounters[nEH][nCounter].PctValue);
                            workSheet.GetRow(currentRow).GetCell(3).SetCellValue("%");
                        }
                        else
                        {
                            workSheet.GetRow(currentRow).GetCell(2).SetCellValue(Ctr.GetDispValue(EventHistoryCounters[nEH][nCounter].Value).ToString());
                            if (Ctr.DisplayUnit != eCtrDispUnit.Count)
                                workSheet.GetRow(currentRow).GetCell(3).SetCellValue(Ctr.DisplayUnit.ToString().Replace('_', ' '));
                        }
                        ClsText text;
                        if (TryGetText(Cont.Source.TextType, Cont.Source.AppSettings.EditLanguage, "COUNT", nCounter, out text))
                        {
                            workSheet.GetRow(currentRow).GetCell(1).SetCellValue(string.Format("[{0}] {1}", nCounter, text.Text));
                        }
                        else {
                            // As on the Real Time Data sheet, an absent counter text abandons the
                            // workbook.
                            throw new Exception(string.Format("Could not find text {0}_COUNT_{1} for Event History", Cont.Source.AppSettings.EditLanguage, nCounter));
                        }
                    }
                    DrawBorderAround(workSheet, startRow, 1, currentRow, 3);
                }

                // LogMotors.Count is checked first, because EventHistoryMotors has no entry per
                // sample when there are no motors.
                if (LogMotors.Count > 0 && EventHistoryMotors[nEH].Count > 0)
                {
                    int ConverterCounter = 1;
                    foreach (ClsLogRTD LogMotor in EventHistoryMotors[nEH])
                    {
                        aClsField fieldDriveCurrentREadOut = null;
                        aClsField fieldDriveTemperatureREadOut = null;
                        string converter = $"Converter {ConverterCounter}";
                        string convertertype = string.Empty;

                        // Looks for general settings nodes with SDO 0x2681 whose offset equals
                        // this motor RTD's offset. If several match, the last one sets the name,
                        // type and readout flags.
                        ConvertSetupSdoHandler csh = new ConvertSetupSdoHandler();
                        foreach (ClsFuncGenSett FuncGenSett in Cont.Source.GenSettings.Nodes)
                        {
                            if ((FuncGenSett.Nodes.Count > 0) &&
                                (FuncGenSett.GenSettDef.SdoIndexValue == 0x2681) &&
                                (FuncGenSett.GenSettDef.Offset == LogMotor.RTD.Offset))
                            {
                                ClsSdo ConverterSetup = (ClsSdo)FuncGenSett.Nodes[0];

                                IConverterSetupSdoData csdata = csh.GetConverterSetupData(ConverterSetup);
                                convertertype = csdata.ConverterType?.ToString() ?? "";
                                aClsField DeviceType = csdata.DeviceType;
                                aClsField SeqNr = csdata.SequenceNumber;

                                if (DeviceType != null && SeqNr != null)
                                {
                                    // With device type "X" and sequence number 2 the label is "X
                                    // Converter 2"; with sequence 0 it is "X Converter". Without a
                                    // match it stays "Converter n", n counting from 1.
                                    converter = $"{DeviceType} Converter{(SeqNr.Int64Value == 0 ? string.Empty : " " + SeqNr.Int64Value.ToString())}";
                                }

                                fieldDriveCurrentREadOut = csdata.DriveCurrentReadOut;
                                fieldDriveTemperatureREadOut = csdata.DriveTemperatureReadOut;
                            }
                        }

                        // Counts every motor, matched or not, so the default label numbers follow
                        // list order.
                        ConverterCounter++;   //To keep track of multiple converters.

                        startRow = ++currentRow;
                        PopulateRow(workSheet, currentRow, new string[] { $"{converter} ({convertertype})" }, 1, 3);
                        // The sub-header covers columns 1 to 3 through the range overload.
                        SetSubHeaderStyle(workSheet, startRow, 1, 3);
                        DrawBorderAround(workSheet, currentRow, 1, 3);
                        MergeCells(workSheet, currentRow, 1, 3);

                        aClsField AMSLogRTD = LogMotor.Sdo["AMS", true];
                        PopulateRow(workSheet, ++currentRow, new string[] { "Actual Motor Speed", AMSLogRTD.Visual.GetDispText(), ClsUnitDef2.GetShortType(AMSLogRTD.Visual.GetDispUnit()) }, 1, 3);

                        aClsField RMSLogRTD = LogMotor.Sdo["RMS", true];
                        PopulateRow(workSheet, ++currentRow, new string[] { "Required Motor Speed", RMSLogRTD.Visual.GetDispText(), ClsUnitDef2.GetShortType(RMSLogRTD.Visual.GetDispUnit()) }, 1, 3);

                        aClsField SRLogRTD = LogMotor.Sdo["SR", true];
                        PopulateRow(workSheet, ++currentRow, new string[] { "Speed Range", SRLogRTD.Visual.GetDispText(), ClsUnitDef2.GetShortType(SRLogRTD.Visual.GetDispUnit()) }, 1, 3);

                        // Saved at the Speed Range row; the collapse loop marks rows from here to
                        // the block's last row.
                        int nConverterI = currentRow;   //Starts collapsable saved row

                        aClsField FRLogRTD = LogMotor.Sdo["FR", true];
                        PopulateRow(workSheet, ++currentRow, new string[] { "Frequency Range", FRLogRTD.Visual.GetDispText(), ClsUnitDef2.GetShortType(FRLogRTD.Visual.GetDispUnit()) }, 1, 3);

                        // The extra drive fields exist only from SDO definition version 3 on.
                        // Older versions show just the four speed and range rows.
                        if (LogMotor.Sdo.SdoDef.Version >= 3)
                        {
                            // Converter current and temperature rows appear only when the
                            // converter setup's readout flag equals 1.
                            if ((fieldDriveCurrentREadOut != null) && fieldDriveCurrentREadOut.Int64Value == 1)
                            {
                                //We are allowed to display Drive current
                                aClsField MotorTemperatureLogRTD = LogMotor.Sdo["Motor Current", true];
                                PopulateRow(workSheet, ++currentRow, new string[] { "Converter Current", MotorTemperatureLogRTD.Visual.GetDispText(), ClsUnitDef2.GetShortType(MotorTemperatureLogRTD.Visual.GetDispUnit()) }, 1, 3);
                            }
                            if ((fieldDriveTemperatureREadOut != null) && fieldDriveTemperatureREadOut.Int64Value == 1)
                            {
                                //We are allowed to display Drive temperature
                                aClsField DriveTemperatureLogRTD = LogMotor.Sdo["Drive Temperature (Heatsink)", true];
                                // The temperature shows the raw integer value rather than the
                                // field's display text, with the display unit beside it.
                                PopulateRow(workSheet, ++currentRow, new string[] { "Converter Temperature", Convert.ToString((float)(DriveTemperatureLogRTD.Int64Value)), ClsUnitDef2.GetShortType(DriveTemperatureLogRTD.Visual.GetDispUnit())}, 1, 3);
                            }

                            aClsField fieldDriveWarning = LogMotor.Sdo["Drive Warning", true];
                            PopulateRow(workSheet, ++currentRow, new string[] { "Converter Warning", fieldDriveWarning.Visual.GetDispText() }, 1, 3);

                            aClsField fieldDriveFault = LogMotor.Sdo["Drive Fault", true];
                            PopulateRow(workSheet, ++currentRow, new string[] { "Converter Fault", fieldDriveFault.Visual.GetDispText() }, 1, 3);

                            //Also print AC ErrorCode
                            aClsField AcErrorCodeLogRTD = LogMotor.Sdo["AC Error Code", true];
                            byte[] RawDataacerror = new byte[4];
                            // Takes the low 16 bits and splits them into four nibbles, lowest
                            // first. Example: 0x4036 gives nibbles 6, 3, 0, 4, which decode to
                            // "Func: Operation, Type: Communication -> Timeout".
                            UInt16 acerror = (UInt16)AcErrorCodeLogRTD.Int64Value;
                            PopulateRow(workSheet, ++currentRow, new string[] { "AC Error", acerror.ToString("X")}, 1, 3);

                            for (int i = 0; i < 4; i++)
                            {
                                RawDataacerror[i] = (byte)((acerror >> (i * 4)) & 0xF);
                            }

                            string sAcErrorText = "Func: ";
                            // The highest nibble gives the function. An unknown value clears the
                            // text, so the result starts with "Type: "; for example 0x0000 gives
                            // "Type: None".
                            switch (RawDataacerror[3]) //function/source:
                            {
                                case 1:
                                    sAcErrorText += "Reset Fault, ";
                                    break;

                                case 2:
                                    sAcErrorText += "Stop, ";
                                    break;

                                case 3:
                                    sAcErrorText += "Startup, ";
                                    break;

                                case 4:
                                    sAcErrorText += "Operation, ";
                                    break;

                                case 5:
                                    sAcErrorText += "Dwnld Settings, ";
                                    break;

                                case 6:
                                    sAcErrorText += "Sync Clock, ";
                                    break;

                                default:
                                    sAcErrorText = string.Empty;
                                    break;
                            }
                            sAcErrorText += "Type: ";
                            // The second nibble gives the error type; for drive and communication
                            // errors the lowest nibble picks the detail text.
                            switch (RawDataacerror[1]) //Error Type
                            {
                                case 1:
                                    sAcErrorText += "Drive Error -> ";
                                    switch (RawDataacerror[0])
                                    {
                                        case 1:
                                            sAcErrorText += "Warning";
                                            break;

                                        case 2:
                                            sAcErrorText += "Voltage Dip";
                                            break;

                                        case 3:
                                            sAcErrorText += "Fault";
                                            break;

                                        default:
                                            sAcErrorText += "None";
                                            break;
                                    }
                                    break;

                                case 2:
                                    sAcErrorText += "Status Timeout";
                                    break;

                                case 3:
                                    sAcErrorText += "Communication -> ";
                                    switch (RawDataacerror[0])
                                    {
                                        case 1:
                                            sAcErrorText += "Wrong Functions";
                                            break;

                                        case 2:
                                            sAcErrorText += "Wrong Address";
                                            break;

                                        case 3:
                                            sAcErrorText += "Wrong CS";
                                            break;

                                        case 4:
                                            sAcErrorText += "Frame Errors";
                                            break;

                                        case 5:
                                            sAcErrorText += "Parity Error";
                                            break;

                                        case 6:
                                            sAcErrorText += "Timeout";
                                            break;

                                        default:
                                            sAcErrorText += "None";
                                            break;
                                    }
                                    break;

                                case 4:
                                    sAcErrorText += "No Settings Dwnld";
                                    break;

                                default:
                                    sAcErrorText += "None";
                                    break;
                            }
                            // The decoded text goes into column 3 of the AC Error row, next to the
                            // hex code in column 2.
                            workSheet.GetRow(currentRow).GetCell(3).SetCellValue(sAcErrorText);

                            aClsField fieldMinimumRPM = LogMotor.Sdo["Actual Minimum RPM", true];
                            // Min RPM, Max RPM and the N1 line show the field's ToString, while
                            // the N2 line and later rows use the display text.
                            PopulateRow(workSheet, ++currentRow, new string[] { "Actual Min RPM", LogMotor.Sdo["Actual Minimum RPM", true].ToString(), ClsUnitDef2.GetShortType(fieldMinimumRPM.Visual.GetDispUnit()) }, 1, 3);

                            aClsField fielMaximumRPM = LogMotor.Sdo["Actual Maximum RPM", true];
                            PopulateRow(workSheet, ++currentRow, new string[] { "Actual Max RPM", LogMotor.Sdo["Actual Maximum RPM", true].ToString(), ClsUnitDef2.GetShortType(fielMaximumRPM.Visual.GetDispUnit()) }, 1, 3);

                            aClsField fieldMinimumLine = LogMotor.Sdo["Minimum RPM Line - N1", true];
                            PopulateRow(workSheet, ++currentRow, new string[] { "Min RPM Line - N1", LogMotor.Sdo["Minimum RPM Line - N1", true].ToString(), ClsUnitDef2.GetShortType(fieldMinimumLine.Visual.GetDispUnit()) }, 1, 3);

                            aClsField fieldMaximumLine = LogMotor.Sdo["Maximum RPM Line - N2", true];
                            PopulateRow(workSheet, ++currentRow, new string[] { "Max RPM Line - N2", fieldMaximumLine.Visual.GetDispText(), ClsUnitDef2.GetShortType(fieldMaximumLine.Visual.GetDispUnit()) }, 1, 3);

                            aClsField fieldFlowPercentage = LogMotor.Sdo["Flow Percentage", true];
                            PopulateRow(workSheet, ++currentRow, new string[] { "Flow %", fieldFlowPercentage.Visual.GetDispText(), ClsUnitDef2.GetShortType(fieldFlowPercentage.Visual.GetDispUnit()) }, 1, 3);

                            // The bytes are reversed before hex formatting, so the value reads
                            // most significant byte first. Example: bytes 34 12 become "1234".
                            byte[] dataCW = LogMotor.Sdo["Control Word", true].BytesValue;
                            Array.Reverse(dataCW, 0, dataCW.Length);
                            string sHex = BitConverter.ToString(dataCW);
                            sHex = sHex.Replace("-", string.Empty);
                            PopulateRow(workSheet, ++currentRow, new string[] { "Control Word (hex)", sHex }, 1, 3);
                            // Cells[i] indexes the row's cell list, which holds columns 1 to 3 as
                            // created by PopulateRow, so all three are right-aligned.
                            for (int i = 0; i < 3; i++)
                            {
                                workSheet.GetRow(currentRow).Cells[i].CellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Right;
                            }

                            byte[] dataSW = LogMotor.Sdo["Status Word", true].BytesValue;
                            Array.Reverse(dataSW, 0, dataSW.Length);
                            sHex = BitConverter.ToString(dataSW);
                            sHex = sHex.Replace("-", string.Empty);
                            PopulateRow(workSheet, ++currentRow, new string[] { "Status Word (hex)", sHex }, 1, 3);
                            for (int i = 0; i < 3; i++)
                            {
                                workSheet.GetRow(currentRow).Cells[i].CellStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Right;
                            }

                            aClsField fieldMotorTemperatureByDrive = LogMotor.Sdo["Motor Temperature by Drive", true];
                            PopulateRow(workSheet, ++currentRow, new string[] { "Motor Temperature by Drive", fieldMotorTemperatureByDrive.Visual.GetDispText(), ClsUnitDef2.GetShortType(fieldMotorTemperatureByDrive.Visual.GetDispUnit()) }, 1, 3);

                            aClsField fieldMotorCurrentByDrive = LogMotor.Sdo["Motor Current", true];
                            PopulateRow(workSheet, ++currentRow, new string[] { "Motor Current by Drive", fieldMotorCurrentByDrive.Visual.GetDispText(), ClsUnitDef2.GetShortType(fieldMotorCurrentByDrive.Visual.GetDispUnit()) }, 1, 3);

                            aClsField fieldDCVoltage = LogMotor.Sdo["DC Bus Voltage", true];
                            PopulateRow(workSheet, ++currentRow, new string[] { "DC Bus Voltage", fieldDCVoltage.Visual.GetDispText(), ClsUnitDef2.GetShortType(fieldDCVoltage.Visual.GetDispUnit()) }, 1, 3);

                            aClsField fieldRealFreq = LogMotor.Sdo["Real Frequency", true];
                            PopulateRow(workSheet, ++currentRow, new string[] { "Real Freq", fieldRealFreq.Visual.GetDispText(), ClsUnitDef2.GetShortType(fieldRealFreq.Visual.GetDispUnit()) }, 1, 3);

                            aClsField fieldPower = LogMotor.Sdo["Power", true];
                            PopulateRow(workSheet, ++currentRow, new string[] { "Power", fieldPower.Visual.GetDispText(), ClsUnitDef2.GetShortType(fieldPower.Visual.GetDispUnit()) }, 1, 3);

                            aClsField fieldDeratingStatus = LogMotor.Sdo["Derating Status", true];
                            PopulateRow(workSheet, ++currentRow, new string[] { "Derating Status", fieldDeratingStatus.Visual.GetDispText() }, 1, 3);
                        }
                        //Collapsable Infosetting
                        for (int i = nConverterI; i <= currentRow; i++)
                        {
                            // Marks every row from the Speed Range row to the end of this
                            // converter block as collapsed.
                            workSheet.GetRow(i).Collapsed = true;
                        }
                        // Row 1, the first row of the sheet's first event block, is marked
                        // collapsed on each converter pass.
                        workSheet.GetRow(1).Collapsed = true;

                        DrawBorderAround(workSheet, startRow, 1, currentRow, 3);
                    }
                }

                // Two empty rows separate one event from the next.
                currentRow += 3;
            }
        }

        /// <summary>
        /// When the date is not shown, every argument becomes null, which String.Format prints as
        /// empty. Example: "Digital Input Protection: {0}{1}{2}" then yields "Digital Input
        /// Protection: ", with no " - " separator either.
        /// </summary>
        private static string CreateStringWithOptionalDate(string fullString, string[] variableStringParts, bool shouldDisplayDate)
        {
            string[] elements = variableStringParts;
            if (!shouldDisplayDate)
            {
                elements = new string[variableStringParts.Length];
            }

            return String.Format(fullString, elements);
        }

        private void AddReportServiceHistory()
        {
            // No valid service samples means no sheet. The list is never null here, because
            // InitServicePlanHistory always assigns it.
            if (ServiceLogSamples.Count == 0) { return; }

            ISheet workSheet = Workbook.CreateSheet("Service and Regreasing History");
            short currentRow = 1;
            short startRow = currentRow;

            PopulateRow(workSheet, currentRow, new string[] { "Service Type", "Date/Time", "Level", "Running Hours" }, 1, 4);
            SetHeaderStyle(workSheet, currentRow, 1, 4);
            DrawBorderAround(workSheet, currentRow, 1, 4);

            foreach (ServiceLogSample sample in ServiceLogSamples)
            {
                // Type and time fill columns 1 and 2; column 3 depends on the record type.
                PopulateRow(workSheet, ++currentRow, new string[] {sample.ServiceRecordType.ToString() , sample.Time.ToString("dd / MM / yyyy HH: mm:ss") }, 1, 4);

                if (sample.ServiceRecordType == eServiceRecordType.Service)
                {
                    // Service records list the levels that were reset as letters. Example:
                    // ResetLevels 1, 0, 2 gives "A-C".
                    workSheet.GetRow(currentRow).GetCell(3).SetCellValue(string.Join("-",
                        sample.ResetLevels.Select((value, index) => new { value, index })
                        .Where(x => x.value != 0)
                        .Select(x => (char)('A' + x.index))));
                }
                else
                {
                    // Other records show their shifted time in column 3 and get the error fill on
                    // columns 2 to 4.
                    workSheet.GetRow(currentRow).GetCell(3).SetCellValue(sample.TimeShifted.ToString("dd / MM / yyyy HH: mm:ss"));
                    SetErrorStyle(workSheet, currentRow, 2, 3, 4);
                }

                // The stored running-hours value is divided by 3600 for the Running Hours column.
                workSheet.GetRow(currentRow).GetCell(4).SetCellValue(sample.RunningHours / 3600);
            }

            DrawBorderAround(workSheet, startRow, 1, currentRow, 4);

            // Column widths are fitted to content after all rows exist, so they match the final
            // data.
            for (byte i = 1; i <= 4; i++)
            {
                workSheet.AutoSizeColumn(i);
            }
        }

        private void AddSoftwareLog()
        {
            // One row per sample, starting at row 0, with the 256 values in columns 1 to 256 and a
            // timestamp in column 0.
            ISheet workSheet = Workbook.CreateSheet("Software Log");

            int currentRow = 0;
            foreach (uint[] sample in SoftwareLog)
            {
                var row = workSheet.CreateRow(currentRow);
                for (short cellIndex = 0; cellIndex < 256; cellIndex++)
                {
                    var cell = row.CreateCell(cellIndex + 1);
                    cell.SetCellValue(sample[cellIndex]);

                    // Value 128 of each sample is also read as Unix seconds and written as a date
                    // in column 0.
                    if (cellIndex == 128)
                    {
                        row.CreateCell(0).SetCellValue(DateTimeOffset.FromUnixTimeSeconds(sample[cellIndex]).DateTime.ToString("dd/MM/yyyy HH:mm:ss"));
                    }
                }
                currentRow++;
            }

            // Autosizes columns 0 to 257, one more than the highest column used.
            for (int i = 0; i <= 257; i++)
            {
                workSheet.AutoSizeColumn(i);
            }
        }

        private void AddRtxViewLog()
        {
            // Each log takes a header row, a date row and one or more data rows, with an empty row
            // after each log.
            ISheet workSheet = Workbook.CreateSheet("RtxView Log");

            short currentRow = 0;
            int columnCount = 0;
            foreach (RtxViewLog rtxviewLog in RtxViewLogs)
            {
                // The header row is created wide enough for "Header" plus every header value,
                // which starts at column 2.
                PopulateRow(workSheet, ++currentRow, new string[] { "Header" }, 1, rtxviewLog.Header.Length + 2);
                for (int i = 0; i < rtxviewLog.Header.Length; i++)
                {
                    workSheet.GetRow(currentRow).GetCell(i + 2).SetCellValue(rtxviewLog.Header[i]);

                    // columnCount tracks the widest column used, so the width loop at the end
                    // covers all of them.
                    if (columnCount < i + 2)
                    {
                        columnCount = i + 2;
                    }
                }

                // Shows the raw epoch value next to the formatted sample time.
                PopulateRow(workSheet, ++currentRow, new string[] { "Date/Time", rtxviewLog.SampleTimeEpoch.ToString(), rtxviewLog.SampleTime.ToString("dd/MM/yyyy HH:mm:ss") }, 1, 3);

                int dataIndex = 2;
                for (int i = 0; i < rtxviewLog.BytesInfo.Length; i++)
                {
                    // Bytes are split into rows of 8116 values, starting in column 2. Example:
                    // 20000 bytes give rows of 8116, 8116 and 3768 values.
                    if (i % 8116 == 0)   // New data row for every block of 8116 bytes
                    {
                        // These rows come from ISheet.CreateRow directly, so their cells carry no
                        // style from the helpers.
                        workSheet.CreateRow(++currentRow).CreateCell(1).SetCellValue("Data");
                        dataIndex = 2;  // Reset to starting cell
                    }

                    if (columnCount < dataIndex)
                    {
                        columnCount = dataIndex;
                    }

                    workSheet.GetRow(currentRow).CreateCell(dataIndex++).SetCellValue(rtxviewLog.BytesInfo[i]);
                }

                currentRow++;
            }
            // Label, epoch and time columns get 5120, about 20 characters. All wider data columns
            // get 1280, about 5 characters.
            workSheet.SetColumnWidth(1, 5120);
            workSheet.SetColumnWidth(2, 5120);
            workSheet.SetColumnWidth(3, 5120);
            for (int i = 4; i <= columnCount; i++)
            {
                workSheet.SetColumnWidth(i, 1280);
            }
        }

        private string CompareToController(aClsController backupController)
        {
            //We need the LangCodes, read out the complete controller
            try
            {
                // Solves the live controller before the comparison. A failure is shown, but the
                // comparison still runs.
                Cont.Solve(null, DlBlocks.passport.BrandName, false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            // The backup is passed first and the live controller second; the result is the text
            // AddReportHistory splits into lines.
            return (new CompareHandler()).CompareControllers(backupController, Cont, false, true);
        }

        private string CompareAddedBf(aClsBaseFunction baseFunction)
        {
            StringBuilder result = new StringBuilder();
            result.AppendFormat("Added basefunction '{0}'\n", baseFunction.Path);

            //Compare the baseFunction (not BaseFunction) with an empty dataset -> baseFunction Dataset.
            string sBaseFunction = ClsSdo.Compare(
                baseFunction.Dataset.SdoDef.CreateNewSdo(baseFunction.Dataset.Indexoffset, Cont.Source, baseFunction.Dataset.OriginalTextType, baseFunction, Tc5.Texts(Cont.Source.TextType)),
                baseFunction.Dataset, false);
            if (!string.IsNullOrEmpty(sBaseFunction)) { result.Append(sBaseFunction).Append('\n'); }

            //Get all BaseFunctions
            foreach (TreeNode BfIndex in baseFunction.Nodes)
            {
                foreach (ClsSdo BfOrigSdo in BfIndex.Nodes)
                {
                    result.AppendFormat("{0}Added {1} > {2}\n",
                        sTab, BfIndex.Text, BfOrigSdo.Text);

                    string sSdo = ClsSdo.Compare(
                        BfOrigSdo.SdoDef.CreateNewSdo(BfOrigSdo.Indexoffset, Cont.Source, BfOrigSdo.OriginalTextType, null, Tc5.Texts(Cont.Source.TextType)),
                        BfOrigSdo, false);

                    if (!string.IsNullOrEmpty(sSdo)) { result.Append(sSdo.Replace("  ", "    ")).Append('\n'); }
                }
            }

            result.Append('\n');
            return result.ToString();
        }

        #endregion Report

        #region Helper Methods

        /// <summary>
        /// Looks up a text by type and sequence in the given text type and language. It returns
        /// false on an undefined text type, an empty language or type, or a sequence of 0 or below.
        /// </summary>
        private bool TryGetText(telvedor.sql.eTextType textType, string editLanguage, string type, int sequence, out ClsText text)
        {
            text = null;

            // check arguments
            if (!Enum.IsDefined(typeof(eTextType), textType)) return false;
            if (string.IsNullOrEmpty(editLanguage)) return false;
            if (string.IsNullOrEmpty(type)) return false;
            if (sequence <= 0) return false;

            // first try classic Get, next to Other2, Other and FreeCSIs
            const int maxArrayCounter = 4;
            // Tries array index 0 to 3 in turn and returns the first text found. A text stored
            // only at index 3 is found on the fourth lookup.
            for (int arrayCounter = 0; arrayCounter < maxArrayCounter; arrayCounter++)
            {
                text = Tc5.Texts(textType)[editLanguage, type, sequence, arrayCounter];
                if (text != null) return true;
            }

            return false;
        }

        #endregion Helper Methods

        #region Excel Utils

        /// <summary>
        /// Draws a medium black frame around a rectangle: top edge on startRow, bottom on endRow,
        /// left on startColumn, right on endColumn. A single-cell range gets all four sides.
        /// </summary>
        private static void DrawBorderAround(ISheet sheet, int startRow, int startColumn, int endRow, int endColumn)
        {
            if (sheet == null) { throw new Exception("No sheet avaliable"); }
            for (int currentRow = startRow; currentRow <= endRow; currentRow++)
            {
                for (int currentColumn = startColumn; currentColumn <= endColumn; currentColumn++)
                {
                    // The cell's current style is edited in place, so the borders add to any fill
                    // and font set earlier. Because of CreateRow's shared row style, an edge set
                    // on one cell shows on every cell of that row.
                    XSSFCellStyle style = (XSSFCellStyle)sheet.GetRow(currentRow).GetCell(currentColumn).CellStyle;

                    if (style == null)
                    {
                        if (sheet?.GetRow(currentRow) == null) { sheet.CreateRow(currentRow); }
                        if (sheet.GetRow(currentRow)?.GetCell(currentColumn) == null) { sheet.GetRow(currentRow).CreateCell(currentColumn); }
                        style = (XSSFCellStyle)Workbook.CreateCellStyle();
                    }

                    // Every framed cell also gets wrap text, which the multi-line passport and
                    // comparison cells need.
                    style.WrapText = true;

                    if (currentRow == startRow)
                    {
                        style.BorderTop = NPOI.SS.UserModel.BorderStyle.Medium;
                        style.TopBorderColor = IndexedColors.Black.Index;
                    }
                    if (currentRow == endRow)
                    {
                        style.BorderBottom = NPOI.SS.UserModel.BorderStyle.Medium;
                        style.BottomBorderColor = IndexedColors.Black.Index;
                    }
                    if (currentColumn == startColumn)
                    {
                        style.BorderLeft = NPOI.SS.UserModel.BorderStyle.Medium;
                        style.LeftBorderColor = IndexedColors.Black.Index;
                    }
                    if (currentColumn == endColumn)
                    {
                        style.BorderRight = NPOI.SS.UserModel.BorderStyle.Medium;
                        style.RightBorderColor = IndexedColors.Black.Index;
                    }
                }
            }
        }

        /// <summary>
        /// Frames one row from startColumn to endColumn.
        /// </summary>
        private static void DrawBorderAround(ISheet sheet, int row, int startColumn, int endColumn)
        {
            DrawBorderAround(sheet, row, startColumn, row, endColumn);
        }

        /// <summary>
        /// Frames a single cell.
        /// </summary>
        private static void DrawBorderAround(ISheet sheet, int row, int column)
        {
            DrawBorderAround(sheet, row, column, row, column);
        }

        /// <summary>
        /// Styles only the listed columns. A call with exactly two ints binds to the range overload
        /// below instead, so SetHeaderStyle(sheet, row, 1, 3) styles columns 1 to 3.
        /// </summary>
        private static void SetHeaderStyle(ISheet sheet, int row, params int[] columns)
        {
            foreach (int nColumn in columns)
            {
                XSSFCellStyle style = (XSSFCellStyle)sheet.GetRow(row).GetCell(nColumn).CellStyle;
                style.FillForegroundXSSFColor = SteelBlueColor;
                style.FillPattern = FillPattern.SolidForeground;
                SetFont(style, 16, White, true);
                // Row height is in twentieths of a point, so 600 makes header rows 30 points high.
                sheet.GetRow(row).Height = 600;
                sheet.GetRow(row).GetCell(nColumn).CellStyle = style;
            }
        }

        /// <summary>
        /// Styles every column from startColumn to stopColumn inclusive with the 16-point bold
        /// white header font on steel blue.
        /// </summary>
        private static void SetHeaderStyle(ISheet sheet, int row, int startColumn, int stopColumn)
        {
            for (int nColumn = startColumn; nColumn <= stopColumn; nColumn++)
            {
                XSSFCellStyle style = (XSSFCellStyle)sheet.GetRow(row).GetCell(nColumn).CellStyle;
                style.FillForegroundXSSFColor = SteelBlueColor;
                style.FillPattern = FillPattern.SolidForeground;
                SetFont(style, 16, White, true);
                sheet.GetRow(row).Height = 600;
                sheet.GetRow(row).GetCell(nColumn).CellStyle = style;
            }
        }

        /// <summary>
        /// Same as the header style but with a 12-point font and 360, that is 18-point, rows. As
        /// with SetHeaderStyle, a two-int call binds to the range overload.
        /// </summary>
        private static void SetSubHeaderStyle(ISheet sheet, int row, params int[] columns)
        {
            foreach (int nColumn in columns)
            {
                XSSFCellStyle style = (XSSFCellStyle)sheet.GetRow(row).GetCell(nColumn).CellStyle;
                style.FillForegroundXSSFColor = SteelBlueColor;
                style.FillPattern = FillPattern.SolidForeground;
                SetFont(style, 12, White, true);
                sheet.GetRow(row).Height = 360;
                sheet.GetRow(row).GetCell(nColumn).CellStyle = style;
            }
        }

        private static void SetSubHeaderStyle(ISheet sheet, int row, int startColumn, int stopColumn)
        {
            for (int nColumn = startColumn; nColumn <= stopColumn; nColumn++)
            {
                XSSFCellStyle style = (XSSFCellStyle)sheet.GetRow(row).GetCell(nColumn).CellStyle;
                style.FillForegroundXSSFColor = SteelBlueColor;
                style.FillPattern = FillPattern.SolidForeground;
                SetFont(style, 12, White, true);
                sheet.GetRow(row).Height = 360;
                sheet.GetRow(row).GetCell(nColumn).CellStyle = style;
            }
        }

        /// <summary>
        /// Applies the light error fill and bold 11-point black text. Unlike the header styles, the
        /// row height is left as it is.
        /// </summary>
        private static void SetErrorStyle(ISheet sheet, int row, params int[] columns)
        {
            foreach (int nColumn in columns)
            {
                XSSFCellStyle style = (XSSFCellStyle)sheet.GetRow(row).GetCell(nColumn).CellStyle;
                style.FillForegroundXSSFColor = ErrorColor;
                style.FillPattern = FillPattern.SolidForeground;
                SetFont(style, 11, Black, true);
                sheet.GetRow(row).GetCell(nColumn).CellStyle = style;
            }
        }

        /// <summary>
        /// Creates a new font in the static Workbook on every call and attaches it to the style.
        /// </summary>
        private static void SetFont(XSSFCellStyle style, int fontSize, XSSFColor fontColor, bool bold = false)
        {
            XSSFFont product = (XSSFFont)Workbook.CreateFont();
            product.FontHeightInPoints = fontSize;
            product.IsBold = bold;
            product.SetColor(fontColor);

            style.SetFont(product);
        }

        /// <summary>
        /// Creates the row and its cells from startColumn to endColumn. All cells get one new
        /// wrap-text style, so later style edits through any cell of the row apply to the whole
        /// row.
        /// </summary>
        private static void CreateRow(ISheet sheet, short rowNumber, int startColumn, int endColumn)
        {
            sheet.CreateRow(rowNumber);
            XSSFCellStyle style = (XSSFCellStyle)Workbook.CreateCellStyle();
            style.WrapText = true;
            for (int column = startColumn; column <= endColumn; column++)
            {
                sheet.GetRow(rowNumber).CreateCell(column);
                sheet.GetRow(rowNumber).GetCell(column).CellStyle = style;
            }
        }

        /// <summary>
        /// Recreates the row through CreateRow, then writes the values left to right from
        /// startColumn. Fewer values than columns leave the rest empty but styled; more values than
        /// columns would write to cells that CreateRow did not create.
        /// </summary>
        private static void PopulateRow(ISheet sheet, short row, string[] headerValue, int startColumn, int stopColumn)
        {
            CreateRow(sheet, row, startColumn, stopColumn);
            for (byte i = 0; i < headerValue.Length; i++)
            {
                sheet.GetRow(row).GetCell(startColumn).SetCellValue(headerValue[i]);
                startColumn += 1;
            }
        }

        /// <summary>
        /// Merges columns startColumn to endColumn on one row; the callers' int arguments fit the
        /// short parameters because they are constants.
        /// </summary>
        private static void MergeCells(ISheet sheet, short row, short startColumn, short endColumn)
        {
            CellRangeAddress range;

            range = new CellRangeAddress(row, row, startColumn, endColumn);
            sheet.AddMergedRegion(range);
        }

        #endregion Excel Utils

        /// <summary>
        /// Progress callback taking a status text. The Init steps call it only when it is not null,
        /// so passing null turns progress reporting off.
        /// </summary>
        public delegate void delCreatingItem(string text);
    }
}
