/*
 * Runs a licence update on a controller by combining a chosen connection, Mk5FtpSender sector
 * access and UDP commands. ConnectToController stores the chosen settings in the static
 * ConnectionSettings, and the UDP helpers read them to build a new sender on every call, so a
 * successful connect must come first. Other helpers read the MAC address from a licence file or
 * from sector 0, read an 8-byte drive identifier with retries, write or erase the licence sector
 * block, log to the passport, and switch the controller between the inoperative and operative
 * states. Deriving from LicenceDownload makes MacAddressesMatch available for comparing the two
 * MAC addresses.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.Common;
using telvedor.Ixnera;
using telvedor.sql;
using obritia.be.Mk5msg;
using System.Threading.Tasks;

namespace Main {
    public class LicenseDownloadSector : LicenceDownload {
        /// <summary>
        /// Shared static state, null until ConnectToController succeeds; the UDP helpers use it
        /// without a null check, so they require a prior successful connect.
        /// </summary>
        public static ClsConnSetts ConnectionSettings { get; set; }

        public static bool ConnectToController(string networkCardName, string controllerIpAddress) {
            // The result is stored even when null, so a cancelled choice also clears any earlier
            // settings.
            ConnectionSettings = FrmSelectControllerAndNIC.AskController(networkCardName, controllerIpAddress);
            if (null == ConnectionSettings) {
                return false;
            }
            return true;
        }

        public static Mk5Passport GetPassport() {
            if (null == ConnectionSettings) {
                return null;
            }

            // These are static Mk5FtpSender settings, so the values stay in effect after this
            // call; GetPassport is the only method here that copies ConnectionSettings into them.
            Mk5FtpSender.NoMessageBoxes = true;
            Mk5FtpSender.ControllerIPAddress = ConnectionSettings.ControllerIp;
            Mk5FtpSender.NetworkCardIPAddress = ConnectionSettings.CardIp;

            return Mk5FtpSender.GetPassportWithIncompleteTestIOs();
        }

        public static async Task<bool> IsControllerResponsiveAsync() {
            // A fresh sender is built on each call; the card IP is looked up from the card name
            // instead of being taken from CardIp.
            Mk5UdpSender udp = new Mk5UdpSender {
                ControllerIP = ConnectionSettings.ControllerIp,
                NetworkCardIP = ScanListener.GetIpOfNetworkCard(ConnectionSettings.CardName).ToString()
            };

            eMk5MainLoop status = await udp.GetStatusAsync();
            // Any non-zero main-loop status counts as responsive.
            return ((uint)status != 0);
        }

        /// <summary>
        /// Requires ConnectionSettings; the downloadable check itself is left to the sender.
        /// </summary>
        public static async Task<bool> IsControllerDownloadableAsync()
        {
            Mk5UdpSender udp = new Mk5UdpSender
            {
                ControllerIP = ConnectionSettings.ControllerIp,
                NetworkCardIP = ScanListener.GetIpOfNetworkCard(ConnectionSettings.CardName).ToString()
            };

            return await udp.IsControllerDownloadableAsync();
        }

        /// <summary>
        /// Returns the serialnr attribute of a root element named licence, or an empty string when
        /// the root has another name or lacks that attribute; a missing or malformed file makes
        /// XDocument.Load throw.
        /// </summary>
        public static string GetMacAddressFromLicenseFile(string filename) {
            XDocument licence = XDocument.Load(filename);
            if (null == licence) {
                return "";
            }

            XElement stdLic = licence.Elements("licence").SingleOrDefault();
            if (null == stdLic) {
                return "";
            }

            XAttribute at_MacAdress = stdLic.Attributes("serialnr").SingleOrDefault();
            if (null == at_MacAdress) {
                return "";
            }

            return at_MacAdress.Value;
        }

        /// <summary>
        /// Returns an empty string when GetSector0 yields null.
        /// </summary>
        public static string GetMacAddressFromController() {
            Sector0 sector0 = Mk5FtpSender.GetSector0();
            if (null == sector0) {
                return "";
            }

            return sector0.MAC_address;
        }

        /// <summary>
        /// Builds an 8-byte identifier from the first four bytes of sub-index 18 (bytes 0-3) and
        /// sub-index 19 (bytes 4-7) of index 0x3021. An all-zero result counts as not yet read, so
        /// up to retries attempts are made, with a one-second pause after each attempt that still
        /// leaves zeros. With retries 3 and no data, three read pairs and three pauses happen
        /// before the zeros are returned. Retries of 0 or less, or a null sender, also give all
        /// zeros.
        /// </summary>
        public static async Task<byte[]> GetDriveIdentifierFromControllerAsync(Mk5UdpSender udpSender, int retries)
        {
            byte[] driveIdentifier = new byte[8];

            int attempt = 0;
            // Check if all bytes are zero (invalid data)
            while (attempt < retries && driveIdentifier.All(b => b == 0))
            {
                attempt++;

                if (udpSender == null)
                {
                    return driveIdentifier;
                }

                // Read both sub-indices one after the other
                Mk5UdpMessage sdo3021si18 = await udpSender.ReadSubIndexAsync(0x3021, 18);
                Mk5UdpMessage sdo3021si19 = await udpSender.ReadSubIndexAsync(0x3021, 19);

                // Check if both messages are valid
                if (sdo3021si18 != null && sdo3021si18.RecordsAreUsable &&
                    sdo3021si19 != null && sdo3021si19.RecordsAreUsable)
                {
                    byte[] sdoIndex3021subIndex18bytes = sdo3021si18.Records[0].byteValues;
                    byte[] sdoIndex3021subIndex19bytes = sdo3021si19.Records[0].byteValues;

                    // Each byteValues array must hold at least four bytes, or BlockCopy throws.
                    Buffer.BlockCopy(sdoIndex3021subIndex18bytes, 0, driveIdentifier, 0, 4);
                    Buffer.BlockCopy(sdoIndex3021subIndex19bytes, 0, driveIdentifier, 4, 4);
                }

                // If all bytes are still zero, wait before retrying
                if (driveIdentifier.All(b => b == 0))
                {
                    await Task.Delay(1000); // Wait 1 second before retrying
                }
            }

            return driveIdentifier;
        }

        /// <summary>
        /// Requires ConnectionSettings; true only when the controller reports Inoperative after the
        /// MakeInOp command.
        /// </summary>
        public static async Task<bool> SetControllerInoperativeAsync() {
            Mk5UdpSender udp = new Mk5UdpSender {
                ControllerIP = ConnectionSettings.ControllerIp,
                NetworkCardIP = ScanListener.GetIpOfNetworkCard(ConnectionSettings.CardName).ToString()
            };

            eMk5MainLoop result = await udp.SendCommandAndWaitOnAsync(eMk5Cmd.MakeInOp, eMk5MainLoop.Inoperative);
            return result == eMk5MainLoop.Inoperative;
        }

        /// <summary>
        /// Copies the licence file into Cte.TempPath, overwriting any file of the same name. It
        /// then writes that copy with erase-on-write into the licenses sector block of the memory
        /// map chosen by the passport's Memorymapcode. Returns false only when no passport can be
        /// read.
        /// </summary>
        public static bool DownloadLicense(string filename, ClsDc5 datacore) {
            Mk5Passport passport = Mk5FtpSender.GetPassport(null);
            if (null == passport) {
                return false;
            }

            File.Copy(filename, Path.Combine(Cte.TempPath, Path.GetFileName(filename)), true);
            // eraseOnwrite is static and stays set after this call.
            Mk5FtpSender.eraseOnwrite = true;
            Mk5FtpSender.WriteMergedFileToSectorBlock(Path.Combine(Cte.TempPath, Path.GetFileName(filename)), datacore.MemoryMaps[passport.Memorymapcode], eSectorBlockType.licenses);
            return true;
        }

        /// <summary>
        /// Erases the licenses sector block of the passport's memory map. LicenceDataLength changes
        /// only on the passport object read here; the stored passport is written by UpdatePassport,
        /// which sets the length from its filename argument.
        /// </summary>
        public static bool RemoveLicense(ClsDc5 datacore) {
            Mk5Passport passport = Mk5FtpSender.GetPassport(null);
            if (null == passport) {
                return false;
            }

            Mk5FtpSender.EraseSectorBlock(datacore.MemoryMaps[passport.Memorymapcode], eSectorBlockType.licenses);
            passport.LicenceDataLength = 0;

            return true;
        }

        /// <summary>
        /// Reads the passport and appends a log entry with the comment, program, datacore version
        /// and textcore edition and revision. It then writes the serialized passport with
        /// erase-on-write into the passport sector block.
        /// </summary>
        public static bool UpdatePassport(string comment, ePasspProgram program, string programVersion, string filename, ClsDc5 datacore, ClsTc5 textcore) {
            Mk5Passport passport = Mk5FtpSender.GetPassport(null);
            if (null == passport) {
                return false;
            }

            passport.AddLog(new Mk5PassportLog {
                Comment = comment,
                Dc5Version = datacore.History.Version,
                Program = program,
                ProgramVersion = programVersion,
                Tc5Edition = (ushort)textcore.Info.Edition,
                Tc5Revision = (ushort)textcore.Info.Revision
            });
            if (!string.IsNullOrWhiteSpace(filename)) {
                // The licence length is the file's size in bytes; a blank filename records 0, as
                // after RemoveLicense.
                passport.LicenceDataLength = (uint)new FileInfo(filename).Length;
            } else {
                passport.LicenceDataLength = 0;
            }

            Mk5FtpSender.eraseOnwrite = true;
            Mk5FtpSender.WriteStreamToSectorBlock(passport.ToStream(), datacore.MemoryMaps[passport.Memorymapcode], eSectorBlockType.passport);

            return true;
        }
	
	    /// <summary>
	    /// Requires ConnectionSettings; the result is whatever MakeOperativeAsync returns when
	    /// called with true.
	    /// </summary>
	    public static async Task<bool> SetControllerOperativeAsync() {
            Mk5UdpSender udp = new Mk5UdpSender {
                ControllerIP = ConnectionSettings.ControllerIp,
                NetworkCardIP = ScanListener.GetIpOfNetworkCard(ConnectionSettings.CardName).ToString()
            };

            return await udp.MakeOperativeAsync(true);
        }
    }
}
