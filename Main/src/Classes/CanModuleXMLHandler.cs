/*
 * Appends a CANModules XML element under a parent element supplied by the caller. The element
 * comes either from XML that ServiceConnect has saved for the serial number and URL, or from
 * serializing the CAN module list read from an Mk5 source. The constructor fixes which source is
 * used and what it needs, and AppendCanModulesToParent dispatches on that choice. Both paths throw
 * when the parent is null.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Main.Interfaces;
using telvedor;
using telvedor.Common;
using telvedor.Common.CANModule;
using ElektronikonServiceLibrary;

namespace Main.Classes
{
    public class CanModuleXMLHandler : ICanModuleXMLHandler
    {
        public readonly string CanModulesTag = "CANModules";

        AppendCanModulesFrom appendFrom;
        string serialNumber;
        string url;
        aClsMk5Source mk5Source;

        public CanModuleXMLHandler(AppendCanModulesFrom appendFrom, string serialNumber, string url, aClsMk5Source mk5Source)
        {
            this.appendFrom = appendFrom;
            this.serialNumber = serialNumber;
            this.url = url;
            this.mk5Source = mk5Source;
        }

        public void AppendCanModulesToParent(XmlElement parent)
        {
            // If appendFrom is neither listed value, nothing is appended and no error is raised.
            switch (appendFrom)
            {
                case AppendCanModulesFrom.ServiceConnect:
                    AppendCanModulesXMLFromServiceConnect(parent);
                    break;

                case AppendCanModulesFrom.Mk5Source:
                    AppendCanModulesXMLFromMk5Source(parent);
                    break;
            }
        }

        private void AppendCanModulesXMLFromServiceConnect(XmlElement parent)
        {
            if (parent == null)
            {
                throw new Exception("XML Parent is null");
            }

            (XmlDocument xml, bool succes, string errmess) = ServiceConnect.GetSavedXml(serialNumber, url);
            // A failed fetch becomes an exception that carries the error message ServiceConnect
            // returned.
            if (!succes)
            {
                throw new Exception(errmess);
            }

            // Only the first CANModules element is copied; if the saved XML has none, the parent
            // is left unchanged and no error is raised.
            XmlNodeList nl = xml.GetElementsByTagName(CanModulesTag);
            if (nl != null && nl.Count > 0)
            {
                XmlNode descriptionsNode = nl[0];
                // A node from another XmlDocument cannot be appended directly, so it is
                // deep-copied (true) into the parent's document first.
                XmlNode importedNode = parent.OwnerDocument.ImportNode(descriptionsNode, true);
                parent.AppendChild(importedNode);

                return;
            }
        }

        private void AppendCanModulesXMLFromMk5Source(XmlElement parent)
        {
            if (parent == null)
            {
                throw new Exception("XML Parent is null");
            }

            List<CANModule> canModules = CANModuleHelper.GetCANModules(mk5Source);
            // Rooting the serialized list at CanModulesTag gives this path the same element name
            // as the ServiceConnect copy.
            XMLSerializer.SerializeToXmlElement(canModules, parent, new XmlRootAttribute(CanModulesTag));
        }
    }
}
