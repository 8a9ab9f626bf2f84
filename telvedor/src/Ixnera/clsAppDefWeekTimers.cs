/*
 * Stores the week timer capabilities as a program count and a 64-bit mask of supported actions.
 * Both are read and written as invariant-culture XML attributes, and ToString2 turns them into a
 * readable list.
 */
using System;
using System.Xml;

namespace telvedor.Ixnera
{
    public class ClsAppDefWeekTimers
    {
        public int SupportedPrograms;
        public ulong SupportedActions;
        public ClsAppDefWeekTimers()
        { }
        public ClsAppDefWeekTimers(XmlNode Node)
        {
            SupportedPrograms = Convert.ToInt32(Node.Attributes["SuppProgs"].Value, System.Globalization.CultureInfo.InvariantCulture);
            SupportedActions = Convert.ToUInt64(Node.Attributes["SuppActs"].Value, System.Globalization.CultureInfo.InvariantCulture);
        }
        internal XmlNode ToXml(XmlDocument Doc, string ns)
        {
            XmlElement Node = Doc.CreateElement("WeekTimers", ns);
            XmlAttribute suppProgs = Doc.CreateAttribute("SuppProgs");
            XmlAttribute suppActs = Doc.CreateAttribute("SuppActs");
            suppProgs.Value = SupportedPrograms.ToString(System.Globalization.CultureInfo.InvariantCulture);
            suppActs.Value = SupportedActions.ToString(System.Globalization.CultureInfo.InvariantCulture);

            _ = Node.Attributes.Append(suppProgs);
            _ = Node.Attributes.Append(suppActs);
            return Node;
        }

        public string ToString2(telvedor.sql.ClsTc5 _Tc5, telvedor.sql.eTextType TextType)
        {
            string s = SupportedPrograms.ToString() + " weektimer programs can be defined. Following commands are supported:\n";
            for (int bit = 0; bit < 64; bit++)
            {
                // Shifting right and taking the remainder by 2 tests bit number bit. For
                // SupportedActions 5, bits 0 and 2 are set, so the WTA texts with sequence 1 and 3
                // are looked up.
                if ((SupportedActions >> bit) % 2 == 1)
                {
                    telvedor.sql.ClsText t = _Tc5.Texts(TextType)["EN", "WTA", bit + 1, 1, true];
                    // When no English text is found, the zero-based bit number is written instead.
                    s += ((t == null) ? bit.ToString() : t.Text) + "\n";
                }
            }

            return s.TrimEnd(new char[] { '\n' });
        }
    }
}
