/*
 * Keeps a list of named help texts that is read from and written back to one XML file as a
 * ClsInfoCore object. LoadDefault fills that file from a second path when it is missing and then
 * deserializes it. Save writes the current object to the same path, and GetHelpText looks a text
 * up by name.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Xml;

namespace telvedor.Tc5
{
    [Serializable()]
    public class ClsInfoCore
    {
        /// <summary>
        /// Because the attribute sits on a list, XmlSerializer writes each item as its own
        /// HelpTexts element with Name and Val attributes, and adds no wrapping element.
        /// </summary>
        [XmlElement("HelpTexts")]
        public ClsHelpTextList HelpTexts;
        public ClsInfoCore()
        {
            this.HelpTexts = new ClsHelpTextList();
        }
        /// <summary>
        /// Returns null when the path is unset or when neither file exists. A missing file at
        /// Cte.Ic5PathAirPort is first filled by copying Cte.Ic5PathWin.
        /// </summary>
        public static ClsInfoCore LoadDefault()
        {
            if (Cte.Ic5PathAirPort == null)
                return null;
            if (!File.Exists(Cte.Ic5PathAirPort))
            {
                if (File.Exists(Cte.Ic5PathWin))
                    File.Copy(Cte.Ic5PathWin, Cte.Ic5PathAirPort);
                else
                    return null;
            }

            XmlSerializer reader = new XmlSerializer(typeof(ClsInfoCore), string.Empty);
            XmlTextReader fileReader = new XmlTextReader(Cte.Ic5PathAirPort);
            // With no resolver set, external resources that the document refers to are not fetched
            // while it is read.
            fileReader.XmlResolver = null;
            ClsInfoCore ips = (ClsInfoCore)reader.Deserialize(fileReader);
            fileReader.Close();
            return ips;
        }
        public void Save()
        {
            XmlSerializer isp = new XmlSerializer(typeof(ClsInfoCore));
            StreamWriter writer = new System.IO.StreamWriter(Cte.Ic5PathAirPort);
            isp.Serialize(writer, this);
            writer.Close();
        }

        /// <summary>
        /// Matches the exact, case-sensitive name and returns the first hit, or null when nothing
        /// matches.
        /// </summary>
        public ClsHelpText GetHelpText(string name)
        {
            return this.HelpTexts.Find(delegate (ClsHelpText text) { return text.Name == name; });
        }
    }

    [Serializable()]
    public class ClsHelpText
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }
        [XmlAttribute("Val")]
        public string Value { get; set; }

        public string NameFromInfoCore
        {
            get
            {
                return "Helptext: " + this.Name;
            }
        }
        public string NameFromInfoCore2
        {
            get
            {
                return "Change to '" + this.Name + "' from Info Core";
            }
        }
        public override string ToString()
        {
            return this.Name;
        }

        public ClsHelpText()
        {
        }
    }
    [Serializable()]
    public class ClsHelpTextList : System.Collections.Generic.List<ClsHelpText>
    {
        public ClsHelpTextList()
        {
        }
    }
}
