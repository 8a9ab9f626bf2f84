/*
 * XML definition with root Ws5Def that holds a whole web folder packed by HTMLsplit, its source
 * path, brand flags and a delay. SetFolder fills the data, and FromFile and FromBytes restore it.
 */
using System.IO;
using System.Xml.Serialization;

namespace telvedor.Xs5
{
    [XmlRoot("Ws5Def", Namespace = "", IsNullable = false)]
    public class ClsWs5File : aClsXs5File<ClsWs5File.eType>
    {
        [XmlAttribute]
        public string FolderVersion = "1.00";

        [XmlAttribute("FolderPath")]
        public string FolderPath;

        /// <summary>
        /// XmlSerializer writes this byte array as a base64 attribute.
        /// </summary>
        [XmlAttribute("FolderData")]
        public byte[] FolderData;

        /// <summary>
        /// Each read wraps FolderData in a fresh stream at position 0, so callers never share a
        /// position; null data makes the MemoryStream constructor throw.
        /// </summary>
        public Stream bin_DataStream
        {
            get { return new MemoryStream(FolderData); }
        }

        [XmlAttribute]
        public bool BrandLogo;
        [XmlAttribute]
        public bool BrandUrl;
        [XmlAttribute]
        public bool BrandColorScheme;

        [XmlAttribute]
        public int FolderDelay;

        public ClsWs5File()
        {
            Format = eType.v00;
        }

        public static ClsWs5File FromFile(string _Path)
        {
            XmlSerializer s = new XmlSerializer(typeof(ClsWs5File), "");
            TextReader r = new StreamReader(_Path);
            ClsWs5File c = (ClsWs5File)s.Deserialize(r);
            r.Close();
            return c;
        }

        public static ClsWs5File FromBytes(byte[] _XmlBytes)
        {
            XmlSerializer s = new XmlSerializer(typeof(ClsWs5File), "");
            Stream r = new MemoryStream(_XmlBytes);
            ClsWs5File c = (ClsWs5File)s.Deserialize(r);
            r.Close();
            return c;
        }

        public void SetFolder(string _Path)
        {
            // Brand files and the Languages folder are left out of the packed data because
            // variable parts are removed.
            FolderData = HTMLsplit.GetHtmlZippedStream(_Path, true).ToArray();
            FolderPath = _Path;
        }

        public enum eType
        {
            v00,
        }
    }
}
