using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using telvedor.Helpers;
using telvedor.Ixnera;
using telvedor.Tc5;
using telvedor.Tc5.Models.DestText;
using telvedor.Tc5.Models.SourceText;
using Application = System.Windows.Forms.Application;

namespace telvedor.sql
{
	/// <summary>
	/// A translation job description
	/// </summary>
	public class ClsTranslationJob
	{
		/// <summary>Defines whether we must translate language names or not</summary>
		public bool TranslateLangName;
		/// <summary>Defines whether we must translate infotexts or not</summary>
		public bool TranslateInfoText;
		/// <summary>Defines whether we must translate TEXTRECYCLEBIN or not</summary>
		public bool TranslateRECYCLEBIN;
		/// <summary>Defines whether we must translate WILDCARD texts or not</summary>
		public bool TranslateWILDCARD;
		/// <summary>Defines whether we must translate INTERNUSE texts or not</summary>
		public bool TranslateINTERNUSE;
		/// <summary>Defines whether we must translate TEMPLATE texts or not</summary>
		public bool TranslateTEMPLATE;
		/// <summary>Defines whether we must translate Types with a Mk5 link or not</summary>
		public bool TranslateTypesWithMk5Link;
		/// <summary>Defines whether we must translate Symbol texts or not</summary>
		public bool TranslateSYMBOL;
		/// <summary>Defines whether the XML export only holds the missing texts or not</summary>
		public bool XmlOnlyExportMissingTexts;
		/// <summary>
		/// Holds the data which is visible on TC5 file level 
		/// </summary>
		private ClsTc5 Tc5;
		/// <summary>
		/// Holds the data information
		/// </summary>
		public ClsDc5 Dc5 { private get; set; }
		/// <summary>
		/// The path where the TJ5 files must be stored
		/// </summary>
		public string OutputDir=String.Empty;
		/// <summary>
		/// Tells the file decoration
		/// </summary>
		public string FileDecoration=String.Empty;
		/// <summary>
		/// Tells the requester
		/// </summary>
		public string RequestedBy=String.Empty;
		/// <summary>
		/// Tells the requester's e-mail
		/// </summary>
		public string EMail=String.Empty;
		/// <summary>
		/// Tells the requester's Telephone
		/// </summary>
		public string Telephone=String.Empty;
		/// <summary>
		/// Tells extra comment
		/// </summary>
		public string Comment=String.Empty;
		/// <summary>
		/// A list with all source languages
		/// </summary>
		public System.Collections.Generic.List<string> SourceLangCodes = new System.Collections.Generic.List<string>();
		/// <summary>
		/// A list with all requested languages
		/// </summary>
		public System.Collections.Generic.List<string> RequestedLangCodes = new System.Collections.Generic.List<string>();
		/// <summary>
		/// A list with all wanted Mk5 texttypes
		/// </summary>
		public List<string> Mk5TextTypes = new List<string>();
		/// <summary>
		/// A list with all wanted web texttypes
		/// </summary>
		public List<string> WebTextTypes = new List<string>();
		/// <summary>
		/// A list with all wanted Mk5s texttypes
		/// </summary>
		public List<string> Mk5sTextTypes = new List<string>();
		/// <summary>
		/// Instantiates a new translation job
		/// </summary>
		/// <param name="_Tc5">The connection to the Tc5 to use</param>
		public ClsTranslationJob(ClsTc5 _Tc5)
		{
			Tc5=_Tc5;
		}

		/// <summary>
		/// Doubles the single quotes so a value can be used inside a SQL string literal
		/// </summary>
		private static string Quote(string value)
		{
			return value?.Replace("'", "''");
		}

