/*
 * Holds one log entry, reads it from a binary stream and writes it back in the same field order,
 * and turns short comment codes into readable text. The reading constructor and AddToStream must
 * keep one sequence: format byte, Int32, two UInt16 values, program byte, version string, tick
 * count, comment string. User is not part of that sequence.
 */
using System;
using System.IO;

namespace obritia.be.Mk5LibCom
{
    [Serializable]
    public class Mk5PassportLog
    {
        const byte CurrFormat = 0;

        public byte Format { get; set; }
        public Int32 Dc5Version { get; set; }
        public UInt16 Tc5Edition { get; set; }
        public UInt16 Tc5Revision { get; set; }
        public ePasspProgram Program { get; set; }
        public string ProgramVersion { get; set; }
        /// <summary>
        /// Set only by the two constructors: the current time for new entries, or the stored ticks
        /// when read.
        /// </summary>
        public DateTime Time { get; private set; }
        public string Comment { get; set; }
        public string User { get; internal set; }

        public string FullComment
        {
            get
            {
                // Checked before the switch, so an empty comment for this program gets this text
                // rather than the default branch.
                if (Program == ePasspProgram.IText_Dl && Comment == "")
                    return "Changed info screen text";

                switch (Comment)
                {
                    case "[DL] N":
                        return "Quick Download [novice]";
                    case "[DL] E":
                        return "Quick Download [expert]";
                    case "Lic":
                        return "Download of licence file";
                    case "ci":
                        return "Change of info text on controller";
                    case "syncMk5clk":
                        return "Sync of mk5 clock with PC clock";
                    case "uc":
                        return "Download of new countervalues";
                    case "[DL] ESCC":
                        return "Quick Download [ES compressor commissioning]";
                    case "[DL] ESDC":
                        return "Quick Download [ES dryer commissioning]";
                    case "[DL] ECOCC":
                        return "Quick Download [ECO compressor commissioning]";
                    case "[DL] ECODC":
                        return "Quick Download [ECO dryer commissioning]";
                    case "[DL] GWC":
                        return "Quick Download [Gateway commissioning]";
                    // Unmatched comments have their tags replaced in place; for example "[UL]
                    // params" becomes "Upload  params", with two spaces, because the tag's own
                    // trailing space is kept.
                    default:
                        return Comment.Replace("[ul]", "Upload ").Replace("[UL]", "Upload ")
                            .Replace("[dl]", "Download ").Replace("[DL]", "Download ").Replace("[CRC]", "Remote Control ");
                }
            }
        }


        /// <summary>
        /// Expects the exact layout AddToStream writes; a short stream makes the BinaryReader throw
        /// partway through.
        /// </summary>
        internal Mk5PassportLog(BinaryReader br)
        {
            Format = br.ReadByte();
            Dc5Version = br.ReadInt32();
            Tc5Edition = br.ReadUInt16();
            Tc5Revision = br.ReadUInt16();
            Program = (ePasspProgram)br.ReadByte();
            ProgramVersion = br.ReadString();
            // Rebuilding from ticks alone gives a DateTime whose Kind is Unspecified, even though
            // new entries use local time.
            Time = new DateTime(br.ReadInt64());
            Comment = br.ReadString();
        }

        public Mk5PassportLog()
        {
            Time = DateTime.Now;
        }

        /// <summary>
        /// ProgramVersion and Comment must be non-null here, since BinaryWriter.Write(string)
        /// rejects null.
        /// </summary>
        public void AddToStream(BinaryWriter bw)
        {
            bw.Write(Format);
            bw.Write(Dc5Version);
            bw.Write(Tc5Edition);
            bw.Write(Tc5Revision);
            bw.Write((byte)Program);
            bw.Write(ProgramVersion);
            bw.Write(Time.Ticks);
            bw.Write(Comment);
        }
    }
}
