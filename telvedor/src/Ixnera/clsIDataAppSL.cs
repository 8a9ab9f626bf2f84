using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Linq;

namespace telvedor.Ixnera
{
    #region ClsAppCounterRule

    /// <summary>
    /// Rule stating that the counters in SeqListOfTerms add up to the counter SeqOfReference.
    /// </summary>
    public class ClsAppCounterRule
    {
        #region Public Properties

        public ushort SeqOfReference;

        /// <summary>
        /// The list of counter ID's that will be summed up to a new calcuates counter.
        /// </summary>
        public List<ushort> SeqListOfTerms = new List<ushort>();

        #endregion

        #region Public Methods

        public ClsAppCounterRule() { }

        #endregion

        #region Internal Methods

        public ClsAppCounterRule(System.Xml.XmlNode node)
        {
            if (node == null) { throw new ArgumentNullException("node"); }

            SeqOfReference = Convert.ToUInt16(Core5Funcs.getAttValue(node, "RefSeq"));

            // Every child node becomes a term, in document order.
            foreach (System.Xml.XmlNode nodeTerm in node.ChildNodes)
            {
                SeqListOfTerms.Add(Convert.ToUInt16(Core5Funcs.getAttValue(nodeTerm, "Seq")));
            }
        }

        internal System.Xml.XmlNode ToXml(System.Xml.XmlDocument doc, string nameSpace)
        {
            XmlNode node = doc.CreateElement("Rule", nameSpace);
            Core5Funcs.AppendAtt(doc, node, "RefSeq", SeqOfReference.ToString());
            foreach (ushort item in SeqListOfTerms)
            {
                XmlNode nodeTerm = doc.CreateElement("Item", nameSpace);
                Core5Funcs.AppendAtt(doc, nodeTerm, "Seq", item.ToString());
                node.AppendChild(nodeTerm);
            }
            return node;
        }

        #endregion

        #region Other Methods

        /// <summary>
        /// Readable form, e.g. "A + B = C". Unknown counter numbers are shown as "[n] ### Err:
        /// Unknow ###" instead of throwing. With no terms the text starts with " = ".
        /// </summary>
        public string ToString(ClsDc5 dc5)
        {
            if (dc5 == null) { throw new ArgumentNullException("dc5"); }

            StringBuilder str = new StringBuilder();

            foreach (ushort item in SeqListOfTerms)
            {
                // The separator goes only before the second and later terms.
                if (str.Length > 0) { str.Append(" + "); }
                ClsCounterDef cnt = dc5.Counters.GetCounter(item);
                if (cnt == null)
                {
                    str.Append('[').Append(item).Append("] ### Err: Unknow ###");
                }
                else
                {
                    str.Append(cnt.Name);
                }
            }

            str.Append(" = ");
            ClsCounterDef cnt2 = dc5.Counters.GetCounter(SeqOfReference);
            if (cnt2 == null)
            {
                str.Append('[').Append(SeqOfReference).Append("] ### Err: Unknow ###");
            }
            else
            {
                str.Append(cnt2.Name);
            }

            return str.ToString();
        }

        #endregion
    }

    public class ClsAppCounterRuleList : List<ClsAppCounterRule>
    {
        #region Public Methods

        public ClsAppCounterRuleList() { }

        #endregion

        #region Internal Methods

        public ClsAppCounterRuleList(System.Xml.XmlNode node)
        {
            // Unlike ClsAppDefIDatas, a null node throws here instead of giving an empty list.
            if (node == null) { throw new ArgumentNullException("node"); }

            foreach (XmlNode nodeRule in node.ChildNodes)
            {
                Add(new ClsAppCounterRule(nodeRule));
            }
        }

        internal XmlNode ToXml(XmlDocument doc, string nameSpace)
        {
            XmlNode node = doc.CreateElement("CounterRules", nameSpace);

            foreach (ClsAppCounterRule item in this)
            {
                node.AppendChild(item.ToXml(doc, nameSpace));
            }

            return node;
        }

        #endregion
    }

