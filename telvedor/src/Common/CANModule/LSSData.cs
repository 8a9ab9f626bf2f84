/*
 * Holds a CAN module's LSS identity as four unsigned numbers, either all zero or parsed from a
 * compact raw string. RawData is kept alongside them but is left out of XML serialization.
 */
using System.Xml.Linq;
using System.Xml.Serialization;

namespace telvedor.Common.CANModule
{
    public class LSSData
    {
        public uint ProductCode { get; set; }
        public uint SerialNr { get; set; }
        public uint RevisionNr { get; set; }
        public uint VendorId { get; set; }
        [XmlIgnore]
        public string RawData { get; set; }
       

        /// <summary>
        /// Chains with null, so every number starts at 0; FillInCANModules copies nothing while
        /// ProductCode, SerialNr or VendorId is 0.
        /// </summary>
        public LSSData() : this(null)
        { 
        }

        public LSSData(string rawdata)
        {
            if (string.IsNullOrWhiteSpace(rawdata))
            {
                ProductCode = 0;
                SerialNr = 0;
                RevisionNr = 0;
                VendorId = 0;
                RawData = null;
                return;
            }

            // For example "P12S34<I><R>5</R><VI>6</VI></I>" becomes
            // "<root><P>12</P><S>34</S><I><R>5</R><VI>6</VI></I></root>".
            string xml = "<root>" + rawdata.Replace("P", "<P>").Replace("S", "</P><S>").Replace("<I>", "</S><I>") + "</root>";

            // Malformed text, a missing element or a non-numeric value throws here or in
            // uint.Parse, and nothing catches it.
            XDocument doc = XDocument.Parse(xml);
            ProductCode = uint.Parse(doc.Root.Element("P").Value);
            SerialNr = uint.Parse(doc.Root.Element("S").Value);
            RevisionNr = uint.Parse(doc.Root.Element("I").Element("R").Value);
            VendorId = uint.Parse(doc.Root.Element("I").Element("VI").Value);
            RawData = rawdata;
        }

    }
}
