using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace telvedor.Ixnera
{
    public class ClsImgReplacer
    {
        /// <summary>
        /// Kept so GetImg can resolve the destination ID against the image list when it is called.
        /// </summary>
        private readonly ClsDc5 Dc5;
        /// <summary>
        /// The ID of the Image that will be replaced.
        /// </summary>
        public string SourceID;
        /// <summary>
        /// The ID of the Image that the source image will be replaced by.
        /// </summary>
        public string DestID;
        /// <summary>
        /// Initialize a new instance of the ImgReplacer class.
        /// </summary>
        /// <param name="dc5">DataCore containing the images.</param>
        /// <param name="sourceImg">The ID of the Image that will be replaced.</param>
        /// <param name="destImg">The ID of the Image that the source image will be replaced by.</param>
        public ClsImgReplacer(ClsDc5 dc5, String sourceImg, String destImg)
        {
            Dc5 = dc5;
            this.SourceID = sourceImg;
            this.DestID = destImg;
        }
        internal ClsImgReplacer(ClsDc5 dc5, XmlNode node)
        {
            Dc5 = dc5;
            // Both SId and DId attributes are required; a missing one stops the load with an
            // exception.
            SourceID = Convert.ToString(node.Attributes["SId"].Value);
            DestID = Convert.ToString(node.Attributes["DId"].Value);
        }
        internal XmlNode ToXml(XmlDocument doc, string nameSpace)
        {
            if (doc == null) { throw new ArgumentNullException("doc"); }

            XmlElement node = doc.CreateElement("ImgReplacer", nameSpace);
            XmlAttribute attSId = doc.CreateAttribute("SId");
            XmlAttribute attDId = doc.CreateAttribute("DId");

            attSId.Value = this.SourceID;
            attDId.Value = this.DestID;

            node.Attributes.Append(attSId);
            node.Attributes.Append(attDId);
            return node;
        }
        internal ClsImageDef GetImg()
        {
            return Dc5.Images[DestID];
        }
        /// <summary>
        /// Gets the source image ID and the dest image id.
        /// </summary>
        /// <returns>Source Image ID --> Dest Image ID</returns>
        public override string ToString()
        {
            return SourceID + " --> " + DestID;
        }
    }

    public class ClsImgReplacers : List<ClsImgReplacer>
    {
        private readonly ClsDc5 Dc5;
        /// <summary>
        /// Initialize a new instance of the ImgReplacers class.
        /// </summary>
        /// <param name="dc5">The DataCore that contains the images.</param>
        public ClsImgReplacers(ClsDc5 dc5)
        {
            Dc5 = dc5;
        }
        internal ClsImgReplacers(ClsDc5 dc5, XmlNode node)
        {
            Dc5 = dc5;
            foreach (XmlNode subNode in node.ChildNodes)
            {
                Add(new ClsImgReplacer(dc5, subNode));
            }
        }
        /// <summary>
        /// Gets the ImageReplacer by its source image ID.
        /// </summary>
        /// <param name="sourceID">The source image ID.</param>
        /// <returns>if not found null; else the image replacer.</returns>
        public ClsImgReplacer GetReplaceImg(string sourceID)
        {
            return Find(imageReplacer => imageReplacer.SourceID == sourceID);
        }
        /// <summary>
        /// Gets the image that is assigned to the specified Source Image ID.
        /// It is recommended to use this method when getting the image for a component or
        /// master module image because it solves the precedence problems.
        /// </summary>
        /// <param name="sourceID">The source image ID.</param>
        /// <returns>If the image is not found returns null else returns the ImageDef.</returns>
        public ClsImageDef GetImg(string sourceID)
        {
            ClsImgReplacer replacer = GetReplaceImg(sourceID);
            // A replacer takes precedence; only when no replacer has this source ID is the image
            // looked up directly by that ID.
            return replacer?.GetImg() ?? Dc5.Images[sourceID];
        }

        internal XmlNode ToXml(XmlDocument doc, string nameSpace)
        {
            XmlNode node = doc.CreateElement("ImgReplacers", nameSpace);
            foreach (ClsImgReplacer imgReplacer in this)
            {
                node.AppendChild(imgReplacer.ToXml(doc, nameSpace));
            }
            return node;
        }

        public override string ToString()
        {
            return String.Join("\n", this);
        }
    }

    /// <summary>
    /// Replaces a color scheme by another color scheme.
    /// </summary>
    public class ClsMk5sColorSchemeReplacer
    {
        /// <summary>
        /// Gets the name of the color scheme being replaced.
        /// All sources of color will not get the specified color: they
        /// Keep their previous color.
        /// </summary>
        public string Name;
        /// <summary>
        /// Gets the red value for the color MixColor1.
        /// </summary>
        public byte Red;
        /// <summary>
        /// Gets the green value for the color MixColor1.
        /// </summary>
        public byte Green;
        /// <summary>
        /// Gets the blue value for the color MixColor1.
        /// </summary>
        public byte Blue;
        /// <summary>
        /// Gets the opacity value for the color MixColor1.
        /// </summary>
        public byte Opacity;

        /// <summary>
        /// Creates a new color scheme.
        /// </summary>
        /// <param name="name">The name of the color scheme.</param>
        /// <param name="red">The red value for MixColor1.</param>
        /// <param name="green">The green value for MixColor1.</param>
        /// <param name="blue">The blue value for MixColor1.</param>
        /// <param name="opacity">[Optional(100)] The opacity value for MixColor1.</param>
        public ClsMk5sColorSchemeReplacer(string name, byte red, byte green, byte blue, byte opacity = 100)
        {
            Name = name;
            Red = red;
            Green = green;
            Blue = blue;
            Opacity = opacity;
        }
        internal ClsMk5sColorSchemeReplacer(XmlNode node)
        {
            Name = node.Attributes["Name"].Value;
            Red = Convert.ToByte(node.Attributes["Red"].Value);
            Green = Convert.ToByte(node.Attributes["Green"].Value);
            Blue = Convert.ToByte(node.Attributes["Blue"].Value);
            Opacity = Convert.ToByte(node.Attributes["Opacity"].Value);
        }
        /// <summary>
        /// Generate the Xml code for this instance.
        /// </summary>
        /// <returns></returns>
        internal XmlNode ToXml(XmlDocument doc, string nameSpace)
        {
            if (doc == null) { throw new ArgumentNullException("doc"); }

            XmlElement node = doc.CreateElement("Mk5sColorSchemeReplacer", nameSpace);
            XmlAttribute attName = doc.CreateAttribute("Name");
            XmlAttribute attRed = doc.CreateAttribute("Red");
            XmlAttribute attGreen = doc.CreateAttribute("Green");
            XmlAttribute attBlue = doc.CreateAttribute("Blue");
            XmlAttribute attOpacity = doc.CreateAttribute("Opacity");

            attName.Value = this.Name;
            attRed.Value = this.Red.ToString();
            attGreen.Value = this.Green.ToString();
            attBlue.Value = this.Blue.ToString();
            attOpacity.Value = this.Opacity.ToString();

            node.Attributes.Append(attName);
            node.Attributes.Append(attRed);
            node.Attributes.Append(attGreen);
            node.Attributes.Append(attBlue);
            node.Attributes.Append(attOpacity);

            return node;
        }
        /// <summary>
        /// Returns the name of this color scheme along its assigned color.
        /// </summary>
        /// <returns>The name of this color scheme along its assigned color.</returns>
        public override string ToString()
        {
            // The order printed is opacity first, then red, green and blue.
            return String.Format("{0}: {1}; {2}; {3}; {4}", this.Name, this.Opacity, this.Red, this.Green, this.Blue);
        }
    }

    /// <summary>
    /// Contains a collection of Color Scheme Replacers.
    /// Every replacer has a source color scheme that will be replaced by the
    /// destination color scheme.
    /// </summary>
    public class ClsMk5sColorSchemeReplacers : List<ClsMk5sColorSchemeReplacer>
    {
        /// <summary>
        /// Initialize a new instance of the class.
        /// </summary>
        public ClsMk5sColorSchemeReplacers() { }
        internal ClsMk5sColorSchemeReplacers(XmlNode node)
        {
            foreach (XmlNode subNode in node.ChildNodes)
            {
                Add(new ClsMk5sColorSchemeReplacer(subNode));
            }
        }
        /// <summary>
        /// Generate the Xml code for this instance.
        /// </summary>
        /// <returns></returns>
        internal XmlNode ToXml(XmlDocument doc, string nameSpace)
        {
            XmlNode node = doc.CreateElement("Mk5sColorSchemeReplacers", nameSpace);
            foreach (ClsMk5sColorSchemeReplacer colorScheme in this)
            {
                node.AppendChild(colorScheme.ToXml(doc, nameSpace));
            }
            return node;
        }
    }
    public class ClsMMVariation
    {
        /// <summary>
        /// Gets the master module type this variation belongs to.
        /// </summary>
        public ClsMasterModuleType Parent;
        /// <summary>
        /// Gets or sets the name of this variation.
        /// </summary>
        public String Variant = "";
        /// <summary>
        /// Code used by ELV Commander.
        /// </summary>
        public String Code = "";
        /// <summary>
        /// Gets or sets the list of partnumbers
        /// </summary>
        public List<Int64> PartNumbers = new List<Int64>();
        /// <summary>
        /// Initializes a new instance of the <see cref="ClsMMVariation"/> class.
        /// </summary>
        /// <param name="_Parent">MasterModuleType object this variation belongs to.</param>
        public ClsMMVariation(ClsMasterModuleType _Parent)
        {
            Parent = _Parent;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ClsMMVariation"/> class.
        /// </summary>
        /// <param name="Node">XML node.</param>
        /// <param name="_Parent">MasterModuleType object this variation belongs to.</param>
        public ClsMMVariation(XmlNode Node, ClsMasterModuleType _Parent)
        {
            Parent = _Parent;
            Variant = Node.Attributes["Variant"].Value;
            Code = Node.Attributes["Code"].Value;
            foreach (XmlNode subNode in Node.ChildNodes)
            {
                // Each child node carries one part number in its partNr attribute, read with the
                // invariant culture to match how ToXml writes it.
                PartNumbers.Add(Convert.ToInt64(subNode.Attributes["partNr"].Value, System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Forms an XML node from this instance
        /// </summary>
        /// <param name="Doc">Document to create in</param>
        /// <returns></returns>
        internal XmlNode ToXml(XmlDocument Doc, string ns)
        {
            XmlNode Node = Doc.CreateElement("Var", ns);
            XmlAttribute AttName = Doc.CreateAttribute("Variant");
            XmlAttribute AttCode = Doc.CreateAttribute("Code");

            AttName.Value = Variant;
            AttCode.Value = Code;

            Node.Attributes.Append(AttName);
            Node.Attributes.Append(AttCode);

            foreach (Int64 PartNr in PartNumbers)
            {
                XmlNode SubNode = Doc.CreateElement("partNr", ns);
                XmlAttribute AttPartNr = Doc.CreateAttribute("partNr");
                AttPartNr.Value = PartNr.ToString(System.Globalization.CultureInfo.InvariantCulture);

                SubNode.Attributes.Append(AttPartNr);
                Node.AppendChild(SubNode);
            }

            return Node;
        }
        /// <summary>
        /// Returns if the partnumbers of this variation are unique in the collection of masterModuleTypes.
        /// </summary>
        /// <param name="_MMTypes">The collection of master module types.</param>
        /// <returns></returns>
        public bool GetIfPartNrsUnique(ClsMasterModuleTypes _MMTypes)
        {
            foreach (ClsMasterModuleType type in _MMTypes)
            {
                foreach (ClsMMVariation variant in type)
                {
                    // The variation is compared by reference, so another variation with the same
                    // part numbers is still found as a clash.
                    if (variant == this) { continue; }
                    foreach (long partNr in variant.PartNumbers)
                    {
                        if (PartNumbers.Contains(partNr)) { return false; }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Returns if the variant of this variation are unique in the collection of masterModuleTypes.
        /// </summary>
        /// <param name="_MMTypes">The collection of master module types.</param>
        /// <returns></returns>
        public bool GetIfVariantUnique(ClsMasterModuleTypes _MMTypes)
        {
            foreach (ClsMasterModuleType type in _MMTypes)
            {
                // Reference comparison excludes only this exact object; an equal Variant anywhere
                // else, including the same type, counts as a clash.
                if (type.Find(mmvar2 => mmvar2 != this && mmvar2.Variant == this.Variant) != null) { return false; }
            }
            return true;
        }
        /// <summary>
        /// Returns if the code of this variation are unique in the collection of masterModuleTypes.
        /// </summary>
        /// <param name="_MMTypes">The collection of master module types.</param>
        /// <returns></returns>
        public bool GetIfCodeUnique(ClsMasterModuleTypes _MMTypes)
        {
            foreach (ClsMasterModuleType type in _MMTypes)
            {
                if (type.Find(mmvar2 => mmvar2 != this && mmvar2.Code == this.Code) != null) { return false; }
            }
            return true;
        }

        public override string ToString()
        {
            return Parent.MasterModule.ToString() + " - " + Variant;
        }
    }
    public class ClsMasterModuleType : List<ClsMMVariation>
    {
        /// <summary>
        /// Gets the MasterModule the variations of this instance belong to.
        /// </summary>
        public eMasterModule MasterModule;
        /// <summary>
        /// Every new type starts with one empty variation, so the list is never empty after
        /// construction.
        /// </summary>
        public ClsMasterModuleType(eMasterModule _MasterModule)
        {
            MasterModule = _MasterModule;
            Add(new ClsMMVariation(this));
        }

        public ClsMasterModuleType(XmlNode Node)
        {
            // The MM attribute must be the name of an eMasterModule value, as ToXml writes it with
            // ToString.
            MasterModule = (eMasterModule)Enum.Parse(typeof(eMasterModule), Node.Attributes["MM"].Value);
            foreach (XmlNode SubNode in Node.ChildNodes)
            {
                Add(new ClsMMVariation(SubNode, this));
            }
        }

        internal XmlNode ToXml(XmlDocument Doc, string ns)
        {
            XmlNode Node = Doc.CreateElement("Type", ns);
            XmlAttribute AttMasterModule = Doc.CreateAttribute("MM");

            AttMasterModule.Value = MasterModule.ToString();

            Node.Attributes.Append(AttMasterModule);

            foreach (ClsMMVariation Var in this)
            {
                Node.AppendChild(Var.ToXml(Doc, ns));
            }

            return Node;
        }
    }
    public class ClsMasterModuleTypes : List<ClsMasterModuleType>
    {
        /// <summary>
        /// One type per enum value is created, in enum order.
        /// </summary>
        public ClsMasterModuleTypes()
        {
            foreach (eMasterModule MM in Enum.GetValues(typeof(eMasterModule)))
            {
                Add(new ClsMasterModuleType(MM));
            }
        }
        public ClsMasterModuleTypes(XmlNode Node)
        {
            foreach (XmlNode SubNode in Node.ChildNodes)
            {
                // A type that fails to parse, for example an MM value not in the enum, is reported
                // and skipped so the rest still load.
                try
                {
                    Add(new ClsMasterModuleType(SubNode));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Types that the target format cannot hold are left out of the output, with a message for
        /// each one instead of an error.
        /// </summary>
        internal XmlNode ToXml(XmlDocument Doc, string ns, int _Dc5Format)
        {
            XmlNode Node = Doc.CreateElement("MasterModuleTypes", ns);

            foreach (ClsMasterModuleType MMType in this)
            {
                // Format 10 is the first to carry DIN variations; older formats drop them.
                if (_Dc5Format < 10 && MMType.MasterModule == eMasterModule.Mk5_DIN)
                {
                    MessageBox.Show("DIN hardware variations are only supported in DataCore format 10 or higher !");
                    continue;
                }
                else if (_Dc5Format < 11 && MMType.MasterModule == eMasterModule.Mk5_StandardPlus)
                {
                    MessageBox.Show("StandardPlus hardware variations are only supported in DataCore format 11 or higher !");
                    continue;
                }
                else if (_Dc5Format < 16 &&
                    (MMType.MasterModule == eMasterModule.Mk5s_Touch ||
                    MMType.MasterModule == eMasterModule.Mk5s_TouchNoIO ||
                    MMType.MasterModule == eMasterModule.Mk5s_TouchSSR ||
                    MMType.MasterModule == eMasterModule.Mk5s_Swipe ||
                    MMType.MasterModule == eMasterModule.Mk5s_SwipePlus)
                    )
                {
                    if (MMType.MasterModule == eMasterModule.Mk5s_Touch)
                    {
                        MessageBox.Show("Mk5s_Touch hardware variations are only supported in DataCore format 16 or higher !");
                    }
                    if (MMType.MasterModule == eMasterModule.Mk5s_TouchNoIO)
                    {
                        MessageBox.Show("Mk5s_TouchNoIO hardware variations are only supported in DataCore format 16 or higher !");
                    }

                    if (MMType.MasterModule == eMasterModule.Mk5s_TouchSSR)
                    {
                        MessageBox.Show("Mk5s_TouchSSR hardware variations are only supported in DataCore format 16 or higher !");
                    }

                    if (MMType.MasterModule == eMasterModule.Mk5s_Swipe)
                    {
                        MessageBox.Show("Mk5s_Swipe hardware variations are only supported in DataCore format 16 or higher !");
                    }

                    if (MMType.MasterModule == eMasterModule.Mk5s_SwipePlus)
                    {
                        MessageBox.Show("Mk5s_SwipePlus hardware variations are only supported in DataCore format 16 or higher !");
                    }

                    continue;
                }

                Node.AppendChild(MMType.ToXml(Doc, ns));
            }

            return Node;
        }
        public ClsMasterModuleType this[String _MasterModule]
        {
            // Matches on the enum's name, e.g. "Mk5_DIN".
            get { return Find(MMType2 => MMType2.MasterModule.ToString() == _MasterModule); }
        }

        /// <summary>
        /// Get the mmvariation with the specified code or null if not found.
        /// </summary>
        /// <param name="_Code">The code of the variation to find</param>
        /// <returns>null if not found, else the found object.</returns>
        public ClsMMVariation GetVariation(String _Code)
        {
            foreach (ClsMasterModuleType type in this)
            {
                foreach (ClsMMVariation var in type)
                {
                    if (var.Code == _Code) { return var; }
                }
            }
            return null;
        }
    }
    public class ClsBitCodingBit
    {
        public ClsBitCoding BitCoding;
        public string Name = string.Empty;
        public string FalseValue = string.Empty;
        public string TrueValue = string.Empty;
        public ClsBitCodingBit(ClsBitCoding bitcoding)
        {
            this.BitCoding = bitcoding;
        }
        public ClsBitCodingBit(XmlNode node, ClsBitCoding bitcoding)
        {
            Name = Core5Funcs.getAttValue(node, "Name");
            FalseValue = Core5Funcs.getAttValue(node, "FV");
            TrueValue = Core5Funcs.getAttValue(node, "TV");
            this.BitCoding = bitcoding;
        }
        public System.Xml.XmlElement ToXml(System.Xml.XmlDocument doc, string nameSpace, int dc5Format)
        {
            if (doc == null) { throw new ArgumentNullException("doc"); }

            System.Xml.XmlElement bitCodingBitNode = doc.CreateElement("Bit", nameSpace);
            // Formats below 7 always write all three attributes, even empty ones; newer formats
            // omit empty values to keep the file small.
            if (dc5Format < 7 ||
                String.IsNullOrEmpty(Name) == false)
            {
                Core5Funcs.AppendAtt(doc, bitCodingBitNode, "Name", Name);
            }
            if (dc5Format < 7 ||
                String.IsNullOrEmpty(FalseValue) == false)
            {
                Core5Funcs.AppendAtt(doc, bitCodingBitNode, "FV", FalseValue);
            }
            if (dc5Format < 7 ||
                String.IsNullOrEmpty(TrueValue) == false)
            {
                Core5Funcs.AppendAtt(doc, bitCodingBitNode, "TV", TrueValue);
            }
            return bitCodingBitNode;
        }
        /// <summary>
        /// The bit number is the position in the parent's array, found by reference; -1 means this
        /// bit is not in that array.
        /// </summary>
        public int GetBitNr()
        {
            for (int i = 0; i < BitCoding.Bits.Length; i++)
            {
                if (BitCoding.Bits[i] == this) { return i; }
            }
            return -1;
        }

        public override string ToString()
        {
            return this.Name;
        }
    }
    public class ClsBitCoding
    {
        public const int BITCOUNT = 32;
        public string Name;
        public bool Released;
        public int Version;
        public string NameAndVersion { get { return string.Format("{0} v{1}", Name, Version); } }
        public bool CanBe16Bit
        {
            get
            {
                // Only named bits count; every bit from 16 upward must have an empty name for the
                // coding to fit in 16 bits.
                for (int i = Bits.Length - 1; i >= 16; i--)
                {
                    if (!String.IsNullOrEmpty(Bits[i].Name)) { return false; }
                }
                return true;
            }
        }
        public bool CanBe8Bit
        {
            get
            {
                // Same check as CanBe16Bit but from bit 8 upward.
                for (int i = Bits.Length - 1; i >= 8; i--)
                {
                    if (!String.IsNullOrEmpty(Bits[i].Name)) { return false; }
                }
                return true;
            }
        }
        public ClsBitCodingBit[] Bits = new ClsBitCodingBit[BITCOUNT];
        public ClsBitCoding(string name)
        {
            this.Name = name;

            for (int i = 0; i < Bits.Length; i++)
            {
                Bits[i] = new ClsBitCodingBit(this);
            }
        }
        public ClsBitCoding(XmlNode node)
        {
            if (node == null) { throw new ArgumentNullException("node"); }
            Name = Convert.ToString(node.Attributes["Name"].Value);
            Released = Convert.ToBoolean(node.Attributes["Released"].Value, System.Globalization.CultureInfo.InvariantCulture);
            Version = Convert.ToInt32(node.Attributes["Version"].Value, System.Globalization.CultureInfo.InvariantCulture);

            // Child nodes fill the array from bit 0; more than BITCOUNT children would overrun it,
            // and fewer leave the upper slots null.
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                Bits[i] = new ClsBitCodingBit(node.ChildNodes[i], this);
            }
        }

        public System.Xml.XmlNode ToXml(System.Xml.XmlDocument doc, string nameSpace, int dc5Format)
        {
            if (doc == null) { throw new ArgumentNullException("doc"); }

            System.Xml.XmlElement bitCodingNode = doc.CreateElement("BitCoding", nameSpace);
            // Bits are written in array order, so on reading, the child position gives back the
            // bit number.
            foreach (ClsBitCodingBit bit in Bits) { bitCodingNode.AppendChild(bit.ToXml(doc, nameSpace, dc5Format)); }

            Core5Funcs.AppendAtt(doc, bitCodingNode, "Name", Name);
            Core5Funcs.AppendAtt(doc, bitCodingNode, "Released", Released.ToString());
            Core5Funcs.AppendAtt(doc, bitCodingNode, "Version", Version.ToString());
            return bitCodingNode;
        }
        public override string ToString()
        {
            return NameAndVersion;
        }

        public string GetBitNamesForValue(int value)
        {
            // BitArray over a single Int32 gives exactly 32 flags, bit 0 as the least significant,
            // e.g. value 5 yields bits 0 and 2 joined as "name0/name2".
            System.Collections.BitArray bitArray = new BitArray(new Int32[] { value });

            List<int> bitNumberList = new List<int>();
            for (int i = 0; i < bitArray.Count; i++)
            {
                if (bitArray[i])
                {
                    bitNumberList.Add(i);
                }
            }

            List<string> bitNames = new List<string>();
            foreach (int bitnr in bitNumberList)
            {
                bitNames.Add(Bits[bitnr].Name);
            }

            return String.Join("/", bitNames);
        }
    }
    public class ClsBitCodings : List2<ClsBitCoding>
    {
        public ClsBitCoding Curr;
        /// <summary>
        /// Both name and version must match; the string indexer instead matches the "Name vVersion"
        /// form built by NameAndVersion.
        /// </summary>
        public ClsBitCoding this[string name, int version]
        {
            get
            {
                foreach (ClsBitCoding coding in this)
                {
                    if (coding.Name == name && coding.Version == version) { return coding; }
                }
                return null;
            }
        }
        public ClsBitCoding this[string nameAndVersion]
        {
            get
            {
                foreach (ClsBitCoding coding in this)
                {
                    if (coding.NameAndVersion == nameAndVersion) { return coding; }
                }
                return null;
            }
        }
        public ClsBitCodings()
        {
        }
        public ClsBitCodings(XmlNode node)
        {
            if (node == null) { throw new ArgumentNullException("node"); }
            foreach (XmlNode subNode in node.ChildNodes) { Add(new ClsBitCoding(subNode)); }
        }
        public System.Xml.XmlElement ToXml(System.Xml.XmlDocument doc, string nameSpace, int dc5Format)
        {
            if (doc == null) { throw new ArgumentNullException("doc"); }

            System.Xml.XmlElement bitCodingsNode = doc.CreateElement("BitCodings", nameSpace);
            foreach (ClsBitCoding coding in this)
            {
                bitCodingsNode.AppendChild(coding.ToXml(doc, nameSpace, dc5Format));
            }
            return bitCodingsNode;
        }

        public void Sort()
        {
            for (int i = 0; i < (this.Count - 1); i++)
            {
                if (this[i].Name.CompareTo(this[i + 1].Name) > 0)
                {
                    ClsBitCoding next = this[i + 1];
                    ClsBitCoding current = this[i];

                    this[i] = next;
                    this[i + 1] = current;

                    // Stepping back by two, then the loop's i++, re-checks the pair just left of
                    // the swap; at i == 0 there is nothing to the left, so the scan simply
                    // continues.
                    if (i > 0) { i -= 2; }
                }
                else if (this[i].Name == this[i + 1].Name && this[i].Version > this[i + 1].Version)
                {
                    ClsBitCoding next = this[i + 1];
                    ClsBitCoding current = this[i];

                    this[i] = next;
                    this[i + 1] = current;

                    if (i > 0) { i -= 2; }
                }
            }
        }
        public bool NewerVersionExists(ClsBitCoding bitcodingToCheck)
        {
            if (bitcodingToCheck == null) { throw new ArgumentNullException("bitcodingToCheck"); }

            foreach (ClsBitCoding coding in this)
            {
                // Versions count as the same line only when they share the hundreds, e.g. 205 is
                // newer than 201, but 301 is not treated as newer than 201.
                if (coding.Name == bitcodingToCheck.Name &&
                    coding.Version > bitcodingToCheck.Version &&
                    coding.Version / 100 == bitcodingToCheck.Version / 100)
                {
                    return true;
                }
            }
            return false;
        }
        public bool NameExists(String name)
        {
            foreach (ClsBitCoding coding in this)
            {
                if (coding.Name == name) { return true; }
            }

            return false;
        }
    }
    public class ClsAdditionalUnits : List2<string>
    {
        /// <summary>
        /// Initialize a new instance of this class.
        /// </summary>
        public ClsAdditionalUnits()
        {
        }
        internal ClsAdditionalUnits(XmlNode Node)
        {
            foreach (XmlNode SubNode in Node.ChildNodes)
            {
                Add(SubNode.Attributes["Name"].Value);
            }
        }

        internal XmlNode ToXml(XmlDocument Doc, string ns)
        {
            XmlNode RootNode = Doc.CreateNode(XmlNodeType.Element, "Units", ns);

            foreach (string Unit in this)
            {
                XmlNode Node = Doc.CreateNode(XmlNodeType.Element, "Unit", ns);
                XmlAttribute Att = Doc.CreateAttribute("Name");

                Att.Value = Unit;
                Node.Attributes.Append(Att);

                RootNode.AppendChild(Node);
            }

            return RootNode;
        }
    }
    public class ClsUnitSettings
    {
        /// <summary>
        /// Keyed by unit base type code, holding the full long name of the chosen unit.
        /// </summary>
        readonly private Dictionary<string, string> PreferedUnits = new Dictionary<string, string>();

        /// <summary>
        /// Initialize a new instance of this class.
        /// </summary>
        public ClsUnitSettings() { }

        public ClsUnitSettings(ClsDc5 _Dc5, Boolean _InitEmptyUnits)
        {
            if (_InitEmptyUnits) { InitEmptyUnits(_Dc5); }
        }
        public ClsUnitSettings(String s, ClsDc5 _Dc5, Boolean _InitEmptyUnits)
        {
            // Loading happens before defaults are filled, so preferences read from the string win
            // over the first-unit defaults.
            if (!String.IsNullOrEmpty(s)) { LoadFrom(s, false); }
            if (_InitEmptyUnits) { InitEmptyUnits(_Dc5); }
        }

        void InitEmptyUnits(ClsDc5 _Dc5)
        {
            foreach (ClsUnitBase ub in _Dc5.UnitDefs.UnitBases)
            {
                // Only unit bases with no stored preference and at least one unit get a default,
                // and the default is always the first unit in the list.
                if (!GetNewUnit(ub.TypeCode).Contains(" - ") && ub.Units.Count > 0)
                {
                    SetPreferedUnit(ub.Units[0].LongName);
                }
            }
        }

        /// <summary>
        /// Sets a unit in the collection.
        /// </summary>
        /// <param name="_Unit">Unit that contains Unit Base name.</param>
        public void SetPreferedUnit(String _Unit)
        {
            // A long name must be "TypeCode - Unit"; anything without the separator is rejected
            // with an exception rather than stored.
            if (_Unit.Contains(" - "))
            {
                String s = ClsUnitDef2.GetUnitBase(_Unit);
                // An empty or space-only unit after the separator clears the preference for that
                // unit base instead of storing it.
                if (ClsUnitDef2.GetShortType(_Unit).Trim(' ') == "")
                {
                    if (PreferedUnits.ContainsKey(s))
                    {
                        PreferedUnits.Remove(s);
                    }
                }
                else
                {
                    if (PreferedUnits.ContainsKey(s))
                    {
                        PreferedUnits[s] = _Unit;
                    }
                    else
                    {
                        PreferedUnits.Add(s, _Unit);
                    }
                }
            }
            else
            {
                throw new Core5Exception("Can't assign default unit: '" + _Unit + "'");
            }
        }
        /// <summary>
        /// Get the new unit from the collection.
        /// </summary>
        /// <param name="_Dc5">Datacore from which you need information from.</param>
        /// <param name="_Unit">OLD unit with unit base.</param>
        /// <returns></returns>
        public String GetNewUnit(ClsDc5 _Dc5, String _Unit)
        {
            ClsUnitDef2 u1 = _Dc5.UnitDefs[_Unit];
            if (u1 == null) { return ""; }
            return GetNewUnit(u1.UnitBase.TypeCode);

        }
        /// <summary>
        /// Get the new unit from the collection.
        /// </summary>
        /// <param name="_TypeCode">Unit base to get the new unit from.</param>
        /// <returns>new unit stored in this object.</returns>
        public String GetNewUnit(String _TypeCode)
        {
            if (PreferedUnits.ContainsKey(_TypeCode))
            {
                return PreferedUnits[_TypeCode];
            }
            else
            {
                return "";
            }
        }

        public override string ToString()
        {
            String s = "";
            foreach (String k in PreferedUnits.Keys)
            {
                s += (s == "" ? "" : "\n") + PreferedUnits[k];
            }
            return s;
        }

        public void LoadFrom(String s, Boolean _ClearPrevious)
        {
            if (_ClearPrevious) { PreferedUnits.Clear(); }
            // Each non-empty line is one long unit name; this mirrors ToString, which joins the
            // stored preferences with "\n".
            foreach (String s1 in s.Split('\n'))
            {
                if (s1 != "") { SetPreferedUnit(s1); }
            }
        }
    }
    public class ClsUnitDef2
    {
        public String Unit { get; set; }
        public ClsUnitBase UnitBase;
        public String LongName
        {
            get
            {
                return UnitBase.TypeCode + " - " + Unit;
            }
        }
        public double Multiplier = 1;
        public double Offset;
        public ClsUnitDef2(ClsUnitBase _UnitBase)
        {
            UnitBase = _UnitBase;
        }
        internal ClsUnitDef2(ClsUnitBase _UnitBase, XmlNode Node)
        {
            this.UnitBase = _UnitBase;

            Unit = Node.Attributes["Unit"].Value;
            // Commas are turned into dots before parsing with the invariant culture, so files
            // written with either decimal separator read the same.
            Multiplier = Convert.ToDouble(Node.Attributes["Mult"].Value.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
            Offset = Convert.ToDouble(Node.Attributes["Offset"].Value.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
        }

        internal XmlNode ToXml(XmlDocument Doc, string ns)
        {
            XmlNode Node = (XmlNode)Doc.CreateElement("Unit", ns);
            XmlAttribute AttUnit = Doc.CreateAttribute("Unit");
            XmlAttribute AttMult = Doc.CreateAttribute("Mult");
            XmlAttribute AttOffset = Doc.CreateAttribute("Offset");

            AttUnit.Value = Unit;
            AttMult.Value = Multiplier.ToString(System.Globalization.CultureInfo.InvariantCulture);
            AttOffset.Value = Offset.ToString(System.Globalization.CultureInfo.InvariantCulture);

            Node.Attributes.Append(AttUnit);
            Node.Attributes.Append(AttMult);
            Node.Attributes.Append(AttOffset);

            return Node;
        }
        /// <summary>
        /// Converts value from this unit to selected unit.
        /// </summary>
        /// <param name="l">Value to convert.</param>
        /// <returns></returns>
        public double FromThis(double l) { return (l - Offset) * Multiplier; }
        /// <summary>
        /// Converts value from selected unit to this unit.
        /// </summary>
        /// <param name="l">Value to convert.</param>
        /// <returns></returns>
        public double ToThis(double l) { return l / Multiplier + Offset; }

        /// <summary>
        /// Does the conversion.
        /// </summary>
        /// <param name="_OldUnit">Unit to convert from.</param>
        /// <param name="_NewUnit">Unit to convert to.</param>
        /// <param name="_Value">Value to convert.</param>
        /// <returns></returns>
        public static double ConvertTo(ClsUnitDef2 _OldUnit, ClsUnitDef2 _NewUnit, double _Value)
        {
            // A missing unit on either side leaves the value unconverted instead of failing.
            if (_OldUnit == null || _NewUnit == null) { return _Value; }
            // Conversion is only allowed within one unit base, because Multiplier and Offset are
            // relative to that base.
            if (_OldUnit.UnitBase.TypeCode != _NewUnit.UnitBase.TypeCode)
            {
                throw new Core5Exception("Can't convert a " + _OldUnit.UnitBase.TypeName + " to " + _NewUnit.UnitBase.TypeName);
            }

            // The value goes through the base's common scale: first out of the old unit, then into
            // the new one.
            return _NewUnit.ToThis(_OldUnit.FromThis(_Value));
        }

        /// <summary>
        /// Unit base from long name, where the Unit base comes before ' - ' seperator.
        /// </summary>
        /// <param name="_Unit">Long name of the unit.</param>
        /// <returns></returns>
        public static String GetUnitBase(String _Unit)
        {
            if (_Unit.Contains(" - "))
            {
                return _Unit.Substring(0, _Unit.IndexOf(" - "));
            }
            else
            {
                return _Unit;
            }
        }

        /// <summary>
        /// Return short unit name from long unit name after ' - ' seperator.
        /// </summary>
        /// <param name="_Unit">Long unit name (eg. mm - meter)</param>
        /// <returns></returns>
        public static String GetShortType(String _Unit)
        {
            // Values with no " - " separator come back unchanged, so a bare name is treated as its
            // own short type.
            if (_Unit != null && _Unit.Contains(" - "))
            {
                return _Unit.Substring(_Unit.IndexOf(" - ") + 3);
            }
            else
            {
                return _Unit;
            }
        }
        public override string ToString()
        {
            return Unit;
        }
    }
    public class ClsUnitBase
    {
        public String TypeName { get; set; }
        public String TypeCode;
        public List<ClsUnitDef2> Units = new List<ClsUnitDef2>();
        public ClsUnitBase()
        {
        }

        internal ClsUnitBase(XmlNode Node)
        {
            TypeName = Node.Attributes["Name"].Value;
            TypeCode = Node.Attributes["Code"].Value;

            foreach (XmlNode SubNode in Node.ChildNodes)
            {
                Units.Add(new ClsUnitDef2(this, SubNode));
            }
        }

        internal XmlNode ToXml(XmlDocument Doc, string ns)
        {
            XmlNode Node = Doc.CreateElement("UB", ns);
            XmlAttribute AttName = Doc.CreateAttribute("Name");
            XmlAttribute AttCode = Doc.CreateAttribute("Code");

            AttName.Value = TypeName;
            AttCode.Value = TypeCode;

            Node.Attributes.Append(AttName);
            Node.Attributes.Append(AttCode);

            foreach (ClsUnitDef2 Unit in Units)
            {
                Node.AppendChild(Unit.ToXml(Doc, ns));
            }

            return Node;
        }
    }
    public class ClsUnitDefs2
    {
        public ClsUnitDef2 this[String _LongName]
        {
            get
            {
                if (_LongName == null) { return null; }
                foreach (ClsUnitBase UB in UnitBases)
                {
                    // The type code prefix plus separator must match exactly; the remainder is
                    // compared to the unit name, e.g. "L - mm" finds unit "mm" under code "L".
                    if (_LongName.StartsWith(UB.TypeCode + " - "))
                    {
                        foreach (ClsUnitDef2 UnitDef in UB.Units)
                        {
                            if (_LongName.Substring((UB.TypeCode + " - ").Length) == UnitDef.Unit) { return UnitDef; }
                        }
                    }
                }
                return null;
            }
        }

        public int TotalRowCount
        {
            get
            {
                int Cnt = 0;
                // A unit base with no units still counts as one row, so an empty base keeps a
                // visible line.
                foreach (ClsUnitBase UB in UnitBases) { Cnt += Math.Max(1, UB.Units.Count); }
                return Cnt;
            }
        }

        public int TotalCount
        {
            get
            {
                int Cnt = 0;
                foreach (ClsUnitBase UB in UnitBases) { Cnt += UB.Units.Count; }
                return Cnt;
            }
        }

        public List<ClsUnitBase> UnitBases = new List<ClsUnitBase>();

        /// <summary>
        /// Initialize a new instance of this class.
        /// </summary>
        public ClsUnitDefs2()
        {
        }

        internal ClsUnitDefs2(XmlNode Node)
        {
            foreach (XmlNode SubNode in Node.ChildNodes)
            {
                UnitBases.Add(new ClsUnitBase(SubNode));
            }
        }

        internal XmlNode ToXml(XmlDocument Doc, string ns)
        {
            XmlNode Node = Doc.CreateElement("UnitDefs", ns);

            foreach (ClsUnitBase UB in UnitBases)
            {
                Node.AppendChild(UB.ToXml(Doc, ns));
            }

            return Node;
        }

        /// <summary>
        /// Gets all units from unit bases in this object collection.
        /// </summary>
        /// <returns>List of all unit names.</returns>
        public List<string> GetAllUnits()
        {
            List<string> units = new List<string>();
            foreach (ClsUnitBase ub in this.UnitBases)
            {
                foreach (ClsUnitDef2 unit in ub.Units)
                {
                    units.Add(unit.LongName);
                }
            }
            return units;
        }
        /// <summary>
        /// Gets Unit base object from this collection (else null).
        /// </summary>
        /// <param name="_TypeCode">Unit base name to search for.</param>
        public ClsUnitBase GetUnitBase(String _TypeCode)
        {
            return UnitBases.Find(ub2 => ub2.TypeCode == _TypeCode);
        }
        /// <summary>
        /// Converts value from one unit to another unit.
        /// </summary>
        /// <param name="sOldUnit">In what unit is the value.</param>
        /// <param name="sNewUnit">In what unit do you wnat the value to be.</param>
        /// <param name="Value">Value to be converted.</param>
        /// <returns></returns>
        public Double Convert(string sOldUnit, string sNewUnit, double Value)
        {
            ClsUnitDef2 UnitOld = this[sOldUnit];
            ClsUnitDef2 UnitNew = this[sNewUnit];
            if (UnitOld == null || UnitNew == null) { return Value; }
            return ClsUnitDef2.ConvertTo(UnitOld, UnitNew, Value);
        }
    }
}
