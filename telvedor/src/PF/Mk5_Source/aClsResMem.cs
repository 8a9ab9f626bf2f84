using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;

namespace telvedor.PF.Mk5_Source
{
	public abstract class aClsResMem
	{
		#region Properties

		public abstract MemoryStream RawData { get; }
		
		public abstract int RawDataLength { get; protected set; }

		public aClsTextResources Texts { get; protected set; }
		
		public abstract bool ImAController { get; protected set; }

		public string XBLanguages
		{
			get
			{
				#region Add languages to string
				string LangString = "/*languages_begin*/\n";
				foreach (aClsResLang tempResLang in UniqueLanguages.Values)
				{
					if (tempResLang.Language.Code != "XX")
					{
						string temp;
						if (tempResLang.Language.Code == "EN")
						{
							temp = "languages[\"English\"] = \"English\";\n";
						}
						else
						{
							string local = "";
							string _Local = tempResLang.WebLocal;
							for (int j=0; j < _Local.Length; j++) {
								char I = _Local[j];
								local += "\\u" + Convert.ToInt32(I).ToString("X2").PadLeft(4,'0');
							}
							temp = "languages[\"" + tempResLang.WebFile + "\"] = \"" + local + "\";\n";
						}
						LangString = LangString + temp;
					}
				}
				LangString = LangString + "/*languages_end*/\n";
				return LangString;
				#endregion
			}
		}

		public telvedor.sql.ClsTc5	Tc5 { get; private set; }
		public telvedor.Ixnera.ClsDc5	Dc5 { get; private set; }

		public bool IsCorrupt { get; protected set; }
		#endregion

		#region Variables

		public List<ClsWebAppText> WebAppTexts = new List<ClsWebAppText>();

		public List<ClsWebMplText> WebMplTexts = new List<ClsWebMplText>();

		public Dictionary<string, aClsResLang> UniqueLanguages = new Dictionary<string, aClsResLang>();

		/// <summary>
		/// First non empty language (not XX)
		/// </summary>
		protected aClsResLang FirstLang
		{
			// Returns the first non-XX language in dictionary enumeration order, or null when only
			// XX or no languages exist.
			get
			{
				foreach (aClsResLang tempResLang in UniqueLanguages.Values)
				{
					if (tempResLang.Language.Code == "XX")
						continue;

					return tempResLang;
				}
				return null;
			}
		}

		#endregion
		#region Constructors

		public aClsResMem(telvedor.sql.ClsCores _Cores)
		{
			this.Tc5 = _Cores.Tc5;
			this.Dc5 = _Cores.Dc5;
		}
		#endregion

		#region TC5 methods

		public void AddWebMplText(string _TextType, int _Seq, int _OpenSeq, int _ClosedSeq)
		{
			WebMplTexts.Add(new ClsWebMplText(_TextType, _Seq, _OpenSeq, _ClosedSeq));
		}
		public void AddWebAppText(string _TextType, int _Seq)
		{
			WebAppTexts.Add(new ClsWebAppText(_TextType, _Seq));
		}

		/// <summary>
		/// Gets a list of all texts of the text type _TextType and for language _LangCode from 
		/// resource memory
		/// </summary>
		/// <param name="_TextType">text type to look up</param>
		/// <param name="_LangCode">language to lookup in resource memory</param>
		/// <returns>a list of texts of *all* entries found for text type _TextType</returns>
		public List<string> GetTextsFromResLang(string _TextType, string _LangCode, bool _SearchAppDef, bool _IncludeSeqInName)
		{
			if (!UniqueLanguages.ContainsKey(_LangCode))
				throw new Exception("Language " + _LangCode + " doesn't exist in resource memory!");

			List<string> res = new List<string>();

			res.AddRange(UniqueLanguages[_LangCode].GetTexts(_TextType, _SearchAppDef, _IncludeSeqInName));

			return res;
		}

