using System;
using System.Linq;
using System.Xml.Serialization;

namespace telvedor.Common.ProductLicence
{
    /// <summary>
    /// An SDO licence (.xlic file, or the answer of the licence service): four licence bytes and
    /// four checksum bytes, written together into a free pair of subindexes of object 0x3200, for
    /// the controller with the MAC address given. The bytes are kept as hexadecimal text.
    /// </summary>
    [XmlRoot("SdoLicence")]
    public class SdoLicenceModelBase
    {
        public string LicenceString { get; set; } = string.Empty;

        public string CheckSumString { get; set; } = string.Empty;

        public string MacAddressString { get; set; } = string.Empty;

        [XmlIgnore]
        public byte[] Licence
        {
            get => FromHex(LicenceString);
            set => LicenceString = ToHex(value);
        }

        [XmlIgnore]
        public byte[] CheckSum
        {
            get => FromHex(CheckSumString);
            set => CheckSumString = ToHex(value);
        }

        private static string ToHex(byte[] bytes) => bytes == null ? string.Empty : string.Concat(bytes.Select(b => b.ToString("X2")));

        private static byte[] FromHex(string hex) =>
            Enumerable.Range(0, (hex ?? string.Empty).Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
    }
}
