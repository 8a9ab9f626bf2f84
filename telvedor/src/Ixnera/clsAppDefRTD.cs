/*
 * Holds the real-time data entries of an application definition. Each ClsRTD ties an SDO
 * definition to an index offset, a display name and a log flag. An entry is built either directly
 * from a ClsSdoDef, or from an XML node whose SdoIndex and SdoVersion are resolved against the SDO
 * definitions of a ClsDc5. ToXml writes the same attributes the XML constructor reads, and
 * ClsAppDefRTDs lists the entries and prints them one per line.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace telvedor.Ixnera
{
    public class ClsRTD : aClsAppDefFunction
    {
        public string DisplayName;
        public bool Log;
        /// <summary>
        /// A definition that is not of type Realtime_Data only raises a message box; the entry is
        /// still built from it.
        /// </summary>
        public ClsRTD(ClsSdoDef SdoDef, int indexOffset, string displayName)
        {
            if (SdoDef.SdoType != eSdoType.Realtime_Data)
            {
                _ = MessageBox.Show("Added SDO of type " + SdoDef.SdoType.ToString() + " in Real Time Data.\n This is probably a programming bug.");
            }

            SdoName = SdoDef.Name;
            this.SdoDef = SdoDef;
            SdoVersion = SdoDef.Version;
            Offset = indexOffset;
            DisplayName = displayName;
        }

        public ClsRTD(XmlNode Node, ClsDc5 _Dc5)
        {
            SdoVersion = Convert.ToInt32(Node.Attributes["SdoVersion"].Value, System.Globalization.CultureInfo.InvariantCulture);
            Log = Convert.ToBoolean(Node.Attributes["log"].Value);
            DisplayName = Node.Attributes["DispName"].Value;

            Offset = Convert.ToInt32(Node.Attributes["IxOffset"].Value);
            // The definition is looked up by the SdoIndex attribute together with the version read
            // above, so SdoVersion has to be parsed first.
            ClsSdoDef SdoDef = _Dc5.SdoDefs[Node.Attributes["SdoIndex"].Value, SdoVersion];
            if (SdoDef == null)
            {
                _ = MessageBox.Show("Unknown real time data \"" + Node.Attributes["SdoIndex"].Value + "\" in application");
                // On an unknown index the constructor returns right after the message. SdoDef and
                // SdoName stay unset, while version, log flag, display name and offset are already
                // filled in.
                return;
            }

            this.SdoDef = SdoDef;
            if (SdoDef.SdoType != eSdoType.Realtime_Data)
            {
                _ = MessageBox.Show("Added SDO of type " + SdoDef.SdoType.ToString() + " in realtime data.\n This is probably a dangerous programming bug!");
            }

            SdoName = SdoDef.Name;
        }

        internal XmlNode ToXml(XmlDocument xmlDoc1, string NameSpace)
        {
            XmlNode Node = xmlDoc1.CreateNode(XmlNodeType.Element, "Sdo", NameSpace);
            XmlAttribute sdoIndex = xmlDoc1.CreateAttribute("SdoIndex");
            XmlAttribute sdoVersion = xmlDoc1.CreateAttribute("SdoVersion");
            XmlAttribute log = xmlDoc1.CreateAttribute("log");
            XmlAttribute Name = xmlDoc1.CreateAttribute("DispName");
            XmlAttribute Offset = xmlDoc1.CreateAttribute("IxOffset");
            sdoIndex.Value = SdoIndex;
            sdoVersion.Value = SdoVersion.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // bool.ToString gives True or False, which Convert.ToBoolean in the XML constructor
            // parses back.
            log.Value = Log.ToString();
            Name.Value = DisplayName.ToString();
            Offset.Value = this.Offset.ToString();
            _ = Node.Attributes.Append(sdoIndex);
            _ = Node.Attributes.Append(sdoVersion);
            _ = Node.Attributes.Append(log);
            _ = Node.Attributes.Append(Name);
            _ = Node.Attributes.Append(Offset);
            return Node;
        }

        /// <summary>
        /// Looks the definition up by stored name and version in the given list, not by index.
        /// </summary>
        public ClsSdoDef GetSdoDef(ClsSdoDefList _SdoDefList) => _SdoDefList.FindSdoDef(SdoName, SdoVersion);
    }
    public class ClsAppDefRTDs : List2<ClsRTD>
    {
        /// <summary>
        /// Returns a string for this realtime define.
        /// </summary>
        /// <returns>One line per realtime data item: index, version and display name.</returns>
        public override string ToString()
        {
            string s = "";
            foreach (ClsRTD RTD in this)
            {
                s += RTD.SdoIndex + " v" + RTD.SdoVersion.ToString() + " " + RTD.DisplayName + "\n";
            }
            return s.TrimEnd(new char[] { '\n' });
        }
    }
}
