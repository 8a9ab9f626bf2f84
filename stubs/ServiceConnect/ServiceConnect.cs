// Stands in for the service-connect client library: the download reports of a serial number.
using System.Xml;

namespace ElektronikonServiceLibrary
{
    public static class ServiceConnect
    {
        /// <summary>A report saved for the serial number: the index-th one sent, -1 the last one.</summary>
        public static (XmlDocument, bool, string) GetSavedXml(string serialNumber, string link, int index = -1)
        {
            return ServiceRequest.Send(link, "GetSavedXml", ServiceRequest.Serial(serialNumber) + "&index=" + index);
        }

        /// <summary>Sends a download report; the service answers Elektronikon/Status.</summary>
        public static (XmlDocument, bool, string) SendData(string serialNumber, string link, XmlDocument document)
        {
            return ServiceRequest.Send(link, "SendData", ServiceRequest.Serial(serialNumber), document);
        }
    }
}