		public string GetTextFromResLang(string _TextType, string _LangCode, int _Seq, bool _SearchAppDef, bool _IncludeSeqInName)
		{
			if (!UniqueLanguages.ContainsKey(_LangCode))
				throw new Exception("Language " + _LangCode + " doesn't exist in resource memory!");

			return UniqueLanguages[_LangCode].GetText(_TextType, _Seq, _SearchAppDef, _IncludeSeqInName);
		}

		/// <summary>
		/// Gets the Object Text Index pointing to a specific text.
		/// Texts are found by textblock they reside in (see _TRB), a text type and a seq-Nr.
		/// </summary>
		/// <param name="_TRB">The text resource block the text is stored in</param>
		/// <param name="_TextType">the type of text to get</param>
		/// <param name="_Seq">the seq-Nr of the text to get</param>
		/// <returns></returns>
		public UInt16 GetTextOTI(eTextResBlock _TRB, string _TextType, int _Seq)
		{
			//loop through the possible fontsizes
			for (byte i = 0; i < 4; i++) // there's four possibilities of different fontsizes for the same text
			{
				UInt16 oti = GetTextOTI(_TRB, _TextType, _Seq, i);
				if (oti != UInt16.MaxValue)
					return oti;
			}
			
			// 0xFFFF (UInt16.MaxValue) means not found, for both overloads.
			return UInt16.MaxValue;
		}

		/// <summary>
		/// Gets the Object Text Index pointing to a specific text.
		/// Texts are found by textblock they reside in (see _TRB), a text type and a seq-Nr.
		/// </summary>
		/// <param name="_TRB">The text resource block the text is stored in</param>
		/// <param name="_TextType">the type of text to get</param>
		/// <param name="_Seq">the seq-Nr of the text to get</param>
		/// <returns></returns>
		public UInt16 GetTextOTI(eTextResBlock _TRB, string _TextType, int _Seq, byte _FontSize)
		{

			aClsTextResBlock TextBlock = Texts[_TRB];

			if (TextBlock != null)
			{
				UInt16 index = TextBlock.IndexOfTextInThisBlock(_TextType, _Seq, _FontSize);
				if (index != 0xFFFF)
					return (UInt16)(index + TextBlock.BlockStartPos);
				else
					return 0xFFFF;
			}
			else
				return 0xFFFF;
		}
		#endregion
		
		#region Methods

		public abstract void AddText(int _OTI, string _TextType, int _Seq, byte _FontSize);
		
		public abstract UInt16 AddText(eTextResBlock _TRB, string _TextType, int _Seq, byte _FontSize);
		
		public abstract void AddTextModi5(eTextResBlock _TRB, string _TextType, int _Seq);

		internal abstract void AddAll_DIGSN_Texts();
	
		public abstract void AddLanguage(string _LangCode, bool isTestLanguage);

		/// <summary>
		/// Gets one TextResBlock from Texts
		/// </summary>
		/// <returns>The aClsTextResBlock or null if it doesn't exist</returns>
		public abstract aClsTextResBlock GetTextResBlock(int _OTI);

		/// <summary>
		/// Gets the Params of a text from the TextResBlock
		/// </summary>
		/// <returns>The ClsTextParams of the text</returns>
		public abstract ClsTextParams GetTextParams(int _OTI);

