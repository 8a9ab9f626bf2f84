using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Schema;
using System.Xml.Serialization;

[Serializable]
[GeneratedCode("xsd", "4.0.30319.33440")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlRoot("Product", Namespace = "", IsNullable = false)]
public class ProductOut
{
  [XmlElement(Form = XmlSchemaForm.Unqualified)] public long VendorCode { get; set; }

  [XmlElement(Form = XmlSchemaForm.Unqualified)] public string VendorName { get; set; }

  [XmlElement(Form = XmlSchemaForm.Unqualified)] public string Description { get; set; }

  [XmlElement(Form = XmlSchemaForm.Unqualified)] public string Version { get; set; }

  [XmlElement(Form = XmlSchemaForm.Unqualified)] public DateTime DateAndTime { get; set; }

  [XmlElement(Form = XmlSchemaForm.Unqualified)] public string SerialNumber { get; set; }

  [XmlElement(Form = XmlSchemaForm.Unqualified)] public string ItemNumber { get; set; }

  [XmlArray(Form = XmlSchemaForm.Unqualified)]
  [XmlArrayItem("Item", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
  public ProductOutItem[] Components { get; set; }
}

[Serializable]
[GeneratedCode("xsd", "4.0.30319.33440")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class ProductOutItem
{
  [XmlElement(Form = XmlSchemaForm.Unqualified)] public string ItemNumber { get; set; }

  [XmlElement(Form = XmlSchemaForm.Unqualified)] public string ItemDescription { get; set; }

  [XmlElement(Form = XmlSchemaForm.Unqualified)] public string SerialNumber { get; set; }

  [XmlArray(Form = XmlSchemaForm.Unqualified)]
  [XmlArrayItem("Property", Form = XmlSchemaForm.Unqualified, IsNullable = false)]
  public ProductOutItemProperty[] Properties { get; set; }
}

[Serializable]
[GeneratedCode("xsd", "4.0.30319.33440")]
[DebuggerStepThrough]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class ProductOutItemProperty
{
  [XmlAttribute] public ProductOutItemPropertyName name { get; set; }

  [XmlText] public string Value { get; set; }
}

[Serializable]
[GeneratedCode("xsd", "4.0.30319.33440")]
[XmlType(AnonymousType = true)]
public enum ProductOutItemPropertyName
{
  MAC,
  Model,
  Generation,
  DownloadDate,
  OSVersion,
  Application,
  WebApplication,
}