    #endregion

    #region ClsIDataAppSL

    /// <summary>
    /// Contains the IDatas used in One Application. This class only contains tne reference to this IData as seen from the Application, it does not contain the Definition of the Input/Display Channel.
    /// </summary>
    public class ClsAppIData
    {

        #region Public Properties

        /// <summary>
        /// The Index from the IData. This index can be found in the 'MPL values IData' document.
        /// </summary>
        public ushort Mpl;

        #region IsKey Row

        /// <summary>
        /// If the IData is a ListKey, this IData is used to set one line (index) in the Application Specific (depending on other Application Specific IDatas)
        /// </summary>
        public bool IsKey;

        #endregion

        /// <summary>
        /// This is the definition of this IData.
        /// </summary>
        public ClsIDataDef IData { get { return dc5.IDatas.GetIData(Mpl); } }

        #endregion

        /// <summary>
        /// Chains to the dc5 constructor first, so the definition lookup works once Mpl is set.
        /// </summary>
        public ClsAppIData(XmlNode Node, ClsDc5 _Dc5) : this(_Dc5)
        {
            Mpl = (ushort)Core5Funcs.getAttValueInt(Node, "Seq");
            IsKey = Core5Funcs.getAttValueBool(Node, "key");
        }

        private ClsDc5 dc5;

        public ClsAppIData(ClsDc5 dc5)
        {
            this.dc5 = dc5;
        }
    }

    /// <summary>
    /// Contains all the IDatas (List of Inputs).
    /// </summary>
    public class ClsAppDefIDatas : List2<ClsAppIData>
    {
        public ClsAppDefIDatas() { }

        public ClsAppDefIDatas(XmlNode Node, ClsDc5 _Dc5)
        {
            // A null node gives an empty list, so a file without this section still loads.
            if (Node == null) { return; }
            foreach (XmlNode nd in Node.ChildNodes)
            {
                this.Add(new ClsAppIData(nd, _Dc5));
            }
        }

        public XmlNode ToXML(XmlDocument Doc, string _NameSpace)
        {
            XmlNode nd = Doc.CreateElement("IData", _NameSpace);
            foreach (ClsAppIData i in this)
            {
                XmlNode i2 = Doc.CreateElement("I", _NameSpace);
                Core5Funcs.AppendAtt(Doc, i2, "Seq", i.Mpl.ToString());
                // "key" is only written when true. A reader must therefore treat a missing "key"
                // as false.
                if (i.IsKey)
                {
                    Core5Funcs.AppendAtt(Doc, i2, "key", i.IsKey.ToString());
                }
                nd.AppendChild(i2);
            }
            return nd;
        }

        /// <summary>
        /// Linear search. With duplicate Mpl values the first one wins, and null is returned when
        /// none matches.
        /// </summary>
        public ClsAppIData GetIData(ushort _MplNr)
        {
            foreach (ClsAppIData item in this)
            {
                if (item.Mpl == _MplNr) { return item; }
            }
            return null;
        }
    }

    #endregion

    #region ClsIDataSL
    
    /// <summary>
    /// Contains the information about the IData. This is supposed to be controlled by Flex Data Central.
    /// </summary>
    public class ClsIDataDef
    {
        #region Public Properties

        #region MPL Row

        /// <summary>
        /// The Index of the IData. This index can be found in the 'MPL values IData' document.
        /// </summary>
        public ushort Mpl;

        #endregion

        /// <summary>
        /// The Internal unit of this IData. The following types is supported:
        /// 0 - flags
        /// 1 - counts
        /// 2 - speed
        /// 3 - Facility Counts(Meters)
        /// 4 - Facility Counts(Feet)
        /// 5 - Facility Time (seconds)
        /// 6 - Facility Time(minutes)
        /// 7 - Facility Temperature (Celsius)
        /// 8 - Facility Temperature (Fahrenheit)
        /// 9 - Facility pressure
        /// 10 - Facility(%)
        /// 11 - Facility Concentration(%)
        /// 12 - Facility Voltage
        /// 13 - Facility Current
        /// 14 - Facility Energy
        /// 15 - Facility Power
        /// 16 - Facility Weight
        /// </summary>
        public byte bInternalUnit;

