/*
 * Describes the flash layout of a master module: the memory holds Sectors sectors of SectorSize
 * each, split into the sector blocks of LayOut. A map is either built new with one block at sector
 * 0 or read from XML. SortLayoutAndFillGaps orders the blocks by start sector, merges neighbouring
 * spare blocks and pads gaps and the tail with spare blocks. ClsMemoryMaps finds maps by code and
 * chooses the one for a master module type.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace telvedor.Ixnera
{
    // Memory map of a Mk5s master module
    // The memory map contains a layout of the flash-rom
    public class ClsMemoryMap
    {
        private string m_Code;
        private readonly ClsDc5 Dc5;

        // the code must be a 10-digit article number
        public string Code
        {
            get => m_Code;
            set
            {
                // Only the length is checked, not that every character is a digit; a null value
                // throws before this check can report it.
                if (value.Length != 10)
                {
                    throw new Core5Exception("Code must be a 10 digit Fabrikam number !\nWrong value = '" + value +
                                               "'");
                }
                m_Code = value;
            }
        }
        public string Name { get; set; }
        public string CodeAndName => Code + " - " + Name;

        /// <summary>
        /// Needs a resources block in the layout; without one GetSectorBlock returns null and
        /// reading Download throws.
        /// </summary>
        public bool IsStandardController => !GetSectorBlock(eSectorBlockType.resources).Download;
        /// <summary>
        /// With the defaults of 1 sector of size 64 this is 64.
        /// </summary>
        public int memoryMapLength => Sectors * SectorSize;


        public int Sectors = 1;
        public int SectorSize = 64;
        public List<ClsSectorBlock> LayOut = new List<ClsSectorBlock>();

        #region constructor
        /// <summary>
        /// Starts with a single block at sector 0, built the same way the gap filler builds its
        /// spare blocks; Name stays null until set.
        /// </summary>
        public ClsMemoryMap(string _Code, ClsDc5 _Dc5)
        {
            Code = _Code;
            Dc5 = _Dc5;
            LayOut.Add(new ClsSectorBlock(0, this, _Dc5));
        }
        /// <summary>
        /// Blocks are added in document order; the layout is not sorted here.
        /// </summary>
        internal ClsMemoryMap(XmlNode Node, ClsDc5 _Dc5)
        {
            Dc5 = _Dc5;
            Code = Node.Attributes["Code"].Value;
            Name = Node.Attributes["Name"].Value;
            Sectors = Convert.ToInt32(Node.Attributes["Sectors"].Value);
            SectorSize = Convert.ToInt32(Node.Attributes["SectSize"].Value);
            foreach (XmlNode el in Node.ChildNodes)
            {
                LayOut.Add(new ClsSectorBlock(el, this, _Dc5));
            }
        }
        #endregion

        #region public functions
        /// <summary>
        /// Sorts the layout of this memory map and fills in the gaps with spare sector blocks.
        /// </summary>
        public void SortLayoutAndFillGaps()
        {
            LayOut.Sort((SB1, SB2) => SB1.StartPos.CompareTo(SB2.StartPos));

            #region if not layout defined: add one spare sectorblock
            if (LayOut.Count == 0)
            {
                LayOut.Add(new ClsSectorBlock(0, this, Dc5));
            }
            #endregion

            #region check if first sectorblock is at pos 0
            if (LayOut[0].StartPos != 0)
            {
                // The new block covers exactly the sectors before the first one. A first block at
                // sector 3 gets a 3-sector block at sector 0 in front of it.
                LayOut.Insert(0, new ClsSectorBlock(0, this, Dc5) { Sectors = LayOut[0].StartPos });
            }
            #endregion

            #region Fill the gaps between the sectorblocks
            int x;
            // LayOut.Count is read on each pass because blocks are inserted and removed inside the
            // loop. After a removal, x is stepped back so the same position is checked again.
            for (x = 0; x < LayOut.Count - 1; x++)
            {
                // Two spare neighbours merge by dropping the second; the first is then stretched
                // to the next block on the following pass.
                if (LayOut[x].Blocktype == eSectorBlockType.spare && LayOut[x + 1].Blocktype == eSectorBlockType.spare)
                {
                    LayOut.RemoveAt(x + 1);
                    x--;
                    continue;
                }

                // Comparing the position this block reports as next available with the next
                // block's start separates a gap (smaller) from an overlap (larger).
                int nextavlbl = LayOut[x].NextAvailableSector;
                if (nextavlbl < LayOut[x + 1].StartPos)// if there is available space between the sectorblocks,
                {
                    // A spare block is stretched up to the next start: a spare at sector 4
                    // followed by a block at sector 10 becomes 6 sectors long.
                    if (LayOut[x].Blocktype == eSectorBlockType.spare)
                    {
                        // extend the sectors of this spare sectorblock
                        LayOut[x].Sectors = LayOut[x + 1].StartPos - LayOut[x].StartPos;
                        if (LayOut[x].Sectors < 1) // should not happen, but just in case.
                        {
                            LayOut.RemoveAt(x);
                            x--;
                            continue;
                        }
                    }
                    else
                    if (nextavlbl < Sectors - 1) // create a spare sectorblock to fill the gap
                    {
                        // The inserted spare becomes LayOut[x] on the next pass, where the spare
                        // branch stretches it to the following block.
                        LayOut.Insert(x + 1, new ClsSectorBlock(nextavlbl, this, Dc5));
                    }
                }
                // if (nextavlbl>Layout[x + 1].StartPos) there is an overlap between sectorblocks
                // this may never happen anywhere.
                if (nextavlbl > LayOut[x + 1].StartPos)
                {
                    // On an overlap, a spare block is cut back to end at the next start and
                    // removed when nothing is left of it.
                    if (LayOut[x].Blocktype == eSectorBlockType.spare)
                    {
                        LayOut[x].Sectors = LayOut[x + 1].StartPos - LayOut[x].StartPos;
                        if (LayOut[x].Sectors == 0)
                        {
                            LayOut.RemoveAt(x);
                            x--;
                        }
                    }
                    else if (LayOut[x + 1].Blocktype == eSectorBlockType.spare)
                    {
                        // When only the next block is spare, its start is moved to where this
                        // block ends.
                        LayOut[x + 1].StartPos = nextavlbl;
                        if (nextavlbl < Sectors - 1)
                        {
                            LayOut.Insert(x + 1, new ClsSectorBlock(nextavlbl, this, Dc5));
                        }
                    }
                }
            }
            #endregion

            # region if FirstAvailableSector<the last sector then add a new spare sectorblock. 
            ClsSectorBlock lastBlock = LayOut[LayOut.Count - 1];
            int lastAvlbl = lastBlock.NextAvailableSector;
            // Whatever lies after the last block up to Sectors becomes spare. A last spare block
            // is simply stretched to the end. With 32 sectors and a last non-spare block ending at
            // 28, a 4-sector spare block at 28 is added.
            if (lastAvlbl < Sectors)
            {
                if (lastBlock.Blocktype == eSectorBlockType.spare)
                {
                    lastBlock.Sectors = Sectors - lastBlock.StartPos;
                }
                else
                {
                    ClsSectorBlock sb3 = new ClsSectorBlock(lastAvlbl, this, Dc5)
                    {
                        Sectors = Sectors - lastAvlbl
                    };
                    LayOut.Add(sb3);
                }
            }
            #endregion
        }

        internal XmlNode ToXml(XmlDocument Doc, string ns, int _Dc5Format)
        {
            XmlNode Node = Doc.CreateElement("MemMap", ns);
            XmlAttribute code = Doc.CreateAttribute("Code");
            XmlAttribute name = Doc.CreateAttribute("Name");
            XmlAttribute sectors = Doc.CreateAttribute("Sectors");
            XmlAttribute sectorSize = Doc.CreateAttribute("SectSize");
            code.Value = Code;
            name.Value = Name;
            sectors.Value = Sectors.ToString();
            sectorSize.Value = SectorSize.ToString();
            _ = Node.Attributes.Append(code);
            _ = Node.Attributes.Append(name);
            _ = Node.Attributes.Append(sectors);
            _ = Node.Attributes.Append(sectorSize);
            foreach (ClsSectorBlock SB in LayOut)
            {
                // Blocks of type datablock are written only from format 21 on; in older formats
                // they are left out of the XML.
                if (_Dc5Format >= 21 || SB.Blocktype != eSectorBlockType.datablock)
                {
                    _ = Node.AppendChild(SB.ToXml(Doc, ns, _Dc5Format));
                }
            }
            return Node;
        }

        public override string ToString() => Code;

        /// <summary>
        /// Tells whether a block of this type exists other than _Ignore, compared by reference.
        /// </summary>
        public bool SectorTypeExists(eSectorBlockType _SBT, ClsSectorBlock _Ignore)
        {
            return GetSectorBlock(_SBT, _Ignore) != null;
        }
        public ClsSectorBlock GetSectorBlock(eSectorBlockType _SBT)
        {
            return GetSectorBlock(_SBT, null);
        }
        #endregion
        #region private functions
        private ClsSectorBlock GetSectorBlock(eSectorBlockType _SBT, ClsSectorBlock _Ignore)
        {
            foreach (ClsSectorBlock SB in LayOut)
            {
                // Returns the first block in layout order with the type, skipping the _Ignore
                // instance itself; null when there is none.
                if (!ReferenceEquals(SB, _Ignore) && SB.Blocktype == _SBT)
                {
                    return SB;
                }
            }
            return null;
        }
        #endregion
    }

    /// <summary>
    /// A list of memory maps. 
    /// They contain a memorymaplayout for all controllers that are compatible with this datacore.
    /// </summary>
    public class ClsMemoryMaps : List<ClsMemoryMap>
    {
        #region constructor
        public ClsMemoryMaps() { }
        internal ClsMemoryMaps(XmlNode Node, ClsDc5 _Dc5)
        {
            foreach (XmlNode el in Node.ChildNodes)
            {
                Add(new ClsMemoryMap(el, _Dc5));
            }
        }
        #endregion
        #region public functions
        /// <summary>
        /// Returns the first map whose code matches exactly, or null.
        /// </summary>
        public ClsMemoryMap this[string _Code] => Find((ClsMemoryMap MemMap) => MemMap.Code == _Code);

        public ClsMemoryMap GetMemoryMap(eMasterModule masterModule)
        {
            // Master module types share maps by fixed codes; for example, Mk5_DIN and Mk5_Gateway
            // get the same map. Any type not listed, or a code missing from this list, yields
            // null.
            return masterModule == eMasterModule.Mk5_Standard || masterModule == eMasterModule.Mk5_StandardPlus
                ? this["1900524500"]
                : masterModule == eMasterModule.Mk5_DIN || masterModule == eMasterModule.Mk5_Gateway
                    ? this["1900524501"]
                    : masterModule == eMasterModule.Mk5_Graphic || masterModule == eMasterModule.Mk5_GraphicPlus
                        ? this["1900524503"]
                        : masterModule == eMasterModule.Mk5s_Swipe || masterModule == eMasterModule.Mk5s_SwipePlus
                            ? this["1900524504"]
                            : masterModule == eMasterModule.Mk5s_TouchNoIO ||
                              masterModule == eMasterModule.Mk5s_Touch ||
                              masterModule == eMasterModule.Mk5s_TouchSSR
                                ? this["1900524505"]
                                : null;
        }

        internal XmlNode ToXml(XmlDocument Doc, string ns, int _Dc5Format)
        {
            XmlNode Node = Doc.CreateElement("MemMaps", ns);
            foreach (ClsMemoryMap MM in this)
            {
                _ = Node.AppendChild(MM.ToXml(Doc, ns, _Dc5Format));
            }
            return Node;
        }

        public void Sort() => Sort((MM1, MM2) => MM1.Code.CompareTo(MM2.Code));
        #endregion
    }
}
