/*
 * Stores serialized sdo datasets in the DataSets table, one row per SdoIndex, SdoVersion and
 * DataSetNr. ClsDatasetLoader copies those keys and the bytes from a ClsSdo. ClsDatasetLoaders
 * finds rows by key or by content through SQL queries that return RowId, which it turns into a
 * list index by subtracting one, and it works out the lowest free dataset number.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace telvedor.sql
{
  public class ClsDatasetLoader : aClsSqlRow
  {
    internal override string[] ParamNames => new string[] { "SdoIndex", "SdoVersion", "DataSetNr", "bin_Data" };
    /// <summary>
    /// Supplies null for bin_Data, whose bytes go only through the Data property; assigning
    /// Parameters has no effect.
    /// </summary>
    internal override string[] Parameters { get => new string[] { SdoIndex, SdoVersion.ToString(), DataSetNr.ToString(), null }; set { } }

    public string SdoIndex { get => TryToReadParam("SdoIndex"); set => TryToSaveParam("SdoIndex", value); }
    /// <summary>
    /// Returns -1 when the stored text is missing or not an integer; DataSetNr does the same.
    /// </summary>
    public int SdoVersion { get => int.TryParse(TryToReadParam("SdoVersion"), out int result) ? result : -1; set => TryToSaveParam("SdoVersion", value.ToString()); }
    public int DataSetNr { get => int.TryParse(TryToReadParam("DataSetNr"), out int result) ? result : -1; set => TryToSaveParam("DataSetNr", value.ToString()); }
    public byte[] Data { get => TryToReadBinParam("bin_Data"); set => TryToSaveBinParam("bin_Data", value); }

    /// <summary>
    /// Initializes Row if Parent is not null.
    /// </summary>
    public void Init(ClsSdo sdo)
    {
      if (sdo == null)
        throw new ArgumentNullException(nameof(sdo));
      // Rejects a row not yet added to a table before any of the four setters below runs.
      if (Parent == null)
        throw new Core5Exception("This datasetloader is not yet a part of the database");

      SdoIndex = sdo.BaseIndex;
      SdoVersion = sdo.SdoDef.Version;
      DataSetNr = sdo.DataSetNr;
      Data = sdo.ToBytes();
    }
    public override string ToString() => $"Dataset {DataSetNr}";
  }

  public class ClsDatasetLoaders : SqlTable<ClsDatasetLoader>
  {
    public ClsDatasetLoader this[string sdoIndex, int sdoVersion, int dataSetNr]
    {
      get
      {
        string result = Sql.Query(TableName, $"SELECT RowId FROM {TableName}" +
          $" WHERE SdoIndex='{SqlEscape(sdoIndex)}' AND SdoVersion='{sdoVersion}' AND DataSetNr='{dataSetNr}'");
        // RowId minus one is used as the index, so RowId 5 gives this[4]; a null result means no
        // row matches.
        return result == null ? null : this[Convert.ToInt32(result) - 1];
      }
    }
    public ClsDatasetLoader this[string sdoIndex, int sdoVersion, byte[] dataSet]
    {
      get
      {
        // Narrows the rows by SQL first, then compares bytes in memory and returns the first
        // loader whose Data matches per IsSame.Bytes, or null.
        foreach (ClsDatasetLoader i in SoftGetItems(sdoIndex, sdoVersion))
        {
          if (i.SdoIndex == sdoIndex && i.SdoVersion == sdoVersion && IsSame.Bytes(i.Data, dataSet))
            return i;
        }
        return null;
      }
    }

    public ClsDatasetLoaders(SqlTableAction action, ClsDs5 parent) : base("DataSets", parent.Sql, action, parent)
    {
    }

    /// <summary>
    /// doubles single quotes so the value can be used inside a sql string literal
    /// </summary>
    private static string SqlEscape(string value) => value?.Replace("'", "''");

    /// <summary>
    /// get rows as objects ignoring history
    /// </summary>
    public ClsDatasetLoader[] SoftGetItems(string sdoIndex, int sdoVersion)
    {
      DataTable dT = Sql.GetDataTable("Type", $"SELECT RowId FROM {TableName}" +
        $" WHERE SdoIndex='{SqlEscape(sdoIndex)}' AND SdoVersion='{sdoVersion}';");
      ClsDatasetLoader[] list = new ClsDatasetLoader[dT.Rows.Count];
      for (int i = 0; i < dT.Rows.Count; i++)
      {
        list[i] = this[Convert.ToInt32(dT.Rows[i].ItemArray[0]) - 1];
      }
      return list;
    }
    /// <summary>
    /// searches the loades for the adtype and finds the lowest free datasetnr.
    /// </summary>
    public int GetNewDatasetNr(string sdoIndex, int sdoVersion)
    {
      IEnumerable<int> dsNrList = SoftGetItems(sdoIndex, sdoVersion).Select(i => i.DataSetNr);
      if (!dsNrList.Any())
        return 1;
      // Range covers 1 to Max+1, so a free number always exists: numbers 1, 2, 4 give Max 4, the
      // range 1..5, and the result 3; numbers 1, 2, 3 give 4.
      return Enumerable.Range(1, dsNrList.Max() + 1).Except(dsNrList).First();
    }
  }
}