        #region discrete row
        /// <summary>
        /// Defines if this IData is discrete or not. A descrete IData can have only the values defined in one or more chosen Listings.
        /// </summary>
        public bool Discrete;

        #endregion

        #region Listingkey Row

        /// <summary>
        /// The Listing that this IData can be chosen from if the type is Discrete.
        /// </summary>
        public string ListingKey;

        #endregion

        #endregion

        #region Private variables
        private ClsDc5 Dc5;
        #endregion

        public ClsIDataDef(ClsDc5 _Dc5)
        {
            Dc5 = _Dc5;
        }

        #region public methods

        public override string ToString()
        {
            ClsTextDef txt = GetText();
            if (txt != null)
            {
                return txt.English;
            }
            else
            {
                return "### Unknown ### [" + Mpl.ToString() + "]";
            }
        }

        #endregion

        /// <summary>
        /// Tries Mk5Texts with 1 first and falls back to Mk5sTexts with 0. It can still return
        /// null, which ToString handles.
        /// </summary>
        public ClsTextDef GetText()
        {
            ClsTextDef def = Dc5.Mk5Texts["IDATA", Mpl, 1];
            if (def == null)
            {
                def = Dc5.Mk5sTexts["IDATA", Mpl, 0];
            }
            return def;
        }

        public string GetInternalUnitString(byte internalUnit)
        {
            // Throws when the listing is missing or holds no item with this number.
            // SingleOrDefault also throws when the number occurs more than once.
            ClsListing listing = Dc5.Listings["IData Type", 0];
            if (listing != null)
            {
                ClsListingItem item = listing.SingleOrDefault(i => i.Nr == internalUnit);
                if (item == null) { throw new Exception(String.Format("Value {0} does not exist in Listing 'IData Type - v0'", internalUnit)); }
                else { return item.Text; }
            }
            else { throw new Exception("Could not find Listing IData Type - v0"); }
        }

        public string GetInternalUnitString()
        {
            return GetInternalUnitString(bInternalUnit);
        }

        /// <summary>
        /// Returns either the listing text (string) or the raw value (int), so callers must handle
        /// both. An unmatched discrete value also comes back as the raw int.
        /// </summary>
        public object GetDispValue(int _InternalValue)
        {
            if (Discrete)
            {
                ClsListingItem nr = Dc5.Listings[ListingKey].GetListingItem(_InternalValue);
                if (nr == null)
                {
                    return _InternalValue;
                }
                else
                {
                    return nr.Text;
                }

            }
            else
            {
                return _InternalValue;
            }
        }
    }

    /// <summary>
    /// Contains the definition of the IDatas. This is a List type.
    /// </summary>
    public class ClsIDataDefs : List<ClsIDataDef>
    {
        public ClsIDataDefs() { }
        public ClsIDataDefs(XmlNode Node, ClsDc5 _Dc5)
        {
            if (Node == null) { return; }
            foreach (XmlNode i in Node.ChildNodes)
            {
                // Goes through the hiding Add, so the list is re-sorted after every item while
                // loading.
                Add(new ClsIDataDef(_Dc5)
                {
                    Mpl = (ushort)Core5Funcs.getAttValueInt(i, "Seq")
                    , bInternalUnit = (byte)Core5Funcs.getAttValueInt(i, "iUnit")
                    , Discrete = Core5Funcs.getAttValueBool(i, "Discrete")
                    , ListingKey = Core5Funcs.getAttValue(i, "SL")
                });
            }
        }

