using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace telvedor.sql
{
  [Serializable]
  public class ClsFreeCSI : aClsSqlRow, ISerializable
  {
    internal override string[] ParamNames => new string[] { "Id", "Type", "Description" };
    /// <summary>
    /// The setter expects exactly three values, with the type given as an eADType name; bad input
    /// throws from Convert or Enum.Parse.
    /// </summary>
    internal override string[] Parameters { get => new string[] { Id.ToString(), Type.ToString(), Description }; set { Id = Convert.ToInt32(value[0]); Type = (eADType)Enum.Parse(typeof(eADType), value[1]); Description = value[2]; } }
    /// <summary>
    /// constructor for new CSIs
    /// </summary>
    public ClsFreeCSI()
    {
    }
    /// <summary>
    /// constructor for all existing freecsis with that info
    /// </summary>
    public ClsFreeCSI(int _Id, eADType _Type, string _Description)
    {
      Id = _Id;
      Type = _Type;
      Description = _Description;
    }

    /// <summary>
    /// The key names must match those written in GetObjectData.
    /// </summary>
    public ClsFreeCSI(SerializationInfo info, StreamingContext ctxt)
    {
      Id = (int)info.GetValue("Id", typeof(int));
      Type = (eADType)info.GetValue("Type", typeof(eADType));
      Description = (string)info.GetValue("Description", typeof(string));
    }
    public override string ToString() => "[" + Id.ToString() + "] " + Description;

    public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
    {
      info.AddValue("Id", Id);
      info.AddValue("Type", Type);
      info.AddValue("Description", Description);
    }
    public int Id;
    public eADType Type;
    public string Description;
  }

  public class ClsFreeCSIs : SqlTable<ClsFreeCSI>
  {
    /// <summary>
    /// Base table name "FreeCSI" is the SQLite table used for these rows.
    /// </summary>
    public ClsFreeCSIs(SqlTableAction action, ClsDs5 parent) : base("FreeCSI", parent.Sql, action, parent) { }// Accessible for History

    public bool IsChanged { get; set; }

    /// <summary>
    /// gets all freecsis, that are of the specified type
    /// </summary>
    public List<ClsFreeCSI> GetCSIs(eADType type)
    {
      List<ClsFreeCSI> returns = new List<ClsFreeCSI>();
      // Linear scans over all rows; if more than one row has the same id, GetCSI returns the
      // first.
      foreach (ClsFreeCSI i in this)
        if (i.Type == type)
          returns.Add(i);
      return returns;
    }

    /// <summary>
    /// gets the csi with the id
    /// </summary>
    public ClsFreeCSI GetCSI(int id)
    {
      foreach (ClsFreeCSI i in this)
        if (i.Id == id)
          return i;
      return null;
    }

    /// <summary>
    /// Acessible for History
    /// </summary>
    public override ClsFreeCSI Add(ClsFreeCSI freeCSI)
    {
      // Marks the table changed before delegating, so the flag is set even if the base add throws.
      IsChanged = true;
      return base.Add(freeCSI);
    }

    /// <summary>
    /// Acessible for History
    /// </summary>
    public override void Remove(ClsFreeCSI freeCSI)
    {
      IsChanged = true;
      base.Remove(freeCSI);
    }

  }
}
