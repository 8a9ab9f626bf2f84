/*
 * Describes one contiguous run of sectors in a memory map: its start sector, sector count, usage
 * type, download flag and read/write access. A block is either created at a start position as a
 * writable spare, or read from a "Block" XML element; ToXml writes the same attributes back. The
 * ReadWrite attribute is read and written only when the Dc5 format is 16 or higher. Length and
 * uniqueness are computed from the parent map's sector size and layout, so Parent must be set
 * before those properties are read.
 */
using System;
using System.Linq;
using System.Xml;

namespace telvedor.Ixnera
{
    #region ClsSectorBlock

    public class ClsSectorBlock
    {
        #region Private variables

        public ClsMemoryMap Parent;

        #endregion

        #region Public Properties

        public int StartPos = -1;
        public int Sectors = 1;

        /// <summary>
        /// The reference on what this sector's content shall be used for. ('Nothing' for a unknow usage.).
        /// </summary>
        private eSectorBlockType m_Blocktype;

        public enum eReadWriteAccess
        {
            Read = 0,
            Write = 1
        }

        public bool Download;

        public eSectorBlockType Blocktype
        {
            get { return m_Blocktype; }
            set
            {
                // Changing a block away from spare marks it for download. Changing it back to
                // spare leaves Download unchanged.
                if (Blocktype == eSectorBlockType.spare && value != eSectorBlockType.spare)
                {
                    Download = true;
                }
                m_Blocktype = value;
            }
        }

        public int BlockLength
        {
            get
            {
                // Sectors times the parent's sector size. For example, 3 sectors of 4096 bytes
                // give 12288 bytes.
                return (this.Sectors * Parent.SectorSize);
            }
        }

        public bool IsUnique
        {
            get
            {
                foreach (ClsSectorBlock item in Parent.LayOut)
                {
                    // Blocks are compared by reference, so only other blocks in the layout count.
                    // Spare blocks are checked the same way as any other type.
                    if ((this != item) && (Blocktype == item.Blocktype)) { return false; }
                }
                return true;
            }
        }

        public int NextAvailableSector
        {
            // The exclusive end of the block. For example, StartPos 4 with 2 sectors gives 6, the
            // first sector after it.
            get { return StartPos + Sectors; }
        }

        public eReadWriteAccess ReadWriteAccess;
        #endregion

        #region Private Variables

        private ClsDc5 Dc5;

        #endregion

        #region Public Methods

        #region Constructor

        /// <summary>
        /// Create a new instance of Memory Map block that starts at the defined position.
        /// </summary>
        /// <param name="_StartPos">Block start sector position</param>
        public ClsSectorBlock(int _StartPos, ClsMemoryMap _MemMap, ClsDc5 _Dc5)
        {
            StartPos = _StartPos;
            Parent = _MemMap;
            Dc5 = _Dc5;
            // Set through the property, so the spare-to-other download rule applies from the
            // start.
            Blocktype = eSectorBlockType.spare;
            ReadWriteAccess = eReadWriteAccess.Write;
        }

        #endregion

        #endregion

        #region Internal Methods
        internal ClsSectorBlock(System.Xml.XmlNode Node, ClsMemoryMap _MemMap, ClsDc5 _Dc5)
        {
            Parent = _MemMap;
            Dc5 = _Dc5;
            // Each attribute must be present on the node. Enum.Parse throws on a type name the
            // enum does not define.
            StartPos = Convert.ToInt32(Node.Attributes["Start"].Value);
            Sectors = Convert.ToInt32(Node.Attributes["Sectors"].Value);
            Blocktype = (eSectorBlockType)Enum.Parse(typeof(eSectorBlockType), Node.Attributes["Type"].Value);
            // Read after Blocktype, so the stored flag overrides any download flag that the
            // Blocktype setter raised.
            Download = Convert.ToBoolean(Node.Attributes["dl"].Value);
            if (Dc5.Dc5_Format >= 16)
            {
                ReadWriteAccess = (eReadWriteAccess)Convert.ToByte(Node.Attributes["ReadWrite"].Value);
            }
            else
            {
                ReadWriteAccess = eReadWriteAccess.Write;
            }
        }

        internal XmlNode ToXml(XmlDocument Doc, string ns, int _Dc5Format)
        {
            XmlNode n = Doc.CreateElement("Block", ns);
            XmlAttribute att1 = Doc.CreateAttribute("Start");
            XmlAttribute att2 = Doc.CreateAttribute("Sectors");
            XmlAttribute att3 = Doc.CreateAttribute("Type");
            XmlAttribute att4 = Doc.CreateAttribute("dl");

            att1.Value = StartPos.ToString();
            att2.Value = Sectors.ToString();
            att3.Value = Blocktype.ToString();
            att4.Value = Download.ToString();

            n.Attributes.Append(att1);
            n.Attributes.Append(att2);
            n.Attributes.Append(att3);
            n.Attributes.Append(att4);

            // Uses the target format passed in, not the loaded Dc5's format, so writing for an
            // older format drops the access setting.
            if (_Dc5Format >= 16)
            {
                XmlAttribute att5 = Doc.CreateAttribute("ReadWrite");
                att5.Value = ((byte)this.ReadWriteAccess).ToString();
                n.Attributes.Append(att5);
            }

            return n;
        }

        #endregion

    }
    #endregion
}