        public XmlNode ToXML(XmlDocument Doc, string _NameSpace, int _Dc5Format)
        {
            XmlNode nd = Doc.CreateElement("IData", _NameSpace);
            foreach (ClsIDataDef i in this)
            {
                XmlNode n = Doc.CreateElement("I", _NameSpace);
                Core5Funcs.AppendAtt(Doc, n, "Seq", i.Mpl.ToString());
                // A discrete IData writes Discrete and SL but no unit attributes.
                if (i.Discrete == true)
                {
                    Core5Funcs.AppendAtt(Doc, n, "Discrete", i.Discrete.ToString());
                    Core5Funcs.AppendAtt(Doc, n, "SL", i.ListingKey);
                }
                else
                {

                    // Older formats support fewer units: below 10 up to 6, below 11 up to 13,
                    // below 12 up to 14, below 15 up to 15. An unsupported unit is written as 1
                    // (counts). The checks go from the lowest format up, e.g. unit 14 at format 10
                    // skips the first branch and is caught by the second. Each converted IData
                    // shows a blocking message box, so this needs a UI thread.
                    if (_Dc5Format < 10 && i.bInternalUnit >= 7) //Special conversion to allow older programs to run with newer file
                    {
                        Core5Funcs.AppendAtt(Doc, n, "iUnit", (1).ToString());
                        Core5Funcs.AppendAtt(Doc, n, "dUnit", (1).ToString());
                        MessageBox.Show("Conversion to Dc5 format lower than 10.\n\nIData '" + i.ToString() + "' unit '" + i.bInternalUnit.ToString() + "' is transformed to a 'Count'");
                    }
                    else if (_Dc5Format < 11 && i.bInternalUnit >= 14) //Special conversion to allow older programs to run with newer file
                    {
                        Core5Funcs.AppendAtt(Doc, n, "iUnit", (1).ToString());
                        Core5Funcs.AppendAtt(Doc, n, "dUnit", (1).ToString());
                        MessageBox.Show("Conversion to Dc5 format lower than 11.\n\nIData '" + i.ToString() + "' unit '" + i.bInternalUnit.ToString() + "' is transformed to a 'Count'");
                    }
                    else if (_Dc5Format < 12 && i.bInternalUnit >= 15) //Special conversion to allow older programs to run with newer file
                    {
                        Core5Funcs.AppendAtt(Doc, n, "iUnit", (1).ToString());
                        Core5Funcs.AppendAtt(Doc, n, "dUnit", (1).ToString());
                        MessageBox.Show("Conversion to Dc5 format lower than 12.\n\nIData '" + i.ToString() + "' unit '" + i.bInternalUnit.ToString() + "' is transformed to a 'Count'");
                    }
                    else if (_Dc5Format < 15 && i.bInternalUnit >= 16) //Special conversion to allow older programs to run with newer file
                    {
                        Core5Funcs.AppendAtt(Doc, n, "iUnit", (1).ToString());
                        Core5Funcs.AppendAtt(Doc, n, "dUnit", (1).ToString());
                        MessageBox.Show("Conversion to Dc5 format lower than 15.\n\nIData '" + i.ToString() + "' unit '" + i.bInternalUnit.ToString() + "' is transformed to a 'Count'");
                    }
                    else
                    {
                        // dUnit is written with the same value as iUnit. The reader in this class
                        // takes only iUnit.
                        Core5Funcs.AppendAtt(Doc, n, "iUnit", i.bInternalUnit.ToString());
                        Core5Funcs.AppendAtt(Doc, n, "dUnit", i.bInternalUnit.ToString());
                    }
                }
                nd.AppendChild(n);
            }
            return nd;
        }

        #region Methods



        /// <summary>
        /// Hides List.Add, so adding through a List&lt;ClsIDataDef&gt; reference, AddRange or
        /// Insert skips the sort. List.Sort is unstable, so entries with equal Mpl may swap places.
        /// </summary>
        public new void Add(ClsIDataDef item)
        {
            base.Add(item);
            Sort((a, b) => a.Mpl.CompareTo(b.Mpl));
        }

        public ClsIDataDef GetIData(ushort _Mpl)
        {
            // Returns null when no entry matches, and the first entry when Mpl is duplicated.
            return Find(i => i.Mpl == _Mpl);
        }
        #endregion
    }
    #endregion
}
