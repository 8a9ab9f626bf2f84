/*
 * Holds one value of a feature option: a code FV, a description, an attribute flag, a user-usage
 * flag and a back-reference to the owning ClsFO. It round-trips through an "FOFV" XML element. It
 * can also refresh its description from the production-connection feature that it reaches through
 * the parent option.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;

namespace telvedor
{
    public class ClsFOFV
    {
        private string m_FV;
        public string FV
        {
            get
            {
                return m_FV;
            }
        }
        public string Description;

        public string CboString
        {
            get
            {
                return Description + " [" + FV + "]";
            }
        }

        public bool IsAtrDefined;

        public ClsFO ParentFO;

        public bool IsUserSetUsed;//True if the feature value is set used by the user

        /// <summary>
        /// Code and description both come from the combo string through SetFV.
        /// </summary>
        public ClsFOFV(ClsFO _Parent, string _CboString, bool _IsAtrDefined)
        {
            ParentFO = _Parent;
            IsAtrDefined = _IsAtrDefined;
            SetFV(_CboString);
        }

        public ClsFOFV(ClsFO _Parent, string _FV, string _FVD, bool _IsAtrDefined)
        {
            ParentFO = _Parent;
            IsAtrDefined = _IsAtrDefined;
            // As in ClsFO.SetF, only the code is normalised by Convert2.ToCoreF.
            m_FV = Convert2.ToCoreF(_FV);
            Description = _FVD;
        }

        internal ClsFOFV(ClsFO _Parent, XmlNode Node)
        {
            ParentFO = _Parent;
            // FV and AtrDefined are required and throw if missing; FD and Used are optional.
            m_FV = Node.Attributes["FV"].Value;
            try
            {
                Description = Node.Attributes["FD"].Value;
            }
            catch
            {
                Console.WriteLine("Description not set in XML");
                // Without FD, the stored FV is run back through SetFV. That replaces both FV and
                // Description with what Convert2 derives from that code.
                SetFV(m_FV);
            }
            IsAtrDefined = Convert.ToBoolean(Node.Attributes["AtrDefined"].Value, CultureInfo.InvariantCulture);
            try
            {
                // A missing Used attribute leaves IsUserSetUsed at its default of false.
                IsUserSetUsed = Convert.ToBoolean(Node.Attributes["Used"].Value, CultureInfo.InvariantCulture);
            }
            catch
            {
                Console.WriteLine("GFO: Used not set in XML");
            }
        }

        public void SetFV(string _CboString)
        {
            m_FV = Convert2.ToCoreF(_CboString);
            Description = Convert2.ToCoreFD(_CboString);
        }

        /// <summary>
        /// Returns false and leaves Description unchanged in two cases: the parent option has no
        /// production-connection feature, or that feature has no value matching FV. Otherwise it
        /// copies that value's description and returns true.
        /// </summary>
        public bool UpdateDescription()
        {
            ClsFeature PcFeat = ParentFO.GetPCFeature();
            if (PcFeat == null)
            {
                return false;
            }
            ClsFeatureValue PcFV = PcFeat.FeatureValues[FV, eSearchF.Val];
            if (PcFV == null)
            {
                return false;
            }
            Description = PcFV.FVDescription;
            return true;

        }

        /// <summary>
        /// Writes the four attributes that the XML constructor reads; the booleans use the
        /// invariant culture.
        /// </summary>
        internal XmlNode ToXml(XmlDocument Doc)
        {
            XmlNode Nod = Doc.CreateElement("FOFV");
            XmlAttribute AtrF = Doc.CreateAttribute("FV");
            XmlAttribute AtrFD = Doc.CreateAttribute("FD");
            XmlAttribute AtrAtrD = Doc.CreateAttribute("AtrDefined");
            XmlAttribute AtrU = Doc.CreateAttribute("Used");
            AtrF.Value = FV;
            AtrFD.Value = Description;
            AtrAtrD.Value = Convert.ToString(IsAtrDefined, CultureInfo.InvariantCulture);
            AtrU.Value = Convert.ToString(IsUserSetUsed, CultureInfo.InvariantCulture);
            Nod.Attributes.Append(AtrF);
            Nod.Attributes.Append(AtrFD);
            Nod.Attributes.Append(AtrAtrD);
            Nod.Attributes.Append(AtrU);
            return Nod;
        }
    }
}
