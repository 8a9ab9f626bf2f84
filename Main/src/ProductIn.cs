using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Schema;
using System.Xml.Serialization;

[Serializable]
[GeneratedCode("xsd", "4.6.1055.0")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlRoot("product", Namespace = "", IsNullable = false)]
public class ProductIn
{
  [XmlElement(Form = XmlSchemaForm.Unqualified)] public string name { get; set; }

  [XmlElement(Form = XmlSchemaForm.Unqualified)] public string version { get; set; }

  [XmlElement(Form = XmlSchemaForm.Unqualified)] public string serialnumber { get; set; }

  [XmlElement(Form = XmlSchemaForm.Unqualified)] public string materialdescription { get; set; }

  [XmlElement(Form = XmlSchemaForm.Unqualified)] public string timestamp { get; set; }

  [XmlArray(Form = XmlSchemaForm.Unqualified)]
  [XmlArrayItem("component", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
  public ProductInComponent[] components { get; set; }
}

[Serializable]
[GeneratedCode("xsd", "4.6.1055.0")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class ProductInComponent
{
  [XmlElement(Form = XmlSchemaForm.Unqualified)] public string name { get; set; }

  [XmlElement(Form = XmlSchemaForm.Unqualified)] public string sn { get; set; }

  [XmlElement(Form = XmlSchemaForm.Unqualified)] public string ac { get; set; }
}
