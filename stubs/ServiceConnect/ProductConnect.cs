// Stands in for the service-connect client library: the product definition of a serial number.
using System.Xml;

namespace ElektronikonServiceLibrary
{
    public static class ProductConnect
    {
        /// <summary>The product definition (Elektronikon/ProductDefinition …) the service holds for the serial number.</summary>
        public static (XmlDocument, bool, string) GetNewXml(string serialNumber, string link)
        {
            return ServiceRequest.Send(link, "GetNewXml", ServiceRequest.Serial(serialNumber));
        }
    }
}
