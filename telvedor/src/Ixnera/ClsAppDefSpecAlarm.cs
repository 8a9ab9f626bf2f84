/*
 * Represents the special alarms of an application and lets them be searched and saved. Each
 * ClsAppDefSpecAlarm is built from an SdoDef when added, or from an XML "Sdo" element when loaded,
 * and ToXml writes the same attributes back. ClsAppDefSpecAlarms is the ordered list: it finds
 * entries by name plus version, by SdoIndex text, by display name, or by hex index plus offset,
 * and it can swap rows. ToXml reads the format number from the alarm's Dc5, so Dc5 must be set
 * before saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace telvedor.Ixnera
{
    public class ClsAppDefSpecAlarm : aClsAppDefFunction
    {
        #region ctor
        /// <summary>
        /// An SDO of the wrong type only shows a warning, and the alarm is still built. It starts
        /// with no key, offset 0, an empty folder and the SDO name as its display name.
        /// </summary>
        public ClsAppDefSpecAlarm(ClsSdoDef SdoDef)
        {
            this.Dc5 = SdoDef.Dc5;

            if(SdoDef.SdoType != eSdoType.Special_Alarm)
            {
                System.Windows.Forms.MessageBox.Show("Added SDO of type " + SdoDef.SdoType.ToString() + " in special alarms.\nThis is probably a programming bug.");
            }
            this.SdoName = SdoDef.Name;
            this.SdoVersion = SdoDef.Version;
            this.IsKey = false;
            this.Offset = 0;
            this.DispName = SdoDef.Name;
            this.Folder = "";
        }

        public ClsAppDefSpecAlarm(XmlNode Node, ClsDc5 _Dc5)
        {
            this.Dc5 = _Dc5;

            // SdoName and NewName are read straight from Attributes and must exist on the node.
            // The other attributes are read through the Core5Funcs helpers.
            this.SdoName = Node.Attributes["SdoName"].Value;
            this.SdoVersion = Core5Funcs.getAttValueInt(Node, "SdoVersion");
            this.IsKey = Core5Funcs.getAttValueBool(Node, "IsKey");
            this.Offset = Core5Funcs.getAttValueInt(Node, "Offset");
            this.DispName = Node.Attributes["NewName"].Value;
            this.Folder = Core5Funcs.getAttValue(Node, "MapName");

            // A missing SdoDef only shows a message and returns early. The alarm keeps the
            // attribute values read above.
            if(SdoDef == null)
            {
                System.Windows.Forms.MessageBox.Show("Unknown protection \"" + this.SdoName + "\" in application");
                return;
            }
            else if(SdoDef.SdoType != eSdoType.Special_Alarm)
            {
                System.Windows.Forms.MessageBox.Show("Added SDO of type " + SdoDef.SdoType.ToString() + " in special alarms\n This is probably a dangerous programming bug!");
            }
        }
        #endregion

        #region ToXml
        internal XmlNode ToXml(XmlDocument xmlDoc1, string NameSpace, bool extraAttributes)
        {
            XmlNode returnNode = xmlDoc1.CreateNode(XmlNodeType.Element, "Sdo", NameSpace);

            Core5Funcs.AppendAtt(xmlDoc1, returnNode, "SdoName", this.SdoName);
            Core5Funcs.AppendAtt(xmlDoc1, returnNode, "NewName", this.DispName);
            if(extraAttributes)
                Core5Funcs.AppendAtt(xmlDoc1, returnNode, "SdoIndex", this.SdoIndex);

            // From format 7 on, default values are not written: version 0, IsKey false, offset 0
            // and an empty MapName. For example, Offset 0 gives Offset="0" in format 6 and no
            // attribute at all in format 7. IsKey is written as bool.ToString text, "True" or
            // "False".
            if(this.Dc5.Dc5_Format < 7 || SdoVersion != 0)
                Core5Funcs.AppendAtt(xmlDoc1, returnNode, "SdoVersion", SdoVersion.ToString());
            if(this.Dc5.Dc5_Format < 7 || IsKey)
                Core5Funcs.AppendAtt(xmlDoc1, returnNode, "IsKey", this.IsKey.ToString());
            if(this.Dc5.Dc5_Format < 7 || Offset != 0)
                Core5Funcs.AppendAtt(xmlDoc1, returnNode, "Offset", this.Offset.ToString());
            if(this.Dc5.Dc5_Format < 7 || !string.IsNullOrEmpty(Folder))
                Core5Funcs.AppendAtt(xmlDoc1, returnNode, "MapName", this.Folder);

            return returnNode;
        }
        #endregion

        #region SdoDef
        public ClsSdoDef GetSdoDef(ClsSdoDefList _SdoDefList)
        {
            return _SdoDefList.FindSdoDef(this.SdoName, this.SdoVersion);
        }
        #endregion
    }
    public class ClsAppDefSpecAlarms : List<ClsAppDefSpecAlarm>
    {
        #region Get
        /// <summary>
        /// Finds the entry through GetIndex, so it needs the same name and version. It returns null
        /// when nothing matches.
        /// </summary>
        public ClsAppDefSpecAlarm this[ClsSdoDef _SdoDef]
        {
            get
            {
                int index = GetIndex(_SdoDef);

                if(index < 0)
                    return null;

                return this[index];
            }
        }

        /// <summary>
        /// Compares the SdoIndex text exactly and returns the first match, or null.
        /// </summary>
        public ClsAppDefSpecAlarm this[string _SdoIndex]
        {
            get
            {
                foreach(ClsAppDefSpecAlarm specAlarm in this)
                {
                    if(specAlarm.SdoIndex == _SdoIndex)
                        return specAlarm;
                }
                return null;
            }
        }
        #endregion

        #region GetIndex
        public int GetIndex(ClsSdoDef _SdoDef)
        {
            // Linear scan that returns the first entry with equal name and version. With
            // duplicates, only the earliest one is found.
            for(int i = 0; i < this.Count; i++)
            {
                if(_SdoDef.Name == this[i].SdoName && _SdoDef.Version == this[i].SdoVersion)
                    return i;
            }
            return -1;
        }
        #endregion

        #region IsApplied
        public bool IsApplied(ClsSdoDef _SdoDef)
        {
            return IsApplied(_SdoDef.Name, _SdoDef.Version);
        }

        public bool IsApplied(string _SdoName, int _SdoVersion)
        {

            foreach(ClsAppDefSpecAlarm specAlarm in this)
            {
                if(_SdoName == specAlarm.SdoName && _SdoVersion == specAlarm.SdoVersion)
                    return true;
            }

            return false;
        }
        #endregion

        #region Remove
        public void Remove(ClsSdoDef _SdoDef)
        {
            // Removes only the first match, and does nothing when there is no match.
            int index = GetIndex(_SdoDef);
            if(index < 0)
                return;
            this.RemoveAt(index);
        }
        #endregion
        #region SwitchRows
        public void SwitchRows(int _Row1, int _Row2)
        {
            // Any index out of range makes the swap a silent no-op.
            if(_Row1 < 0 || _Row1 >= this.Count || _Row2 < 0 || _Row2 >= this.Count)
                return;
            
            ClsAppDefSpecAlarm row1 = this[_Row1];
            this[_Row1] = this[_Row2];
            this[_Row2] = row1;
        }
        #endregion

        #region GetItem
        public ClsAppDefSpecAlarm GetItem(int IndexWithOffset)
        {
            foreach(ClsAppDefSpecAlarm alarm in this)
            {
                // SdoIndex is parsed as hexadecimal, and Convert.ToInt32 throws if it is not valid
                // hex. For example, SdoIndex "2A" with Offset 3 gives 42 + 3 = 45.
                if(IndexWithOffset == (alarm.Offset + Convert.ToInt32(alarm.SdoIndex, 16)))
                    return alarm;
            }
            return null;
        }

        public ClsAppDefSpecAlarm GetItem(string _DispName)
        {
            foreach(ClsAppDefSpecAlarm alarm in this)
            {
                // Exact, case-sensitive match on the display name. It returns the first hit, or
                // null.
                if(_DispName == alarm.DispName)
                    return alarm;
            }
            return null;
        }
        #endregion
        public override string ToString()
        {
            string str = "";
            
            foreach(ClsAppDefSpecAlarm spec in this)
            {
                // SdoIndex and Offset are joined with no separator. For example, "2A" with offset
                // 3, version 1 and IsKey gives "2A3 v1 Name [key]". The final newline is trimmed
                // after the loop.
                str += spec.SdoIndex + spec.Offset.ToString() + " v" + spec.SdoVersion.ToString() + " " + spec.DispName + (spec.IsKey ? " [key]" : "") + "\n";
            }
            return str.TrimEnd('\n');
        }
    }
}
