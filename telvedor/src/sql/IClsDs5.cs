/*
 * Defines what an IClsDs5 implementation must provide: settable collection properties, read-only
 * info, a change flag and the source file name, plus operations to close, export, log history
 * items, save to SQL or a Tc5 file, and show an info dialog.
 */
using System.Threading;

namespace telvedor.sql
{
    public interface IClsDs5
    {
        ClsSQL Sql { get; set; }
        ClsAs5s Applications { get; set; }
        ClsDownloadCombinations Download_Combinations { get; set; }
        ClsDs5_Info Info { get; }
        bool IsChanged { get; }
        ClsBs5s OperatingSystems { get; set; }
        string OrigFileName { get; }
        ClsProductConnect ProdConn { get; }
        ClsWs5s WebApps { get; set; }
        bool XMLFileAvailable { get; }

        void Close();

        void Close(bool DeleteUnzipped);

        string CreateErrorReport();

        void Export(string filePath, string partNumber, ClsAppSettings appSettings);
        /// <summary>
        /// This overload adds a catalog and a CancellationToken, the only use of System.Threading
        /// here.
        /// </summary>
        void Export(string filePath, string partNumber, string catalog, ClsAppSettings appSettings, CancellationToken cancellationToken);

        string GetInfo();
        void Log(ClsDs5HistoryItem.eItem _Item, string _SubItem, string _Program);

        void SaveAsTc5AndClose(string _Path);

        bool SaveToSql(int _Dc5Build);
        bool SaveToSql(string _Path, int _Dc5Build, eDs5Format _Format);

        void SetChanged();

        void SetProdConnXml(string _XmlFile);

        void ShowInfoDialog(telvedor.Ixnera.ClsDc5 _Dc5, ClsTc5 _Tc5);
    }
}
