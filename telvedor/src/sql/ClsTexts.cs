using System;
using System.Collections.Generic;
using System.Data;
using telvedor.Ixnera;
using System.Windows.Forms;

namespace telvedor.sql
{
	/// <summary>
	/// A collection of the entries of a text table
	/// </summary>
	public class ClsTexts<T> : SqlTable<T> where T : ClsText
	{
		/// <summary>
		/// Doubles the single quotes so a value can be used inside a SQL string literal
		/// </summary>
		private static string Quote(string value)
		{
			// Returns null for a null value, so a null argument ends up as an empty literal in the
			// concatenated query.
			return value?.Replace("'", "''");
		}

		/// <summary>
		/// get a specific item in the text-collection
		/// </summary>
		/// <param name="langCode">The description of the language as stored</param>
		/// <returns>if the text is found, else <c>null/(Nothing in VB.Net)</c></returns>
		public T this[string langCode,int typeSeq,bool soft]
		{
			get
			{
				if (soft)
				{
					// The soft path asks the database and ignores font size, so it returns
					// whichever row SQLite yields first for that language and number.
					var s=Sql.Query(TableName, $"SELECT RowId FROM {TableName} WHERE Language='{Quote(langCode)}' AND TypeSeq='{typeSeq}'");
					// SQLite RowId is 1-based and the collection is 0-based, so this relies on the
					// in-memory order matching RowId order; deleting rows without renumbering
					// breaks the mapping.
					return s==null ? null : this[Convert.ToInt32(s)-1];
				}
				// The hard path scans the loaded items and returns the first match, which may
				// differ from the soft path when several font sizes exist.
				foreach (var f in this) if (f.LangCode == langCode && f.Seq == typeSeq) return f;
				return null;
			}
		}

		/// <summary>
		/// search for a specific text in a specific language
		/// </summary>
		/// <param name="LangCode">the language code</param>
		/// <param name="Type">the type code</param>
		/// <param name="TypeSeq">the buffer number of the text</param>
		public T this[string LangCode,string Type,int TypeSeq]
		{
			get
			{
				T result=null;
				// Tries font sizes 0 to 5 in turn and returns the first one found, so a text at
				// size 0 hides the same number at any larger size.
				for (var i=0;i<6;i++)
				{
					result=this[LangCode,Type,TypeSeq,i];
					if (result!=null) break;
				}
				return result;
			}
		}

		/// <summary>
		/// search for a text in a specific language
		/// </summary>
		/// <param name="LangCode">The code of the language</param>
		/// <param name="Type">The the type of the text </param>
		/// <param name="TypeSeq">The buffer number of the text </param>
		/// <param name="FontSize">The font size (0=Normal, 1=Bold, 2=Double size normal, 3=Double size bold) </param>
		public T this[string LangCode,string Type,int TypeSeq,int FontSize] => this[LangCode,Type,TypeSeq,FontSize,true];

		/// <summary>
		/// get a text in a specific language
		/// </summary>
		/// <param name="LangCode">The code of the language</param>
		/// <param name="Type">The the type of the text </param>
		/// <param name="TypeSeq">The buffer number of the text </param>
		/// <param name="FontSize">The font size (0=Normal, 1=Bold, 2=Double size normal, 3=Double size bold) </param>
		/// <returns>The object if a matchig entry could be found</returns>
		public T this[string LangCode,string Type,int TypeSeq,int FontSize,bool Soft]
		{
			get
			{
				if (Soft)
				{
					// TypeSeq and FontSize are compared as quoted literals; SQLite applies column
					// affinity, so numeric columns still match.
					var result=Sql.Query(TableName,"SELECT RowId FROM "+TableName+" WHERE Language='"+Quote(LangCode)+"' AND Type='"+Quote(Type)+"' AND TypeSeq='"+TypeSeq+"' AND FontSize='"+FontSize+"'");
					if (result==null) return null;
					// Same RowId-to-index rule as the two-argument lookup: index is RowId minus
					// one.
					return this[Convert.ToInt32(result)-1];
				}
				foreach (var f in this) if (f.LangCode==LangCode && f.Seq==TypeSeq && f.Type==Type && f.FontSize==FontSize) return f;
			    return null;
			}
		}

