/*
 * Compares MAC address strings and handles licences stored in SDO sub-indexes of a controller
 * reached over UDP. A licence model can be loaded from an XML file. Sub-indexes 1 to 250 of index
 * 12800 can be zeroed, and a licence with its checksum can be stored in the first free pair of
 * those sub-indexes. Zeroing and downloading use the same odd/even pairing, so a pair cleared by
 * WriteAllZerosToSdoLicence is one that DownloadLicenseAsync treats as free.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Serialization;
using obritia.be.Mk5LibCom;
using obritia.be.Mk5msg;
using telvedor;
using telvedor.Common;
using telvedor.Common.ProductLicence;
using telvedor.Ixnera;
using telvedor.sql;

namespace Main
{
    public class LicenceDownload
    {
        /// <summary>
        /// Compares two MAC strings ignoring separators, letter case and any leading or trailing
        /// zeros; for example "00-1A-2B-00" reduces to "1A2B" and so matches "1a:2b".
        /// </summary>
        public static bool MacAddressesMatch(string macAddress1, string macAddress2)
        {
            // Check if any of the two strings is null or empty or whitespace
            if (string.IsNullOrWhiteSpace(macAddress1) || string.IsNullOrWhiteSpace(macAddress2))
            {
                return false;
            }

            // Remove non alphanumeric characters and trim zero's
            String sString1 = Regex.Replace(macAddress1, "[^0-9a-fA-F]", "").Trim('0');
            String sString2 = Regex.Replace(macAddress2, "[^0-9a-fA-F]", "").Trim('0');

            return 0 == String.Compare(sString1, sString2, true);
        }
    }

    public static class LicenseDownloadSDO
    {
        public static SdoLicenceModelBase GetLicenceFromFile(string location)
        {
            // When location is empty or its directory does not exist, an empty default model is
            // returned instead of an exception.
            if (!string.IsNullOrEmpty(location) && Directory.Exists(Path.GetDirectoryName(location)))
            {
                XmlSerializer ser = new XmlSerializer(typeof(SdoLicenceModelBase));

                using (FileStream fs = new FileStream(location, FileMode.Open))
                {
                    return (SdoLicenceModelBase)ser.Deserialize(fs);
                }
            }

            return new SdoLicenceModelBase();
        }


        /// <summary>
        /// Writes 0 to every sub-index of index 12800 and waits for the controller to report
        /// Operative after each write before sending the next; the token is passed only to those
        /// status waits.
        /// </summary>
        public static async Task WriteAllZerosToSdoLicence(Mk5UdpSender udpSender, CancellationToken token)
        {
            // Loop to update all 250 records
            for (byte subIdx = 1; subIdx <= 250; subIdx += 2)
            {
                // subIdx takes 1, 3, ..., 249, and with subIdx + 1 every sub-index from 1 to 250
                // is written; the step to 251 ends the loop before the byte counter could wrap.
                await udpSender.WriteSubIndexAsync(12800, subIdx, 0);
                await udpSender.WaitOnStatusAsync(eMk5MainLoop.Operative, token);

                await udpSender.WriteSubIndexAsync(12800, (byte)(subIdx + 1), 0);
                await udpSender.WaitOnStatusAsync(eMk5MainLoop.Operative, token);
            }
        }


        /// <summary>
        /// Scans the pairs (1,2), (3,4) ... (249,250) of index 0x3200 (the same value as 12800) and
        /// stops at the first pair whose reads both succeed with a first record of 0. The odd
        /// sub-index receives the first four licence bytes and the even one the first four checksum
        /// bytes, so both arrays need at least four bytes. The result is true only when both write
        /// replies are usable, and the first free pair ends the scan either way.
        /// </summary>
        public static async Task<bool> DownloadLicenseAsync(Mk5UdpSender udpSender, byte[] licence, byte[] checkSum)
        {
            for (byte subIdx = 1; subIdx <= 250; subIdx += 2)
            {
                // Read two consecutive sub-indexes (current and next)
                Mk5UdpMessage[] testSectorResults = new Mk5UdpMessage[2];
                testSectorResults[0] = await udpSender.ReadSubIndexAsync(12800, subIdx);
                testSectorResults[1] = await udpSender.ReadSubIndexAsync(12800, (byte)(subIdx + 1));

                // Check if both sub-indexes are unused (indicating available space)
                if (testSectorResults[0]?.RecordsAreUsable == true && testSectorResults[1]?.RecordsAreUsable == true &&
                    testSectorResults[0].Records[0].UInt32Data == 0 && testSectorResults[1].Records[0].UInt32Data == 0)
                {
                    // Download the license and checksum into the available slots
                    Mk5UdpMessage Result1 = await udpSender.CreateMessageAndSendAsync(ePsiFunc.Question, eACFunc.write, 0x3200,
                        subIdx,
                        licence[0], licence[1], licence[2], licence[3]);

                    Mk5UdpMessage Result2 = await udpSender.CreateMessageAndSendAsync(ePsiFunc.Question, eACFunc.write, 0x3200,
                        (byte)(subIdx + 1),
                        checkSum[0], checkSum[1], checkSum[2], checkSum[3]);

                    return (Result1?.RecordsAreUsable == true && Result2?.RecordsAreUsable == true);
                }
            }

            return false; // No free pair of sub-indexes found
        }
    }
}