		/// <summary>
		/// Converts the stored Text open/closed OTIs of digital channels back into Seq numbers. The
		/// OTIs are made relative by subtracting the block start and OTIOffset, then range-checked
		/// against the DigStateTexts block.
		/// </summary>
		public void SetOpenClosed(aClsMk5Source _Source, int OTIOffset)
		{
			foreach (aClsBaseFunction basefunction in _Source.Hardware.GetAllBaseFunctions())
			{
				#region Set Text Open Text Closed (if present)
				if (basefunction is ClsBFDigOut || basefunction is ClsBFDigIn)
				{
					var texts = Texts[eTextResBlock.DigStateTexts];

					// The UInt16 is widened to int before subtracting, so an OTI below the block
					// start gives a negative index instead of wrapping.
					int IndexOpen = (UInt16)basefunction.Dataset["Text open", true].Value - texts.BlockStartPos - OTIOffset;
					int IndexClosed = (UInt16)basefunction.Dataset["Text closed", true].Value - texts.BlockStartPos - OTIOffset;
					if (IndexOpen < 0 || IndexClosed < 0)
						throw new Core5Exception("Text Resource violation!\n\nThe downloaded controller resources are probably built on deprecated CoDeSys text constants. Redownload this controller if possible!");
					if (IndexOpen >= texts.Count || IndexClosed >= texts.Count)
						throw new Core5Exception("Text Resource violation!\n\nThe downloaded controller resources are probably built on CoDeSys text constants which are not supported by this DataCore. Please update your CoreFiles!");

					int seqOpen = texts[IndexOpen].Seq;
					int seqClosed = texts[IndexClosed].Seq;

					((FieldMPL)basefunction.Dataset["DIGSN_Seq_Open", true]).UInt16Value = Convert.ToUInt16(seqOpen);
					((FieldMPL)basefunction.Dataset["DIGSN_Seq_Closed", true]).UInt16Value = Convert.ToUInt16(seqClosed);
				}
				#endregion
			}
		}

		/// <summary>
		/// returns a map sortable by texttypes of ClsMplOti items, which hold a text's Seq and its OTI. But: this map only
		/// is valid as long as a block is not changed.
		/// </summary>
		public Dictionary<string, List<aClsMk5Source.ClsResMem.ClsMplOti>> GetMplOtiTexttypeMap()
		{
			Dictionary<string, List<aClsMk5Source.ClsResMem.ClsMplOti>> ClsMplOtiTypeMap = new Dictionary<string, List<aClsMk5Source.ClsResMem.ClsMplOti>>();

			foreach (aClsTextResBlock TextResBlock in Texts.Values)
			{
				// OTIs 0 and 1 are skipped; only blocks starting at 2 or higher are mapped.
				if (TextResBlock.BlockStartPos > 1) // only handle non 0 and 1 (user and rte) OTIs
				{
					int CurrentOTI = TextResBlock.BlockStartPos;

					foreach (ClsTextParams currParams in TextResBlock)
					{
						if (currParams != null)
						{
							if (!ClsMplOtiTypeMap.ContainsKey(currParams.TextType))
								ClsMplOtiTypeMap.Add(currParams.TextType, new List<aClsMk5Source.ClsResMem.ClsMplOti>());
							ClsMplOtiTypeMap[currParams.TextType].Add(new aClsMk5Source.ClsResMem.ClsMplOti((UInt16)currParams.Seq, Convert.ToUInt16(CurrentOTI)));
							// The OTI is only incremented for non-null entries, so nulls inside a
							// block would shift the later OTIs. The map is only valid while the
							// blocks are unchanged.
							CurrentOTI++;
						}
					}
				}
			}

			return ClsMplOtiTypeMap;
		}
		
		public bool TextSeqExistsInVarResources(UInt16 _Seq)
		{
			foreach (KeyValuePair<eTextResBlock, aClsTextResBlock> BlockPair in this.Texts)
			{
				if (BlockPair.Key != eTextResBlock.AppDefTexts)
				{
					// The first null entry ends the scan of a block; entries after it are never
					// checked.
					for (int i = 0; i < BlockPair.Value.Count; i++)
					{
						if (BlockPair.Value[i] == null)
							break;
						var Param = BlockPair.Value[i];
						if (Param != null && Param.Seq == _Seq)
							return true;
					}
				}
			}
			return false;
		}

		internal void ResetWeb()
		{
			this.WebMplTexts.Clear();
			this.WebAppTexts.Clear();
		}

		/// <summary>
		/// updates a single TC-Download based MPL-Text in a given language; RES-File altered in memory only!
		/// </summary>
		/// <param name="langCode">language to alter</param>
		/// <param name="type">texttype to alter</param>
		/// <param name="typeSeq">type Seq to alter</param>
		/// <param name="text">text to set</param>
		public abstract void UpdateTc5Text(string langCode, string type, int typeSeq, string text);

		#endregion
	}
}