		/// <summary>
		/// Gets a collection containing the different texttypes found in the table
		/// </summary>
		public List<string> Types
		{
			get
			{
				List <string> Results=new List<string>();
				// The DataSet table name "Type" is only the key used to read the result back, not
				// a column filter.
				foreach (DataRow f in Sql.GetDataSet("Type","SELECT Distinct Type from "+TableName+" ORDER BY Type").Tables["Type"].Rows)
					Results.Add(f.ItemArray.GetValue(0).ToString());
				return Results;
			}
		}

		/// <summary>
		/// Instantiates a textcollection in a SQL table
		/// </summary>
		/// <param name="_TableName">The name of the table in SURE.MDB</param>
		public ClsTexts(string _TableName,SqlTableAction _Action,ClsDs5 _Parent)
			:base(_TableName, _Parent.Sql, _Action, _Parent) { }

		/// <summary>
		/// Instantiates a textcollection in a SQL table
		/// </summary>
		/// <param name="_TableName">The name of the table in SURE.MDB</param>
		public ClsTexts(string _TableName,SqlTableAction _Action,ClsTc5 _Parent)
			:base(_TableName, _Parent.Sql, _Action, _Parent) { }


		/// <summary>
		/// This function will delete a group of texts, connected to each other by type, typeSeq and fontsize
		/// </summary>
		/// <param name="Type">The type of the texts which need to be deleted</param>
		/// <param name="TypeSeq">The number of the texts which need to be deleted</param>
		/// <param name="FontSize">The fontsize of the texts which need to be deleted</param>
		public void RemoveTexts(string Type,int TypeSeq,byte FontSize)
		{
			var mySpinner=new FrmBusy("Searching + remove","Remove Texts");
			mySpinner.Show();
			mySpinner.progressBar1.Style=ProgressBarStyle.Continuous;
			// Found items are taken in ascending RowId order, since the query sorts by Type,
			// TypeSeq, FontSize and Language after filtering those three to single values.
			var foundItems=SoftGetItems(Type, TypeSeq, FontSize);
			mySpinner.progressBar1.Maximum=foundItems.Length;
			foreach(var f in foundItems)
			{
				mySpinner.progressBar1.Value++;
				mySpinner.Refresh();
				// Each removal shifts the later indices, so a second match no longer sits at its
				// old RowNr; this check throws as soon as RowNr and position disagree.
				if (this[f.RowNr]!=f) throw new Core5Exception("Text rownumber violation. Instable textcore!");
				RemoveAt(f.RowNr);
			}
			mySpinner.Close();
		}

		/// <summary>
		/// This function will delete all texts of one language
		/// </summary>
		public void RemoveLanguage(string _Language)
		{
			// Walks backwards so that RemoveAt does not shift the items still to be checked.
			for (int i=Count-1;i>=0;i--) 	if (this[i].LangCode==_Language) RemoveAt(i);
		}

		/// <summary>
		/// This function retrieves the texts of one language and returns it in an array
		/// </summary>
		/// <param name="_Language">The language you wish to retrieve the texts of</param>
		/// <returns>An array of ClsMk5sText</returns>
		public ClsText[] SoftGetItems(string _Language)
		{
			var MyDataTable=Sql.GetDataTable("Type","SELECT RowId FROM "+TableName+" WHERE Language='"+Quote(_Language)+"';");
			var tmp=new ClsText[MyDataTable.Rows.Count];
			// Every RowId is turned into an index by subtracting one; see the indexer for the
			// ordering this needs.
			for (int i=0;i<MyDataTable.Rows.Count;i++) tmp[i]=(ClsText)this[Convert.ToInt32(MyDataTable.Rows[i].ItemArray[0])-1];
			return tmp;
		}

		/// <summary>
		/// This function retrieves the seq. texts of one type, if we have more languages, the function will return as many texts as languages belonging to the texttype
		/// </summary>
		/// <param name="_Type">The texttype you wish to retrieve</param>
		/// <param name="_Seq">The sequence you wish to retrieve</param>
		/// <returns>An array of ClsMk5sText</returns>
		public ClsText[] SoftGetItems(string _Type, int _Seq)
		{
			var MyDataTable=Sql.GetDataTable("Type","SELECT RowId FROM " +TableName+" WHERE Type = '"+Quote(_Type)+"' AND TypeSeq='"+_Seq+"';");
			var tmp=new ClsText[MyDataTable.Rows.Count];
			for (int i=0;i<MyDataTable.Rows.Count;i++) tmp[i]=(ClsText)this[Convert.ToInt32(MyDataTable.Rows[i].ItemArray[0])-1];
			return tmp;
		}

