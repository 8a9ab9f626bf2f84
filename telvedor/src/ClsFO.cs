/*
 * Holds one feature option: a code F, a description, a type and an ordered list of ClsFOFV values.
 * It round-trips through an "F" XML element, and each child node of that element becomes one
 * value. Each value keeps a back-reference to its option, and through the option's Mk5Src both
 * reach the production-connection feature data: PossibleProdConnFValues reads the Ds5 feature
 * table, and GetPCFeature asks the family. CboString and the SetF overloads convert between the
 * combo-box text and the F/Description pair.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using telvedor.Ixnera;

namespace telvedor
{
    public class ClsFO
    {
        private string m_F;
        public string F
        {
            get
            {
                return m_F;
            }
        }
        public List<ClsFOFV> FVs = new List<ClsFOFV>();
        public string Description;

        public eFeatOpt FType;

        public string CboString
        {
            get
            {
                return Description + " [" + F + "]";
            }
        }
        public aClsFamily Mk5Src;
        public bool IsAtrDefined;

        /// <summary>
        /// Cache filled on the first read of PossibleProdConnFValues; null means it has not been
        /// built yet.
        /// </summary>
        private List<ClsFeatureValue> m_PossibleProdConnFValues;
        public bool AllFVsUnique
        {
            get
            {
                // Checks every value against each later one with ordinal string equality, so the
                // cost grows with the square of the count. An empty or single-value list counts as
                // unique.
                for (int i = 0; i < FVs.Count; i++)
                {
                    for (int j = i + 1; j < FVs.Count; j++)
                    {
                        if (FVs[i].FV == FVs[j].FV)
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
        }
        public List<ClsFeatureValue> PossibleProdConnFValues
        {
            get
            {
                // Built once and cached, including an empty result when the Ds5 XML is unavailable
                // or the feature is not found. Later reads return the same list even if that data
                // changes. Mk5Src must be set.
                if (m_PossibleProdConnFValues == null)
                {
                    m_PossibleProdConnFValues = new List<ClsFeatureValue>();
                    ClsFeature Feat = null;
                    if (Mk5Src.Source.AppSettings.Ds5.XMLFileAvailable)
                        Feat = Mk5Src.Source.AppSettings.Ds5.ProdConn.Features[F, eSearchF.Val];

                    if (Feat != null)
                        foreach (ClsFeatureValue _FV in Feat.FeatureValues)
                        {
                            // Keeps only the first feature value for each FV code, so duplicates
                            // in the feature table appear once, in table order.
                            if (m_PossibleProdConnFValues.Find(delegate(ClsFeatureValue __FV) { return __FV.FV == _FV.FV; }) == null)
                                m_PossibleProdConnFValues.Add(_FV);
                        }
                }
                return m_PossibleProdConnFValues;
            }

        }

        public ClsFO(aClsFamily _Mk5Src, bool _IsAtrDefined)
        {
            Mk5Src = _Mk5Src;
            IsAtrDefined = _IsAtrDefined;
        }

        internal ClsFO(aClsFamily _Mk5Src, XmlNode Node)
        {
            Mk5Src = _Mk5Src;
            // AtrDefined, F and FType are required, and a missing one throws. A missing FD only
            // shows a message and leaves Description null.
            IsAtrDefined = Convert.ToBoolean(Node.Attributes["AtrDefined"].Value);
            m_F = Node.Attributes["F"].Value;
            try
            {
                Description = Node.Attributes["FD"].Value;
            }
            catch
            {
                MessageBox.Show("FO xml not up to date!");
            }
            // Enum.Parse expects the member name exactly as ToXml writes it through
            // FType.ToString().
            FType = (eFeatOpt)Enum.Parse(typeof(eFeatOpt), Node.Attributes["FType"].Value);
            // Every child node is read as a value, so the element must hold only FOFV elements.
            foreach (XmlNode Nod in Node.ChildNodes)
            {
                FVs.Add(new ClsFOFV(this, Nod));
            }

        }

        /// <summary>
        /// Compares value i against all the others. With an empty list it returns true without
        /// indexing; otherwise i must be a valid index, or the list indexer throws.
        /// </summary>
        public bool FVIsUnique(int i)
        {
            for (int j = 0; j < FVs.Count; j++)
            {
                if (j != i)
                {
                    if (FVs[i].FV == FVs[j].FV)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        internal XmlNode ToXml(XmlDocument Doc)
        {
            XmlNode Nod = Doc.CreateElement("F");
            XmlAttribute AtrF = Doc.CreateAttribute("F");
            XmlAttribute AtrFD = Doc.CreateAttribute("FD");
            XmlAttribute AtrType = Doc.CreateAttribute("FType");
            XmlAttribute AtrAtrD = Doc.CreateAttribute("AtrDefined");
            AtrF.Value = F;
            AtrFD.Value = Description;
            AtrType.Value = FType.ToString();
            // AtrDefined is written with the invariant culture, so Convert.ToBoolean in the XML
            // constructor reads it back as True or False.
            AtrAtrD.Value = IsAtrDefined.ToString(System.Globalization.CultureInfo.InvariantCulture);
            Nod.Attributes.Append(AtrF);
            Nod.Attributes.Append(AtrFD);
            Nod.Attributes.Append(AtrType);
            Nod.Attributes.Append(AtrAtrD);
            foreach (ClsFOFV FV in FVs)
            {
                Nod.AppendChild(FV.ToXml(Doc));
            }
            return Nod;
        }

        /// <summary>
        /// search in the FO feature values for the given FV
        /// </summary>
        /// <param name="_FV"></param>
        /// <returns></returns>
        public ClsFOFV GetFV(string _FV)
        {
            // Returns the first value whose FV equals the argument exactly, or null when none
            // does.
            return FVs.Find(delegate(ClsFOFV FV) { return FV.FV == _FV; });
        }

        public void SetF(string _CboString)
        {
            // F and Description are both taken from the one combo string through Convert2.
            m_F = Convert2.ToCoreF(_CboString);
            Description = Convert2.ToCoreFD(_CboString);
        }

        public void SetF(string _F, string _FD)
        {
            // Only the code goes through Convert2.ToCoreF; the description is stored as given.
            m_F = Convert2.ToCoreF(_F);
            Description = _FD;
        }

        internal ClsFeature GetPCFeature()
        {
            // F goes through Convert2.ToCoreF again before the family lookup.
            // PossibleProdConnFValues, by contrast, uses F as stored.
            return Mk5Src.GetProdConnF(Convert2.ToCoreF(F));
        }

        public override string ToString()
        {
            return CboString;
        }
    }
}
