using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace telvedor.Common
{
    /// <summary>
    /// XmlSerializer with a given root element, to read and write lists inside other XML.
    /// </summary>
    public static class XMLSerializer
    {
        public static T Deserialize<T>(string xml, XmlRootAttribute root)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T), root).Deserialize(reader);
            }
        }

        /// <summary>
        /// Appends the object, under the given root element, as the last child of parent.
        /// </summary>
        public static void SerializeToXmlElement<T>(T value, XmlElement parent, XmlRootAttribute root)
        {
            var doc = new XmlDocument();
            using (XmlWriter writer = doc.CreateNavigator().AppendChild())
            {
                new XmlSerializer(typeof(T), root).Serialize(writer, value);
            }
            parent.AppendChild(parent.OwnerDocument.ImportNode(doc.DocumentElement, true));
        }
    }
}