		/// <summary>
		/// This function retrieves the seq. + fontsize texts of one type, if we have more languages, the function will return as many texts as languages belonging to the texttype
		/// </summary>
		/// <param name="_Type">The texttype you wish to retrieve</param>
		/// <param name="_Seq">The sequence you wish to retrieve</param>
		/// <param name="_FontSize">The fontsize you wish to retrieve</param>
		/// <returns>An array of ClsMk5sText</returns>
		public ClsText[] SoftGetItems(string _Type,int _Seq, byte _FontSize)
		{
			var dataSet=Sql.GetDataSet(TableName,"SELECT RowID FROM "+TableName+" WHERE Type = '"+Quote(_Type)+"' AND TypeSeq = '"+_Seq+@"' AND FontSize = '"+_FontSize+"'\nORDER BY Type, TypeSeq, FontSize, Language");
			var tmp=new ClsText[dataSet.Tables[TableName].Rows.Count];
			for (int i=0;i<dataSet.Tables[TableName].Rows.Count;i++)
			{
				var rowID=Convert.ToInt32(dataSet.Tables[TableName].Rows[i].ItemArray.GetValue(0));
				tmp[i]=(ClsText)this[rowID-1];
			}
			return tmp;
		}

		/// <summary>
		/// This function retrieves the seq. + fontsize texts of one type, if we have more languages, the function will return as many texts as languages belonging to the texttype
		/// </summary>
		/// <param name="_Type">The texttype you wish to retrieve</param>
		/// <param name="_Seq">The sequence you wish to retrieve</param>
		/// <param name="_Language">The language by it's code</param>
		/// <param name="_AllowWildCardsInType">Allow type to include * or # as wildcards</param>
		/// <returns>An array of ClsMk5sText</returns>
		public ClsText[] SoftGetItems(string _Type,int _Seq, string _Language, bool _AllowWildCardsInType)
		{
			// With wildcards the value goes to SQL LIKE, where only % and _ are wildcards; any *
			// or # is matched as a literal character.
			var dataSet=Sql.GetDataSet(TableName,"SELECT RowID FROM "+TableName+" WHERE Type "+(_AllowWildCardsInType ? "LIKE" : "=")+@"'"+Quote(_Type)+@"' AND TypeSeq = '"+_Seq+@"' AND Language = '"+Quote(_Language)+"'\nORDER BY Type, TypeSeq, FontSize, Language");
			var tmp=new ClsText[dataSet.Tables[TableName].Rows.Count];
			for (int i=0;i<dataSet.Tables[TableName].Rows.Count;i++)
			{
				var rowID=Convert.ToInt32(dataSet.Tables[TableName].Rows[i].ItemArray.GetValue(0));
				tmp[i]=(ClsText)this[rowID-1];
			}
			return tmp;
		}

		/// <summary>
		/// Retrieves all texts from a certain texttype, if we have more languages, the function will return as many texts as languages.
		/// </summary>
		/// <param name="_Type">The texttype you wish to retrieve</param>
		/// <param name="_Language">The language by it's code</param>
		/// <param name="_OrderByText">Order the result by text</param>
		/// <returns>An array of ClsMk5sTexts</returns>
		public ClsText[] SoftGetItems(string _Type,string _Language,bool _OrderByText)
		{
			var MyDataTable=Sql.GetDataTable("Type","SELECT RowId FROM "+TableName+" WHERE Type = '"+Quote(_Type)+"' AND Language='"+Quote(_Language)+"'"+(_OrderByText ? " ORDER BY Text;": ";"));
			var tmp=new ClsText[MyDataTable.Rows.Count];
			for (int i=0;i<MyDataTable.Rows.Count;i++) tmp[i]=(ClsText)this[Convert.ToInt32(MyDataTable.Rows[i].ItemArray[0])-1];
			return tmp;
		}

