/*
 * Holds an ordered list of numbered text options and finds entries either by number or by text. It
 * can be built from an XML "sl" element whose "li" children become items, and written back to that
 * same shape. Clone round-trips a listing through that XML, so the copy holds newly read items.
 * Adding a number that is already present is refused and reported in a message box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Linq;

namespace telvedor.Ixnera
{
    /// <summary>
    /// A listing, listing all available options for a certain string. (See "Help/About/Glossary")
    /// Contains ALL options for a certain string.
    /// </summary>
    public class ClsListing : List<ClsListingItem>
    {
        public string Name { get; set; }
        /// <summary>
        /// Yields, for example, "Colors v3" when Name is "Colors" and Version is 3; ToString shows
        /// this too.
        /// </summary>
        public string NameAndVersion { get { return Name + " v" + Version.ToString(); } }
        public int Version;
        public bool Released;
        public new ClsListingItem this[int Index]
        {
            set => base[Index] = value;
            get => base[Index];
        }
        /// <summary>
        /// Matches on Text, and the first match wins. The setter throws when no item has that text,
        /// while the getter returns null.
        /// </summary>
        public ClsListingItem this[string Text]
        {
            set
            {
                for (int i = 0; i < Count; i++)
                {
                    if (base[i].Text == Text)
                    {
                        this[i] = value;
                        return;
                    }
                }
                throw new Core5Exception("Item " + Text + " can't be set, because it doesn't exist.");
            }
            get
            {
                foreach (ClsListingItem item in this)
                {
                    if (item.Text == Text)
                        return item;
                }
                return null;
            }
        }
        public ClsListing(string _Name)
        {
            Name = _Name;
        }

        /// <summary>
        /// The "name" attribute must be present. If "version" or "released" is missing or
        /// unparsable, a message box is shown and any field not yet read keeps its default (0 or
        /// false). Each child's "name" is parsed as a long number and becomes Nr.
        /// </summary>
        public ClsListing(XmlNode nSL)
        {
            Name = nSL.Attributes.GetNamedItem("name").Value;
            try
            {
                Version = Convert.ToInt32(nSL.Attributes.GetNamedItem("version").Value, System.Globalization.CultureInfo.InvariantCulture);
                Released = Convert.ToBoolean(nSL.Attributes.GetNamedItem("released").Value, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                MessageBox.Show("Attributes in listing are not yet defined: info - version - released");
            }
            foreach (XmlElement elt in nSL.ChildNodes)
            {
                long nr = Convert.ToInt64(elt.Attributes["name"].Value, System.Globalization.CultureInfo.InvariantCulture);
                string val = elt.Attributes["value"].Value;
                string c = Core5Funcs.getAttValue(elt, "comment");
                // Goes through the checked Add, so a repeated number is skipped after a message
                // box instead of being stored twice.
                Add(nr, val, c);
            }
        }
        public ClsListingItem GetListingItem(long nr) => this.FirstOrDefault(item => item.Nr == nr);
        /// <summary>
        /// Assigns the lookup result to item first, then reports whether it was found.
        /// </summary>
        public bool TryGetValue(long nr, out ClsListingItem item) => (item = GetListingItem(nr)) != null;

        /// <summary>
        /// Returns the position of the first item with this number, or -1 when there is none.
        /// </summary>
        public int CalcIndex(long Number)
        {
            for (int i = 0; i < Count; i++)
            {
                if (base[i].Nr == Number)
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// Returns true when a new item is appended and false when the number is already used.
        /// </summary>
        public bool Add(long Nr, string Text, string _Comment)
        {
            if (GetListingItem(Nr) == null)
            {
                ClsListingItem li = new ClsListingItem
                {
                    Nr = Nr,
                    Text = Text,
                    Comment = _Comment
                };
                Add(li);
                return true;
            }
            else
            {
                MessageBox.Show("Listing " + Nr.ToString() + " exists already!");
                return false;
            }
        }
        public void RemoveItem(int Index)
        {
            RemoveAt(Index);
        }
        /// <summary>
        /// Sorts the items
        /// </summary>
        public void SortItems()
        {
            ClsListingItem temp;
            // Swaps any out-of-order neighbours, then steps back one pair to recheck, which sorts
            // ascending by Nr. Equal numbers are never swapped. Example [3,1,2]: i=0 swaps to
            // [1,3,2], and i=-2 is clamped to 0 and then incremented to 1. That swaps to [1,2,3],
            // i=-1 becomes 0, and the last checks pass.
            for (int i = 0; i < Count - 1; i++)
            {
                if (base[i].Nr > base[i + 1].Nr)
                {
                    temp = base[i];
                    base[i] = base[i + 1];
                    base[i + 1] = temp;

                    // After the loop's i++, this moves back to the pair just before the swap. At
                    // i=0 there is none, so the clamp resumes at pair 1.
                    i -= 2;
                    if (i < -1)
                        i = 0;
                }
            }
        }
        public XmlNode ToXml(XmlDocument xmlDoc1, string NameSpace, int _Dc5Format)
        {
            XmlNode lc;
            lc = xmlDoc1.CreateNode(XmlNodeType.Element, "sl", NameSpace);

            XmlAttribute xmlAtt1;
            XmlAttribute xmlAttVer;
            XmlAttribute xmlAttReleased;

            xmlAttVer = xmlDoc1.CreateAttribute("version");
            xmlAttReleased = xmlDoc1.CreateAttribute("released");
            xmlAttVer.Value = Version.ToString(System.Globalization.CultureInfo.InvariantCulture);
            xmlAttReleased.Value = Released.ToString(System.Globalization.CultureInfo.InvariantCulture);
            lc.Attributes.Append(xmlAttVer);
            lc.Attributes.Append(xmlAttReleased);

            xmlAtt1 = xmlDoc1.CreateAttribute("name");
            xmlAtt1.Value = Name;
            lc.Attributes.Append(xmlAtt1);

            foreach (ClsListingItem li in this)
            {
                XmlNode x;
                x = xmlDoc1.CreateNode(XmlNodeType.Element, "li", NameSpace);
                Core5Funcs.AppendAtt(xmlDoc1, x, "name", li.Nr.ToString());
                Core5Funcs.AppendAtt(xmlDoc1, x, "value", li.Text);
                // Formats below 7 always write "comment", even when empty. From format 7 on, it is
                // written only when non-empty.
                if (_Dc5Format < 7 || !String.IsNullOrEmpty(li.Comment))
                    Core5Funcs.AppendAtt(xmlDoc1, x, "comment", li.Comment);
                lc.AppendChild(x);
            }
            return lc;
        }
        /// <summary>
        /// Serializes with the current Cte.Dc5Format and parses the result, so the copy has the
        /// same name, version, released flag and items.
        /// </summary>
        public ClsListing Clone() => new ClsListing(ToXml(new XmlDocument(), "", Cte.Dc5Format));

        public override string ToString() => NameAndVersion;
    }
}
