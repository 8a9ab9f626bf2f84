/*
 * Keeps a product-connection XML text in bin_Data and lazily parses it into a ClsProductConnect
 * built from the ProductConnect root element; assigning XmlFile drops the cached object, so the
 * next read parses again.
 */
using System.Xml;

namespace telvedor.sql
{
  public class ClsProdConnXML : aClsSqlRow
  {
    internal override string[] ParamNames => new string[] { "bin_Data" };
    internal override string[] Parameters { get => new string[1]; set { } }
    public string XmlFile { get => TryToReadParam("bin_Data"); set { TryToSaveParam("bin_Data", value); m_prodConn = null; } }

    private ClsProductConnect m_prodConn;
    public ClsProductConnect prodConn
    {
      get 
      { 
        if(m_prodConn == null)
        {
          XmlDocument xmldoc = new XmlDocument();
          xmldoc.LoadXml(XmlFile);
          m_prodConn = new ClsProductConnect(xmldoc["ProductConnect"]);
        }
        return m_prodConn;
      }
    }
  }
}
