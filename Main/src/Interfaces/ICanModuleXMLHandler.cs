using System.Xml;

namespace Main.Interfaces
{
    /// <summary>Adds the CAN modules of a download to the ModuleDwnl section of a service report.</summary>
    public interface ICanModuleXMLHandler
    {
        void AppendCanModulesToParent(XmlElement parent);
    }
}