		/// <summary>
		/// This function retrieves the seq. types for a language, if we have more languages, the function will return as many texts as languages belonging to the texttype
		/// </summary>
		/// <param name="_Type">The texttype you wish to retrieve</param>
		/// <param name="_Language">The language you wish to get the texts of</param>
		/// <returns>An array of ClsMk5sTexts</returns>
		public ClsText[] SoftGetItems(string _Type, ClsLanguage _Language)
		{
			// Sorting on TypeSeq + 1 forces a numeric sort even if TypeSeq is stored as text, so
			// 10 sorts after 9.
			var MyDataTable=Sql.GetDataTable("Type","SELECT RowId FROM " +TableName+" WHERE Type = '"+Quote(_Type)+"' AND Language='"+Quote(_Language.Code)+"' ORDER BY (TypeSeq + 1);");
			var tmp=new ClsText[MyDataTable.Rows.Count];
			for (int i=0;i<MyDataTable.Rows.Count;i++) tmp[i]=(ClsText)this[Convert.ToInt32(MyDataTable.Rows[i].ItemArray[0])-1];
			return tmp;
		}

		/// <summary>
		/// Returns one text, filtered by texttype and language
		/// </summary>
		/// <param name="_Type">The texttype you wish to retrieve</param>
		/// <param name="_Language">The language in which you wish to retrieve the text</param>
		/// <returns>Instance of a ClsMk5sText</returns>
		public ClsText SoftGetOneItem(string _Type, string _Language)
		{
			var MyDataTable=Sql.GetDataTable("Type", "SELECT RowId FROM " +TableName+" WHERE Type = '"+Quote(_Type)+"' AND Language='"+Quote(_Language)+"';");
			// Returns null when no row matches; when several languages or numbers match, only the
			// first row returned is used.
			if (MyDataTable.Rows.Count==0 || MyDataTable.Rows[0].ItemArray.Length==0) return null;
			return (ClsText) this[Convert.ToInt32(MyDataTable.Rows[0].ItemArray[0])-1];
		}

		/// <summary>
		/// Retrieves the text for a texttype in a given language
		/// </summary>
		/// <param name="type">The texttype of teh text we search on</param>
		/// <param name="seq">The texttype sequence we need to search on</param>
		/// <param name="lang">The language of the text we need to return</param>
		/// <returns>The text or null</returns>
		public string SoftGetText(string type,int seq,string lang)
		{
			// Without a font size, LIMIT 1 picks an arbitrary font size among the matching rows.
			return Sql.Query(TableName,"SELECT Text FROM "+TableName+" WHERE (Type='"+Quote(type)+"' AND Language='"+Quote(lang)+"' AND TypeSeq='"+seq+"') LIMIT 1");
		}

		/// <summary>
		/// Retrieves the text for a texttype in a given language and cutting length
		/// </summary>
		/// <param name="_Type">The texttype of teh text we search on</param>
		/// <param name="_Seq">The texttype sequence we need to search on</param>
		/// <param name="_Lang">The language of the text we need to return</param>
		/// <param name="_Font">The fontsize of the text we need to return</param>
		/// <returns>The text or null</returns>
		public string SoftGetText(string _Type,int _Seq, string _Lang, byte _Font)
		{
			// The query helper is given no LIMIT here, so with duplicate rows the result is
			// whatever the helper returns for several rows.
			return Sql.Query(TableName,"SELECT Text FROM "+TableName+@" WHERE (Type='"+Quote(_Type)+@"' AND Language='"+Quote(_Lang)+"' AND TypeSeq='"+_Seq+@"' AND FontSize='"+_Font+"')");
		}

		/// <summary>
		/// This function retrieves the texttype sequence based on type, text and language
		/// </summary>
		/// <param name="type">The type of the text</param>
		/// <param name="text">The text.</param>
		/// <param name="language">The language</param>
		public int SoftGetTypeSeq(string type,string text,string language)
		{
			string mySeq=Sql.Query(TableName,"SELECT TypeSeq FROM "+TableName+" WHERE Type ='"+Quote(type)+"' AND Language = '"+Quote(language)+"' AND Text = '" + Quote(text) + "' LIMIT 1");
			// Convert text to integer value
			var id = -1;
			// Gives -1 both when no row matches and when TypeSeq cannot be parsed as an int, so
			// callers cannot tell those cases apart.
			if (int.TryParse(mySeq, out id)) return id;
			return -1;
		}
	}

