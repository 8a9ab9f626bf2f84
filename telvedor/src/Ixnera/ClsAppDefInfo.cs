using System.Xml;

namespace telvedor.Ixnera
{
    /// <summary>
    /// The "info" element of an application: who made it, what it replaces, the source version of
    /// its code, its description, who released it (empty while unreleased) and whether the
    /// controller must be reset after a download.
    /// </summary>
    public class ClsAppDefInfo
    {
        public string CreatedBy;
        public string Replaces;
        public string CodeSource = string.Empty;
        public string Description = string.Empty;
        public string ReleasedBy = string.Empty;
        public bool ResetAfterDownload;

        public ClsAppDefInfo(string createdBy, string replaces)
        {
            CreatedBy = createdBy;
            Replaces = replaces;
        }

        public ClsAppDefInfo(XmlNode node)
        {
            CreatedBy = Core5Funcs.getAttValue(node, "CreatedBy");
            Replaces = Core5Funcs.getAttValue(node, "Replaces");
            CodeSource = Core5Funcs.getAttValue(node, "CodeSource");
            Description = Core5Funcs.getAttValue(node, "Description");
            ReleasedBy = Core5Funcs.getAttValue(node, "ReleasedBy");
            ResetAfterDownload = Core5Funcs.getAttValueBool(node, "ResetAfterDownload");
        }

        internal XmlNode ToXml(XmlDocument xmlDoc1, string nameSpace)
        {
            XmlNode node = xmlDoc1.CreateNode(XmlNodeType.Element, "info", nameSpace);
            Core5Funcs.AppendAtt(xmlDoc1, node, "CreatedBy", CreatedBy);
            Core5Funcs.AppendAtt(xmlDoc1, node, "Replaces", Replaces);
            Core5Funcs.AppendAtt(xmlDoc1, node, "CodeSource", CodeSource);
            Core5Funcs.AppendAtt(xmlDoc1, node, "Description", Description);
            Core5Funcs.AppendAtt(xmlDoc1, node, "ReleasedBy", ReleasedBy);
            Core5Funcs.AppendAtt(xmlDoc1, node, "ResetAfterDownload", ResetAfterDownload.ToString());
            return node;
        }
    }
}