		/// <summary>
		/// Start creating the translation files.
		/// </summary>
		/// <param name="lbl">The label showing the progress</param>
		/// <param name="pbar">The progress bar</param>
		/// <param name="exportXml">True if also a XML file needs to be generated with all MK5s texts</param>
		// ReSharper disable once FunctionComplexityOverflow
		public void CreateTj5s(Label lbl, ProgressBar pbar,bool exportXml)
		{
			pbar.Minimum=0;
			// One step for each target database created, one for each source language, and one for
			// each target's destination pass; for example 2 targets and 1 source give a maximum of
			// 5.
			pbar.Maximum=RequestedLangCodes.Count+SourceLangCodes.Count+RequestedLangCodes.Count;
			pbar.Value=0;
			pbar.Style=ProgressBarStyle.Continuous;
			var dbs=new List<ClsTransLationDataBase>();

			//Create source and to-do databases first
			foreach (var dbName in RequestedLangCodes)
			{
				// The file name comes from the language Name, so two requested codes with the same
				// Name would write to the same file.
				var transLationDataBase=new ClsTransLationDataBase(OutputDir+"\\"+Tc5.Languages[dbName].Name+"_"+FileDecoration+".tj5",SqlTableAction.CreateNewTable);
				dbs.Add(transLationDataBase);

				transLationDataBase.TjInfo.Comment=Comment;
				transLationDataBase.TjInfo.EMail=EMail;
				transLationDataBase.TjInfo.LangCode=dbName;
				transLationDataBase.TjInfo.RequestedBy=RequestedBy;
				transLationDataBase.TjInfo.SourceLangCodes=SourceLangCodes.ToArray();
				transLationDataBase.TjInfo.Telephone=Telephone;
				var lng=Tc5.Languages[dbName];
				var bfont=lng.GetBasicMapCharSet();
				var exfont=lng.GetExtendedCharSet();
				transLationDataBase.TjInfo.BaseFontIDs=bfont.FontSize;
				if (exfont!=null) transLationDataBase.TjInfo.ExtFontIDs=exfont.FontSize;
				else transLationDataBase.TjInfo.ExtFontIDs=bfont.FontSize;
				transLationDataBase.TjInfo.Unicodes=bfont.Unicodes;
				transLationDataBase.TjInfo.Save();
				pbar.Value++;
			}

			lbl.Text="Adding source languages to databases...\n(This action can freeze the program several minutes)";
			// DoEvents is needed so the label repaints before the long blocking source pass.
			Application.DoEvents();

			//then fill the source languages databases
			foreach (var sourceLangCode in SourceLangCodes)
			{
				#region == Mk5 texts ==================================================================================================

				foreach (var textTypeName in Mk5TextTypes)
				{
					if (TranslateInfoText==false && textTypeName.StartsWith("HELP")) continue; // Filter out help texts

					var filteredTableData=Tc5.Sql.GetDataTable("Texts2","Select TypeSeq, FontSize, Text from Texts2 where Type='"+Quote(textTypeName)+"' and Language='"+Quote(sourceLangCode)+"'");
					foreach (DataRow row in filteredTableData.Rows)
					{
						var seq=Convert.ToInt32(row.ItemArray[0]);
						var size=Convert.ToByte(row.ItemArray[1]);

						if (TranslateLangName==false && textTypeName=="LANG" && seq==1) continue; // Filter out language names
						// Each source row is copied into every target database, so all job files
						// share the same source texts.
						foreach (var transLationDataBase in dbs)
						{
							var item=new ClsTjSourceText {FontSize=size,Seq=seq,LangCode=sourceLangCode,Text=row.ItemArray[2].ToString(),TextType=textTypeName};
							transLationDataBase.SourceTexts.Add(item);
							// Descriptions are added to the English source texts only.
							if (sourceLangCode=="EN" && Dc5!=null)
							{
								var DcDef=Dc5.Mk5Texts[textTypeName,seq,size];
								if (DcDef!=null) item.Description=DcDef.Description;
							}
						}
					}
				}

				#endregion

				#region == Web texts ==================================================================================================

				foreach (var textType in WebTextTypes)
				{
					foreach (var text in Tc5.WebTexts.SoftGetItems(textType,sourceLangCode))
					{
						foreach (var transLationDataBase in dbs)
						{
							var item=new ClsTjSourceWebText {Seq=text.Seq,LangCode=sourceLangCode,Text=text.Text,TextType=textType};
							transLationDataBase.SourceWebTexts.Add(item);
							if (sourceLangCode=="EN" && Dc5!=null)
							{
								var DcDef=Dc5.WebTexts[text.Seq,textType];
								if (DcDef!=null) item.Description=DcDef.Description;
							}
						}
					}
				}

				#endregion
				#region == Mk5s texts =================================================================================================

				foreach (var textTypeName in Mk5sTextTypes)
				{
					if (TranslateInfoText==false && textTypeName.StartsWith("HELP")) continue; // Filter out help texts
					if (TranslateRECYCLEBIN==false && textTypeName=="RECYCLEBIN") continue; // Filter out RecycleBin texts
					if (TranslateWILDCARD==false && textTypeName=="WILDCARD") continue; // Filter out wildcard texts
					if (TranslateINTERNUSE==false && textTypeName=="INTERNUSE") continue; // Filter out Internuse texts
					if (TranslateTEMPLATE==false && textTypeName=="TEMPLATE") continue; // Filter out Template texts
					if (TranslateSYMBOL==false && textTypeName=="SYMBOL") continue; // Filter out Symbol texts
					var filteredTableData=Tc5.Sql.GetDataTable("Mk5sTexts2","Select TypeSeq, FontSize, Text, Alignment, Direction, BasedOnMk5Type from Mk5sTexts2 where Type='"+Quote(textTypeName)+"' and Language='"+Quote(sourceLangCode)+"'");
					foreach (DataRow row in filteredTableData.Rows)
					{
						var seq=Convert.ToInt32(row.ItemArray[0]);
						var size=Convert.ToByte(row.ItemArray[1]);
						var alignment=Convert.ToByte(row.ItemArray[3]);
						var direction=Convert.ToByte(row.ItemArray[4]);
						var hasMk5Link=!String.IsNullOrEmpty(row.ItemArray[5].ToString());

						if (TranslateLangName==false && textTypeName=="LANG" && seq==1) continue; // Filter out language names
						if (TranslateTypesWithMk5Link==false && hasMk5Link==true) continue; // Filter out types with a Mk5 link

						foreach (var transLationDataBase in dbs)
						{
							var item=new ClsTjSourceMk5sText {FontSize=size,Seq=seq,LangCode=sourceLangCode,Text=row.ItemArray[2].ToString(),TextType=textTypeName,Alignment=alignment,Direction=direction};
							ClsTextDef DcDef=null;
							if (Dc5!=null)
							{
								DcDef=Dc5.Mk5sTexts[textTypeName,seq,size];
								// continue skips only this target database; since the check does
								// not depend on the target, the text is left out of all of them.
								if (DcDef!=null && DcDef.DoNotTranslate) continue; // Filter out Mk5s texts which don't need to be translated
							}
							if (sourceLangCode=="EN" && DcDef!=null) item.Description=DcDef.Description;
							transLationDataBase.SourceMk5sTexts.Add(item);
						}
					}
				}
				#endregion
				lbl.Text=lbl.Text+"\n - "+sourceLangCode+" ok";
				pbar.Value++;
			}
			lbl.Text="Adding destination languages to databases...";
			Application.DoEvents();

			// Index i links the requested code to dbs[i]; this holds because dbs was filled in
			// RequestedLangCodes order.
			for (int i = 0; i < RequestedLangCodes.Count; i++)
			{
				#region == Mk5 texts ==================================================================================================
				var sSeq=new StringBuilder("Mk5 Texts\n=========\n\n");
				var MyLangCode=RequestedLangCodes[i];

				foreach (var textTypeName in Mk5TextTypes)
				{
					if (TranslateInfoText==false && textTypeName.StartsWith("HELP")) continue; // Filter out help texts
					foreach (DataRow myRow in Tc5.Sql.GetDataTable("Texts2","Select TypeSeq, FontSize, PixelSize, Text, Lines From Texts2 where Language='"+Quote(MyLangCode)+"' and Type='"+Quote(textTypeName)+"'").Rows)
					{
						var seq=Convert.ToInt32(myRow.ItemArray[0]);
						var size=Convert.ToByte(myRow.ItemArray[1]);
						var txt=myRow.ItemArray[3].ToString();
						if (TranslateLangName==false && textTypeName=="LANG" && seq==1) continue; // Filter out language names
						dbs[i].DestTexts.Add(new ClsTjDestText {PixelSize=Convert.ToInt32(myRow.ItemArray[2]),FontSize=size,Seq=seq,LangCode=MyLangCode,Text=txt,TextType=textTypeName,Lines=Convert.ToInt32(myRow.ItemArray[4])});
						// Empty or null destination texts go into the to-do list as Type_Seq.
						if (string.IsNullOrEmpty(txt)) sSeq.Append("\n"+textTypeName+"_"+seq);
					}
				}
				#endregion

				#region == Web texts ==================================================================================================
				sSeq.Append("\n\n\nWebtexts\n========\n\n");

				foreach (var textType in WebTextTypes)
					foreach (var text in Tc5.WebTexts.SoftGetItems(textType,RequestedLangCodes[i]))
					{
						// Web texts take LangCode from the stored row instead of MyLangCode, and
						// they pass through none of the type filters.
						dbs[i].DestWebTexts.Add(new ClsTjDestWebText {Length=text.Length,Seq=text.Seq,LangCode=text.LangCode,Text=text.Text,TextType=text.TextType,Lines=text.Lines});
						if (string.IsNullOrEmpty(text.Text)) sSeq.Append("\n"+text.ToMediumString());
					}

				#endregion
				#region == Mk5s texts =================================================================================================

				sSeq.Append("\n\n\nMk5s Texts\n==========\n\n");
				foreach (var textType in Mk5sTextTypes)
				{
					if (TranslateInfoText==false && textType.StartsWith("HELP")) continue; // Filter out help texts
					if (TranslateRECYCLEBIN==false && textType=="RECYCLEBIN") continue; // Filter out RecycleBin texts
					if (TranslateWILDCARD==false && textType=="WILDCARD") continue; // Filter out wildcard texts
					if (TranslateINTERNUSE==false && textType=="INTERNUSE") continue; // Filter out Internuse texts
					if (TranslateTEMPLATE==false && textType=="TEMPLATE") continue; // Filter out Template texts
					if (TranslateSYMBOL==false && textType=="SYMBOL") continue; // Filter out Symbol texts
					foreach (DataRow myRow in Tc5.Sql.GetDataTable("Mk5sTexts2","Select TypeSeq, FontSize, PixelSize, Text, Alignment, Direction, BasedOnMk5Type From Mk5sTexts2 where Language='"+Quote(MyLangCode)+"' and Type='"+Quote(textType)+"'").Rows)
					{
						var seq=Convert.ToInt32(myRow.ItemArray[0]);
						var size=Convert.ToByte(myRow.ItemArray[1]);
						var text=myRow.ItemArray[3].ToString();
						var alignment=Convert.ToByte(myRow.ItemArray[4]);
						var direction=Convert.ToByte(myRow.ItemArray[5]);
						var hasMk5Link=!String.IsNullOrEmpty(myRow.ItemArray[6].ToString());
						ClsTextDef DcDef=null;
						if (TranslateLangName==false && textType=="LANG" && seq==1) continue; // Filter out language names
						if (TranslateTypesWithMk5Link==false && hasMk5Link==true) continue; // Filter out types with a Mk5 link
						// These destination filters mirror the source pass, so source and
						// destination hold the same set of Mk5s texts.
						if (Dc5!=null)
						{
							DcDef=Dc5.Mk5sTexts[textType,seq,size];
							if (DcDef!=null && DcDef.DoNotTranslate) continue; // Filter out Mk5s texts which don't need to be translated
						}
						dbs[i].DestMk5sTexts.Add(new ClsTjDestMk5sText {PixelSize=Convert.ToInt32(myRow.ItemArray[2]),FontSize=size,Seq=seq,LangCode=MyLangCode,Text=text,TextType=textType,Alignment=alignment,Direction=direction});
						if (string.IsNullOrEmpty(text)) sSeq.Append("\n"+textType+"_"+seq);
					}
				}
				#endregion

				lbl.Text=lbl.Text+"\n - "+RequestedLangCodes[i]+" ok";

				// "\n" is turned into CRLF so the to-do file shows line breaks in Windows editors.
				File.WriteAllText(OutputDir+"\\Todo "+MyLangCode+"_"+FileDecoration+".txt",sSeq.ToString().Replace("\n","\r\n"));
				pbar.Value++;
				Application.DoEvents();
			}
			lbl.Text="Saving databases...";
			Application.DoEvents();

			// The progress bar starts again from zero for the saving stage.
			pbar.Value=0;
			pbar.Maximum=dbs.Count;

			foreach (var transLationDataBase in dbs)
			{
				transLationDataBase.Save();
				transLationDataBase.Close();
				// The XML export runs after Close and covers only Mk5s texts; it is written next
				// to the .tj5 file with the same name.
				if (exportXml) ClsXmlHelper.ExportXmlData(transLationDataBase,TranslationTextType.Mk5s,Path.Combine(Path.GetDirectoryName(transLationDataBase.OriginalPath),Path.GetFileNameWithoutExtension(transLationDataBase.OriginalPath)+".xml"),XmlOnlyExportMissingTexts);
				pbar.Value++;

				lbl.Text=lbl.Text+"\n"+transLationDataBase.TjInfo.LangCode+" saved";
			}
		}
	}
}
