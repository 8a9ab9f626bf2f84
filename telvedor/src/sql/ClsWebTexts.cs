/*
 * Manages translatable texts in the WebTexts table, each row keyed by type, Seq and language and
 * carrying line and length limits. ClsWebText caches each field after its first read from the row,
 * and its setters write to both the row and the cache. ClsWebTexts looks rows up by SQL query on
 * RowId. It adds a text definition once per language of the parent ClsTc5, with the text filled in
 * only for EN, and it copies or drops whole languages. Rows are removed by walking indices
 * backward, so removals do not shift entries still to be visited.
 */
using System;
using System.Collections.Generic;
using System.Data;
using telvedor.Ixnera;

namespace telvedor.sql
{
  public class ClsWebText : aClsSqlRow
  {
    public ClsWebText()
      : base()
    {
    }

    internal override string[] ParamNames => new string[] { "Seq", "Type", "Lang", "Len", "Lines", "Text", "Description" };
    /// <summary>
    /// Description is always written as an empty string and is ignored when Parameters is assigned.
    /// </summary>
    internal override string[] Parameters { get => new string[] { Seq.ToString(), TextType, LangCode, Length.ToString(), Lines.ToString(), Text, "" }; set { Seq = Convert.ToInt32(value[0]); TextType = value[1]; LangCode = value[2]; Length = Convert.ToInt32(value[3]); Lines = Convert.ToInt32(value[4]); Text = value[5]; } }
    private int m_Seq;
    /// <summary>
    /// Zero means not yet read, so a row whose stored Seq is 0 is read again on each access; Length
    /// and Lines cache the same way, and the string fields use null for this.
    /// </summary>
    public int Seq { get { if (m_Seq == 0 && Parent != null) m_Seq = Convert.ToInt32(TryToReadParam("Seq")); return m_Seq; } set { TryToSaveParam("Seq", value.ToString()); m_Seq = value; } }
    private string m_TextType;
    public string TextType { get { if (m_TextType == null && Parent != null) m_TextType = TryToReadParam("Type"); return m_TextType; } set { TryToSaveParam("Type", value.ToString()); m_TextType = value; } }
    private string m_LangCode;
    public string LangCode { get { if (m_LangCode == null && Parent != null) m_LangCode = TryToReadParam("Lang"); return m_LangCode; } set { TryToSaveParam("Lang", value.ToString()); m_LangCode = value; } }
    private int m_Length;
    public int Length { get { if (m_Length == 0 && Parent != null) m_Length = Convert.ToInt32(TryToReadParam("Len")); return m_Length; } set { TryToSaveParam("Len", value.ToString()); m_Length = value; } }
    private int m_Lines;
    public int Lines { get { if (m_Lines == 0 && Parent != null) m_Lines = Convert.ToInt32(TryToReadParam("Lines")); return m_Lines; } set { TryToSaveParam("Lines", value.ToString()); m_Lines = value; } }
    private string m_Text;
    public string Text { get { if (m_Text == null && Parent != null) m_Text = TryToReadParam("Text"); return m_Text; } set { TryToSaveParam("Text", value.ToString()); m_Text = value; } }

    public override string ToString() => string.Concat(TextType, "[", Seq, "] ", LangCode);

    public string ToMediumString() => string.Concat(TextType, "_", Seq, "  ", Text);

    public int GetLength()
    {
      // Returns the longest line, not the total length: "ab\ncde" gives 3.
      int length = 0;
      foreach (string s in Text.Split('\n'))
        length = Math.Max(length, s.Length);
      return length;
    }
  }

  public class ClsWebTexts : SqlTable<ClsWebText>
  {
    public ClsWebText this[string LangCode, string TextType, int Seq]
    {
      get
      {
        string dbpos = Sql.Query(TableName, "SELECT RowId FROM " + TableName +
        " WHERE Lang='" + SqlEscape(LangCode) + "' AND Type='" + SqlEscape(TextType) + "' AND Seq='" + Seq.ToString() + "'");
        if (dbpos == null)
          return null;
        // RowId minus one is taken as the index into this table; null from the query means no row
        // has that language, type and Seq.
        return this[Convert.ToInt32(dbpos) - 1];
      }
    }

    /// <summary>
    /// get all existing text types
    /// </summary>
    public List<string> Types
    {
      get
      {
        List<string> types = new List<string>();
        // Distinct types, sorted by Type, read from the first column of each result row.
        foreach (DataRow dr in Sql.GetDataSet("Type", "SELECT Distinct Type from " + TableName + " ORDER BY Type").Tables["Type"].Rows)
          types.Add(dr.ItemArray.GetValue(0).ToString());
        return types;
      }
    }

    public ClsWebTexts(SqlTableAction _Action, ClsTc5 _Tc5)
      : base("WebTexts", _Tc5.Sql, _Action, _Tc5)
    {
    }

    /// <summary>
    /// doubles single quotes so the value can be used inside a sql string literal
    /// </summary>
    private static string SqlEscape(string value) => value?.Replace("'", "''");

