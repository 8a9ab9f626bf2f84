/*
 * Holds one stored family as a database row: a name, the family's serialized XML, the XML of its
 * used features and options, and a family type, which the table layer reads and writes through the
 * ParamNames and Parameters arrays. Both XML strings are parsed lazily, into a cached document and
 * a cached ClsUsedFOs, and assigning either string drops its cache so the next read parses again.
 * CreateFamily uses the family type to build an Mk5 or Mk5s family from the root node, after
 * finding its application by the root's AppNr attribute. SetState and BrutalPutAppInFamily edit
 * root attributes in the cached document and write the whole document back to Xml.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using telvedor.Ixnera;
using telvedor.sql;

namespace telvedor
{
    public class ClsFamilyLoader : aClsSqlRow
    {
        /// <summary>
        /// Row key in practice: the collection indexer matches rows on it, and ToString returns it.
        /// </summary>
        public string FamName;
        private string m_Xml;
        private string m_XmlUsedFOs;
        /// <summary>
        /// Keeps its default enum value when the Parameters setter gets no type entry or an
        /// unparsable one.
        /// </summary>
        public eFamilyType FamilyType;
        private ClsUsedFOs m_UsedFOs;
        private XmlDocument m_Doc;

        /// <summary>
        /// Column names, one for each entry of the Parameters array; the two must stay aligned
        /// position by position.
        /// </summary>
        internal override string[] ParamNames
        {
            get { return new string[] { "Name", "XML", "UsedFeatOptions", "FamilyType" }; }
        }

        internal override string[] Parameters
        {
            get { return new string[] { FamName, Xml, XmlUsedFOs, FamilyType.ToString() }; }
            // Accepts arrays shorter than four: with two entries the used-FO XML and the family
            // type keep their current values, and a type string that does not parse also leaves
            // FamilyType unchanged.
            set
            {
                FamName = value[0];
                // Goes through the Xml property so any cached document is dropped.
                Xml = value[1];
                if (value.Length > 2)
                {
                    XmlUsedFOs=value[2];
                }
                if (value.Length > 3)
                {
                    if (Enum.TryParse(value[3], out eFamilyType _FamilyType))
                    {
                        FamilyType = _FamilyType;
                    }
                }
            }
        }

        public string Xml
        {
            get { return m_Xml; }
            set
            {
                m_Xml = value;
                // Dropping the cached document makes Doc parse the new string on next access;
                // SetState and BrutalPutAppInFamily depend on this when they write Doc.OuterXml
                // back.
                m_Doc = null;
            }
        }

        public string XmlUsedFOs
        {
            get { return m_XmlUsedFOs; }
            set
            {
                // Clears the cached result so UsedFOs parses the new text on its next read.
                m_UsedFOs = null;
                m_XmlUsedFOs = value;
            }
        }

        /// <summary>
        /// Parses XmlUsedFOs once and caches the object built from the first node. When parsing
        /// fails, including for null or malformed text, an empty ClsUsedFOs is returned and nothing
        /// is cached, so each later read tries the parse again.
        /// </summary>
        public ClsUsedFOs UsedFOs
        {
            get
            {
                if (m_UsedFOs != null)
                {
                    return m_UsedFOs;
                }

                XmlDocument xdoc = new XmlDocument();
                try
                {
                    xdoc.LoadXml(XmlUsedFOs);
                }
                catch
                {
                    return new ClsUsedFOs();
                }

                m_UsedFOs = new ClsUsedFOs(xdoc.FirstChild);
                return m_UsedFOs;
            }
        }

        /// <summary>
        /// Parses Xml on first use, so malformed text throws here from LoadXml; every member that
        /// reads the root attributes goes through this property.
        /// </summary>
        private XmlDocument Doc
        {
            get
            {
                if (m_Doc == null)
                {
                    m_Doc = new XmlDocument();
                    m_Doc.LoadXml(Xml);
                }
                return m_Doc;
            }
        }

        /// <summary>
        /// Reads the LastSave attribute as a tick count, so a value of 0 gives DateTime.MinValue; a
        /// missing attribute gives null.
        /// </summary>
        public DateTime? LastSave
        {
            get
            {
                return Doc.FirstChild.Attributes["LastSave"] != null
                    ? new DateTime(Convert.ToInt64(Doc.FirstChild.Attributes["LastSave"].Value))
                    : (DateTime?)null;
            }
        }


        public ClsFamilyLoader(aClsFamily _Fam)
        {
            FamName = _Fam.Source.Name;
            FamilyType = _Fam.FamilyType;
            // Excludes SdoParams from the stored XML; the other constructor takes the exclusions
            // from the caller.
            Xml = _Fam.ToXml(new XmlDocument(), eXmlExcludes.SdoParams).OuterXml;
            XmlUsedFOs = _Fam.GetAllUsedFOs().ToXml(new XmlDocument()).OuterXml;
        }

        public ClsFamilyLoader(aClsFamily _Fam, eXmlExcludes Excludes)
        {
            FamName = _Fam.Source.Name;
            FamilyType = _Fam.FamilyType;
            Xml = _Fam.ToXml(new XmlDocument(), Excludes).OuterXml;
            XmlUsedFOs = _Fam.GetAllUsedFOs().ToXml(new XmlDocument()).OuterXml;

        }

        public ClsFamilyLoader() { }

        /// <summary>
        /// Only Mk5 and Mk5s are built; any other FamilyType, including one left at its default by
        /// a failed parse, throws.
        /// </summary>
        public aClsFamily CreateFamily(ClsAppList _Apps, ClsAppSettings _AppSettings)
        {
            switch (FamilyType)
            {
                case eFamilyType.Mk5:
                    return CreateMk5Family(_Apps, _AppSettings);
                case eFamilyType.Mk5s:
                    return CreateMk5sFamily(_Apps, _AppSettings);
                default:
                    throw new Exception("Could not create a new family: Unknown Family Type");
            }
        }

        /// <summary>
        /// The root's AppNr must resolve in _Apps or this throws; an unreleased application only
        /// shows a message box, and the family is still built from the root node.
        /// </summary>
        public ClsMk5Family CreateMk5Family(ClsAppList _Apps, ClsAppSettings _AppSettings)
        {
            XmlNode Node = Doc.FirstChild;

            ClsApp SrcApp = GetApp(_Apps, Node);

            if (SrcApp == null)
            {
                throw new Core5Exception("Application for this family is not defined in DC5. Please update your data core.");
            }

            if (!SrcApp.Released)
            {
                System.Windows.Forms.MessageBox.Show("Application " + SrcApp.FileName + " is not released in the data core");
            }

            return new ClsMk5Family(SrcApp, _AppSettings, Node);
        }

        /// <summary>
        /// Follows the same steps as CreateMk5Family and differs only in the family class it
        /// builds.
        /// </summary>
        public ClsMk5sFamily CreateMk5sFamily(ClsAppList _Apps, ClsAppSettings _AppSettings)
        {
            XmlNode Node = Doc.FirstChild;

            ClsApp SrcApp = GetApp(_Apps, Node);

            if (SrcApp == null)
            {
                throw new Core5Exception("Application for this family is not defined in DC5. Please update your data core.");
            }

            if (!SrcApp.Released)
            {
                System.Windows.Forms.MessageBox.Show("Application " + SrcApp.FileName + " is not released in the data core");
            }

            return new ClsMk5sFamily(SrcApp, _AppSettings, Node);
        }

        public static ClsApp GetApp(ClsAppList _Apps, XmlNode Node)
        {
            // A root without an AppNr attribute gives a null attribute here, so reading Value
            // throws a NullReferenceException.
            return _Apps[Node.Attributes["AppNr"].Value];
        }

        public ClsApp GetApp(ClsAppList _Apps)
        {
            return _Apps[GetAppNr()];
        }

        public string GetAppNr()
        {
            return Doc.FirstChild.Attributes["AppNr"].Value;
        }

        public eFamilyState GetState()
        {
            return (eFamilyState)Enum.Parse(typeof(eFamilyState), Doc.FirstChild.Attributes["State"].Value);
        }

        public void SetState(eFamilyState FamilyState)
        {
            // Requires the root to carry a State attribute already; writing OuterXml back through
            // Xml also drops the cache, so the next read parses the written text.
            Doc.FirstChild.Attributes["State"].Value = FamilyState.ToString();
            Xml = Doc.OuterXml;
        }

        public void BrutalPutAppInFamily(string AppNr)
        {
            // Overwrites the existing AppNr attribute without checking that the number exists in
            // any application list.
            Doc.FirstChild.Attributes["AppNr"].Value = AppNr;
            Xml = Doc.OuterXml;
        }

        public override string ToString()
        {
            return FamName;
        }

        /// <summary>
        /// Used in the dataloader
        /// </summary>
        public List<(string, ClsDatasetLoader)> GetAllSdos(ClsSdo sdo, aClsMk5Source source)
        {
            List<(string, ClsDatasetLoader)> dataSets = new List<(string, ClsDatasetLoader)>();
            // Walks every GenSet element, then its Function children, then their Sdo children, and
            // keeps the Sdo elements whose SdoIndex and SdoVersion equal those of the given SDO's
            // definition.
            foreach (XmlNode genSett in this.Doc.GetElementsByTagName("GenSet"))
            {
                foreach (XmlNode genSetFunc in genSett.SelectNodes("Function"))
                {
                    foreach (XmlNode xmlSdo in genSetFunc.SelectNodes("Sdo"))
                    {
                        if (xmlSdo.Attributes["SdoIndex"].Value == sdo.SdoDef.IndexAsString && Convert.ToUInt16(xmlSdo.Attributes["SdoVersion"].Value) == sdo.SdoDef.Version)
                        {
                            string sdoIndex = xmlSdo.Attributes["SdoIndex"].Value;
                            ushort sdoVersion = Convert.ToUInt16(xmlSdo.Attributes["SdoVersion"].Value);
                            ushort datasetNr = Convert.ToUInt16(xmlSdo.Attributes["DatasetNr"].Value);
                            // Finds the Ds5 dataset with the same index, version and DatasetNr;
                            // the tuple holds null when none matches, and each matching element
                            // adds one tuple even if several share a dataset.
                            ClsDatasetLoader dataset = source.AppSettings.Ds5.DataSets.FirstOrDefault(x => x.SdoIndex == sdoIndex && x.SdoVersion == sdoVersion && x.DataSetNr == datasetNr);
                            // A trailing space is appended to the name; a missing Name attribute
                            // leaves the space alone.
                            string sdoName = xmlSdo.Attributes["Name"]?.Value + " ";
                            dataSets.Add((sdoName, dataset));
                        }
                    }
                }
            }
            return dataSets;
        }
    }
}
