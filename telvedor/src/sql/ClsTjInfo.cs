/*
 * Holds one info row: a target language code, several source language codes, contact and comment
 * text, a database version string, and four base and four extended font IDs. Plain fields pass to
 * and from the row base class as a string array ordered like ParamNames. The list of Unicode code
 * points is handled separately as the binary parameter bin_Unicodes: it is read on first access
 * and saved each time it is assigned.
 */
#pragma warning disable CS1591

using System;
using System.Collections.Generic;
using System.Windows.Forms;

// ReSharper disable InconsistentNaming
namespace telvedor.sql
{
    public class ClsTjInfo : aClsSqlRow
    {
        private List<ushort> m_Unicodes;
        public string LangCode = "";
        public string[] SourceLangCodes = new string[] { };
        public string Comment = "";
        public string EMail = "";
        public string RequestedBy = "";
        public string Telephone = "";
        public string DB_Version = "";
        /// <summary>
        /// Both font arrays always hold four entries. The Parameters setter writes into these same
        /// arrays rather than replacing them.
        /// </summary>
        public byte[] BaseFontIDs = new byte[4];
        public byte[] ExtFontIDs = new byte[4];

        #region aClsSqlRow
        internal override string[] ParamNames =>
            new[]
            {
                "Lang",
                "SourceLang",
                "Comment",
                "EMail",
                "RequestBy",
                "Tel",
                "DB_Version",
                "BaseFnt0", "BaseFnt1", "BaseFnt2", "BaseFnt3",
                "ExtFnt0", "ExtFnt1", "ExtFnt2", "ExtFnt3",
                "bin_Unicodes"
            };

        internal override string[] Parameters
        {
            get
            {
                var sSL = "";
                // The codes are joined with newlines and trailing line breaks are trimmed:
                // {"de","fr"} gives "de\nfr". The setter splits on '\n' again, so an empty value
                // comes back as a single empty code.
                foreach (var t in SourceLangCodes) sSL += t + "\n";
                sSL = sSL.TrimEnd(new[] { '\n', '\r' });
                // The final bin_Unicodes slot is null because the code points are written through
                // TryToSaveBinParam in the Unicodes setter instead.
                return new[]
                       {
                           LangCode,
                           sSL,
                           Comment,
                           EMail,
                           RequestedBy,
                           Telephone,
                           DB_Version,
                           BaseFontIDs[0].ToString(), BaseFontIDs[1].ToString(), BaseFontIDs[2].ToString(),
                           BaseFontIDs[3].ToString(),
                           ExtFontIDs[0].ToString(), ExtFontIDs[1].ToString(), ExtFontIDs[2].ToString(),
                           ExtFontIDs[3].ToString(),
                           null
                       };
            }
            set
            {
                LangCode = value[0];
                SourceLangCodes = value[1].Split(new[] { '\n' });
                Comment = value[2];
                EMail = value[3];
                RequestedBy = value[4];
                Telephone = value[5];
                DB_Version = value[6];
                // An empty font ID defaults to 1. Any other value must parse as a byte in 0 to
                // 255, or Convert.ToByte throws.
                BaseFontIDs[0] = value[7] == "" ? (byte)1 : Convert.ToByte(value[7]);
                BaseFontIDs[1] = value[8] == "" ? (byte)1 : Convert.ToByte(value[8]);
                BaseFontIDs[2] = value[9] == "" ? (byte)1 : Convert.ToByte(value[9]);
                BaseFontIDs[3] = value[10] == "" ? (byte)1 : Convert.ToByte(value[10]);
                ExtFontIDs[0] = value[11] == "" ? (byte)1 : Convert.ToByte(value[11]);
                ExtFontIDs[1] = value[12] == "" ? (byte)1 : Convert.ToByte(value[12]);
                ExtFontIDs[2] = value[13] == "" ? (byte)1 : Convert.ToByte(value[13]);
                ExtFontIDs[3] = value[14] == "" ? (byte)1 : Convert.ToByte(value[14]);
            }
        }
        #endregion

        public List<ushort> Unicodes
        {
            get
            {
                try
                {
                    // The binary parameter is read once and then cached in m_Unicodes. Later reads
                    // do not go back to the row.
                    if (m_Unicodes == null)
                        m_Unicodes = new List<ushort>(
                            Convert2.ToUshortArray(
                                TryToReadBinParam("bin_Unicodes")));
                }
                catch
                {
                    MessageBox.Show("Unicodes of basiccharactermap are not included!!! (old tj5 format?)");
                    // This goes through the setter, so after a failed read an empty list is cached
                    // and also saved as bin_Unicodes.
                    Unicodes = new List<ushort>();
                }

                return m_Unicodes;
            }

            set
            {
                m_Unicodes = value;
                // The cache is updated first, and the saved bytes are built from that new list.
                TryToSaveBinParam("bin_Unicodes", Convert2.ToByteArray(Unicodes.ToArray()));
            }
        }
    }
}
#pragma warning restore CS1591
