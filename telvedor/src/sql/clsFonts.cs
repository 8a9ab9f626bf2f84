/*
 * Maps a dataset info row and the font rows to SQL parameter arrays. ClsDs5_Info writes Guid,
 * revision, edition, domain, format and name as plain columns. It packs the model filter date,
 * build and edition numbers, last save time, history and any unrecognised elements into an XML
 * string stored in the SpareByte1 column, and parses that string back when its Parameters are set.
 * ClsFont keeps its two font binaries outside the plain parameters: it loads them from the
 * database on first use and saves them when assigned, and it rebuilds the parsed character set
 * whenever the font binary changes. ClsFonts is the "Font" table holding these rows, with lookup
 * by Id.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace telvedor.sql
{
    #region ClsDs5_Info

    public class ClsDs5_Info : aClsSqlRow
    {
        #region Public Properties

        public string Guid { get; set; }
        public int Revision { get; set; }
        public int Edition { get; set; }
        public long Domain { get; set; }
        public eDs5Format Format { get; internal set; }
        public string Name { get; set; }
        public int Dc5_Build { get; set; }
        public int Tc5_Edition { get; set; }
        public int Tc5_Revision { get; set; }

        public DateTime ModelFilterDate { get; set; }
        /// <summary>
        /// A default DateTime has 0 ticks, so an unset date reads as not filtered.
        /// </summary>
        public bool IsModelfiltered { get { return ModelFilterDate.Ticks > 0; } }
        public DateTime LastSave { get; set; }

        #endregion

        #region Internal Variables


        public ClsDs5History History = new ClsDs5History();

        #endregion

        #region Private Variables

        /// <summary>
        /// Read from the last column and written back unchanged.
        /// </summary>
        private string SpareByte2 = string.Empty;
        /// <summary>
        /// Child elements of the Info XML that have no known meaning are kept here so that
        /// CreateXmlInfo can write them out again.
        /// </summary>
        private readonly List<XmlNode> UnknownXML = new List<XmlNode>();

        #endregion

        #region Public Mthods

        public ClsDs5_Info()
        {
            //Do not delete default constructor!!!
            Guid = string.Empty;
            LastSave = new DateTime();
            // New rows take the current dataset format, which decides later whether History is
            // written.
            Format = Cte.Ds5Format;
        }

        #endregion

        #region Internal

        /// <summary>
        /// The order must match the indexes used in Parameters. "Build" holds Revision, "Release"
        /// holds Edition, and "Released" is always written as "false" and never read back.
        /// </summary>
        internal override string[] ParamNames { get { return new[] { "Guid", "Build", "Release", "Released", "Domain", "Format", "Name", "SpareByte1", "SpareByte2" }; } }
        internal override string[] Parameters
        {
            // Reading this property rebuilds the XML for SpareByte1 each time, from the current
            // field values.
            get { return new[] { Guid, Revision.ToString(), Edition.ToString(), "false", Domain.ToString(), ((int)Format).ToString(), Name, CreateXmlInfo(), SpareByte2 }; }
            set
            {
                Guid = value[0];
                Revision = Convert.ToInt32(value[1]);
                Edition = Convert.ToInt32(value[2]);
                Domain = Convert.ToInt64(value[4]);
                Format = (eDs5Format)Convert.ToInt32(value[5]);
                Name = value[6];
                InterpreteXmlInfo(value[7]);
                SpareByte2 = value[8];
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// If the text does not parse as XML, the method returns and every field keeps its current
        /// value.
        /// </summary>
        private void InterpreteXmlInfo(string xml)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(xml);
            }
            catch { return; }

            // FirstChild is the Info root, because CreateXmlInfo writes no XML declaration before
            // it.
            foreach (XmlNode node in doc.FirstChild.ChildNodes)
            {
                switch (node.Name)
                {
                    case ("MFDate"):
                        ModelFilterDate = new DateTime(Convert.ToInt64(node.Attributes["Ticks"].Value));
                        break;
                    case ("History"):
                        History = new ClsDs5History(node);
                        break;
                    default:
                        UnknownXML.Add(node);
                        break;
                }
            }

            if (History == null)
            {
                History = new ClsDs5History();
            }

            // Assignments stop at the first missing or invalid attribute. For example, if
            // Tc5_Edition is missing, Dc5_Build is still set, while Tc5_Edition, Tc5_Revision and
            // LastSave keep their old values.
            try
            {
                Dc5_Build = Convert.ToInt32(doc.FirstChild.Attributes["Dc5_Build"].Value);
                Tc5_Edition = Convert.ToInt32(doc.FirstChild.Attributes["Tc5_Edition"].Value);
                Tc5_Revision = Convert.ToInt32(doc.FirstChild.Attributes["Tc5_Revision"].Value);
                LastSave = new DateTime(Convert.ToInt64(doc.FirstChild.Attributes["LastSave"].Value));
            }
            catch { }
        }

        /// <summary>
        /// Builds an Info element with MFDate first, the build and edition attributes next, then
        /// History (only for format 9 and higher), and then the kept unknown elements.
        /// </summary>
        private string CreateXmlInfo()
        {
            XmlDocument doc = new XmlDocument();
            XmlNode info = doc.CreateElement("Info");

            XmlNode md = CreateMFDateNode(doc);
            info.AppendChild(md);

            AddDc5AndTc5EditionAttributes(doc, info);
            if ((int)Format >= 9) { info.AppendChild(History.ToXml(doc)); }

            foreach (XmlNode node in UnknownXML)
            {
                // The kept nodes belong to the XmlDocument that parsed them and cannot be appended
                // to this one directly. A new element is built from the node's name and inner XML,
                // so attributes on the element itself are not carried over.
                System.Xml.XmlElement e = doc.CreateElement(node.Name);
                e.InnerXml = node.InnerXml;
                info.AppendChild(e);
            }

            // Only the element's markup is returned; nothing is appended to the document.
            return info.OuterXml;
        }

        private XmlNode CreateMFDateNode(XmlDocument doc)
        {
            XmlElement node = doc.CreateElement("MFDate");
            XmlAttribute att = doc.CreateAttribute("Ticks");
            // Stored as ticks, so a default date is written as "0" and reads back as not filtered.
            att.Value = ModelFilterDate.Ticks.ToString();
            node.Attributes.Append(att);
            return node;
        }

        private void AddDc5AndTc5EditionAttributes(XmlDocument doc, XmlNode node)
        {
            XmlAttribute dc5 = doc.CreateAttribute("Dc5_Build");
            XmlAttribute tc5ed = doc.CreateAttribute("Tc5_Edition");
            XmlAttribute tc5rev = doc.CreateAttribute("Tc5_Revision");
            XmlAttribute ls = doc.CreateAttribute("LastSave");

            dc5.Value = Dc5_Build.ToString();
            tc5ed.Value = Tc5_Edition.ToString();
            tc5rev.Value = Tc5_Revision.ToString();
            // LastSave is stored as ticks, matching the DateTime(long) read in InterpreteXmlInfo.
            ls.Value = LastSave.Ticks.ToString();

            node.Attributes.Append(dc5);
            node.Attributes.Append(tc5ed);
            node.Attributes.Append(tc5rev);
            node.Attributes.Append(ls);
        }

        #endregion

    }

    #endregion

    #region History

    /// <summary>
    /// One history entry, stored as an "h" element whose single-letter attributes match between the
    /// XML constructor and ToXml.
    /// </summary>
    public class ClsDs5HistoryItem
    {
        public eItem Item;
        public String SubItem = string.Empty;
        public string Program;
        public DateTime Date;
        public string User;
        public String Ds5EdRev;
        public int Dc5Build;
        public string Tc5EdRev;

        public enum eItem
        {
            ModelLinking,
            Family,
            FreeCSI,
            App,
            OS,
            Website,
            Maintenance,
            VersionUpdate
        }

        #region Public Methods

        public ClsDs5HistoryItem()
        {
            // A new entry is stamped with the local time and the user name of the running process.
            Date = DateTime.Now;
            User = Environment.UserName;
        }

        #endregion

        #region Internal Methods

        public ClsDs5HistoryItem(XmlNode node)
        {
            // Stored as the enum's integer value, so reordering eItem changes the meaning of saved
            // entries.
            Item = (eItem)Core5Funcs.getAttValueInt(node, "I");
            SubItem = Core5Funcs.getAttValue(node, "S");
            Program = Core5Funcs.getAttValue(node, "P");
            // The "D" attribute holds DateTime ticks, as written by ToXml.
            Date = new DateTime(Convert.ToInt64(Core5Funcs.getAttValue(node, "D")));
            User = Core5Funcs.getAttValue(node, "U");
            Ds5EdRev = Core5Funcs.getAttValue(node, "E");
            Dc5Build = Core5Funcs.getAttValueInt(node, "Dc");
            Tc5EdRev = Core5Funcs.getAttValue(node, "T");
        }

        internal XmlNode ToXml(XmlDocument doc)
        {
            XmlNode node = doc.CreateElement("h");

            Core5Funcs.AppendAtt(doc, node, "I", ((int)Item).ToString());
            Core5Funcs.AppendAtt(doc, node, "S", SubItem);
            Core5Funcs.AppendAtt(doc, node, "P", Program);
            Core5Funcs.AppendAtt(doc, node, "D", Date.Ticks.ToString());
            Core5Funcs.AppendAtt(doc, node, "U", User);
            Core5Funcs.AppendAtt(doc, node, "E", Ds5EdRev);
            Core5Funcs.AppendAtt(doc, node, "Dc", Dc5Build.ToString());
            Core5Funcs.AppendAtt(doc, node, "T", Tc5EdRev);

            return node;
        }

        #endregion
    }

    public class ClsDs5History : List<ClsDs5HistoryItem>
    {
        #region Public Methods

        public ClsDs5History() { }

        #endregion

        #region Internal Methods

        public ClsDs5History(XmlNode node)
        {
            // Each child of the History element becomes one entry, in document order.
            if (node == null) { throw new ArgumentNullException("node"); }

            foreach (XmlNode nodeItem in node.ChildNodes)
            {
                Add(new ClsDs5HistoryItem(nodeItem));
            }
        }

        internal XmlNode ToXml(XmlDocument doc)
        {
            XmlNode node = doc.CreateElement("History");

            foreach (ClsDs5HistoryItem item in this)
            {
                node.AppendChild(item.ToXml(doc));
            }

            return node;
        }

        #endregion
    }

    #endregion

    #region ClsFont

    public class ClsFont : aClsSqlRow
    {
        #region Public Properties

        public string Name;
        public string NameWidth;
        public byte Id;
        public byte Ascent;
        public byte Descent;

        #endregion

        #region Private Variables

        private byte[] m_file;
        private byte[] mfilewidth;
        #endregion

        #region Internal

        /// <summary>
        /// Indexes 4 and 6 are binary columns. Parameters returns null for them and its setter
        /// skips them; their content goes through the File and FileWidth properties instead.
        /// </summary>
        internal override string[] ParamNames
        {
            get { return new string[] { "Name"
                                        , "Id"
                                        , "Ascent"
                                        , "Descent"
                                        , "bin_File"
                                        , "NameWidth"                                        
                                        , "bin_File_Width"}; }
        }
        internal override string[] Parameters
        {
            get { return new string[] { Name
                                        , Id.ToString()
                                        , Ascent.ToString()
                                        , Descent.ToString()
                                        , null        
                                        , NameWidth
                                        , null}; }
            set
            {
                Name = value[0];
                Id = System.Convert.ToByte(value[1]);
                Ascent = System.Convert.ToByte(value[2]);
                Descent = System.Convert.ToByte(value[3]);
                NameWidth = value[5];
            }
        }

        /// <summary>
        /// This is the binary file
        /// </summary>
        public byte[] File
        {
            // Loaded lazily on first read. If the load yields null, the next read tries again.
            get
            {
                if (m_file == null)
                {
                    //Get the binary from the DB for this record and bind it to this object
                    this.m_file = TryToReadBinParam("bin_File");
                }
                return this.m_file;
            }
            // Caches the bytes, saves them to the row's binary column, and flags CharSetData for
            // rebuilding.
            set
            {
                m_file = value;
                TryToSaveBinParam("bin_File", value);
                m_FileChanged = true;
            }
        }

        public byte[] FileWidth
        {
            get
            {
                if (mfilewidth == null)
                {
                    //Get the binary from the DB for this record and bind it to this object
                    this.mfilewidth = TryToReadBinParam("bin_File_Width");
                }
                return this.mfilewidth;
            }
            set
            {
                mfilewidth = value;
                TryToSaveBinParam("bin_File_Width", value);
                // Setting the width file also forces the next CharSetData read to reparse the font
                // file.
                m_FileChanged = true;
            }
        }

        private bool m_FileChanged;
        public ClsCharSetData CharSetData
        {
            get
            {
                // Rebuilt after File was set, or while the font bytes are not cached yet. Reading
                // File in this branch loads the bytes, so later reads return the cached parse
                // until File is set again.
                if (m_FileChanged || m_file == null)
                { //Create the charsetdata file as long as the binary has been changed
                    // Cleared before parsing, so a failed parse is not retried until File is set
                    // again. After a failure the previous character set, or null the first time,
                    // is returned.
                    m_FileChanged = false;
                    // ClsCharSetData is built from a path, so the bytes are written to a temporary
                    // file first.
                    string tf = Path.GetTempFileName();
                    System.IO.File.WriteAllBytes(tf, File);
                    try
                    {
                        m_CharSetData = new ClsCharSetData(tf);
                    }
                    catch
                    {
                        System.Windows.Forms.MessageBox.Show("Error in fontfile " + Name + "Please reload this font.");
                    }

                    // Reached after both a successful parse and a caught failure, so the temporary
                    // file is removed in either case.
                    Core5Funcs.DeleteFile(tf);
                }
                return m_CharSetData;
            }
        }

        private ClsCharSetData m_CharSetData;
        #endregion

        public override string ToString()
        {
            return Id.ToString() + " - " + Name;
        }

        public void SetFile(string _Path)
        {
            // Only the file name is kept, without its directory.
            Name = Path.GetFileName(_Path);
            this.File = System.IO.File.ReadAllBytes(_Path);
        }

        public void SetFileWidth(string _Path)
        {
            NameWidth = Path.GetFileName(_Path);
            this.FileWidth = System.IO.File.ReadAllBytes(_Path);
        }
    }

    #endregion

    public class ClsFonts : SqlTable<ClsFont>
    {
        public ClsFonts(SqlTableAction _Action, ClsTc5 _Tc5)
           : base("Font", _Tc5.Sql, _Action, _Tc5)
        {
        }

        public ClsFont GetFont(byte Id)
        {
            // A linear scan that returns the first font with a matching Id, or null if none has
            // it.
            foreach (ClsFont f in this)
            {
                if (f.Id == Id) { return f; }
            }
            return null;
        }

    }
}