	/// <summary>
	/// The collection of the Mk5 texts
	/// </summary>
	public class ClsMk5Texts:ClsTexts<ClsMk5Text>
	{
		/// <summary>
		/// Instantiates a Mk5-textcollection
		/// </summary>
		public ClsMk5Texts(SqlTableAction _Action,ClsDs5 _Parent)
			:base("Texts2",_Action,_Parent) { }

		/// <summary>
		/// Instantiates a Mk5-textcollection
		/// </summary>
		public ClsMk5Texts(SqlTableAction _Action,ClsTc5 _Parent)
			:base("Texts2",_Action,_Parent) { }

		/// <summary>
		/// Adds a new Mk5-text with all its languages
		/// </summary>
		public void Add(ClsMk5TextDef tDef,bool OverWrite)
		{
			// English is the key language: a definition counts as present when its English row
			// exists, whatever the other languages hold.
			if (this["EN",tDef.Type,tDef.Seq,tDef.FontSize]==null)
			{
				AddInEveryLanguage(tDef);
			}
			else
			{
				// When the text exists and OverWrite is false, the call does nothing at all.
				if (OverWrite) throw new Core5Exception("Adding textdefs with overwrite is not yet programmed!");
			}
		}

		private void AddInEveryLanguage(ClsMk5TextDef _tdef)
		{
			foreach( var ClsRec5 in ((ClsTc5)Parent).Languages)
			{
				var Tmp=new ClsMk5Text();
				// The item is added before its fields are set, so anything the base Add does with
				// the fields sees default values.
				base.Add(Tmp);
				Tmp.FontSize=_tdef.FontSize;
				Tmp.LangCode=ClsRec5.Code;
				Tmp.Lines=_tdef.Lines;
				Tmp.PixelSize=_tdef.PixelSize;
				Tmp.Type=_tdef.Type;
				Tmp.Seq=_tdef.Seq;
				// English gets the English text, Dutch gets the Dutch text only when it is
				// non-empty, and every other language gets an empty string to be translated.
				if (ClsRec5.Code=="EN") Tmp.Text=_tdef.English;
				else if (ClsRec5.Code=="NE" && _tdef.Dutch!="") Tmp.Text=_tdef.Dutch;
				else Tmp.Text="";
			}
		}

		/// <summary>
		/// This function add a text to the mk5 texttable 
		/// </summary>
		/// <param name="_txt">The Mk5 text you wish to add</param>
		public void Add(ClsMk5Text _txt)
		{
			base.Add(_txt);
			// Unlike AddInEveryLanguage, this overload saves the text right after adding it.
			_txt.Save();
		}

		/// <summary>
		/// This function add one of all textentries from the base language to the language you desire
		/// </summary>
		/// <param name="_Language">The language you wish to add</param>
		public void AddLanguage(string _Language)
		{
			// An empty table has no base language, so nothing is copied.
			if (Count<=0) return;
			// Runs backwards because Add appends, which grows Count; a forward loop would also
			// visit the new rows.
			for (int i=Count-1;i>=0;i--)
			{
				// The base language is whatever language the first item has; only rows in that
				// language are copied, with no text.
				if (this[i].LangCode==this[0].LangCode)
				{
					var TmpTxt=new ClsMk5Text();
					TmpTxt.LangCode=_Language;
					TmpTxt.FontSize=this[i].FontSize;
					TmpTxt.Lines=this[i].Lines;
					TmpTxt.PixelSize=this[i].PixelSize;
					TmpTxt.Type=this[i].Type;
					TmpTxt.Seq=this[i].Seq;
					Add(TmpTxt);
				}
			}
		}
	}

	/// <summary>
	/// This class defines a text to be shown on MK5s panels. A mk5stext includes all characters to be shown on an MK5s screen and the languages
	/// </summary>
	public class ClsMk5sTexts:ClsTexts<ClsMk5sText>
	{
		/// <summary>
		/// Instantiates a MK5s-textcollection
		/// </summary>
		public ClsMk5sTexts(SqlTableAction _Action,ClsDs5 _Parent)
			:base("Mk5sTexts2",_Action,_Parent) { }

		/// <summary>
		/// Instantiates a MK5s-textcollection. The table data will be read from the database, unless the action is <see cref="SqlTableAction.CreateNewTable"/>
		/// </summary>
		public ClsMk5sTexts(SqlTableAction _Action,ClsTc5 _Parent)
			:base("Mk5sTexts2",_Action,_Parent) { }


