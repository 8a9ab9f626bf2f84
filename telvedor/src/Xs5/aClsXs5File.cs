/*
 * Common base for the XML definition files: format, ID and creation date attributes, plus saving
 * to a path.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace telvedor.Xs5
{
    public interface IaClsXs5File
    {
        void Save(string _FileName);
    }

    public abstract class aClsXs5File<T> : IaClsXs5File
    {
        [XmlAttribute]
        public T Format { get; set; }

        [XmlAttribute]
        public string ID = "";

        [XmlAttribute("CreationDate")]
        public DateTime CreationDate { get; set; }

        public void Save(string _FileName)
        {
            // GetType serializes the concrete subclass, so its root name and fields are written.
            var serializer = new XmlSerializer(GetType());
            var sw = new StreamWriter(_FileName);
            serializer.Serialize(sw, this);
            sw.Close();
        }
    }
}
