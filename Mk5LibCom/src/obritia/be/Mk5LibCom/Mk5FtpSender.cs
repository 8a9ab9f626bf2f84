/*
 * Moves data between local files or streams and a controller's flash sectors over FTP. Each sector
 * is a remote file named SECT, a four-digit number and .dat, and sector 0 uses one fixed file name
 * instead. Writes go stream → temporary .sec file → per-sector pieces → .dat copies with a block
 * header and 0xFF padding → upload, while reads go download → optional header and padding removal
 * → merge into a file or stream. All state is static and shared: one FTP client, the controller
 * and network-card addresses, credentials, the optional progress bar and log text box, and the
 * verify and erase flags, which callers set before a transfer. Each transfer logs in through
 * InitFTPclient, reports per-file progress through eSectorHandled and closes the client when done,
 * except after uploading the sector-0 file.
 */
namespace obritia.be.Mk5LibCom
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Security.Cryptography;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using telvedor;
    using telvedor.Ixnera;
    using telvedor.sql;

    /// <summary>
    /// Every member is static, so all callers share one FTP client, one set of addresses and one
    /// set of flags; the lock field is taken only by Login.
    /// </summary>
    public static class Mk5FtpSender
    {
        /// <summary>
        /// Closes the shared client but keeps the reference, so the next InitFTPclient reuses the
        /// same client object rather than building a new one.
        /// </summary>
        public static void Dispose()
        {
            if (ftp != null)
            {
                ftp.Close();
            }
        }

        /// <summary>
        /// Optional progress bar; when null, InitPbar and performStep skip it and only pump the
        /// message loop.
        /// </summary>
        public static ProgressBar pbar = null;

        /// <summary>
        /// Optional log target; when null, LogMessage writes to Trace instead of the box and the
        /// console.
        /// </summary>
        public static TextBox tblogger = null;

        public static string FtpLogin
        {
            get { return Mk5FtpSender.ftpLogin; }
            set { Mk5FtpSender.ftpLogin = value; }
        }


        public static string FtpPwd
        {
            get { return Mk5FtpSender.ftpPwd; }
            set { Mk5FtpSender.ftpPwd = value; }
        }
        /// <summary>
        /// FTP server and ping target, read by InitFTPclient on every login and by SendPing()
        /// without arguments.
        /// </summary>
        public static string ControllerIPAddress;
        /// <summary>
        /// Local address passed to the FTP login and to passive downloads; if it does not parse as
        /// an IP address, InitFTPclient returns failure without trying to connect.
        /// </summary>
        public static string NetworkCardIPAddress;

        public static bool allowPing = true;
        /// <summary>
        /// Number of one-second waits SendPingLoop allows; with the default 15, the loop can send
        /// up to 17 pings in all.
        /// </summary>
        public static int numberOf1secLoops = 15;
        /// <summary>
        /// When true, each uploaded sector is downloaded again and compared byte for byte, and each
        /// deleted sector, when eraseOnwrite is false, is downloaded and must read back as all
        /// 0xFF.
        /// </summary>
        public static bool verify = false;

        /// <summary>
        /// When true, SendFilesByFtp deletes each remote sector file before uploading its
        /// replacement, except in the sector-0 mode.
        /// </summary>
        public static bool eraseOnwrite = true;

        /// <summary>
        /// Copied into ftp.Timeout on every InitFTPclient attempt, so a change takes effect at the
        /// next login.
        /// </summary>
        public static int SocketTimeOut = 30;

        /// <summary>
        /// The client starts with the novice credentials; GetSectorAccess allows writes to the
        /// page_0 block only when both properties equal the admin constants exactly.
        /// </summary>
        private static string ftpLogin = NoviceUserName;
        private static string ftpPwd = NovicePassword;

        /// <summary>
        /// Checked only by InitFTPclient; the OD read and write helpers further down show message
        /// boxes regardless of this flag.
        /// </summary>
        public static bool NoMessageBoxes = false;

        public const string NoviceUserName = "AC";
        public const string NovicePassword = "<novice-ftp-password>";

        /// <summary>
        /// Single shared client; a failed login attempt closes and nulls it so the next attempt
        /// builds a fresh one, while a finished transfer only closes it.
        /// </summary>
        private static FTPStuff.FtpClient ftp = null;
        private static ReaderWriterLockSlim Lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        /// <summary>
        /// Remote sector files are named SECT plus the sector number formatted with "000#" plus
        /// .dat, so sector 7 is SECT0007.dat and sector 123 is SECT0123.dat.
        /// </summary>
        private const string cSECT = "SECT";
        private const string cDatExtension = ".dat";
        /// <summary>
        /// Local intermediate pieces use .sec; CreateDatFilePaths adds a header and padding only to
        /// files that are not already .dat.
        /// </summary>
        private const string cSecExtension = ".sec";
        /// <summary>
        /// Stands in for sector 0 in read and erase lists; when uploaded, SendFilesByFtp switches
        /// into a mode that skips erase, verify, error reporting and closing.
        /// </summary>
        private const string cFILE0x1000_psi = "FILE0x1000.psi";
        private const string cVersion_dat = "version.dat";

        /// <summary>
        /// Reply codes compared against ftp.Code, or against ftp.dataResultCode for the data-port
        /// case, to choose a clearer error message.
        /// </summary>
        private const int cError_ControllerDoesntRespond = 999;
        private const int cError_DoesntExistOnController = 550;
        private const int cError_CantLoginOnController = 530;
        private const int cError_CantConnectDataPort = 10048;
        private const int cError_ClosingDataConnection = 226;

        private const string AdminUserName = "admin";
        private const string AdminPassword = "<admin-ftp-password>";
        /// <summary>
        /// Number of login attempts in InitFTPclient, with one second between attempts.
        /// </summary>
        private const int ftpRetry = 5;

        static Mk5FtpSender()
        {
            // Every temporary sector, merge and verify file is written under Cte.TempPath, so the
            // folder must exist before any transfer.
            if (!Directory.Exists(Cte.TempPath))
            { Directory.CreateDirectory(Cte.TempPath); }
        }

        /// <summary>
        /// Init and test FTP client
        /// </summary>
        /// <returns>success, FTP Code</returns>
        public static (bool success, int ftpCode) InitFTPclient()
        {
            // Keeps the code from the most recent failed attempt; it stays 0 when the network-card
            // address does not parse or the client was already null when the failure happened.
            var lastCode = 0;
            FTPStuff.FtpClient.FtpException lastException = null;
            Exception lastGenericException = null;
            // Fails at once with code 0 when the local address is missing or invalid, because
            // every login binds to it.
            if (!IPAddress.TryParse(NetworkCardIPAddress, out IPAddress nicAddress))
            { return (false, 0); }

            for (int attempt = 0; attempt < ftpRetry; attempt++)
            {
                try
                {
                    // Reuses a client left over from an earlier call, for example one that Dispose
                    // or CloseFTPclient only closed; its settings are overwritten below before
                    // logging in.
                    if (ftp == null) { ftp = new FTPStuff.FtpClient(); }
                    ftp.Server = ControllerIPAddress;
                    ftp.Timeout = SocketTimeOut;
                    ftp.Username = FtpLogin;
                    ftp.Password = FtpPwd;
                    ftp.Login(nicAddress);
                    ftp.BinaryMode = true;
                    // All sector files are addressed by bare names relative to this directory, so
                    // every later delete, upload and download relies on this change succeeding.
                    ftp.ChangeDir("c:\\");
                    // Success returns the code of the last command sent, the directory change.
                    return (true, ftp.Code);
                }
                catch (FTPStuff.FtpClient.FtpException ex)
                {
                    lastException = ex;
                    lastCode = 0;
                    if (ftp != null)
                    {
                        lastCode = ftp.Code;
                        // Closing and dropping the client makes the next attempt construct a new
                        // one, so no half-open session is reused.
                        ftp.Close();
                        ftp = null;
                    }
                    LogMessage($"FTP init attempt {attempt + 1}/{ftpRetry} failed (code {lastCode}): {ex.Message}");
                }
                catch (Exception ex)
                {
                    lastGenericException = ex;
                    lastCode = 0;
                    if (ftp != null)
                    {
                        lastCode = ftp.Code;
                        ftp.Close();
                        ftp = null;
                    }
                    LogMessage($"FTP init attempt {attempt + 1}/{ftpRetry} failed: {ex.Message}");
                }

                // Sleeps only between attempts, so five failures cost four seconds of waiting plus
                // whatever the socket timeouts take.
                if (attempt < ftpRetry - 1)
                {
                    Thread.Sleep(1000);
                }
            }

            // The box appears if any attempt raised an FtpException, even when a later attempt
            // failed with another exception type, and only when NoMessageBoxes is false.
            if (lastException != null && !NoMessageBoxes)
            {
                MessageBox.Show($"No controller connected on {ControllerIPAddress}\n{lastException.Message}");
            }

            // Failure returns the last recorded code so callers can include it in their "FTP init
            // error" messages.
            return (false, lastCode);
        }

        /// <summary>
        /// Same effect as Dispose: closes the connection but leaves the client object in place for
        /// reuse.
        /// </summary>
        public static void CloseFTPclient()
        {
            if (ftp != null)
            {
                ftp.Close();
            }
        }

        public static void LogMessage(string msg)
        {
            // Null or empty messages are dropped, so callers may pass possibly empty text without
            // a check.
            if (string.IsNullOrEmpty(msg)) { return; }
            if (tblogger != null)
            {
                // The box may be updated from a worker thread, so the append is marshalled to the
                // UI thread with Invoke, which waits until the UI thread runs it.
                if (tblogger.InvokeRequired)
                {
                    tblogger.Invoke(new MethodInvoker(delegate
                    {
                        tblogger.AppendText(DateTime.Now.ToString("HH:mm:ss.fff") + "\t" + msg + "\r\n");
                    }));
                }
                else
                {
                    tblogger.AppendText(DateTime.Now.ToString("HH:mm:ss.fff") + "\t" + msg + "\r\n");
                }
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + "\t" + msg);
            }
            else
            {
                Trace.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + "\t" + msg);
            }
        }

        /// <summary>
        /// Sets the range to 0..max with step 1 but starts Value at 1, not 0; for example, with
        /// three files the bar starts at 1 and fills after the steps. A max of 0 or less leaves the
        /// bar untouched.
        /// </summary>
        private static void InitPbar(int max)
        {
            if (pbar != null)
            {
                if (max > 0)
                {
                    if (pbar.InvokeRequired)
                    {
                        pbar.Invoke(new MethodInvoker(delegate
                        {
                            pbar.Minimum = 0;
                            pbar.Maximum = max;
                            pbar.Value = 1;
                            pbar.Step = 1;
                        }));
                    }
                    else
                    {
                        pbar.Minimum = 0;
                        pbar.Maximum = max;
                        pbar.Value = 1;
                        pbar.Step = 1;
                    }
                }
            }
        }

        /// <summary>
        /// Marquee bars have no position to advance, so they are only kept alive by the message
        /// pump below.
        /// </summary>
        private static void performStep()
        {
            if (pbar != null)
            {
                if (pbar.Style != ProgressBarStyle.Marquee)
                {
                    if (pbar.InvokeRequired)
                    {
                        pbar.Invoke(new MethodInvoker(delegate
                        {
                            pbar.PerformStep();
                        }));
                    }
                    else
                    {
                        pbar.PerformStep();
                    }
                }
            }

            // Pumps the UI message queue on every step, including when no bar is set, so the
            // window keeps repainting during the synchronous FTP loops; event handlers may run
            // here between files.
            Application.DoEvents();
        }

        /// <summary>
        /// Turns a missing block type into an exception, so callers past this point can use the
        /// block without a null check.
        /// </summary>
        public static ClsSectorBlock GetSectorBlock(ClsMemoryMap MemoryMap, eSectorBlockType Type)
        {
            {
                ClsSectorBlock Block = MemoryMap.GetSectorBlock(Type);
                if (Block != null)
                { return Block; }
                else
                { throw new Exception("Could not find sector block type " + Type.ToString()); }
            }
        }

        /// <summary>
        /// Returns the type of the first block whose inclusive range holds the sector: a block with
        /// StartPos 10 and Sectors 3 covers 10, 11 and 12. Sectors outside all blocks give Unknown.
        /// </summary>
        private static eSectorBlockType GetSectorBlockType(ClsMemoryMap MemoryMap, int sector)
        {
            foreach (ClsSectorBlock Block in MemoryMap.LayOut)
            {
                if ((sector >= Block.StartPos) && (sector <= (Block.StartPos + Block.Sectors - 1)))
                {
                    { return Block.Blocktype; }
                }
            }
            return eSectorBlockType.Unknown;
        }


        /// <summary>
        /// Each loop pass first pings; on failure it prints the remaining count (15, 14, … 1 with
        /// the default), waits a second and pumps messages.
        /// </summary>
        public static bool SendPingLoop(string ipadres)
        {
            int count = 0;
            if (tblogger != null)
            {
                if (tblogger.InvokeRequired)
                {
                    tblogger.Invoke(new MethodInvoker(delegate
                    {
                        tblogger.AppendText("\r\nPinging to controller ... ");
                    }));
                }
                else
                {
                    tblogger.AppendText("\r\nPinging to controller ... ");
                }
            }
            // The ping runs before the count test, so with count at the limit one more ping is
            // still sent before the loop exits.
            while ((!SendPing(ipadres)) && (count < numberOf1secLoops))
            {
                if (tblogger != null)
                {
                    if (tblogger.InvokeRequired)
                    {
                        tblogger.Invoke(new MethodInvoker(delegate
                        {
                            tblogger.AppendText((numberOf1secLoops - count).ToString() + " ");
                        }));
                    }
                    else
                    {
                        tblogger.AppendText((numberOf1secLoops - count).ToString() + " ");
                    }
                }

                System.Threading.Thread.Sleep(1000);
                Application.DoEvents();
                count++;
            }
            // The result comes from this separate final ping, so a success inside the loop still
            // needs a second successful reply here.
            bool result = SendPing(ipadres);
            if ((!result) && (tblogger != null))
            {
                if (tblogger.InvokeRequired)
                {
                    tblogger.Invoke(new MethodInvoker(delegate
                    {
                        tblogger.AppendText("\r\nPing to controller failed!\r\n");
                    }));
                }
                else
                {
                    tblogger.AppendText("\r\nPing to controller failed!\r\n");
                }
            }
            return result;
        }

        public static bool SendPing()
        {
            return SendPing(ControllerIPAddress);
        }

        public static bool SendPing(string ipaddress)
        {
            if (IPAddress.TryParse(Regex.Replace(ipaddress, @"0*([0-9]+)", "${1}"), out IPAddress _ipadress))
            {
                return SendPing(_ipadress);
            }
            else
            {
                return false;
            }
        }

        public static async Task<bool> SendPingAsync(string ipaddress)
        {
            // Same leading-zero cleanup as the synchronous overload.
            if (IPAddress.TryParse(Regex.Replace(ipaddress, @"0*([0-9]+)", "${1}"), out IPAddress _ipadress))
            {
                return await SendPingAsync(_ipadress);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Sends one ICMP echo with TTL 128, the don't-fragment flag, a 32-byte payload and a
        /// one-second timeout, and logs every outcome, success included.
        /// </summary>
        public static bool SendPing(IPAddress ipadres)
        {
            Ping sender = new Ping();
            PingOptions pingOption = new PingOptions(128, true);
            String data = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
            byte[] buffer = Encoding.ASCII.GetBytes(data);
            int timeout = 1000;
            string returnMessage = String.Empty;
            bool replyStatus = false;
            // Send ping
            if (ipadres == null)
            {
                returnMessage = "IP address is null";
            }
            else
            {
                try
                {
                    // Ping exceptions are caught below and only logged, so an unreachable network
                    // or a bad address returns false rather than throwing.
                    PingReply reply = sender.Send(ipadres, timeout, buffer, pingOption);

                    if (reply == null)
                    {
                        returnMessage = "Connection failed for an unknown reason...";
                    }
                    else
                    {
                        switch (reply.Status)
                        {
                            case IPStatus.Success:
                                returnMessage = "Ping send succesfully";
                                replyStatus = true;
                                break;
                            case IPStatus.TimedOut:
                                returnMessage = "Connection has timed out...";
                                break;
                            default:
                                returnMessage = String.Format("Ping failed: {0}", reply.Status.ToString());
                                break;
                        }
                    }
                }
                catch (PingException ex)
                {
                    returnMessage = String.Format("Connection Error: {0}", ex.Message);
                }
                catch (SocketException ex)
                {
                    returnMessage = String.Format("Connection Error: {0}", ex.Message);
                }
                catch (Exception ex)
                {
                    returnMessage = ex.ToString();
                }
            }
            // output message, if any
            if ((returnMessage != null) && (returnMessage != ""))
            {
                LogMessage(returnMessage);
            }
            return replyStatus;
        }

        /// <summary>
        /// Starts the echo, attaches a completion handler that writes into the captured locals,
        /// then waits a fixed second and returns whatever the handler has stored by then; it always
        /// takes at least a second, even when the reply comes sooner.
        /// </summary>
        public static async Task<bool> SendPingAsync(IPAddress ipadres)
        {
            Ping sender = new Ping();
            PingOptions pingOption = new PingOptions(128, true);
            String data = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
            byte[] buffer = Encoding.ASCII.GetBytes(data);
            int timeout = 1000;
            string returnMessage = String.Empty;
            bool replyStatus = false;
            // Send ping
            if (ipadres == null)
            {
                returnMessage = "IP address is null";
            }
            else
            {
                try
                {
                    sender.SendAsync(ipadres, timeout, buffer, pingOption);

                    sender.PingCompleted += (object pingSender, PingCompletedEventArgs reply) =>
                        {
                            if (reply.Cancelled)
                            {
                                returnMessage = "Ping was cancelled";
                                return;
                            }
                            else if (reply.Error != null)
                            {
                                returnMessage = "Ping failed: " + reply.Error.ToString();
                                return;
                            }
                            else if (reply.Reply?.Status == IPStatus.TimedOut)
                            {
                                returnMessage = "Ping failed: Timed out";
                                return;
                            }
                            else if (reply.Reply?.Status != IPStatus.Success)
                            {
                                returnMessage = "Ping failed: " + reply.Reply?.Status.ToString();
                                return;
                            }
                            else
                            {
                                replyStatus = true;
                                return;
                            }
                        };
                    // The wait equals the ping timeout, which gives the reply or timeout event a
                    // chance to set replyStatus before it is read below.
                    await Task.Delay(timeout);
                }
                catch (PingException ex)
                {
                    returnMessage = String.Format("Connection Error: {0}", ex.Message);
                }
                catch (SocketException ex)
                {
                    returnMessage = String.Format("Connection Error: {0}", ex.Message);
                }
                catch (Exception ex)
                {
                    returnMessage = ex.ToString();
                }
            }
            // output message, if any
            if (!string.IsNullOrEmpty(returnMessage))
            {
                LogMessage(returnMessage);
            }
            return replyStatus;
        }

        /// <summary>
        /// Accepts sector numbers 0 through MemoryMap.Sectors inclusive; negatives fail.
        /// </summary>
        public static bool SectorExists(ClsMemoryMap MemoryMap, int sector)
        {
            return ((sector >= 0) && (sector <= MemoryMap.Sectors));
        }

        /// <summary>
        /// Only the page_0 block depends on the login: with the admin name and password it keeps
        /// its configured access, otherwise it is forced to Read. Every other block returns its
        /// configured access unchanged.
        /// </summary>
        public static ClsSectorBlock.eReadWriteAccess GetSectorAccess(ClsMemoryMap MemoryMap, eSectorBlockType Type)
        {
            {
                ClsSectorBlock Block = GetSectorBlock(MemoryMap, Type);
                if (Block.Blocktype == eSectorBlockType.page_0)
                {
                    if ((FtpLogin == AdminUserName) && (FtpPwd == AdminPassword))
                    {
                        return Block.ReadWriteAccess;
                    }
                    else
                    {
                        return ClsSectorBlock.eReadWriteAccess.Read;
                    }
                }
                else
                {
                    return Block.ReadWriteAccess;
                }
            }
        }



        /// <summary>
        /// True only when the file exists and every byte is 0xFF; an empty file passes because the
        /// loop has nothing to reject. Errors are logged and give false.
        /// </summary>
        private static bool VerifyErase(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    byte[] bytes = File.ReadAllBytes(path);

                    foreach (byte b in bytes)
                    {
                        if (b != 0xFF)
                        { return false; }
                    }
                    return true;
                }
                else
                {
                    LogMessage("file not found : " + path);
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogMessage(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// True when both files exist, have the same length and match byte for byte; two empty
        /// files compare equal. Missing files and read errors are logged and give false.
        /// </summary>
        private static bool VerifyFiles(string path1, string path2)
        {
            try
            {
                if (File.Exists(path1))
                {
                    if (File.Exists(path2))
                    {
                        var file1 = File.ReadAllBytes(path1);
                        var file2 = File.ReadAllBytes(path2);
                        if (file1.Length == file2.Length)
                        {
                            for (int i = 0; i < file1.Length; i++)
                            {
                                if (file1[i] != file2[i])
                                { return false; }
                            }
                            return true;
                        }
                        else
                        { return false; }
                    }
                    else
                    {
                        LogMessage("file not found : " + path2);
                        return false;
                    }

                }
                else
                {
                    LogMessage("file not found : " + path1);
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogMessage(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Checks that every sector of the block lies inside the memory map and that the block is
        /// writable for the current login before deleting anything.
        /// </summary>
        public static int EraseSectorBlock(ClsMemoryMap MemoryMap, eSectorBlockType sectortype)
        {
            ClsSectorBlock Block = GetSectorBlock(MemoryMap, sectortype);
            for (int sector = Block.StartPos; sector < (Block.StartPos + Block.Sectors); sector++)
            {
                if (!SectorExists(MemoryMap, sector))
                {
                    throw new Exception("Sector " + sector.ToString() + " does not exist in memory map " + MemoryMap.CodeAndName);
                }
            }
            if (GetSectorAccess(MemoryMap, Block.Blocktype) == ClsSectorBlock.eReadWriteAccess.Read)
            {
                throw new Exception("Failed to erase sector block " + Block.Blocktype.ToString() + ". Access is set to read only or no permission granted.");
            }
            return EraseSectors(Block.StartPos, Block.Sectors);
        }

        /// <summary>
        /// Returns how many sector names were listed, or -1 if the FTP step reports failure. Sector
        /// 0 lists only the sector-0 file, which EraseSectorsByFtp skips, so nothing is deleted but
        /// 1 is returned. Sector 12 with 3 blocks lists SECT0012.dat, SECT0013.dat and
        /// SECT0014.dat.
        /// </summary>
        public static int EraseSectors(int sector, int numberofBlocks)
        {
            List<string> files = new List<string>();
            if (sector == 0)
            {
                files.Add(cFILE0x1000_psi);
            }
            else
            {
                for (int i = sector; i < (sector + numberofBlocks); i++)
                {
                    files.Add(cSECT + i.ToString("000#") + cDatExtension);
                }
            }

            if (!EraseSectorsByFtp(files)) return -1;
            return files.Count;
        }

        /// <summary>
        /// Deletes each listed remote file in order. Any failure is logged and rethrown with a
        /// clearer message, so in the shown paths this method either returns true or throws.
        /// </summary>
        private static bool EraseSectorsByFtp(List<string> files)
        {
            string deletedFile = "";
            try
            {
                int count = 0;
                InitPbar(files.Count);
                var (success, ftpCode) = InitFTPclient();
                if (success)
                {
                    foreach (string s in files)
                    {
                        // The sector-0 file is never deleted here, even when it is listed.
                        if (s != cFILE0x1000_psi)
                        {
                            deletedFile = s;
                            ftp.DeleteFile(s);
                            LogMessage(s + " erased");
                            performStep();
                            // The handled counter advances only while someone is subscribed, so
                            // the event always receives the running total of deleted files.
                            if (eSectorHandled != null)
                            {
                                count++;
                                eSectorHandled(files.Count, count);
                            }
                            // Post-erase verification runs only with verify on and eraseOnwrite
                            // off; the downloaded copy of the deleted sector must be all 0xFF or
                            // the erase counts as failed.
                            if (verify && (!eraseOnwrite))
                            {
                                var fileToTest = Path.Combine(Cte.TempPath, "tmp.dat");
                                // Creates or empties the shared verify file first, so stale data
                                // from an earlier check cannot pass VerifyErase.
                                File.Create(fileToTest).Close();
                                ftp.DownloadPasv(s, fileToTest);
                                if (!VerifyErase(fileToTest))
                                {
                                    LogMessage("Verifying failed after erasing file " + s);
                                    throw new Exception("Verifying failed after erasing file " + s);
                                }
                            }
                        }
                    }

                    return true;
                }
                else
                {
                    LogMessage(string.Format("FTP init error {0}", ftpCode));
                    throw new Exception(string.Format("FTP init error {0}. Please try again.", ftpCode));
                }
            }
            catch (FTPStuff.FtpClient.FtpException ex)
            {
                // deletedFile holds the file being deleted when the reply code was set, so the
                // message names the sector that failed.
                if (ftp.Code == cError_ControllerDoesntRespond)
                {
                    LogMessage("Could not erase " + deletedFile + ": Controller doesn't respond");
                    throw new Exception("Could not erase " + deletedFile + ": Controller doesn't respond");
                }
                else if (ftp.Code == cError_DoesntExistOnController)
                {
                    LogMessage("Could not erase: " + deletedFile + " doesn't exist on controller");
                    throw new Exception("Could not erase: " + deletedFile + " doesn't exist on controller");
                }
                else
                {
                    LogMessage("Could not erase: " + ex.Message);
                }
                throw ex;
            }
            catch (System.Threading.ThreadAbortException ex)
            {
                LogMessage("Could not erase: " + ex.Message);
                throw ex;
            }
            catch (Exception ex)
            {
                LogMessage("Could not erase.\r\n" + ex.ToString());
                throw new Exception("Could not erase. " + ex.Message);
            }
            finally
            {
                // Closes the session whether the erase succeeded or not; the next transfer logs in
                // again through InitFTPclient.
                if (ftp != null)
                {
                    ftp.Close();
                }
            }
        }

        /// <summary>
        /// Reads the iec_crc block as a stream, with its header already stripped by
        /// GetStreamFromSectors, and compares its first 20 bytes with a fixed pattern.
        /// </summary>
        public static bool IsCRCSectorValid(ClsMemoryMap memoryMap)
        {
            var stream = GetStreamFromSectorBlock(memoryMap, eSectorBlockType.iec_crc);
            var start = new Byte[] { 0xB1, 0x1A, 0x90, 0x00, 0x00, 0x00, 0x00, 0x00, 0x41, 0x70, 0x70, 0x6C, 0x69, 0x63, 0x61, 0x74, 0x69, 0x6F, 0x6E, 0x00 };

            // Bytes 0–3 and 8–19 are read into place while bytes 4–7 stay zero, matching the zeros
            // at the same positions in the pattern, so whatever the sector holds there is ignored.
            var readBuffer = new byte[20];
            stream.Read(readBuffer, 0, 4);
            stream.Position = 8;
            stream.Read(readBuffer, 8, 12);

            // \xB1\x1A\x90\x00\x00\x00\x00\x00\x41\x70\x70\x6C\x69\x63\x61\x74\x69\x6F\x6E\x00
            return readBuffer.SequenceEqual(start);
        }

        /// <summary>
        /// Validates the block's sectors and write access, then writes from the block's first
        /// sector, sized to the whole block.
        /// </summary>
        public static int WriteStreamToSectorBlock(Stream Stream, ClsMemoryMap MemoryMap, eSectorBlockType SectorBlockType)
        {
            ClsSectorBlock Block = GetSectorBlock(MemoryMap, SectorBlockType);
            for (int sector = Block.StartPos; sector < (Block.StartPos + Block.Sectors); sector++)
            {
                if (!SectorExists(MemoryMap, sector))
                {
                    throw new Exception("Sector " + sector.ToString() + " does not exist in memory map " + MemoryMap.CodeAndName);
                }
            }
            if (GetSectorAccess(MemoryMap, Block.Blocktype) == ClsSectorBlock.eReadWriteAccess.Read)
            {
                throw new Exception("Failed to write sector block " + Block.Blocktype.ToString() + ". Access is set to read only or no permission granted.");
            }
            return WriteStreamToSectors(Stream, MemoryMap, Block.StartPos, Block.Sectors, MemoryMap.SectorSize);
        }


        public static int WriteStreamToSectors(Stream Stream, ClsMemoryMap MemoryMap, int sector, int numberOfSectors, int sectorSize)
        {
            // The stream is saved under the block-type name with the .sec extension, for example
            // od2000.sec, so the later steps treat it as raw data that still needs a header and
            // padding.
            string secPath = Path.Combine(Cte.TempPath, GetSectorBlockType(MemoryMap, sector).ToString() + cSecExtension);
            if (File.Exists(secPath)) { File.Delete(secPath); }
            File.WriteAllBytes(secPath, Convert2.ToByteArray(Stream));
            return WriteMergedFileToSectors(secPath, MemoryMap, sector, numberOfSectors, sectorSize);
        }

        /// <summary>
        /// Same checks as WriteStreamToSectorBlock, but starts from a file already on disk.
        /// </summary>
        public static int WriteMergedFileToSectorBlock(string path, ClsMemoryMap MemoryMap, eSectorBlockType SectorBlockType)
        {
            ClsSectorBlock Block = GetSectorBlock(MemoryMap, SectorBlockType);
            for (int sector = Block.StartPos; sector < (Block.StartPos + Block.Sectors); sector++)
            {
                if (!SectorExists(MemoryMap, sector))
                {
                    throw new Exception("Sector " + sector.ToString() + " does not exist in memory map " + MemoryMap.CodeAndName);
                }
            }
            if (GetSectorAccess(MemoryMap, Block.Blocktype) == ClsSectorBlock.eReadWriteAccess.Read)
            {
                throw new Exception("Failed to write sector block " + Block.Blocktype.ToString() + ". Access is set to read only or no permission granted.");
            }
            return WriteMergedFileToSectors(path, MemoryMap, Block.StartPos, Block.Sectors, MemoryMap.SectorSize);
        }

        /// <summary>
        /// SplitFileToFiles either fills the list or throws, so its bool result is not needed here.
        /// </summary>
        public static int WriteMergedFileToSectors(string path, ClsMemoryMap MemoryMap, int sector, int numberOfSectors, int sectorSize)
        {
            List<string> files = new List<string>();
            SplitFileToFiles(path, MemoryMap, sector, numberOfSectors, out files);
            return WriteFilesToSectors(files, MemoryMap, sector, numberOfSectors, sectorSize);
        }

        /// <summary>
        /// Sends caller-supplied pieces, one per sector in list order, starting at the block's
        /// first sector.
        /// </summary>
        public static int WriteFilesToSectorBlock(List<string> paths, ClsMemoryMap MemoryMap, eSectorBlockType SectorBlockType)
        {
            ClsSectorBlock Block = GetSectorBlock(MemoryMap, SectorBlockType);
            for (int sector = Block.StartPos; sector < (Block.StartPos + Block.Sectors); sector++)
            {
                if (!SectorExists(MemoryMap, sector))
                {
                    throw new Exception("Sector " + sector.ToString() + " does not exist in memory map " + MemoryMap.CodeAndName);
                }
            }
            if (GetSectorAccess(MemoryMap, Block.Blocktype) == ClsSectorBlock.eReadWriteAccess.Read)
            {
                throw new Exception("Failed to write sector block " + Block.Blocktype.ToString() + ". Access is set to read only or no permission granted.");
            }
            return WriteFilesToSectors(paths, MemoryMap, Block.StartPos, Block.Sectors, MemoryMap.SectorSize);
        }

        /// <summary>
        /// Each path fills one sector starting at the given one; more files than sectors, or an
        /// empty list, is rejected before any connection is made.
        /// </summary>
        public static int WriteFilesToSectors(List<string> paths, ClsMemoryMap memoryMap, int sector, int numberOfSectors, int sectorSize)
        {
            if (paths.Count > numberOfSectors)
            {
                throw new Exception(String.Format("{0} files found but only {1} sectors available", paths.Count, numberOfSectors));
            }
            if (paths.Count <= 0)
            {
                throw new Mk5CommException("Paths to files are empty");
            }
            // The upload works on .dat copies named after their target sectors; SendFilesByFtp
            // deletes those local copies when it finishes, which includes input paths that were
            // already .dat because they are passed through unchanged.
            int count = SendFilesByFtp(CreateDatFilePaths(paths, memoryMap, sector, sectorSize));
            // The .sec pieces are removed here because the upload only cleaned up the .dat copies.
            DeleteFiles(paths.Where(path => Path.GetExtension(path) == cSecExtension));
            // A partial upload throws rather than returning a lower count, so a returned value
            // always equals paths.Count.
            if (count == paths.Count) { return count; }
            throw new Mk5CommException(String.Format("Only {0}/{1} files sent!", count, paths.Count));
        }

        /// <summary>
        /// Uploads each file in order with up to five attempts, optionally deleting the remote file
        /// first and verifying it afterwards. A file that fails all attempts throws its last error,
        /// wrapped with the name of the last file tried.
        /// </summary>
        private static int SendFilesByFtp(List<string> paths)
        {
            bool greedy = false;
            int count = 0;
            string file = "";
            Exception raisedException = null;
            try
            {
                var (success, ftpCode) = InitFTPclient();
                if (success)
                {
                    int i = 0;
                    InitPbar(paths.Count);
                    // Repeats the directory change done during login before the first upload.
                    ftp.ChangeDir("c:\\");
                    foreach (string s in paths)
                    {
                        // Once the sector-0 file is met, greedy stays on for the rest of the list:
                        // no pre-delete, no verify, upload errors are swallowed and the session is
                        // left open.
                        if (Path.GetFileName(s) == cFILE0x1000_psi) { greedy = true; }
                        for (int attempt = 0; attempt < 5; attempt++)
                        {
                            // Clears the previous attempt's error, so only errors from this
                            // attempt decide whether the file fails.
                            raisedException = null;
                            try
                            {
                                if (eraseOnwrite && !greedy)
                                {
                                    string fileName = Path.GetFileName(s);
                                    ftp.DeleteFile(fileName);
                                    LogMessage(fileName + " erased");
                                }
                            }
                            catch (Exception ex) { raisedException = ex; }
                            try
                            {
                                file = s;
                                ftp.Upload(s);
                                if (verify && !greedy)
                                {
                                    // Shares the temp file used by erase verification, so
                                    // verifications must not overlap.
                                    var fileToTest = Path.Combine(Cte.TempPath, "tmp.dat");
                                    File.Create(fileToTest).Close();
                                    ftp.DownloadPasv(Path.GetFileName(s), fileToTest, NetworkCardIPAddress);
                                    if (!VerifyFiles(s, fileToTest))
                                    {
                                        LogMessage("Verifying failed after writing file " + s);
                                        throw new Exception("Verifying failed after writing file " + s);
                                    }
                                }
                                count++;
                                LogMessage(Path.GetFileName(s) + " sent");
                                performStep();
                                if (eSectorHandled != null)
                                {
                                    i++;
                                    eSectorHandled(paths.Count, i);
                                }
                                // Success ends the retry loop for this file; a failure falls
                                // through to the next attempt, up to five in all.
                                raisedException = null;
                                break;
                            }
                            catch (Exception ex) { if (!greedy) { raisedException = ex; } }
                        }
                        // Reached with an error only when every attempt failed outside greedy
                        // mode; the outer catch wraps it with the last file name.
                        if (raisedException != null) { throw raisedException; }
                    }
                }
                else
                {
                    LogMessage(string.Format("FTP init error {0}", ftpCode));
                    throw new Exception(string.Format("FTP init error {0}. Please try again.", ftpCode));
                }
            }
            catch (System.Threading.ThreadAbortException ex)
            {
                LogMessage("FTP send error: " + ex.Message);
                throw ex;
            }
            catch (Exception ex)
            {
                LogMessage(ex.Message + (string.IsNullOrEmpty(file) ? "" : Environment.NewLine + "Last sent file: " + file));
                throw new Exception(ex.Message + (string.IsNullOrEmpty(file) ? "" : Environment.NewLine + "Last sent file: " + file));
            }
            finally
            {
                // Deletes every local file in the upload list, on success or failure, so callers
                // must not need these copies afterwards.
                DeleteFiles(paths);
                // After a sector-0 upload the connection is left open, so the next call reuses the
                // same client object.
                if (ftp != null && !greedy) { ftp.Close(); }
            }
            return count;
        }

        /// <summary>
        /// Best-effort cleanup: missing files are skipped and files that cannot be deleted are
        /// ignored silently.
        /// </summary>
        private static void DeleteFiles(IEnumerable<string> paths)
        {
            foreach (string path in paths)
            {
                if (File.Exists(path))
                {
                    try { File.Delete(path); }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Input i becomes SECT(sector+i).dat in the input's own folder; for example, three pieces
        /// starting at sector 40 become SECT0040.dat through SECT0042.dat. Inputs already in .dat
        /// form are uploaded unchanged, without header or padding.
        /// </summary>
        private static List<string> CreateDatFilePaths(List<string> paths, ClsMemoryMap memoryMap, int sector, int sectorSize)
        {
            List<string> datFiles = new List<string>();
            // here we prepare the list with paths to our sectorblock files in .dat format
            // also the end of the files will be filled with 0xFF
            for (int i = 0; i < paths.Count; i++)
            {
                // we will rename all selected files to .dat, so we can upload them in one go
                string datPath = Path.Combine(Path.GetDirectoryName(paths[i]), cSECT + (sector + i).ToString("000#") + cDatExtension);
                // A piece already at its target name is used in place; otherwise it is copied,
                // overwriting any earlier file of that name.
                if (paths[i] != datPath)
                {
                    File.Copy(paths[i], datPath, true);
                }
                // we need to add this path to the list with all of the files that should be uploaded
                datFiles.Add(datPath);
                // if the file is not already a dat file, some tweaking is necessary
                if (Path.GetExtension(paths[i]) != cDatExtension)
                {
                    // Only a piece landing on a block's first sector whose type has a header gets
                    // one; other pieces of the block are padded only.
                    if (ContainsHeader(memoryMap, sector + i))
                    {
                        eSectorBlockType blockType = GetSectorBlockType(memoryMap, sector + i);
                        long byteCount = 0;
                        // For iec_crc the header stores the data length: the sizes of this piece
                        // and the following pieces up to the next header sector are summed, so
                        // pieces of 4080, 4096 and 100 bytes give 8276.
                        if (blockType == eSectorBlockType.iec_crc)
                        {
                            // for CRC or CRC_Backup we need to calculate the total length
                            for (int j = i; j < paths.Count; j++)
                            {
                                // if this is a new block with a header, we stop
                                if ((j > i) && (ContainsHeader(memoryMap, sector + j))) { break; }
                                byteCount += new FileInfo(paths[j]).Length;
                            }
                        }
                        AddHeader(datPath, blockType, byteCount);
                    }
                    // all sectors files end with 0xFF until sector is full
                    AddTrailingEmptyBytes(datPath, sectorSize * 1024);
                }
            }
            return datFiles;
        }

        /// <summary>
        /// Defaults the length to the whole block: SectorSize 4 and 3 sectors give 4 × 1024 × 3 =
        /// 12288 bytes.
        /// </summary>
        public static MemoryStream GetStreamFromSectorBlock(ClsMemoryMap MemoryMap, eSectorBlockType SectorBlockType)
        {
            return GetStreamFromSectorBlock(MemoryMap, SectorBlockType, (uint)(MemoryMap.SectorSize * 1024 * GetSectorBlock(MemoryMap, SectorBlockType).Sectors));
        }

        /// <summary>
        /// Validates the block's sectors, then reads from the block's first sector.
        /// </summary>
        public static MemoryStream GetStreamFromSectorBlock(ClsMemoryMap MemoryMap, eSectorBlockType SectorBlockType, uint length)
        {
            ClsSectorBlock Block = GetSectorBlock(MemoryMap, SectorBlockType);
            for (int sector = Block.StartPos; sector < (Block.StartPos + Block.Sectors); sector++)
            {
                if (!SectorExists(MemoryMap, sector))
                {
                    throw new Exception("Sector " + sector.ToString() + " does not exist in memory map " + MemoryMap.CodeAndName);
                }
            }
            return GetStreamFromSectors(MemoryMap, Block.StartPos, length);
        }

        /// <summary>
        /// Reads exactly one sector's worth of bytes starting at the given sector.
        /// </summary>
        public static MemoryStream GetStreamFromSectors(ClsMemoryMap MemoryMap, int sector)
        {
            return GetStreamFromSectors(MemoryMap, sector, (uint)(MemoryMap.SectorSize * 1024));
        }

        /// <summary>
        /// Downloads ceil(length / sector bytes) sectors, so 5000 bytes with SectorSize 4 fetches
        /// 2. It merges them, strips the header of a block start sector and returns a new stream of
        /// exactly length bytes.
        /// </summary>
        public static MemoryStream GetStreamFromSectors(ClsMemoryMap memoryMap, int sector, uint length)
        {
            if (length > 0)
            {
                List<string> createdDatFiles = new List<string>();
                List<string> createdSecFiles = new List<string>();
                double sectors = Math.Ceiling((double)length / (memoryMap.SectorSize * 1024));
                // CreateFilesFromSectors throws unless every sector arrives, so the "No data
                // received" branch below is reached only when it returns zero or less.
                if (CreateFilesFromSectors(Cte.TempPath, memoryMap, sector, (int)sectors, false, out createdDatFiles, out createdSecFiles) > 0)
                {
                    MemoryStream memoryStream = null;
                    MergeFilesToStream(createdDatFiles, out memoryStream);
                    // if header exists, it must be removed
                    if (ContainsHeader(memoryMap, sector))
                    {
                        memoryStream = RemoveHeader(memoryStream, GetSectorBlockType(memoryMap, sector));
                    }
                    // length needs to be reduced to the requested length
                    byte[] correctMemoryStreamBuffer = new byte[length];
                    memoryStream.Position = 0;
                    memoryStream.Read(correctMemoryStreamBuffer, 0, correctMemoryStreamBuffer.Length);
                    return new MemoryStream(correctMemoryStreamBuffer);
                }
                throw new Exception("Could not create a stream: No data received");
            }
            throw new Exception("Stream length must be greater than 0");
        }

        /// <summary>
        /// Validates the block's sectors, then downloads and merges the whole block into
        /// destination.
        /// </summary>
        public static int CreateAndMergeFilesFromSectorBlock(string destination, ClsMemoryMap MemoryMap, eSectorBlockType SectorBlockType, bool createSecFiles, out List<string> DatFilePaths, out List<string> SecFilePaths, out string mergedDatFilePath)
        {
            ClsSectorBlock Block = GetSectorBlock(MemoryMap, SectorBlockType);
            for (int sector = Block.StartPos; sector < (Block.StartPos + Block.Sectors); sector++)
            {
                if (!SectorExists(MemoryMap, sector))
                {
                    throw new Exception("Sector " + sector.ToString() + " does not exist in memory map " + MemoryMap.CodeAndName);
                }
            }
            return CreateAndMergeFilesFromSectors(destination, MemoryMap, Block.StartPos, Block.Sectors, createSecFiles, out DatFilePaths, out SecFilePaths, out mergedDatFilePath);
        }

        public static int CreateAndMergeFilesFromSectors(string destination, ClsMemoryMap MemoryMap, int sector, int numberOfSectors, bool createSecFiles, out List<string> DatFilePaths, out List<string> SecFilePaths, out string mergedDatFilePath)
        {
            DatFilePaths = new List<string>();
            SecFilePaths = new List<string>();
            mergedDatFilePath = "";
            var count = CreateFilesFromSectors(destination, MemoryMap, sector, numberOfSectors, createSecFiles, out DatFilePaths, out SecFilePaths);
            // Merging applies only to runs of two or more sectors outside sector 0; otherwise
            // mergedDatFilePath stays empty.
            if ((sector != 0) && (count > 1))
            {
                // now we also need to merge the dat files so we can compare it with files we need to send
                string mergedPath = cSECT + sector.ToString("000#") + "_" + (sector + count - 1).ToString("000#") + cDatExtension;
                // A run of sectors 12 to 14 merges into SECT0012_0014.dat in the destination
                // folder, in sector order.
                MergeFilesToFile(DatFilePaths, Path.Combine(destination, mergedPath), out mergedDatFilePath);
            }
            return count;
        }


        /// <summary>
        /// Validates the block's sectors, then downloads the block without merging.
        /// </summary>
        public static int CreateFilesFromSectorBlock(string destinationFolder, ClsMemoryMap MemoryMap, eSectorBlockType SectorBlockType, bool createSecFiles, out List<string> DatFilePaths, out List<string> SecFilePathss)
        {
            ClsSectorBlock Block = GetSectorBlock(MemoryMap, SectorBlockType);
            for (int sector = Block.StartPos; sector < (Block.StartPos + Block.Sectors); sector++)
            {
                if (!SectorExists(MemoryMap, sector))
                {
                    throw new Exception("Sector " + sector.ToString() + " does not exist in memory map " + MemoryMap.CodeAndName);
                }
            }
            return CreateFilesFromSectors(destinationFolder, MemoryMap, Block.StartPos, Block.Sectors, createSecFiles, out DatFilePaths, out SecFilePathss);
        }

        /// <summary>
        /// Downloads each sector file into destinationFolder and returns the count; when asked, it
        /// also makes .sec copies with header and trailing 0xFF removed. Anything short of all
        /// files throws.
        /// </summary>
        public static int CreateFilesFromSectors(string destinationFolder, ClsMemoryMap MemoryMap, int sector, int numberOfSectors, bool createSecFiles, out List<string> DatFilePaths, out List<string> SecFilePaths)
        {
            DatFilePaths = new List<string>();
            SecFilePaths = new List<string>();
            int count;

            // first we need to generate the paths to which we will download by FTP
            if (sector == 0)
            {
                // Sector 0 is fetched as its own fixed file name, so numberOfSectors is ignored
                // and at most one file is downloaded.
                DatFilePaths.Add(Path.Combine(destinationFolder, cFILE0x1000_psi));
            }
            else
            {
                for (int i = sector; i < (sector + numberOfSectors); i++)
                {
                    DatFilePaths.Add(Path.Combine(destinationFolder, cSECT + i.ToString("000#") + cDatExtension));
                }
            }

            // these files will be read by FTP
            count = 0;
            // Each retry downloads the whole list again. CreateFilesByFtp throws on most failures,
            // which leaves this loop at once, so the retries only cover a returned short count.
            for (int i = 0; i < 5; i++)
            {
                count = CreateFilesByFtp(DatFilePaths);
                if (count == DatFilePaths.Count) { break; }
            }
            if (count == DatFilePaths.Count)
            {
                // remove headers (created by controller)
                if (sector != 0)
                {
                    if (createSecFiles)
                    {
                        for (int i = 0; i < DatFilePaths.Count; i++)
                        {
                            // The .sec copy keeps the .dat file's base name, so SECT0012.dat gives
                            // SECT0012.sec next to it.
                            string secPath = Path.Combine(destinationFolder, Path.GetFileNameWithoutExtension(DatFilePaths[i]) + cSecExtension);
                            File.Copy(DatFilePaths[i], secPath, true);

                            SecFilePaths.Add(secPath);
                            if (ContainsHeader(MemoryMap, sector + i))
                            {
                                RemoveHeader(secPath, GetSectorBlockType(MemoryMap, sector + i));
                            }
                            // Strips every trailing 0xFF, including 0xFF bytes that are real data
                            // at the end of a sector.
                            RemoveTrailingEmptyBytes(secPath);
                        }
                    }
                }
                return count;
            }
            else if (count == -1)
            {
                throw new Mk5CommException("Could not receive files!" + Environment.NewLine + "Make sure controller " + ControllerIPAddress + " is connected!");
            }
            else
            {
                throw new Mk5CommException("Only " + count.ToString() + " sector blocks retrieved!! " + DatFilePaths.Count.ToString() + " where expected!");
            }
        }

        /// <summary>
        /// Passes a null memory map with createSecFiles false; that is allowed because the map is
        /// read only when building .sec files.
        /// </summary>
        public static int CreateFilesFromSectors(string destinationFolder, int sector, int numberOfSectors, out List<string> DatFilePaths)
        {
            List<string> secFiles = new List<string>();
            return CreateFilesFromSectors(destinationFolder, null, sector, numberOfSectors, false, out DatFilePaths, out secFiles);
        }

        /// <summary>
        /// Downloads each remote file by its bare name into the local path, in passive mode bound
        /// to the network-card address, and returns the number received. A null or empty list
        /// throws ArgumentException.
        /// </summary>
        private static int CreateFilesByFtp(List<string> paths)
        {
            string file = "";
            int count = -1;
            if ((paths != null) && (paths.Count > 0))
            {

                try
                {
                    int i = 0;
                    InitPbar(paths.Count);
                    var (success, ftpCode) = InitFTPclient();
                    if (success)
                    {
                        // Once logged in, the count starts at 0 and counts only completed
                        // downloads, so a partial return tells the caller how far it got.
                        count = 0;
                        foreach (string s in paths)
                        {
                            file = s;
                            ftp.DownloadPasv(Path.GetFileName(s), s, NetworkCardIPAddress);
                            count++;
                            LogMessage(Path.GetFileName(s) + " received");
                            performStep();

                            if (eSectorHandled != null)
                            {
                                i++;
                                eSectorHandled(paths.Count, i);
                            }
                        }
                    }
                    else
                    {
                        LogMessage(string.Format("FTP init error {0}", ftpCode));
                        throw new Exception(string.Format("FTP init error {0}. Please try again.", ftpCode));
                    }
                }
                catch (FTPStuff.FtpClient.FtpException ex)
                {
                    if (ftp.Code == cError_CantLoginOnController)
                    {
                        LogMessage("User " + ftp.Username + " can't login on controller");
                        throw new Exception("User " + ftp.Username + " can't login on controller");
                    }
                    else if (ftp.Code == cError_DoesntExistOnController)
                    {
                        LogMessage(file + " doesn't exist on controller");
                        throw new Exception(file + " doesn't exist on controller");
                    }
                    else if (ftp.dataResultCode == cError_CantConnectDataPort)
                    {
                        LogMessage(file + " Can't connect data port");
                        throw new Exception(file + " Can't connect data port");
                    }
                    else if (ftp.Code == cError_ClosingDataConnection)
                    {
                        LogMessage(file + " Closing data connection");
                    }
                    else
                    {
                        LogMessage("FTP read error: " + ex.Message);
                        throw ex;
                    }
                }
                catch (System.Threading.ThreadAbortException ex)
                {
                    LogMessage("FTP read error: " + ex.Message);
                    throw ex;
                }
                catch (Exception ex)
                {
                    LogMessage("FTP read error: " + ex.Message);
                    throw new Exception("FTP read error: " + ex.Message);
                }
                finally
                {
                    // The session is closed after every download batch, so each batch logs in
                    // afresh.
                    if (ftp != null)
                    {
                        ftp.Close();
                    }
                }
            }
            else
            {
                throw new ArgumentException("File path not defined");
            }

            return count;
        }

        /// <summary>
        /// Appends the files to a new stream in list order, 1 KB at a time; the stream is left
        /// positioned at its end. A missing file throws, wrapped with a "Merging files to stream"
        /// message.
        /// </summary>
        private static bool MergeFilesToStream(List<string> source, out MemoryStream MemoryStream)
        {
            MemoryStream = new MemoryStream();
            try
            {
                foreach (string s in source)
                {
                    // Bare names resolve against Cte.TempPath; a full path is used as is, because
                    // Path.Combine returns a rooted second argument unchanged.
                    string path = Path.Combine(Cte.TempPath, s);
                    if (File.Exists(path))
                    {
                        byte[] buffer = new byte[1024];
                        int readCount;
                        using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read))
                        {
                            while ((readCount = file.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                MemoryStream.Write(buffer, 0, readCount);
                            }
                        }
                    }
                    else
                    {
                        throw new Exception(path + " does not exists.");
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception("Merging files to stream failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Creates or overwrites destination and concatenates the sources into it in order;
        /// mergedFile is set only after all sources were copied.
        /// </summary>
        private static bool MergeFilesToFile(List<string> source, string destination, out string mergedFile)
        {
            mergedFile = "";
            try
            {
                using (FileStream saveStream = new FileStream(destination, FileMode.Create, FileAccess.Write))
                {
                    foreach (string s in source)
                    {
                        if (File.Exists(s))
                        {
                            byte[] buffer = new byte[1024];
                            int readCount;
                            using (FileStream file = new FileStream(s, FileMode.Open, FileAccess.Read))
                            {
                                while ((readCount = file.Read(buffer, 0, buffer.Length)) > 0)
                                {
                                    saveStream.Write(buffer, 0, readCount);
                                }
                            }
                        }
                        else
                        {
                            throw new Exception("Merging files to file failed: " + s + " does not exists.");
                        }
                    }
                    mergedFile = destination;
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Merging files to file failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Validates the block's sectors, then splits the file across the block starting at its
        /// first sector.
        /// </summary>
        private static bool SplitFileToFiles(string path, ClsMemoryMap MemoryMap, eSectorBlockType SectorBlockType, out List<string> files)
        {
            ClsSectorBlock Block = GetSectorBlock(MemoryMap, SectorBlockType);
            for (int sector = Block.StartPos; sector < (Block.StartPos + Block.Sectors); sector++)
            {
                if (!SectorExists(MemoryMap, sector))
                {
                    throw new Exception("Sector " + sector.ToString() + " does not exist in memory map " + MemoryMap.CodeAndName);
                }
            }
            return SplitFileToFiles(path, MemoryMap, Block.StartPos, Block.Sectors, out files);
        }

        private static bool SplitFileToFiles(string path, ClsMemoryMap MemoryMap, int sector, int numberOfSectors, out List<string> files)
        {
            try
            {
                if (File.Exists(path))
                {
                    files = new List<string>();
                    // Rounds up. A file one byte over a sector boundary needs another sector.
                    // Example: 5000 bytes with SectorSize 4 (4096 bytes per sector) gives 2.
                    // For non-.dat input the header that is added later in the first sector also counts.
                    long headerBytes = ((Path.GetExtension(path) != cDatExtension) && ContainsHeader(MemoryMap, sector)) ? GetHeaderAfterWrite(GetSectorBlockType(MemoryMap, sector)).Length : 0;
                    double sectors = Math.Ceiling((double)(new FileInfo(path).Length + headerBytes) / (MemoryMap.SectorSize * 1024));
                    if (sectors <= numberOfSectors)
                    {
                        // A file that fits in one sector is returned as is, without copying or
                        // renaming.
                        if (sectors == 1)
                        {
                            files.Add(path);
                            return true;
                        }
                        string extension = Path.GetExtension(path);
                        using (FileStream readDatStream = new FileStream(path, FileMode.Open, FileAccess.Read))
                        {
                            // The loop makes one piece per needed sector, numbered from the start
                            // sector, next to the input file; existing pieces of the same name are
                            // overwritten.
                            for (int i = sector; i < (sector + sectors); i++)
                            {
                                // .dat input is cut into plain full-sector chunks, since it
                                // already holds any header and padding.
                                if (extension == cDatExtension)
                                {
                                    string datpath = Path.Combine(Path.GetDirectoryName(path), cSECT + i.ToString("000#") + extension);
                                    // write 
                                    using (FileStream readSecStream = new FileStream(datpath, FileMode.Create, FileAccess.Write))
                                    {
                                        int readCount = 0;
                                        byte[] buffer = new byte[MemoryMap.SectorSize * 1024];
                                        if ((readCount = readDatStream.Read(buffer, 0, MemoryMap.SectorSize * 1024)) > 0)
                                        {
                                            readSecStream.Write(buffer, 0, readCount);
                                        }
                                        files.Add(datpath);
                                    }
                                }
                                else
                                {
                                    // For other input, a piece whose sector starts a header block
                                    // leaves room for the header: a 5000-byte od2000.sec at sector
                                    // 20 with SectorSize 4 and an 8-byte header gives 4088 bytes
                                    // in SECT0020.sec and 912 in SECT0021.sec.
                                    bool containsHeader = ContainsHeader(MemoryMap, i);
                                    eSectorBlockType blockType = GetSectorBlockType(MemoryMap, i);
                                    string secpath = Path.Combine(Path.GetDirectoryName(path), cSECT + i.ToString("000#") + extension);
                                    using (FileStream readSecStream = new FileStream(secpath, FileMode.Create, FileAccess.Write))
                                    {
                                        int readCount = 0;
                                        int headerlength = containsHeader ? GetHeaderAfterWrite(blockType).Length : 0;
                                        byte[] buffer = new byte[(MemoryMap.SectorSize * 1024) - headerlength];
                                        if ((readCount = readDatStream.Read(buffer, 0, (MemoryMap.SectorSize * 1024) - headerlength)) > 0)
                                        {
                                            readSecStream.Write(buffer, 0, readCount);
                                        }
                                        files.Add(secpath);
                                    }
                                }
                            }
                        }
                        return true;
                    }
                    else
                    {
                        // The catch below rewraps this as a plain Exception, so callers cannot
                        // catch it as Mk5CommException.
                        throw new Mk5CommException("The number of files is bigger than " + numberOfSectors.ToString() + ". The file is too big to split.");
                    }
                }
                else
                {
                    throw new Exception(path + " does not exists.");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Splitting file into multiple files failed: " + ex.Message);
            }
        }

        /// <summary>
        /// True only when the sector is the first sector of some block and that block type has a
        /// non-empty header, which in the header table means od2000, iec_crc or resources.
        /// </summary>
        public static bool ContainsHeader(ClsMemoryMap MemoryMap, int sector)
        {
            foreach (ClsSectorBlock Block in MemoryMap.LayOut)
            {
                if (Block.StartPos == sector)
                {
                    return GetHeaderAfterWrite(GetSectorBlockType(MemoryMap, sector)).Length != 0;
                }
            }
            return false;
        }

        // sectors with headers look like this after writing to controller
        public static byte[] GetHeaderAfterWrite(eSectorBlockType type)
        {
            // Header lengths are 8 bytes for od2000 and resources and 16 for iec_crc; other types
            // have none. For iec_crc, AddHeader replaces bytes 8–11 with the data length.
            switch (type)
            {
                case eSectorBlockType.od2000:
                    return new byte[] { 0xFF, 0xAA, 0xFF, 0xAA, 0x12, 0x34, 0x56, 0x78 };
                case eSectorBlockType.iec_crc:
                    return new byte[] { 0x00, 0x00, 0x00, 0x00, 0x10, 0x00, 0x00, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0x55, 0x55, 0xAA, 0xAA };
                case eSectorBlockType.resources:
                    return new byte[] { 0x11, 0x22, 0x33, 0x44, 0x55, 0x66, 0x77, 0x88 };
                default:
                    return new byte[] { };
            }
        }


        /// <summary>
        /// Lengths match GetHeaderAfterWrite for each type: 8, 16 and 8 bytes, and empty for every
        /// other type.
        /// </summary>
        public static byte[] GetHeaderBeforeWrite(eSectorBlockType type)
        {
            switch (type)
            {
                case eSectorBlockType.od2000:
                    return new byte[] { 0xFF, 0xBB, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
                case eSectorBlockType.iec_crc:
                    return new byte[] {
                        0xFF, 0xFF, 0xFF, 0xFF,
                        0xFF, 0xFF, 0xFF, 0xFF,
                        0xFF, 0xFF, 0xFF, 0xFF,
                        0xFF, 0xFF, 0xFF, 0xFF };
                case eSectorBlockType.resources:
                    return new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
                default:
                    return new byte[] { };
            }
        }

        /// <summary>
        /// Prepends the type's header to the file; for iec_crc, bytes 8–11 then receive length in
        /// BitConverter byte order, so 8276 gives 54 20 00 00 on a little-endian machine. A length
        /// above Int32.MaxValue fails the conversion and is rethrown.
        /// </summary>
        public static bool AddHeader(string path, eSectorBlockType type, long length)
        {
            if (File.Exists(path))
            {
                try
                {
                    List<byte> allbytes = new List<byte>();
                    allbytes.AddRange(File.ReadAllBytes(path));
                    allbytes.InsertRange(0, GetHeaderAfterWrite(type));
                    if (type == eSectorBlockType.iec_crc)
                    {
                        // for CRC or CRC_Backup files, we need to set the length of the stream in header
                        byte[] bytes = BitConverter.GetBytes(Convert.ToInt32(length));
                        allbytes[8] = bytes[0];
                        allbytes[9] = bytes[1];
                        allbytes[10] = bytes[2];
                        allbytes[11] = bytes[3];
                    }
                    File.WriteAllBytes(path, allbytes.ToArray());
                    return true;
                }
                catch (Exception ex)
                {
                    throw new Exception("FTP add header bytes: " + ex.Message);
                }
            }
            else
            {
                throw new Exception("FTP add header bytes: File " + path + " does not exist.");
            }
        }

        /// <summary>
        /// Pads the file with 0xFF up to size bytes; a file already that long or longer is
        /// rewritten unchanged, never truncated. A 920-byte file padded to 4096 gains 3176 bytes.
        /// </summary>
        public static bool AddTrailingEmptyBytes(string path, long size)
        {
            if (File.Exists(path))
            {
                try
                {
                    List<byte> allbytes = new List<byte>();
                    allbytes.AddRange(File.ReadAllBytes(path));
                    while (allbytes.Count < size)
                    {
                        allbytes.Add(0xFF);
                    }
                    File.WriteAllBytes(path, allbytes.ToArray());
                    return true;
                }
                catch (Exception ex)
                {
                    throw new Exception("FTP add trailing empty bytes: " + ex.Message);
                }
            }
            else
            {
                throw new Exception("FTP add trailing empty bytes: File " + path + " does not exist.");
            }
        }

        /// <summary>
        /// Drops the first header-length bytes without checking what they contain; a file shorter
        /// than the header makes RemoveRange throw, which is rewrapped.
        /// </summary>
        public static bool RemoveHeader(string path, eSectorBlockType type)
        {
            if (File.Exists(path))
            {
                try
                {
                    List<byte> allbytes = new List<byte>();
                    allbytes.AddRange(File.ReadAllBytes(path));
                    allbytes.RemoveRange(0, GetHeaderAfterWrite(type).Length);
                    File.WriteAllBytes(path, allbytes.ToArray());
                    return true;
                }
                catch (Exception ex)
                {
                    throw new Exception("FTP remove header bytes: " + ex.Message);
                }
            }
            else
            {
                throw new Exception("FTP remove header bytes: File " + path + " does not exist.");
            }
        }

        /// <summary>
        /// Works backwards from the end and stops at the first byte that is not 0xFF, so a file of
        /// only 0xFF becomes empty.
        /// </summary>
        public static bool RemoveTrailingEmptyBytes(string path)
        {
            if (File.Exists(path))
            {
                try
                {
                    var allbytes = File.ReadAllBytes(path);
                    List<byte> cutbytes = new List<byte>();
                    cutbytes.AddRange(allbytes);
                    // careful: 0xFF can be valid header! so be careful when removing headers
                    for (int i = allbytes.Length - 1; i >= 0; i--)
                    {
                        if (allbytes[i] == 0xFF) { cutbytes.RemoveAt(i); }
                        else { break; }
                    }
                    File.WriteAllBytes(path, cutbytes.ToArray());
                    return true;
                }
                catch (Exception ex)
                {
                    throw new Exception("FTP remove trailing empty bytes: " + ex.Message);
                }
            }
            else
            {
                throw new Exception("FTP remove trailing empty bytes: File " + path + " does not exist.");
            }
        }

        /// <summary>
        /// Same as the file overload but works on a copy of the stream's whole buffer, whatever its
        /// position, and returns a new stream; the input is not changed.
        /// </summary>
        public static MemoryStream AddHeader(MemoryStream Stream, eSectorBlockType type, long length)
        {
            try
            {
                List<byte> allbytes = new List<byte>();
                allbytes.AddRange(Stream.ToArray());
                allbytes.InsertRange(0, GetHeaderAfterWrite(type));
                // for CRC or CRC_Backup files, we need to set the length of the stream in header
                if (type == eSectorBlockType.iec_crc)
                {
                    byte[] bytes = BitConverter.GetBytes(Convert.ToInt32(length));
                    allbytes[8] = bytes[0];
                    allbytes[9] = bytes[1];
                    allbytes[10] = bytes[2];
                    allbytes[11] = bytes[3];
                }
                return new MemoryStream(allbytes.ToArray());
            }
            catch (Exception ex)
            {
                throw new Exception("FTP add header bytes: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns a new stream padded with 0xFF to size bytes; longer input is kept whole.
        /// </summary>
        public static MemoryStream AddTrailingEmptyBytes(MemoryStream Stream, long size)
        {
            try
            {
                List<byte> allbytes = new List<byte>();
                allbytes.AddRange(Stream.ToArray());
                while (allbytes.Count < size)
                {
                    allbytes.Add(0xFF);
                }
                return new MemoryStream(allbytes.ToArray());
            }
            catch (Exception ex)
            {
                throw new Exception("FTP add trailing empty bytes: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns a new stream without the first header-length bytes; input shorter than the
        /// header throws.
        /// </summary>
        public static MemoryStream RemoveHeader(MemoryStream Stream, eSectorBlockType type)
        {
            try
            {
                List<byte> allbytes = new List<byte>();
                allbytes.AddRange(Stream.ToArray());
                allbytes.RemoveRange(0, GetHeaderAfterWrite(type).Length);
                return new MemoryStream(allbytes.ToArray());
            }
            catch (Exception ex)
            {
                throw new Exception("FTP remove header bytes: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns a new stream with all trailing 0xFF bytes removed.
        /// </summary>
        public static MemoryStream RemoveTrailingEmptyBytes(MemoryStream Stream)
        {
            try
            {
                var allbytes = Stream.ToArray();
                List<byte> cutbytes = new List<byte>();
                cutbytes.AddRange(allbytes);
                // careful: 0xFF can be valid header! so be careful when removing headers
                for (int i = allbytes.Length - 1; i >= 0; i--)
                {
                    if (allbytes[i] == 0xFF) { cutbytes.RemoveAt(i); }
                    else { break; }
                }
                return new MemoryStream(cutbytes.ToArray());
            }
            catch (Exception ex)
            {
                throw new Exception("FTP remove trailing empty bytes: " + ex.Message);
            }
        }

        /// <summary>
        /// Uploads a three-character file under the sector-0 name, which SendFilesByFtp handles in
        /// its sector-0 mode. Every error is swallowed, so callers get no sign of failure.
        /// </summary>
        public static void SendReset()
        {
            try
            {
                string resetFilePath = Path.Combine(Cte.TempPath, cFILE0x1000_psi);
                using (StreamWriter sw = File.CreateText(resetFilePath))
                {
                    sw.Write("AAA");
                }
                SendFilesByFtp(new List<string>() { resetFilePath });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Downloads the sector-0 file up to five times and parses the first non-empty copy. It
        /// returns null if all five tries end without data and without error; if any try threw, the
        /// last error is rethrown wrapped.
        /// </summary>
        public static telvedor.Common.Sector0 GetSector0()
        {
            try
            {
                List<string> paths = new List<string>();
                string secPath = Path.Combine(Cte.TempPath, cFILE0x1000_psi);
                paths.Add(secPath);
                Exception lastError = null;
                for (int i = 0; i < 5; i++)
                {
                    try
                    {
                        // Deletes the previous copy so an old file cannot be parsed when the
                        // download brings nothing.
                        if (File.Exists(secPath)) { File.Delete(secPath); }
                        if (CreateFilesByFtp(paths) == 1)
                        {
                            if (File.Exists(secPath) && (new FileInfo(secPath).Length > 0))
                            {
                                using (Stream stream = File.OpenRead(secPath))
                                {
                                    telvedor.Common.Sector0 sec0 = new telvedor.Common.Sector0();
                                    sec0.readStream(stream);
                                    return sec0;
                                }
                            }
                        }
                    }
                    catch (Exception ex) { lastError = ex; }
                }
                if (lastError == null) { return null; } else { throw lastError; }
            }
            catch (System.Threading.ThreadAbortException)
            {
                // Thread aborts pass through unwrapped so the abort is not disguised as a read
                // error.
                throw;
            }
            catch (Exception ex)
            {
                throw new Exception("Could not retrieve Sector 0: " + ex.Message);
            }
        }


        /// <summary>
        /// Reads the passport without a test-IO definition, passing null to GetPassport.
        /// </summary>
        public static Mk5Passport GetPassportWithIncompleteTestIOs()
        {
            return GetPassport(null);
        }

        public static Mk5Passport GetPassport(ClsTc5 _Tc5)
        {
            // Fails fast when no controller address is set, before any download is tried.
            if (string.IsNullOrEmpty(ControllerIPAddress)) { throw new Exception("IP Address unknown!"); }
            try
            {
                var sec0 = GetSector0();
                if (sec0 == null) { return null; }

                // The passport is in the last flash sector, Sectors_flash - 1, taken from sector
                // 0.
                var secPath = Path.Combine(Cte.TempPath, string.Format(cSECT + "{0:000#}.dat", sec0.Sectors_flash - 1));
                List<string> paths = new List<string>();
                // With Sectors_flash of 64 this downloads SECT0063.dat alone into the temp folder.
                if (CreateFilesFromSectors(Cte.TempPath, sec0.Sectors_flash - 1, 1, out paths) != 1) { return null; }
                    if ((File.Exists(secPath)) && (new FileInfo(secPath).Length > 0))
                {
                    using (FileStream stream = new FileStream(secPath, FileMode.Open))
                    {
                        Mk5Passport passport = new Mk5Passport();
                        stream.Position = 0;
                        passport.FromStream(stream, _Tc5);
                        // A Format of 255 is treated as no passport and returns null.
                        if (passport.Format == 255) return null;
                        return passport;
                    }
                }
                return null;
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is logged and turned into null, so callers cannot tell a
                // missing passport from a read error.
                LogMessage(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Downloads the version file up to five times and returns the first copy that parses into
        /// at least one line. The last recorded reason is thrown when all tries fail.
        /// </summary>
        public static VersionData_OS GetVersion()
        {
            string error = string.Empty;
            List<string> paths = new List<string>();
            string versionPath = Path.Combine(Cte.TempPath, cVersion_dat);
            paths.Add(versionPath);
            for (int i = 0; i < 5; i++)
            {
                if (File.Exists(versionPath)) { File.Delete(versionPath); }
                // CreateFilesByFtp throws on most transfer failures, and such an exception leaves
                // this method at once instead of using the remaining tries.
                int result = CreateFilesByFtp(paths);
                if (result == 0) { error = "No OS Version file received."; }
                else if (result > 1) { error = "Only one OS Version file expected. " + result.ToString() + " files were received."; }
                else if ((result == 1) && (File.Exists(versionPath) && (new FileInfo(versionPath).Length > 0)))
                {
                    using (Stream stream = File.OpenRead(versionPath))
                    {
                        var os = new VersionData_OS();
                        os.init(stream);
                        if (os.lines.Count > 0)
                        {
                            return os;
                        }
                        else
                        { error = "OS Version file successfully received, but unsuccessfully interpreted. Stream length = " + stream.Length.ToString() + " bytes"; }
                    }
                }
            }
            if (string.IsNullOrEmpty(error)) { error = "Unable to retrieve OS Version file. Reason unknown."; }
            throw new Exception(error);
        }


        // communicates directly with the controller and may throw exceptions
        public static SectorStruct GetOdFromController(ClsMemoryMap MemoryMap)
        {
            List<string> DatFiles = new List<string>();
            List<string> SecFiles = new List<string>();
            string mergedDatFile = "";
            // Downloads the whole od2000 block, parses the first sector that yields indexes, then
            // applies the block's last sector as per-subindex changes to that result. For a block
            // covering 10–13, SECT0010 to SECT0012 are tried in turn and SECT0013 supplies the
            // changes.
            ClsSectorBlock OD = GetSectorBlock(MemoryMap, eSectorBlockType.od2000);
            int cnt = CreateAndMergeFilesFromSectorBlock(Cte.TempPath, MemoryMap, eSectorBlockType.od2000, false, out DatFiles, out SecFiles, out mergedDatFile);
            if (cnt == OD.Sectors)
            {
                SectorStruct result = null;
                // The loop stops one short of the last sector because that sector is parsed in
                // change mode, not as a full table.
                for (int i = OD.StartPos; i < (OD.StartPos + OD.Sectors - 1); i++)
                {
                    result = GetOdFromfile(cSECT + i.ToString("000#") + cDatExtension, false, null);
                    if ((result != null) && (result.indexes.Count > 0))
                    {
                        return GetOdFromfile(cSECT + (OD.StartPos + OD.Sectors - 1).ToString("000#") + cDatExtension, true, result);
                    }
                }
                throw new Exception("OD2000 contains 0 indexes");
            }
            throw new Exception("Only " + cnt.ToString() + " OD2000 sector(s) downloaded out of " + OD.Sectors.ToString());
        }

        /// <summary>
        /// Downloads the od2000_backup block and parses only its first sector as a full table; no
        /// change sector is applied.
        /// </summary>
        public static SectorStruct GetBackupOdFromController(ClsMemoryMap MemoryMap)
        {
            List<string> DatFiles = new List<string>();
            List<string> SecFiles = new List<string>();
            string mergedDatFile = "";
            ClsSectorBlock OD = GetSectorBlock(MemoryMap, eSectorBlockType.od2000_backup);
            int cnt = CreateAndMergeFilesFromSectorBlock(Cte.TempPath, MemoryMap, eSectorBlockType.od2000_backup, false, out DatFiles, out SecFiles, out mergedDatFile);
            if (cnt == OD.Sectors)
            {
                SectorStruct result = GetOdFromfile(cSECT + OD.StartPos.ToString("000#") + cDatExtension, false, null);
                if ((result != null) && (result.indexes.Count > 0))
                {
                    return result;
                }
                throw new Exception("OD2000_Backup contains 0 indexes");
            }
            throw new Exception("Failed to upload OD2000_Backup sector");
        }

        /// <summary>
        /// Downloads the od2000_specials block and parses only its first sector as a full table.
        /// </summary>
        public static SectorStruct GetSpecialspOdFromController(ClsMemoryMap MemoryMap)
        {
            List<string> DatFiles = new List<string>();
            List<string> SecFiles = new List<string>();
            string mergedDatFile = "";
            ClsSectorBlock OD = GetSectorBlock(MemoryMap, eSectorBlockType.od2000_specials);
            int cnt = CreateAndMergeFilesFromSectorBlock(Cte.TempPath, MemoryMap, eSectorBlockType.od2000_specials, false, out DatFiles, out SecFiles, out mergedDatFile);
            if (cnt == OD.Sectors)
            {
                SectorStruct result = GetOdFromfile(cSECT + OD.StartPos.ToString("000#") + cDatExtension, false, null);
                if ((result != null) && (result.indexes.Count > 0))
                {
                    return result;
                }
                throw new Exception("OD2000_Specials contains 0 indexes");
            }
            throw new Exception("Failed to upload OD2000_Specials sector");
        }

        /// <summary>
        /// Parses records of ushort subindex and ushort index, read little-endian by BinaryReader,
        /// while the index stays in 8192–12287. In normal mode the subindex field is a count n
        /// followed by n 4-byte values for subindexes 1…n; in change mode it names one subindex
        /// followed by one value. Errors are shown in a message box and the possibly partial or
        /// null result is returned.
        /// </summary>
        public static SectorStruct GetOdFromfile(string file, bool changeRecords, SectorStruct odSectorOriginal)
        {
            SectorStruct odSector = null;
            string errorMsg = "";
            try
            {
                string path = Path.Combine(Cte.TempPath, file);
                if (File.Exists(path))
                {
                    using (BinaryReader saveStream = new BinaryReader(File.OpenRead(path)))
                    {
                        odSector = changeRecords ? odSectorOriginal : new SectorStruct();
                        ushort subindex = saveStream.ReadUInt16();
                        ushort index = saveStream.ReadUInt16();
                        // A first index above 12287 marks a header: four more bytes are skipped so
                        // reading resumes at offset 8, the od2000 header length.
                        if (index > 12287)
                        {
                            saveStream.ReadBytes(4);
                            subindex = saveStream.ReadUInt16();
                            index = saveStream.ReadUInt16();
                        }
                        // Any index outside the range, such as 0xFFFF from 0xFF padding, ends
                        // parsing.
                        while (((index > 8191) && (index < 12288)))
                        {
                            // A subindex field of 0 carries no values, so nothing is read and the
                            // next record follows at once.
                            if (subindex != 0)
                            {
                                if (!odSector.indexes.ContainsKey(index))
                                {
                                    odSector.indexes.Add(index, new IxStruct());
                                }
                                if (changeRecords)
                                {
                                    if (!odSector.indexes[index].subindexes.ContainsKey(subindex))
                                    {
                                        odSector.indexes[index].subindexes.Add(subindex, new SIStruct());
                                    }
                                    odSector.indexes[index].subindexes[subindex].parentIndex = index;
                                    odSector.indexes[index].subindexes[subindex].subIndex = subindex;
                                    odSector.indexes[index].subindexes[subindex].data = saveStream.ReadBytes(4);
                                }
                                else
                                {
                                    // Example: the bytes 02 00 00 20 followed by 8 data bytes give
                                    // index 0x2000 with subindexes 1 and 2, four bytes each.
                                    for (ushort i = 1; i < (subindex + 1); i++)
                                    {
                                        if (odSector.indexes[index].subindexes.ContainsKey(i))
                                        {
                                            // A repeated subindex is recorded in the error text
                                            // and its data is overwritten by the later record.
                                            errorMsg = errorMsg + "Double SubIndex assignment error: Index " + index.ToString("X2") + ", SubIndex " + i.ToString() + "\n";
                                        }
                                        else
                                        {
                                            odSector.indexes[index].subindexes.Add(i, new SIStruct());
                                        }
                                        odSector.indexes[index].subindexes[i].parentIndex = index;
                                        odSector.indexes[index].subindexes[i].subIndex = i;
                                        odSector.indexes[index].subindexes[i].data = saveStream.ReadBytes(4);
                                    }
                                }
                            }
                            // Parsing stops when the stream is used up exactly after a record.
                            if (saveStream.BaseStream.Position >= saveStream.BaseStream.Length)
                            {
                                break;
                            }
                            subindex = saveStream.ReadUInt16();
                            index = saveStream.ReadUInt16();
                        }
                    }
                }
                else
                {
                    throw new Exception("Get OD2000 failed. Path does not exist: " + path);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Get OD2000 Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (!string.IsNullOrEmpty(errorMsg))
                {
                    MessageBox.Show(errorMsg);
                }
            }
            return odSector;
        }

        /// <summary>
        /// Serializes the table and writes it over the od2000 block; failures show a message box
        /// whatever NoMessageBoxes says and return false.
        /// </summary>
        public static bool SendOdToController(ClsMemoryMap MemoryMap, SectorStruct OD)
        {
            try
            {
                if (WriteStreamToSectorBlock(OD.GetStream(), MemoryMap, eSectorBlockType.od2000) > 0)
                {
                    return true;
                }
                throw new Exception("Failed to write OD2000");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Write OD2000", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Same as SendOdToController but writes the od2000_backup block.
        /// </summary>
        public static bool SendBackupOdToController(ClsMemoryMap MemoryMap, SectorStruct OD)
        {
            try
            {
                if (WriteStreamToSectorBlock(OD.GetStream(), MemoryMap, eSectorBlockType.od2000_backup) > 0)
                {
                    return true;
                }
                throw new Exception("Failed to write OD2000_Backup");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Write OD2000_Backup", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Same as SendOdToController but writes the od2000_specials block.
        /// </summary>
        public static bool SendSpecialsOdToController(ClsMemoryMap MemoryMap, SectorStruct OD)
        {
            try
            {
                if (WriteStreamToSectorBlock(OD.GetStream(), MemoryMap, eSectorBlockType.od2000_specials) > 0)
                {
                    return true;
                }
                throw new Exception("Failed to write OD2000_Specials");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Write OD2000_Specials", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Downloads the iec_crc block and reads bytes 8–11 of its first sector as an Int32 in
        /// BitConverter byte order: the length field that AddHeader writes.
        /// </summary>
        public static int GetCRCLength(ClsMemoryMap MemoryMap)
        {
            List<string> DatFiles = new List<string>();
            List<string> SecFiles = new List<string>();
            if (CreateFilesFromSectorBlock(Cte.TempPath, MemoryMap, eSectorBlockType.iec_crc, false, out DatFiles, out SecFiles) > 0)
            {
                var bytes = File.ReadAllBytes(DatFiles[0]);
                if (bytes.Length >= 12)
                {
                    return BitConverter.ToInt32(new byte[4] { bytes[8], bytes[9], bytes[10], bytes[11] }, 0);
                }
                throw new Exception("Could not retrieve the CRC length: No data received");
            }
            throw new Exception("Could not retrieve the CRC length: No data received");
        }

        /// <summary>
        /// Tests a login to another controller and network card under the write lock, with message
        /// boxes off, then restores the previous addresses and flag. A successful test leaves the
        /// shared client logged in to ip.
        /// </summary>
        public static bool Login(string ip, string nic)
        {
            Lock.EnterWriteLock();
            var msgs = NoMessageBoxes;
            var originalIp = ControllerIPAddress;
            var originalNic = NetworkCardIPAddress;
            try
            {
                NoMessageBoxes = true;
                ControllerIPAddress = ip;
                NetworkCardIPAddress = nic;
                return InitFTPclient().success;
            }
            catch
            {
                return false;
            }
            finally
            {
                NoMessageBoxes = msgs;
                ControllerIPAddress = originalIp;
                NetworkCardIPAddress = originalNic;
                Lock.ExitWriteLock();
            }
        }

        /// <summary>
        /// One subindex entry; data holds the bytes read or written for it, 4 bytes when parsed by
        /// GetOdFromfile.
        /// </summary>
        public class SIStruct
        {
            public ushort parentIndex;
            public ushort subIndex;
            public byte[] data;
        }

        /// <summary>
        /// Subindexes sorted by number, so GetStream writes their data in ascending order.
        /// </summary>
        public class IxStruct
        {
            public SortedList<ushort, SIStruct> subindexes = new SortedList<ushort, SIStruct>();
        }

        /// <summary>
        /// Indexes sorted by number; GetStream writes them in ascending order.
        /// </summary>
        public class SectorStruct
        {
            public SortedList<ushort, IxStruct> indexes = new SortedList<ushort, IxStruct>();

            /// <summary>
            /// Writes each index as a ushort count of its subindexes, the ushort index, then each
            /// subindex's data, the layout GetOdFromfile reads in normal mode. Because only the
            /// count is stored, subindexes {1, 3} read back as 1 and 2. The stream is returned
            /// positioned at its end.
            /// </summary>
            public MemoryStream GetStream()
            {
                MemoryStream Stream = new MemoryStream();
                foreach (var index in indexes)
                {
                    Stream.Write(BitConverter.GetBytes((ushort)index.Value.subindexes.Count), 0, 2);
                    Stream.Write(BitConverter.GetBytes(index.Key), 0, 2);
                    foreach (var subindex in index.Value.subindexes)
                    {
                        Stream.Write(subindex.Value.data, 0, subindex.Value.data.Length);
                    }
                }
                return Stream;
            }
        }


        /// <summary>
        /// Arguments are the number of files in the current batch and the number handled so far;
        /// raised after each deleted, uploaded or downloaded file.
        /// </summary>
        public delegate void delSectorHandled(int SectorsToHandle, int HandledSectors);
        public static event delSectorHandled eSectorHandled;
    }
}