    /// <summary>
    /// Method inaccesible for History.
    /// </summary>
    public void RemoveTexts(string _Type, int _Seq)
    {
      // Goes from the end so that RemoveAt does not shift rows that are not yet checked.
      for (int i = Count - 1; i >= 0; i--)
      {
        ClsWebText txt = this[i];
        if (txt.TextType == _Type && txt.Seq == _Seq)
          RemoveAt(i);
      }
    }

    /// <summary>
    /// Method inacessible for History.
    /// </summary>
    public void Add(ClsWebText _txt)
    {
      base.Add(_txt);
      _txt.Save();
    }

    /// <summary>
    /// Method inaccesible for History.
    /// </summary>
    public void Add(telvedor.Ixnera.ClsWebTextDef tDef, bool OverWrite)
    {
      // Existence is checked in EN only; if the text is found, nothing is added when OverWrite is
      // false, and OverWrite true throws instead.
      if (this["EN", tDef.TextType, tDef.Seq] == null)
        AddInEveryLanguage(tDef);
      else
      {
        if (OverWrite)
          throw new Core5Exception("Adding textdefs with overwrite is not yet programmed!");
      }
    }

    private void AddInEveryLanguage(ClsWebTextDef _tdef)
    {
      foreach (ClsLanguage lng in ((ClsTc5)Parent).Languages)
      {
        ClsWebText txt = new ClsWebText();
        // The row is added before its fields are set, so the setters run on a row that is already
        // in the table.
        base.Add(txt);
        txt.LangCode = lng.Code;
        txt.Lines = _tdef.Lines;
        txt.Length = _tdef.Length;
        txt.TextType = _tdef.TextType;
        txt.Seq = _tdef.Seq;
        // Only EN receives the definition's text; every other language starts with an empty
        // string.
        if (lng.Code == "EN")
          txt.Text = _tdef.Text;
        else
          txt.Text = string.Empty;
      }
    }

    /// <summary>
    /// Acessible for History
    /// </summary>
    public void AddLanguage(string _Language)
    {
      if (Count <= 0) return;
      // Rows in the language of row 0 act as the template; each new row gets the template's Seq,
      // type and limits but no Text. Walking backward means appended rows lie beyond the start
      // index and are never copied again, and this.Add saves each new row.
      for (int ctxt = Count - 1; ctxt >= 0; ctxt--)
        if (this[ctxt].LangCode == this[0].LangCode)
        {
          ClsWebText newtxt = new ClsWebText();
          newtxt.LangCode = _Language;
          newtxt.Lines = this[ctxt].Lines;
          newtxt.Length = this[ctxt].Length;
          newtxt.TextType = this[ctxt].TextType;
          newtxt.Seq = this[ctxt].Seq;
          Add(newtxt);
        }
    }

    /// <summary>
    /// Acessible for History
    /// </summary>
    public void RemoveLanguage(string _Language)
    {
      for (int ctxt = Count - 1; ctxt >= 0; ctxt--)
        if (this[ctxt].LangCode == _Language)
          RemoveAt(ctxt);
    }

    /// <summary>
    /// get rows as objects ignoring history
    /// </summary>
    public ClsWebText[] SoftGetItems(string _Type, int _Seq)
    {
      // Matches every language for the given type and Seq.
      DataTable dT = Sql.GetDataTable("Type", "SELECT RowId FROM " + TableName +
        " WHERE Type='" + SqlEscape(_Type) + "' AND Seq='" + _Seq.ToString() + "';");
      ClsWebText[] list = new ClsWebText[dT.Rows.Count];
      for (int iWebText = 0; iWebText < dT.Rows.Count; iWebText++)
      {
        list[iWebText] = this[Convert.ToInt32(dT.Rows[iWebText].ItemArray[0]) - 1];
      }
      return list;
    }

    /// <summary>
    /// get rows as objects ignoring history
    /// </summary>
    public ClsWebText[] SoftGetItems(string _Type, string _Language)
    {
      // (Seq + 0) forces numeric ordering, so Seq 2 sorts before 10.
      DataTable dT = Sql.GetDataTable("Type", "SELECT RowId FROM " + TableName +
        " WHERE Type='" + SqlEscape(_Type) + "' AND Lang='" + SqlEscape(_Language) + "' ORDER BY (Seq + 0);");
      ClsWebText[] list = new ClsWebText[dT.Rows.Count];
      for (int iWebText = 0; iWebText < dT.Rows.Count; iWebText++)
      {
        list[iWebText] = this[Convert.ToInt32(dT.Rows[iWebText].ItemArray[0]) - 1];
      }
      return list;
    }

    /// <summary>
    /// get rows as objects ignoring history
    /// </summary>
    public ClsWebText[] SoftGetItems(string language)
    {
      // Sorted by type, then by Seq as a number.
      DataTable dT = Sql.GetDataTable("Type", "SELECT RowId FROM " + TableName +
        " WHERE Lang='" + SqlEscape(language) + "' ORDER BY Type, (Seq + 0);");
      ClsWebText[] list = new ClsWebText[dT.Rows.Count];
      for (int iWebText = 0; iWebText < dT.Rows.Count; iWebText++)
      {
        list[iWebText] = this[Convert.ToInt32(dT.Rows[iWebText].ItemArray[0]) - 1];
      }
      return list;
    }
  }
}
