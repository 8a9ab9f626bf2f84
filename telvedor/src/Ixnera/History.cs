using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace telvedor.Ixnera
{
    /// <summary>
    /// Information about history of dc5-file.
    /// Contains <see cref="Versions"/> for all versions. When the dc5-file was published at some moment
    /// there are also <see cref="Published"/> properties defined that describe the version that was published.
    /// </summary>
    public class ClsDc5History
    {
        /// <summary>
        /// The versions of this history, the last one is the current version.
        /// </summary>
        List<ClsHistoryVersion> Versions = new List<ClsHistoryVersion>();

        /// <summary>
        /// Gets the most recent version of this history, or null if there is none.
        /// </summary>
        public ClsHistoryVersion CurrentVersion
        {
            get
            {
                if (Versions.Count >= 1)
                    return Versions[Versions.Count - 1];
                else
                    return null;
            }
        }

        /// <summary>
        /// Gets version number of the dc5-file of this history.
        /// </summary>
        public int Version
        {
            get
            {
                // With no versions the offset alone gives the number, so after Clear or a publish
                // the next version continues from it instead of restarting at 0.
                if (Versions.Count == 0)
                    return m_VersionOffset;
                else
                    return Versions[Versions.Count - 1].Version;
            }
        }

        /// <summary>
        /// Gets whether the most recent version of the dc5-file of this history
        /// contains logged changes.
        /// </summary>
        public bool Changed
        {
            get
            {
                // Throws if the history holds no versions, since CurrentVersion is then null.
                if (this.CurrentVersion.Count > 0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Gets a date that is known from the current version. This is either the date saved of the
        /// CurrentVersion, or the date of its parent, whichever is later.
        /// </summary>
        public DateTime LastKnownDate
        {
            get
            {
                // The previous version only counts when there are at least three versions; with
                // two, only the current date is used. Ticks compare as plain numbers, so e.g. 200
                // and 150 give 200.
                return new DateTime(Math.Max(CurrentVersion.Date.Ticks, (Versions.Count > 2 ? Versions[Versions.Count - 2].Date.Ticks : CurrentVersion.Date.Ticks)));
            }
        }

        /// <summary>
        /// If this dc5-file was published a ClsHistoryPublish object is available here with data about
        /// the publishing.
        /// </summary>
        public ClsHistoryPublish Published;
        /// <summary>
        /// Creates a new history with an initial version.
        /// </summary>
        /// <param name="_User"></param>
        public ClsDc5History(string _User)
        {
            SaveVersion(_User, true);
        }

        /// <summary>
        /// Opens a history from dc5-version xml.
        /// </summary>
        /// <param name="_User">User name that opened the dc5-file.</param>
        /// <param name="node">xml-node containing <see cref="ClsHistoryVersion"/>s.</param>
        public ClsDc5History(string _User, XmlNode node)
        {
            // Reading XML may leave the list empty, so a first version is created here; otherwise
            // the last loaded version becomes the current one and takes over the opening user.
            FromXml(node);
            if (Versions.Count == 0)
            {
                SaveVersion(_User, true);
                return;
            }
            CurrentVersion.UserName = _User;
        }

        internal XmlNode ToXml(XmlDocument xmlDoc1, string NameSpace, bool _Publish)
        {
            XmlNode node;
            XmlAttribute VersionOffsetAttribute;

            node = xmlDoc1.CreateNode(XmlNodeType.Element, "History", NameSpace);
            // A publish save writes only the Publish element, so a history read back from it has
            // no versions and the constructor adds a fresh one.
            if (_Publish == true)
            {
                //only save the publish-information
                if (Published != null)
                    node.AppendChild(Published.ToXml(xmlDoc1, NameSpace));
            }
            else
            {
                foreach (ClsHistoryVersion version in Versions)
                    node.AppendChild(version.ToXml(xmlDoc1, NameSpace));
            }

            //save the versionOffset
            VersionOffsetAttribute = xmlDoc1.CreateAttribute("VersionOffset");
            // Invariant culture keeps the number readable on machines with other regional
            // settings.
            VersionOffsetAttribute.Value = m_VersionOffset.ToString(CultureInfo.InvariantCulture);
            node.Attributes.Append(VersionOffsetAttribute);

            return node;
        }

        private int m_VersionOffset = 0; // needed for counting version number after new version (after publish)
        private void FromXml(XmlNode Node)
        {
            if (Node == null)
                return;

            // file may not contain versionoffset because of old dc5-files, then version will be 0
            try
            {
                // A missing attribute throws here and shows the message; the offset then stays at
                // its earlier value, 0 for a new object.
                m_VersionOffset = Convert.ToInt32(Node.Attributes["VersionOffset"].Value, CultureInfo.InvariantCulture);
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Versionoffset not ok");
            }

            foreach (XmlNode node in Node)
            {
                if (node.Name == "Publish")
                {
                    Published = new ClsHistoryPublish(node);
                    // A published version raises the offset so later versions number above it,
                    // e.g. offset 3 and published 5 give 5.
                    m_VersionOffset = Math.Max(m_VersionOffset, this.Published.Version);
                }
                else
                    Versions.Add(new ClsHistoryVersion(node));
            }
        }

        /// <summary>
        /// Saves a new version if a dc5-file was saved. Each save contains a new version
        /// containing a list of changes that applied within the dc5-file.
        /// </summary>
        /// <param name="_User">The user that saved the dc5 file.</param>
        /// <param name="_IncrementVersion">If true the version number of the new version is incremented.</param>
        public void SaveVersion(string _User, bool _IncrementVersion)
        {
            // Stamping the date when the next version starts marks when the current one was saved;
            // the new version keeps the default date until then.
            if (CurrentVersion != null)
                CurrentVersion.Date = DateTime.Now;

            // add new version to the history
            Versions.Add(new ClsHistoryVersion(_User, Version + (_IncrementVersion ? 1 : 0)));
        }

        /// <summary>
        /// Saves a new version with the given version number. Each save contains a new version
        /// containing a list of changes that applied within the dc5-file.
        /// </summary>
        /// <param name="_User">The user that saved the dc5 file.</param>
        /// <param name="_Version">The versionnumber to save to the dc5-file version.</param>
        public void SaveVersion(string _User, int _Version)
        {
            if (CurrentVersion != null)
                CurrentVersion.Date = DateTime.Now;

            // add new version to the history
            Versions.Add(new ClsHistoryVersion(_User, _Version));
        }

        /// <summary>
        /// Adds a new change description to the current version in the history.
        /// </summary>
        /// <param name="Action">Description of the change made.</param>
        public void Log(string Action)
        {
            // Logging needs a current version; a history built by the constructors always has one.
            if (Versions.Count > 0)
                CurrentVersion.Add(Action);
            else
                throw new Core5Exception("Action can't be logged because there is no loggingobject\n" + Action);
        }

        /// <summary>
        /// Changes the user of the current version.
        /// </summary>
        /// <param name="_User">Name of the logged user.</param>
        public void ChangeUser(string _User)
        {
            if (CurrentVersion != null)
                CurrentVersion.UserName = _User;
        }

        /// <summary>
        /// Formats the object in a Dc5History object to readable text. 
        /// </summary>
        public override string ToString()
        {
            return ToString("");
        }

        /// <summary>
        /// Formats the object in a Dc5History object to readable text. 
        /// </summary>
        public string ToString(string filter)
        {
            IEnumerable<string> filters = Core5Funcs.SplitCommandLineIntoArguments(filter);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (ClsHistoryVersion version in Versions)
            {
                // A term matching the user or version number shows the whole version; otherwise
                // only versions whose changes match are shown.
                if (filters.Any(f => version.UserName.IndexOf(f, StringComparison.OrdinalIgnoreCase) >= 0) ||
                  filters.Any(f => version.Version.ToString().IndexOf(f, StringComparison.OrdinalIgnoreCase) >= 0))
                    sb.Append(version.ToString());
                else
                    sb.Append(version.ToString(filter));
            }
            return sb.ToString();
        }

        /// <summary>
        /// This clears the version history 
        /// </summary>
        /// <param name="_User">The new user that takes over.</param>
        public void Clear(string _User)
        {
            //the version should maintain the current version
            m_VersionOffset = Version;
            Versions.Clear();
            SaveVersion(_User, false);
        }
    }

    /// <summary>
    /// A version in the history, containing the descriptions of the logged changes.
    /// </summary>
    public class ClsHistoryVersion : List<string>
    {
        /// <summary>
        /// The user of this version.
        /// </summary>
        public string UserName;
        /// <summary>
        /// The description of this version.
        /// </summary>
        public string Description;
        public DateTime Date;
        /// <summary>
        /// The version number, -1 if not set.
        /// </summary>
        public int Version = -1;

        /// <summary>
        /// Date stays at its default here, which the text output shows as not yet saved.
        /// </summary>
        public ClsHistoryVersion(string _UserName, int _Version)
        {
            this.UserName = _UserName;
            this.Version = _Version;
        }

        public ClsHistoryVersion(XmlNode Node)
        {
            FromXml(Node);
        }

        internal XmlNode ToXml(XmlDocument xmlDoc1, string NameSpace)
        {
            XmlNode node;
            XmlNode childnode;

            XmlAttribute VersionAttribute;
            XmlAttribute DateAttribute;
            XmlAttribute UserAttribute;
            XmlAttribute DescriptionAttribute;

            node = xmlDoc1.CreateNode(XmlNodeType.Element, "Version", NameSpace);
            VersionAttribute = xmlDoc1.CreateAttribute("value");
            DateAttribute = xmlDoc1.CreateAttribute("date");
            UserAttribute = xmlDoc1.CreateAttribute("user");
            DescriptionAttribute = xmlDoc1.CreateAttribute("description");
            VersionAttribute.Value = this.Version.ToString(CultureInfo.InvariantCulture);
            // The date is stored as ticks so it reads back exactly, independent of culture and
            // time-zone formatting.
            DateAttribute.Value = this.Date.Ticks.ToString(CultureInfo.InvariantCulture);
            UserAttribute.Value = UserName;
            DescriptionAttribute.Value = Description;
            node.Attributes.Append(VersionAttribute);
            node.Attributes.Append(DateAttribute);
            node.Attributes.Append(UserAttribute);
            node.Attributes.Append(DescriptionAttribute);

            // add all change descriptions
            foreach (string change in this)
            {
                childnode = xmlDoc1.CreateNode(XmlNodeType.Element, "change", NameSpace);
                DescriptionAttribute = xmlDoc1.CreateAttribute("description");
                DescriptionAttribute.Value = change;
                childnode.Attributes.Append(DescriptionAttribute);
                node.AppendChild(childnode);
            }

            return node;
        }

        public void FromXml(XmlNode Node)
        {
            // All four attributes are required; a missing one throws when its value is read.
            Version = Convert.ToInt32(Node.Attributes["value"].Value, CultureInfo.InvariantCulture); // must be there
            Date = new DateTime(Convert.ToInt64(Node.Attributes["date"].Value, CultureInfo.InvariantCulture)); //must be there
            UserName = Node.Attributes["user"].Value;
            Description = Node.Attributes["description"].Value;

            foreach (XmlNode Childnode in Node)
            {
                // Only change elements are allowed inside a version.
                if (Childnode.Name != "change")
                    throw new Core5Exception("Unknown node in history");
                else
                    this.Add(Childnode.Attributes["description"].Value);
            }
        }

        /// <summary>
        /// Formats the object in a ClsHistoryVersion object to readable text. 
        /// </summary>
        public override string ToString()
        {
            return ToString("");
        }

        /// <summary>
        /// Formats the object in a ClsHistoryVersion object to readable text. 
        /// </summary>
        public string ToString(string filter)
        {
            IEnumerable<string> filters = Core5Funcs.SplitCommandLineIntoArguments(filter);
            // With search terms, a version without any matching change produces no text at all.
            if (filters.Count() > 0)
            {
                if (!this.Any(change => filters.Any(f => change.IndexOf(f, StringComparison.OrdinalIgnoreCase) >= 0)))
                    return "";
            }
            string DateString = "xxx -> Not yet saved";
            // Zero ticks means the version has not been saved yet.
            if (Date.Ticks > 0)
                DateString = Date.ToLongDateString() + " - " + Date.ToLongTimeString();

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendLine();
            sb.AppendLine();
            sb.AppendLine(string.Format("Version {0}", Version));
            sb.AppendLine("------- ---");
            sb.AppendLine(" * Changed by: " + UserName);
            sb.AppendLine(" * Changed at: " + DateString);
            sb.AppendLine(" * Description: " + Description);
            sb.AppendLine();

            sb.AppendLine("Logged changes:");
            foreach (string change in this)
            {
                // With no terms every change is listed, otherwise only those containing a term,
                // ignoring case.
                if (filters.Count() == 0 || filters.Any(f => change.IndexOf(f, StringComparison.OrdinalIgnoreCase) >= 0))
                    sb.AppendLine("\t- " + change);
            }

            return sb.ToString();
        }
    }

    public class ClsHistoryPublish
    {
        public string PublishedBy;
        public DateTime PublishedAt;
        internal int Version;

        public ClsHistoryPublish(string _By, int _Version)
        {
            this.PublishedAt = DateTime.Now;
            this.PublishedBy = _By;
            this.Version = _Version;
        }

        public ClsHistoryPublish(XmlNode Node)
        {
            this.PublishedBy = Node.Attributes["PublishedBy"].Value;
            this.PublishedAt = new DateTime(Convert.ToInt64(Node.Attributes["PublishedAt"].Value, CultureInfo.InvariantCulture));
            // The version is read with the current culture, as ToXml writes it.
            this.Version = Convert.ToInt32(Node.Attributes["Version"].Value);
        }

        internal XmlNode ToXml(XmlDocument Doc, string ns)
        {
            XmlNode node;
            XmlAttribute byAttribute, atAttribute, versionAttribute;
            node = Doc.CreateNode(XmlNodeType.Element, "Publish", ns);

            byAttribute = Doc.CreateAttribute("PublishedBy");
            atAttribute = Doc.CreateAttribute("PublishedAt");
            versionAttribute = Doc.CreateAttribute("Version");

            byAttribute.Value = PublishedBy;
            atAttribute.Value = PublishedAt.Ticks.ToString(CultureInfo.InvariantCulture);
            versionAttribute.Value = Version.ToString();

            node.Attributes.Append(byAttribute);
            node.Attributes.Append(atAttribute);
            node.Attributes.Append(versionAttribute);
            return node;
        }

        public override string ToString()
        {
            return "Dc5-version = " + Version.ToString() + "\nPublished by: " + this.PublishedBy + " @ " + this.PublishedAt.ToShortDateString() + "   " + this.PublishedAt.ToShortTimeString();
        }
    }
}
