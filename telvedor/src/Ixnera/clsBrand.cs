/*
 * Describes brands: each has a name and the master module hardware variants it covers. A brand
 * also holds replacement tables for Mk5, Mk5s and web texts, images and Mk5s color schemes, plus
 * three files kept as raw bytes (logo, colors, URL) and three feature flags. ClsBrand is read from
 * and written to XML, with Dc5_Format deciding which parts take part: web texts from 7, flags from
 * 9, Mk5s tables from 16. ClsBrands finds brands by name. ClsTextReplacers returns the destination
 * text of the first replacer matching a source type and sequence, or else the source text from the
 * Dc5 tables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace telvedor.Ixnera
{
    public class ClsBrand
    {
        /// <summary>
        /// Lists the Variant of each hardware entry of the given module type, one per line; no
        /// match gives an empty string.
        /// </summary>
        public string HardwareToString(eMasterModule mastermodule) => string.Join("\n", GetHardwareOfType(mastermodule).Select(mastermoduleVariant => mastermoduleVariant.Variant));

        /// <summary>
        /// Kept so ToXml can decide by Dc5_Format which parts to write.
        /// </summary>
        private readonly ClsDc5 Dc5;
        public string Name;
        public ClsTextReplacers SpecificMk5Texts;
        public ClsTextReplacers SpecificMk5sTexts;
        public ClsTextReplacers SpecificWebTexts;
        public ClsImgReplacers SpecificImages;
        public ClsMk5sColorSchemeReplacers SpecificMk5sColorSchemes;
        public List<ClsMMVariation> Hardware = new List<ClsMMVariation>();
        /// <summary>
        /// The files start as empty arrays, not null, so FilesOk and the stream getters work on a
        /// brand that has none yet.
        /// </summary>
        public byte[] BrandLogo_gif = Array.Empty<byte>();
        public byte[] Colors_txt = Array.Empty<byte>();
        public byte[] Url_txt = Array.Empty<byte>();

        public bool Website;
        public bool MobileApp;
        public bool DisplayCharts;

        /// <summary>
        /// True only when all three files hold at least one byte.
        /// </summary>
        public bool FilesOk => BrandLogo_gif.Length != 0 && Colors_txt.Length != 0 && Url_txt.Length != 0;

        /// <summary>
        /// A new brand starts with empty replacement tables, no hardware, empty files and all three
        /// feature flags on.
        /// </summary>
        public ClsBrand(ClsDc5 dc5, string brandName)
        {
            Dc5 = dc5;
            Name = brandName;
            SpecificMk5Texts = new ClsTextReplacers(dc5);
            SpecificMk5sTexts = new ClsTextReplacers(dc5);
            SpecificImages = new ClsImgReplacers(dc5);
            SpecificWebTexts = new ClsTextReplacers(dc5);
            SpecificMk5sColorSchemes = new ClsMk5sColorSchemeReplacers();
            Website = true;
            MobileApp = true;
            DisplayCharts = true;
        }

        /// <summary>
        /// Replacement tables stay null until a matching child node is read; the checks after the
        /// loop put empty tables in place of any that were missing.
        /// </summary>
        public ClsBrand(ClsDc5 dc5, XmlNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            Dc5 = dc5 ?? throw new ArgumentNullException("dc5");
            Name = node.Attributes["Name"].Value;
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == "MMVar")
                {
                    // A hardware entry is the variation, within the master module type named by
                    // MMType, whose Code equals the child's Code attribute.
                    ClsMasterModuleType moduletype = dc5.MasterModuleTypes[child.Attributes["MMType"].Value];
                    Hardware.Add(moduletype.Find(mastermoduleVariation => mastermoduleVariation.Code == child.Attributes["Code"].Value));
                    continue;
                }

                // These three child names are accepted in every format. The two Mk5s children are
                // accepted only from format 16, and any other name throws NotImplementedException.
                if (child.Name == "TextReplacers") { SpecificMk5Texts = new ClsTextReplacers(dc5, child); }
                else if (child.Name == "ImgReplacers") { SpecificImages = new ClsImgReplacers(dc5, child); }
                else if (child.Name == "WebtextReplacers") { SpecificWebTexts = new ClsTextReplacers(dc5, child); }
                else if (dc5.Dc5_Format >= 16)
                {
                    if (child.Name == "Mk5sTextReplacers")
                    {
                        SpecificMk5sTexts = new ClsTextReplacers(dc5, child);
                    }
                    else if (child.Name == "Mk5sColorSchemeReplacers")
                    {
                        SpecificMk5sColorSchemes = new ClsMk5sColorSchemeReplacers(child);
                    }
                    else
                    {
                        throw new NotImplementedException("Xml-error in ClsBrand: Undefined childnode: " + child.Name);
                    }
                }
                else
                {
                    throw new NotImplementedException("Xml-error in ClsBrand: Undefined childnode: " + child.Name);
                }
            }

            // A missing web text table is reported only from format 7 on, the first format in
            // which ToXml writes one.
            if (SpecificWebTexts == null)
            {
                SpecificWebTexts = new ClsTextReplacers(dc5);
                if (dc5.Dc5_Format >= 7)
                {
                    _ = MessageBox.Show("Brand specific web texts are disappeared!");
                }
            }

            // Mk5 texts and images are written in every format, so a missing table is always
            // reported.
            if (SpecificMk5Texts == null)
            {
                _ = MessageBox.Show("Specific Mk5 texts not defined");
                SpecificMk5Texts = new ClsTextReplacers(dc5);
            }

            if (SpecificImages == null)
            {
                _ = MessageBox.Show("Specific images not defined");
                SpecificImages = new ClsImgReplacers(dc5);
            }

            // Mk5s texts and color schemes are written only from format 16, so their absence is
            // reported only there.
            if (SpecificMk5sTexts == null)
            {
                SpecificMk5sTexts = new ClsTextReplacers(dc5);
                if (dc5.Dc5_Format >= 16)
                {
                    _ = MessageBox.Show("Brand specific Mk5s texts are disappeared!");
                }
            }

            if (SpecificMk5sColorSchemes == null)
            {
                SpecificMk5sColorSchemes = new ClsMk5sColorSchemeReplacers();
                if (dc5.Dc5_Format >= 16)
                {
                    _ = MessageBox.Show("Brand specific Mk5s color schemes are disappeared!");
                }
            }

            // If any of the three attributes is missing, the exception is caught and a message
            // shown. Files read before the failing one keep their bytes; the rest stay empty.
            try
            {
                BrandLogo_gif = Convert2.GetBytes(node.Attributes["BrandLogo"].Value);
                Colors_txt = Convert2.GetBytes(node.Attributes["Colors"].Value);
                Url_txt = Convert2.GetBytes(node.Attributes["Url"].Value);
            }
            catch
            {
                _ = MessageBox.Show("No files defined for the logo, colors and Url!");
            }

            // Older formats store no flags, so all three fall back to on.
            if (dc5.Dc5_Format >= 9)
            {
                Website = Core5Funcs.getAttValueBool(node, "Website");
                MobileApp = Core5Funcs.getAttValueBool(node, "MobileApp");
                DisplayCharts = Core5Funcs.getAttValueBool(node, "DisplayCharts");
            }
            else
            {
                Website = true;
                MobileApp = true;
                DisplayCharts = true;
            }
        }
        /// <summary>
        /// Writes attributes and children in a fixed order, under the same format limits the XML
        /// constructor reads by: web text replacers from 7, flags from 9, Mk5s tables from 16.
        /// </summary>
        public XmlNode ToXml(XmlDocument doc, string nameSpace)
        {
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }

            XmlNode node = doc.CreateElement("Brand", nameSpace);
            XmlAttribute attName = doc.CreateAttribute("Name");
            XmlAttribute attLogo = doc.CreateAttribute("BrandLogo");
            XmlAttribute attColors = doc.CreateAttribute("Colors");
            XmlAttribute attUrl = doc.CreateAttribute("Url");
            attName.Value = Name;
            attLogo.Value = Convert2.GetString(BrandLogo_gif);
            attColors.Value = Convert2.GetString(Colors_txt);
            attUrl.Value = Convert2.GetString(Url_txt);
            _ = node.Attributes.Append(attName);
            _ = node.Attributes.Append(attLogo);
            _ = node.Attributes.Append(attColors);
            _ = node.Attributes.Append(attUrl);

            foreach (ClsMMVariation variation in Hardware)
            {
                XmlNode variationnode = doc.CreateElement("MMVar", nameSpace);
                XmlAttribute code = doc.CreateAttribute("Code");
                XmlAttribute attModule = doc.CreateAttribute("MMType");
                code.Value = variation.Code;
                // The type is taken from the variation's parent; it is the value the reader later
                // passes to MasterModuleTypes.
                attModule.Value = variation.Parent.MasterModule.ToString();
                _ = variationnode.Attributes.Append(code);
                _ = variationnode.Attributes.Append(attModule);

                _ = node.AppendChild(variationnode);
            }

            _ = node.AppendChild(SpecificImages.ToXml(doc, nameSpace));
            _ = node.AppendChild(SpecificMk5Texts.ToXml(doc, nameSpace, "TextReplacers"));

            if (Dc5.Dc5_Format >= 7)
            {
                _ = node.AppendChild(SpecificWebTexts.ToXml(doc, nameSpace, "WebtextReplacers"));
            }

            if (Dc5.Dc5_Format >= 9)
            {
                Core5Funcs.AppendAtt(node, doc, "Website", Website.ToString());
                Core5Funcs.AppendAtt(node, doc, "MobileApp", MobileApp.ToString());
                Core5Funcs.AppendAtt(node, doc, "DisplayCharts", DisplayCharts.ToString());
            }
            else
            {
                if (!Website)
                {
                    _ = MessageBox.Show("Setting lost: Brand " + Name + " may not have website.\n\nUnchecking this is only supported in DataCore format 9 and higher!");
                }

                if (!MobileApp)
                {
                    _ = MessageBox.Show("Setting lost: Brand " + Name + " may not be accessed by mobile app.\n\nUnchecking this is only supported in DataCore format 9 and higher!");
                }

                if (!DisplayCharts)
                {
                    _ = MessageBox.Show("Setting lost: Brand " + Name + " may not have display charts.\n\nUnchecking this is only supported in DataCore format 9 and higher!");
                }
            }

            if (Dc5.Dc5_Format >= 16)
            {
                _ = node.AppendChild(SpecificMk5sTexts.ToXml(doc, nameSpace, "Mk5sTextReplacers"));
                _ = node.AppendChild(SpecificMk5sColorSchemes.ToXml(doc, nameSpace));
            }

            return node;
        }
        /// <summary>
        /// Picks the hardware whose parent module type equals the given one.
        /// </summary>
        public List<ClsMMVariation> GetHardwareOfType(eMasterModule mastermodule) => Hardware.FindAll(mastermoduleVariant => mastermoduleVariant.Parent.MasterModule == mastermodule);
        /// <summary>
        /// Each call returns a new stream over the stored bytes, positioned at the start.
        /// </summary>
        public Stream GetBrandlogoStream() => new MemoryStream(BrandLogo_gif);
        public Stream GetColorStream() => new MemoryStream(Colors_txt);
        public Stream GetUrlStream() => new MemoryStream(Url_txt);
    }
    public class ClsBrands : List<ClsBrand>
    {
        /// <summary>
        /// Returns the first brand with that exact name, or null.
        /// </summary>
        public ClsBrand this[string brandname] => Find(brand => brand.Name == brandname);

        public ClsBrands() { }
        /// <summary>
        /// Every child node is turned into a brand, in document order.
        /// </summary>
        internal ClsBrands(ClsDc5 dc5, XmlNode node)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                Add(new ClsBrand(dc5, child));
            }
        }

        public XmlNode ToXml(XmlDocument doc, string nameSpace)
        {
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }

            XmlNode brandsNode = doc.CreateElement("Brands", nameSpace);
            foreach (ClsBrand brand in this)
            {
                _ = brandsNode.AppendChild(brand.ToXml(doc, nameSpace));
            }

            return brandsNode;
        }
    }
    public class ClsTextReplacer
    {
        private readonly ClsDc5 Dc5;
        public string SourceType;
        public string DestType;
        public int SourceSeq;
        public int DestSeq;

        public ClsTextReplacer(ClsDc5 dc5, string sourceType, int sourceSeq, string destType, int destSeq)
        {
            Dc5 = dc5;
            SourceSeq = sourceSeq;
            SourceType = sourceType;
            DestSeq = destSeq;
            DestType = destType;
        }

        internal ClsTextReplacer(ClsDc5 dc5, XmlNode node)
        {
            Dc5 = dc5;
            // Sequences are parsed with the invariant culture, matching the way ToXml formats
            // them.
            SourceSeq = Convert.ToInt32(node.Attributes["SSeq"].Value, System.Globalization.CultureInfo.InvariantCulture);
            SourceType = node.Attributes["STyp"].Value;
            DestSeq = Convert.ToInt32(node.Attributes["DSeq"].Value, System.Globalization.CultureInfo.InvariantCulture);
            DestType = node.Attributes["DTyp"].Value;
        }

        internal XmlNode ToXml(XmlDocument doc, string nameSpace)
        {
            if (doc == null)
            {
                throw new ArgumentNullException("doc");
            }

            XmlElement node = doc.CreateElement("TextReplacer", nameSpace);
            XmlAttribute attSeqSource = doc.CreateAttribute("SSeq");
            XmlAttribute attSourceTyp = doc.CreateAttribute("STyp");
            XmlAttribute attSeqDest = doc.CreateAttribute("DSeq");
            XmlAttribute attDestTyp = doc.CreateAttribute("DTyp");
            attSeqSource.Value = SourceSeq.ToString(System.Globalization.CultureInfo.InvariantCulture);
            attSourceTyp.Value = SourceType;
            attSeqDest.Value = DestSeq.ToString(System.Globalization.CultureInfo.InvariantCulture);
            attDestTyp.Value = DestType;
            _ = node.Attributes.Append(attSeqSource);
            _ = node.Attributes.Append(attSourceTyp);
            _ = node.Attributes.Append(attSeqDest);
            _ = node.Attributes.Append(attDestTyp);
            return node;
        }
        /// <summary>
        /// The destination text is looked up in the Dc5 tables with the font size the caller asks
        /// for.
        /// </summary>
        internal ClsMk5TextDef GetMk5Text(byte fontSize) => Dc5.Mk5Texts[DestType, DestSeq, fontSize];

        internal ClsMk5sTextDef GetMk5sText(byte fontSize) => Dc5.Mk5sTexts[DestType, DestSeq, fontSize];

        /// <summary>
        /// Web texts have no font size, and the lookup passes sequence first, then type, as the
        /// ClsWebTextDefs indexer expects.
        /// </summary>
        internal ClsWebTextDef GetWebText() => Dc5.WebTexts[DestSeq, DestType];

        /// <summary>
        /// For example MSG_4 --&gt; MSG_9 for source type MSG, sequence 4 and destination type MSG,
        /// sequence 9.
        /// </summary>
        public override string ToString() => string.Format("{0}_{1} --> {2}_{3}", SourceType, SourceSeq, DestType, DestSeq);
    }
    public class ClsTextReplacers : List<ClsTextReplacer>
    {
        private readonly ClsDc5 Dc5;

        public ClsTextReplacers(ClsDc5 dc5)
        {
            Dc5 = dc5;
        }

        internal ClsTextReplacers(ClsDc5 dc5, XmlNode node)
        {
            Dc5 = dc5;
            foreach (XmlNode child in node.ChildNodes)
            {
                Add(new ClsTextReplacer(dc5, child));
            }
        }

        /// <summary>
        /// Returns the first replacer for the source text, or null when that text is not replaced.
        /// </summary>
        public ClsTextReplacer GetReplaceText(string sourceType, int sourceSeq)
        {
            foreach (ClsTextReplacer tr in this)
            {
                if (tr.SourceType == sourceType && tr.SourceSeq == sourceSeq)
                {
                    return tr;
                }
            }

            return null;
        }

        /// <summary>
        /// Only the first matching replacer counts. With no match, the source text itself comes
        /// from Dc5.Mk5Texts, so a brand with an empty table shows the standard texts.
        /// </summary>
        public ClsMk5TextDef GetMk5Text(string sourceType, int sourceSeq, byte fontSize)
        {
            foreach (ClsTextReplacer tr in this)
            {
                if (tr.SourceType == sourceType && tr.SourceSeq == sourceSeq)
                {
                    return tr.GetMk5Text(fontSize);
                }
            }

            return Dc5.Mk5Texts[sourceType, sourceSeq, fontSize];
        }
        /// <summary>
        /// Same rule as GetMk5Text, applied to the Mk5s text table.
        /// </summary>
        public ClsMk5sTextDef GetMk5sText(string sourceType, int sourceSeq, byte fontSize)
        {
            foreach (ClsTextReplacer tr in this)
            {
                if (tr.SourceType == sourceType && tr.SourceSeq == sourceSeq)
                {
                    return tr.GetMk5sText(fontSize);
                }
            }

            return Dc5.Mk5sTexts[sourceType, sourceSeq, fontSize];
        }
        /// <summary>
        /// The element name comes from the caller because the same class is stored as
        /// TextReplacers, WebtextReplacers and Mk5sTextReplacers.
        /// </summary>
        internal XmlNode ToXml(XmlDocument doc, string nameSpace, string name)
        {
            XmlNode node = doc.CreateElement(name, nameSpace);
            foreach (ClsTextReplacer rt in this)
            {
                _ = node.AppendChild(rt.ToXml(doc, nameSpace));
            }

            return node;
        }

        /// <summary>
        /// One replacer per line, in the form given by ClsTextReplacer.ToString.
        /// </summary>
        public override string ToString() => string.Join("\n", this);
    }
}
