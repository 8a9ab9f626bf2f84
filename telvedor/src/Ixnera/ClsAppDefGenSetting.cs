using System.Collections.Generic;
using System.Xml;

namespace telvedor.Ixnera
{
    public class ClsAppDefGenSetting : aClsAppDefFunction
    {
        public ClsAppDefGenSetting(XmlNode Node, ClsDc5 _Dc5)
        {
            this.Dc5 = _Dc5;

            this.SdoName = Node.Attributes["SdoName"].Value;
            this.SdoVersion = Core5Funcs.getAttValueInt(Node, "SdoVersion");
            this.IsKey = Core5Funcs.getAttValueBool(Node, "IsKey");
            this.Offset = Core5Funcs.getAttValueInt(Node, "Offset");
            this.DispName = Node.Attributes["NewName"].Value;
            this.Folder = Core5Funcs.getAttValue(Node, "MapName");

            if(SdoDef == null)
                System.Windows.Forms.MessageBox.Show("Unknown general setting \"" + this.SdoName + "\" in application");
        }

        /// <summary>
        /// Same layout as a special alarm: from format 7 on, default values are left out.
        /// </summary>
        internal XmlNode ToXml(XmlDocument xmlDoc1, string NameSpace, bool extraAttributes)
        {
            XmlNode returnNode = xmlDoc1.CreateNode(XmlNodeType.Element, "Sdo", NameSpace);

            Core5Funcs.AppendAtt(xmlDoc1, returnNode, "SdoName", this.SdoName);
            Core5Funcs.AppendAtt(xmlDoc1, returnNode, "NewName", this.DispName);
            if(extraAttributes)
                Core5Funcs.AppendAtt(xmlDoc1, returnNode, "SdoIndex", this.SdoIndex);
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
    }

    public class ClsAppDefGenSettings : List<ClsAppDefGenSetting>
    {
    }
}
