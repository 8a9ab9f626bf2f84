using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace telvedor.Ixnera
{
    public class ClsCheckAreaItem
    {
        public string Description { get; set; }
        public string Group { get; set; }

        public ClsCheckAreaItem(string description, string group)
        {
            this.Description = description;
            this.Group = group;
        }
    }
    public class ClsAppDefCheckArea : List<ClsCheckAreaItem>
    {
        #region Variables
        /// <summary>
        /// Listen af grupper, uden dubletter.
        /// </summary>
        public List<string> Groups
        {
            get
            {
                List<string> groups = new List<string>();
                foreach(ClsCheckAreaItem item in this)
                {
                    // Empty and null groups are left out; the rest keep their first-appearance
                    // order.
                    if(string.IsNullOrEmpty(item.Group))
                        continue;
                    if(groups.Contains(item.Group))
                        continue;
                    groups.Add(item.Group);
                }
                return groups;
            }
        }
        #endregion

        #region ctor
        public ClsAppDefCheckArea()
        {
        }
        /// <summary>
        /// Opbygger et helt ClsAppDefCheckArea udfra en XmlNode.
        /// </summary>
        /// <param name="node">> ChildNodes[4] <</param>
        public ClsAppDefCheckArea(XmlNode node)
        {
            #region Kode
            if(node == null)
                throw new ArgumentNullException("node");
            foreach(XmlElement childNode in node.ChildNodes)
            {
                Add(new ClsCheckAreaItem(Core5Funcs.getAttValue(childNode, "Description"), Core5Funcs.getAttValue(childNode, "Group")));
            }
            #endregion
        }
        #endregion

        #region ToXml
        internal XmlNode ToXml(XmlDocument xmlDoc1, string nameSpace, int dc5Format)
        {
            #region Kode
            XmlNode node = xmlDoc1.CreateNode(XmlNodeType.Element, "CheckArea", nameSpace);
            foreach(ClsCheckAreaItem item in this)
            {
                XmlNode childNode = xmlDoc1.CreateNode(XmlNodeType.Element, "I", nameSpace);
                // From format 7 on, empty attributes are omitted; older formats always write both.
                if(dc5Format < 7 || !string.IsNullOrEmpty(item.Description))
                    Core5Funcs.AppendAtt(xmlDoc1, childNode, "Description", item.Description);
                if(dc5Format < 7 || !string.IsNullOrEmpty(item.Group))
                    Core5Funcs.AppendAtt(xmlDoc1, childNode, "Group", item.Group);

                node.AppendChild(childNode);
            }

            return node;
            #endregion
        }
        #endregion

        #region Switch
        /// <summary>
        /// Switches the rows.
        /// </summary>
        /// <param name="row1">The first row.</param>
        /// <param name="row2">The second row.</param>
        public void SwitchRows(int row1, int row2)
        {
            #region Kode
            // Swaps two items. Both indexes must be within range or this throws.
            ClsCheckAreaItem temp = this[row1];
            ClsCheckAreaItem temp2 = this[row2];

            this[row2] = temp;
            this[row1] = temp2;
            #endregion
        }
        #endregion

        /// <summary>
        /// Sorts the checkarea values according to the group.
        /// This is used for the Mk5s controller for display of the checkarea values.
        /// The tags need to be sorted according to the group they belong to.
        /// The order of the entries per group keep the original order.
        /// </summary>
        /// <returns>The sorted checkarea values</returns>
        public Dictionary<string, List<ClsCheckAreaItem>> GetOrderedByGroup()
        {
            // Groups keep first-appearance order and items keep their list order inside each
            // group. A null Group throws on the dictionary key.
            Dictionary<string, List<ClsCheckAreaItem>> ret = new Dictionary<string, List<ClsCheckAreaItem>>();
            foreach(ClsCheckAreaItem item in this)
            {
                if(!ret.ContainsKey(item.Group))
                    ret.Add(item.Group, new List<ClsCheckAreaItem>());
                ret[item.Group].Add(item);
            }
            return ret;
        }

        public override string ToString()
        {
            return string.Join("\n", this.Select(item => item.Group + "." + item.Description));
        }
    }
}
