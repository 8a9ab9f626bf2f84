/*
 * Maps an XML As5Def document to an object holding application, device, version, build code,
 * number, memory map and two embedded sub-files, each with its bytes inline. The Version string is
 * exposed as four integer parts: each getter parses it on every read, and each setter rewrites one
 * part through SetVersionPart. FromFile and FromBytes deserialize an instance, and Save from the
 * base class writes it back out. The constructor sets Format to the enum's single value.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace telvedor.Xs5
{
    /// <summary>
    /// Application package description, stored in XML as As5Def.
    /// </summary>
    [XmlRoot("As5Def", Namespace = "", IsNullable = false)]
    public class ClsAs5File : aClsXs5File<ClsAs5File.eType>, IAs5Comparer
    {

        #region _____Props______
        [XmlAttribute]
        public string Application { get; set; }
        [XmlAttribute]
        public string Device { get; set; }
        [XmlAttribute]
        public string Version { get; set; }
        [XmlAttribute]
        public int BuildCode { get; set; }

        /// <summary>
        /// The four version parts read "a.b.c.d"; anything other than exactly four parts gives 0,
        /// for example "2.5.1" gives 0.
        /// </summary>
        [XmlIgnore]
        public int MajorVersion
        {
            get
            {
                if (string.IsNullOrEmpty(Version))
                {
                    return 0;
                }
                var dots = Version.Split('.');
                if (dots.Count() != 4)
                {
                    return 0;
                }
                int res;
                // A part that is not a number gives 0 instead of throwing.
                return (int.TryParse(dots[0], out res)) ? res : 0;
            }
            set { SetVersionPart(0, value); }
        }

        [XmlIgnore]
        public int MinorVersion
        {
            get
            {
                if (string.IsNullOrEmpty(Version))
                {
                    return 0;
                }

                var dots = Version.Split('.');
                if (dots.Count() != 4)
                {
                    return 0;
                }
                int res;
                return (int.TryParse(dots[1], out res)) ? res : 0;
            }
            set { SetVersionPart(1, value); }
        }

        [XmlIgnore]
        public int RevisionVersion
        {
            get
            {
                if (string.IsNullOrEmpty(Version))
                {
                    return 0;
                }
                var dots = Version.Split('.');
                if (dots.Count() != 4)
                {
                    return 0;
                }
                int res;
                return (int.TryParse(dots[2], out res)) ? res : 0;
            }
            set { SetVersionPart(2, value); }
        }

        [XmlIgnore]
        public int PatchVersion
        {
            get
            {
                if (string.IsNullOrEmpty(Version))
                {
                    return 0;
                }
                var dots = Version.Split('.');
                if (dots.Count() != 4)
                {
                    return 0;
                }
                int res;
                return (int.TryParse(dots[3], out res)) ? res : 0;
            }
            set { SetVersionPart(3, value); }
        }

        /// <summary>
        /// A public field rather than a property; XmlSerializer still writes it as an attribute.
        /// </summary>
        [XmlAttribute]
        public string Number;

        [XmlAttribute]
        public string MemoryMap;

        /// <summary>
        /// Both sub-files carry their bytes inline in the XML.
        /// </summary>
        [XmlElement("CRCFile")]
        public ClsXs5SubFile CRC_File = new ClsXs5SubFile();

        [XmlElement("AppFile")]
        public ClsXs5SubFile App_File = new ClsXs5SubFile();
        #endregion _____Props______

        /// <summary>
        /// Format is set here because eType has only one value, v00.
        /// </summary>
        public ClsAs5File()
        {
            Format = eType.v00;
        }

        private void SetVersionPart(int _Index, int _Value)
        {
            var dots = (Version ?? "").Split('.');
            if (dots.Length != 4)
            {
                dots = new[] { "0", "0", "0", "0" };
            }
            // The value is not range-checked, so -1 is written as "-1".
            dots[_Index] = _Value.ToString();
            Version = string.Join(".", dots);
        }

        /// <summary>
        /// Any file or XML error from the reader or serializer goes to the caller.
        /// </summary>
        public static ClsAs5File FromFile(string _Path)
        {
            // The empty default namespace matches the XmlRoot above.
            XmlSerializer s = new XmlSerializer(typeof(ClsAs5File), "");
            TextReader r = new StreamReader(_Path);
            ClsAs5File c = (ClsAs5File)s.Deserialize(r);
            r.Close();
            return c;
        }

        /// <summary>
        /// Same as FromFile, but reads XML that is already in memory.
        /// </summary>
        public static ClsAs5File FromBytes(byte[] _XmlBytes)
        {
            // Uses the same empty default namespace as FromFile, so both accept the same XML.
            XmlSerializer s = new XmlSerializer(typeof(ClsAs5File), "");
            Stream r = new MemoryStream(_XmlBytes);
            ClsAs5File c = (ClsAs5File)s.Deserialize(r);
            r.Close();
            return c;
        }

        /// <summary>
        /// The format enum passed to the base class as T.
        /// </summary>
        public enum eType
        {
            v00,
        }
    }
}
