/*
 * Assembles an outgoing XML report about a controller download. A caller fills the public fields,
 * then calls GetXML. GetXML parses ProdConnXml as the starting document and appends a ProductDwnl
 * element holding three sections: languages and unit codes, product features, and download status.
 * It then appends a ModuleDwnl element that the supplied handler fills. The private XMLFuncs
 * helpers build each section, writing each value as a Value attribute or, for features, as an F/FV
 * attribute pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Main;
using Mk5LibCom;
using Main.Properties;
using Main.Interfaces;
using telvedor;
using telvedor.Common.CANModule;
using telvedor.Common;

namespace obritia.be.Elektronikon
{
  class ClsServiceConnectXml
  {


    /// <summary>
    /// Public state read by the builder methods when GetXML runs. The string fields initialized to
    /// "" are written as empty Value attributes if never set.
    /// </summary>
    public string generation;
    public Dictionary<string, string> FFvDic;
    public string selectedUnitCodes;
    public List<string> languages;
    public string ProdConnXml = "";
    public string startTime = "";
    public string endTime = "";
    public string fullautomatic = "";
    public string Succes = "";
    public string model = "";
    /// <summary>
    /// Only this class can read it, when writing the Family entry of the status section; the same
    /// holds for SoftwareProgram and the Program entry.
    /// </summary>
    public string SoftwareFamily { private get; set; } = string.Empty;
    public string SoftwareProgram { private get; set; } = string.Empty;
    public string dbName = "";
    public string dbFileName = "";
    public string dbVersion = "";
    public string dbGuid = "";
    public string Data_Core = "";
    public string Text_Core = "";
    public string downloadprogram = "";
    public string serialnumber = "";
    public string shoporder = "";
    public string alternative = "";
    public string newGUID = "";
    public string guid = "";
    public string MacAddress = "";
    public string driveIdentifier = "";
    public String eqLicence = "";
    public String relaisTestActive = "";
    public string expansionTestActive = "";
    public string sensorTestActive = "";
    public string disconnectAnalogSensorActive = "";
    public string oneByOneSensorTestActive = "";

    private static class XMLFuncs
    {
      /// <summary>
      /// Returns "" rather than null when the attribute is absent, so callers can use the result
      /// directly.
      /// </summary>
      public static string getAttValue(XmlNode node, string AttName)
      {
        string att = "";

        if (node.Attributes[AttName] != null)
        {
          att = node.Attributes[AttName].Value;
        }
        return att;
      }

      /// <summary>
      /// Reads a definition node back into a dictionary, the same shape that createFeatureElem and
      /// CreateElement write. A Feature child gives its F attribute as key and FV as value. Any
      /// other child is keyed by its element name, with its Value attribute as value, and the
      /// ElekLang cases give the same result as the default branch. Dictionary.Add throws
      /// ArgumentException when two children yield the same key, for example two Feature elements
      /// with equal F.
      /// </summary>
      public static Dictionary<string, string> convertNode(XmlNode nodeDef)
      {
        System.Collections.IEnumerator enumerator = nodeDef.GetEnumerator();

        Dictionary<string, string> ffvs = new Dictionary<string, string>();
        while (enumerator.MoveNext())
        {
          XmlNode csn = (XmlNode)enumerator.Current;

          switch (csn.Name)
          {
            case "Feature":
              ffvs.Add(getAttValue(csn, "F"), getAttValue(csn, "FV"));
              break;

            case "ElekLang1":
              ffvs.Add("ElekLang1", getAttValue(csn, "Value"));
              break;

            case "ElekLang2":
              ffvs.Add("ElekLang2", getAttValue(csn, "Value"));
              break;

            case "ElekLang3":
              ffvs.Add("ElekLang3", getAttValue(csn, "Value"));
              break;

            default:
              ffvs.Add(csn.Name, getAttValue(csn, "Value"));
              break;
          }
        }
        // Fewer than 12 entries only prints the node's XML and the count to the console; the
        // dictionary is returned either way.
        if (ffvs.Count < 12)
        {
          Console.WriteLine(nodeDef.InnerXml);
          Console.WriteLine("ffv count : {0}", ffvs.Count);
        }
        return ffvs;
      }

      /// <summary>
      /// Produces &lt;Feature F=... FV=.../&gt;, created by Doc but not attached; the caller
      /// appends it.
      /// </summary>
      public static XmlElement createFeatureElem(XmlDocument Doc, string fName, string fvalue)
      {
        XmlElement node;
        XmlAttribute F, FV;

        node = Doc.CreateElement("Feature");
        F = Doc.CreateAttribute("F");
        FV = Doc.CreateAttribute("FV");

        F.Value = fName;
        FV.Value = fvalue;

        node.Attributes.Append(F);
        node.Attributes.Append(FV);
        return node;
      }

      /// <summary>
      /// Produces an unattached &lt;name Value=.../&gt; element, the layout used for every
      /// non-feature entry.
      /// </summary>
      public static XmlElement CreateElement(XmlDocument Doc, string name, string value)
      {
        XmlElement node;
        XmlAttribute att;

        node = Doc.CreateElement(name);
        att = Doc.CreateAttribute("Value");
        att.Value = value;

        node.Attributes.Append(att);
        return node;
      }


    }

    /// <summary>
    /// Languages become ElekLang1, ElekLang2 and so on in list order, numbered from 1; Generation
    /// and Alternative are always written last.
    /// </summary>
    private XmlElement GetElektronikonDefinitionDownloadXML(XmlDocument document)
    {
      XmlElement node = document.CreateElement("ElektronikonDefinitionDwnl");
      if (languages != null)
      {
        for (int i = 0; i < languages.Count; i++)
        {
          node.AppendChild(XMLFuncs.CreateElement(document, "ElekLang" + (i + 1), languages[i]));
        }
      }
      if (selectedUnitCodes != null)
      {
        // Unit codes are split on commas and trimmed of spaces: "A, B,C" gives UnitCode1=A,
        // UnitCode2=B, UnitCode3=C. An empty string still yields one UnitCode1 with an empty
        // value.
        string[] unitCodes = selectedUnitCodes.Split(',');
        for (int j = 0; j < unitCodes.Length; j++)
        {
          node.AppendChild(XMLFuncs.CreateElement(document, "UnitCode" + (j + 1), unitCodes[j].Trim(' ')));
        }
      }

      node.AppendChild(XMLFuncs.CreateElement(document, "Generation", generation));
      node.AppendChild(XMLFuncs.CreateElement(document, "Alternative", alternative));

      return node;
    }

    /// <summary>
    /// A null FFvDic gives an empty ProductDefinitionDwnl element; otherwise entries follow the
    /// dictionary's enumeration order.
    /// </summary>
    private XmlElement GetProductDefinitionDownloadXML(XmlDocument document)
    {
      XmlElement node = document.CreateElement("ProductDefinitionDwnl");
      if (FFvDic == null)
      {
        return node;
      }

      foreach (var item in FFvDic)
      {

        // The MODEL feature keeps its place in the sequence but takes its value from the model
        // field, not from the dictionary.
        if (item.Key == "MODEL")
        {
          node.AppendChild(XMLFuncs.createFeatureElem(document, "MODEL", model));
        }
        else
        {
          node.AppendChild(XMLFuncs.createFeatureElem(document, item.Key, item.Value));
        }
      }

      return node;
    }

    /// <summary>
    /// Writes a fixed sequence of entries. Some element names differ from their fields (Succes as
    /// Success, endTime as StopTime, serialnumber as SerialNumberDwnl, guid as GUIDDwnl).
    /// Alternative is repeated here as in the Elektronikon section.
    /// </summary>
    private XmlElement GetStatusDownloadXML(XmlDocument document)
    {
      XmlElement node = document.CreateElement("StatusDwnl");

      node.AppendChild(XMLFuncs.CreateElement(document, "Success", Succes));
      node.AppendChild(XMLFuncs.CreateElement(document, "Alternative", alternative));
      node.AppendChild(XMLFuncs.CreateElement(document, "NewGUID", newGUID));
      node.AppendChild(XMLFuncs.CreateElement(document, "FullAutomatic", fullautomatic));
      node.AppendChild(XMLFuncs.CreateElement(document, "StartTime", startTime));
      node.AppendChild(XMLFuncs.CreateElement(document, "StopTime", endTime));

      node.AppendChild(XMLFuncs.CreateElement(document, "DBGuid", dbGuid));
      node.AppendChild(XMLFuncs.CreateElement(document, "DBName", dbName));
      node.AppendChild(XMLFuncs.CreateElement(document, "DBFileName", dbFileName));
      node.AppendChild(XMLFuncs.CreateElement(document, "DBVersion", dbVersion));
      node.AppendChild(XMLFuncs.CreateElement(document, "Family", SoftwareFamily));
      node.AppendChild(XMLFuncs.CreateElement(document, "Program", SoftwareProgram));
      node.AppendChild(XMLFuncs.CreateElement(document, "DownloadProgram", downloadprogram));
      node.AppendChild(XMLFuncs.CreateElement(document, "Data_Core", Data_Core));
      node.AppendChild(XMLFuncs.CreateElement(document, "Text_Core", Text_Core));
      node.AppendChild(XMLFuncs.CreateElement(document, "ShopOrder", shoporder));
      node.AppendChild(XMLFuncs.CreateElement(document, "SerialNumberDwnl", serialnumber));

      node.AppendChild(XMLFuncs.CreateElement(document, "GUIDDwnl", guid));
      node.AppendChild(XMLFuncs.CreateElement(document, "MAC_Address", MacAddress));
      node.AppendChild(XMLFuncs.CreateElement(document, "DriveIdentifier", driveIdentifier));
      node.AppendChild(XMLFuncs.CreateElement(document, "EqLicence", eqLicence));

      node.AppendChild(XMLFuncs.CreateElement(document, "RelaisTestActive", relaisTestActive));
      node.AppendChild(XMLFuncs.CreateElement(document, "ExpansionTestActive", expansionTestActive));
      node.AppendChild(XMLFuncs.CreateElement(document, "SensorTestActive", sensorTestActive));
      node.AppendChild(XMLFuncs.CreateElement(document, "DisconnectAnalogSensorsActive", disconnectAnalogSensorActive));
      node.AppendChild(XMLFuncs.CreateElement(document, "OneByOneSensorTestActive", oneByOneSensorTestActive));

      return node;
    }

    /// <summary>
    /// GetElementById matches an attribute declared as type ID in the document's DTD, not an
    /// element name, and returns null when nothing matches.
    /// </summary>
    private XmlElement GetCurrentCanModulesXml(XmlDocument document)
    {
      return document.GetElementById("ModuleDwnl");
    }

    /// <summary>
    /// Serializes the CAN module list obtained from mk5Source into parent under a CANModules root,
    /// and returns the same parent for chaining.
    /// </summary>
    public XmlElement AppendCANModulesToXML(XmlElement parent, aClsMk5Source mk5Source)
    {
      var canModules = CANModuleHelper.GetCANModules(mk5Source);
      XMLSerializer.SerializeToXmlElement(canModules, parent, new XmlRootAttribute("CANModules"));

      return parent;
    }

    /// <summary>
    /// Builds a fresh XmlDocument on each call, so repeated calls don't accumulate nodes; the
    /// fields are read at call time.
    /// </summary>
    public XmlDocument GetXML(aClsMk5Source mk5Source, ICanModuleXMLHandler canModuleXMLHandler)
    {
      XmlDocument document = new XmlDocument();
      // LoadXml throws XmlException on the default empty ProdConnXml, so that field must be
      // assigned before this call.
      document.LoadXml(ProdConnXml);
      XmlNode node = document.CreateElement("ProductDwnl");
      node.AppendChild(GetElektronikonDefinitionDownloadXML(document));
      node.AppendChild(GetProductDefinitionDownloadXML(document));
      node.AppendChild(GetStatusDownloadXML(document));
      // SelectSingleNode on the document matches only a root element named Elektronikon; any other
      // root gives null here and a NullReferenceException.
      document.SelectSingleNode("Elektronikon").AppendChild(node);

      
      // Appended after ProductDwnl, so ModuleDwnl becomes the later sibling; the handler fills it
      // before it is attached to the tree.
      XmlElement moduleDwnlNode = document.CreateElement("ModuleDwnl");
      canModuleXMLHandler.AppendCanModulesToParent(moduleDwnlNode);
      document.SelectSingleNode("Elektronikon").AppendChild(moduleDwnlNode);

      return document;
    }
  }
}