		/// <summary>
		/// Adds a new MK5s-text with all its languages
		/// </summary>
		public void AddOrUpdate(ClsMk5sTextDef tDef,bool update)
		{
			// English is the key language here too; an existing entry is replaced only when update
			// is true.
			if (this["EN",tDef.Type,tDef.Seq,tDef.FontSize]==null)
			{
				AddInEveryLanguage(tDef);
			}
			else
			{
				if (update)
				{
					// Removes the rows in every language before adding them again, so any
					// translated texts are replaced by the definition's English and Dutch, or by
					// empty strings.
					RemoveInEveryLanguage(tDef);
					AddInEveryLanguage(tDef);
				}
			}
		}

		private void RemoveInEveryLanguage(ClsMk5sTextDef textDef)
		{
			foreach( var ClsRec5 in ((ClsTc5)Parent).Languages)
			{
				var entry=this[ClsRec5.Code,textDef.Type,textDef.Seq,textDef.FontSize];
				if (entry!=null)
				{
					Remove(entry);
				}
			}
		}
		private void AddInEveryLanguage(ClsMk5sTextDef textDef)
		{
			foreach( var ClsRec5 in ((ClsTc5)Parent).Languages)
			{
				var Tmp=new ClsMk5sText();
				base.Add(Tmp);
				Tmp.FontSize=textDef.FontSize;
				Tmp.LangCode=ClsRec5.Code;
				Tmp.PixelSize=textDef.PixelSize;
				Tmp.Type=textDef.Type;
				Tmp.Seq=textDef.Seq;
				Tmp.Name=textDef.Name;
				Tmp.Alignment=textDef.Alignment;
				Tmp.Direction=textDef.Direction;
				Tmp.IsBasicText=textDef.IsBasicText;
				Tmp.IncludeForTest=textDef.IncludeForTest;
				Tmp.HasWildCards=textDef.HasWildCards;
				Tmp.BasedOnMk5Type=textDef.BasedOnMk5Type;
				Tmp.BasedOnMk5Seq=textDef.BasedOnMk5Seq;
				Tmp.BasedOnMk5FontSize=textDef.BasedOnMk5FontSize;
				Tmp.BasicTextOTI=textDef.BasicTextOTI;
				if (ClsRec5.Code=="EN") Tmp.Text=textDef.English;
				else if (ClsRec5.Code=="NE" && textDef.Dutch!="") Tmp.Text=textDef.Dutch;
				else Tmp.Text="";
			}
		}

		/// <summary>
		/// Adds an item into the MK5s-texttable
		/// </summary>
		/// <param name="_txt">The text you wish to add</param>
		public void Add(ClsMk5sText _txt)
		{
			base.Add(_txt);
			_txt.Save();
		}

		/// <summary>
		/// Adds a new language to the MK5s textcollection.
		/// </summary>
		/// <param name="_Language">The language you want to add</param>
		public void AddLanguage(string _Language)
		{
			if (Count<=0) return;
			// Iterates backwards so that appended copies are not visited again.
			for (int i=Count-1;i>=0;i--)
			{
				if (this[i].LangCode==this[0].LangCode)
				{
					var TmpTxt=new ClsMk5sText();
					TmpTxt.LangCode=_Language;
					TmpTxt.FontSize=this[i].FontSize;
					TmpTxt.PixelSize=this[i].PixelSize;
					TmpTxt.Type=this[i].Type;
					TmpTxt.Seq=this[i].Seq;
					TmpTxt.Name=this[i].Name;
					TmpTxt.Alignment=this[i].Alignment;
					TmpTxt.Direction=this[i].Direction;
					TmpTxt.IsBasicText=this[i].IsBasicText;
					TmpTxt.IncludeForTest=this[i].IncludeForTest;
					TmpTxt.HasWildCards=this[i].HasWildCards;
					TmpTxt.BasedOnMk5Type=this[i].BasedOnMk5Type;
					TmpTxt.BasedOnMk5Seq=this[i].BasedOnMk5Seq;
					TmpTxt.BasedOnMk5FontSize=this[i].BasedOnMk5FontSize;
					TmpTxt.BasicTextOTI=this[i].BasicTextOTI;
					Add(TmpTxt);
				}
			}
		}
	}
}
