/*
 * XML definition with root Bs5Def that carries one embedded sub-file, stored under the element
 * CRCFile, plus a resource memory format; it is loaded either from a path or from raw XML bytes.
 */
using System.IO;
using System.Xml.Serialization;

namespace telvedor.Xs5
{
    [XmlRoot("Bs5Def", Namespace = "", IsNullable = false)]
    public class ClsBs5File : aClsXs5File<ClsBs5File.eType>
    {
        [XmlElement("CRCFile")]
        public ClsXs5SubFile Ldr_File = new ClsXs5SubFile();

        public eResMemFormat ResourceMemFormat = eResMemFormat.v1;

        public ClsBs5File()
        {
            Format = eType.v00;
        }

        /// <summary>
        /// The reader is closed only when deserialization succeeds; a malformed file throws out of
        /// this method.
        /// </summary>
        public static ClsBs5File FromFile(string _Path)
        {
            XmlSerializer s = new XmlSerializer(typeof(ClsBs5File), "");
            TextReader r = new StreamReader(_Path);
            ClsBs5File c = (ClsBs5File)s.Deserialize(r);
            r.Close();
            return c;
        }

        public static ClsBs5File FromBytes(byte[] _XmlBytes)
        {
            XmlSerializer s = new XmlSerializer(typeof(ClsBs5File), "");
            Stream r = new MemoryStream(_XmlBytes);
            ClsBs5File c = (ClsBs5File)s.Deserialize(r);
            r.Close();
            return c;
        }

        public enum eType
        {
            v00,
        }
    }
}
