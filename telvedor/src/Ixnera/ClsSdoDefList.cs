/*
 * Holds SDO definitions and finds them by name, by index (as a hex string or a ushort) and by
 * version. Versions form families by integer division by 100, so 101 and 150 share family 1 while
 * 200 does not. NewerVersionExists applies that family rule, and the latestVersion indexers use it
 * to pick the highest version in a family. The XML constructor builds one ClsSdoDef per child
 * node, and ToXml writes them back under a "definitions" element.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FileHelpers;
using FlexCell;
using System.Text.Json.Serialization;
using System.Xml;
using io = System.IO;
using J = System.Text.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace telvedor.Ixnera
{
    public class ClsSdoDefList : List2<ClsSdoDef>
    {
        public ClsSdoDef this[string nameOrIndex, eSearchSdo searchOption]
        {
            get
            {
                return this[nameOrIndex, null, searchOption];
            }
        }

        /// <summary>
        /// Scans in list order and returns the first entry whose Name or IndexAsString (chosen by
        /// searchOption) equals nameOrIndex, skipping an entry equal to ignoreSdoDef; returns null
        /// if nothing matches.
        /// </summary>
        public ClsSdoDef this[string nameOrIndex, ClsSdoDef ignoreSdoDef, eSearchSdo searchOption]
        {
            get
            {
                foreach (ClsSdoDef s in this)
                {
                    if ((searchOption == eSearchSdo.Name && s.Name == nameOrIndex) || (searchOption == eSearchSdo.Index && s.IndexAsString == nameOrIndex))
                    {
                        if (ignoreSdoDef == null || !(ignoreSdoDef == s))
                        {
                            return s;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Compares IndexAsString as an exact string, so sdoIndex must be formatted as
        /// IndexAsString formats it; it is not parsed as hex here.
        /// </summary>
        public ClsSdoDef this[string sdoIndex, int version]
        {
            get
            {
                foreach (ClsSdoDef s in this)
                {
                    if (s.IndexAsString == sdoIndex && s.Version == version)
                    {
                        return s;
                    }
                }
                return null;
            }
        }

        public ClsSdoDef this[short sdoIndex]
        {
            get
            {
                // Always throws, so a call passing a signed short fails at run time instead of
                // searching; callers must pass a ushort.
                throw new Core5Exception("Depreciated instruction: ClsSdoDefList.this[short _SdoIndex]\nSdo-Index is a ushort and not a short");
            }
        }

        public ClsSdoDef this[ushort sdoIndex]
        {
            get
            {
                return this[sdoIndex, null];
            }
        }

        /// <summary>
        /// Same as the name/index search above but compares the numeric Index, skipping
        /// ignoreSdoDef.
        /// </summary>
        private ClsSdoDef this[ushort sdoIndex, ClsSdoDef ignoreSdoDef]
        {
            get
            {
                foreach (ClsSdoDef s in this)
                {
                    if (s.Index == sdoIndex)
                    {
                        if (ignoreSdoDef == null || !(ignoreSdoDef == s))
                        {
                            return s;
                        }
                    }
                }
                return null;
            }
        }

        public ClsSdoDef this[ushort sdoIndex, int version]
        {
            get
            {
                foreach (ClsSdoDef s in this)
                {
                    if (s.Index == sdoIndex && s.Version == version)
                    {
                        return s;
                    }
                }
                return null;
            }
        }

        public ClsSdoDef this[string sdoIndex, bool latestVersion]
        {
            get
            {
                // Parses sdoIndex as hexadecimal, e.g. "1A00" gives 6656; non-hex text throws
                // FormatException and values above FFFF throw OverflowException.
                return this[Convert.ToUInt16(sdoIndex, 16), latestVersion];
            }
        }

        public ClsSdoDef this[ushort sdoIndex, bool latestVersion]
        {
            get
            {
                // With latestVersion false, the first entry with this index wins. With true, the
                // first entry with no newer version in its family wins. For versions 100, 105, 200
                // listed in that order, 105 is returned, because NewerVersionExists only compares
                // within a family.
                foreach (var s in this.Where(s => s.Index == sdoIndex))
                {
                    if (!latestVersion || !NewerVersionExists(s))
                    {
                        return s;
                    }
                }
                return null;
            }
        }


        public ClsSdoDef this[string sdoIndex, int minVersion, bool latestVersion]
        {
            get
            {
                return this[Convert.ToUInt16(sdoIndex, 16), minVersion, latestVersion];
            }
        }

        public ClsSdoDef this[ushort sdoIndex, int minVersion, bool latestVersion]
        {
            get
            {
                foreach (ClsSdoDef s in this)
                {
                    // Only entries in the same hundred family as minVersion qualify, e.g.
                    // minVersion 230 accepts any version from 200 to 299, including ones below
                    // 230.
                    if (s.Index == sdoIndex && (s.Version / 100) == (minVersion / 100))
                    {
                        if (!latestVersion || !NewerVersionExists(s))
                        {
                            return s;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Builds a new list holding the same ClsSdoDef objects whose Released flag is set; the
        /// original list is unchanged.
        /// </summary>
        public ClsSdoDefList OnlyReleased
        {
            get
            {
                var sdoDefList = new ClsSdoDefList();
                foreach (ClsSdoDef s in this)
                {
                    if (s.Released)
                    {
                        sdoDefList.Add(s);
                    }
                }
                return sdoDefList;
            }
        }

        public ClsSdoDefList()
        {

        }

        /// <summary>
        /// Every child node of definitionsNode is passed to ClsSdoDef in document order, whatever
        /// its node type.
        /// </summary>
        public ClsSdoDefList(XmlNode definitionsNode, ClsDc5 dc5)
        {
            if (definitionsNode == null)
            {
                throw new ArgumentNullException("definitionsNode");
            }
            foreach (XmlNode sdoNode in definitionsNode.ChildNodes)
            {
                this.Add(new ClsSdoDef(dc5, sdoNode));
            }
        }

        internal ClsSdoDef FindSdoDef(string name, int version)
        {
            foreach (ClsSdoDef s in this)
            {
                if (s.Name == name && s.Version == version)
                {
                    return s;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns index itself if an entry has it, otherwise the largest index below it, or 0 when
        /// none is lower; e.g. with 0x1000, 0x1400 and 0x2000, asking for 0x1800 gives 0x1400.
        /// </summary>
        internal UInt16 FindClosestIndexUp(UInt16 index)
        {
            UInt16 result = 0;
            foreach (ClsSdoDef s in this)
            {
                if (s.Index == index)
                {
                    return index;
                }
                else if (s.Index < index && s.Index > result)
                {
                    result = s.Index;
                }
            }
            return result;
        }

        internal XmlNode ToXml(XmlDocument doc, string nameSpace, bool publish, bool extraAttributes)
        {
            XmlNode definitionsNode = doc.CreateNode(XmlNodeType.Element, "definitions", nameSpace);
            foreach (ClsSdoDef sdoDef in this)
            {
                // Each definition is written with the fixed namespace "urn:dc5-schema"; the
                // nameSpace argument applies only to the definitions element.
                definitionsNode.AppendChild(sdoDef.ToXML(doc, "urn:dc5-schema", publish, extraAttributes));
            }
            return definitionsNode;
        }

        public bool NewerVersionExists(ClsSdoDef sdoDefToCheck)
        {
            if (sdoDefToCheck == null)
            {
                throw new ArgumentNullException("sdoDefToCheck");
            }
            foreach (ClsSdoDef s in this.Where(s => s.Index == sdoDefToCheck.Index))
            {
                // Only versions in the same hundred family count: for 103, an entry 110 makes this
                // true, but 201 does not.
                if ((s.Version / 100) == (sdoDefToCheck.Version / 100))
                {
                    if (s.Version > sdoDefToCheck.Version)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Orders by Index, then by Version, both ascending. After each exchange it steps back to
        /// recheck the earlier pair, which makes this an insertion-style sort with quadratic cost.
        /// </summary>
        public void Sort()
        {
            for (int i = 0; i < (Count - 1); i++)
            {
                if (this[i].Index > this[i + 1].Index)
                {
                    SwitchRows(i, i + 1);
                    // Math.Max keeps i at -1 or above, so after the loop's i++ the scan restarts
                    // at 0 instead of going negative.
                    i = Math.Max(-1, i - 2);
                }
                else if (this[i].Index == this[i + 1].Index && this[i].Version > this[i + 1].Version)
                {
                    SwitchRows(i, i + 1);
                    i = Math.Max(-1, i - 2);
                }
            }
        }

        /// <summary>
        /// Returns versions in list order, including duplicates, for entries whose IndexAsString
        /// matches, optionally only released ones, limited to the inclusive range minVersion to
        /// maxVersion.
        /// </summary>
        public List<int> GetVersions(string index, bool onlyReleased, int minVersion = 0, int maxVersion = int.MaxValue)
        {
            return this.Where(sdodef => sdodef.IndexAsString == index && (!onlyReleased || sdodef.Released))
                .Select(sdodef => sdodef.Version).Where(version => version >= minVersion && version <= maxVersion).ToList();
        }
    }
}
