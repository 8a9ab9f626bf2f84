/*
 * One file embedded by value in a definition: its bytes, source path and a delay.
 */
using System.IO;
using System.Xml.Serialization;

namespace telvedor.Xs5
{

    public class ClsXs5SubFile
    {
        [XmlAttribute]
        public string Format = "1.00";

        [XmlAttribute]
        public string Path;

        [XmlAttribute]
        public int Delay;

        [XmlAttribute]
        public byte[] Bin_Data;

        public bool SetFile(string _Path)
        {
            // A missing file returns false and leaves Path and Bin_Data untouched.
            if (!File.Exists(_Path))
                return false;

            Bin_Data = File.ReadAllBytes(_Path);

            // All is Ok!
            Path = _Path;
            return true;
        }
    }
}
