using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using telvedor.Ixnera;
using telvedor.sql;

namespace telvedor.PF.Mk5_Source
{
	/// <summary>
	/// One language of a Mk5 resource memory. Texts[OTI - 1] holds the text of OTI (Mk5 OTIs start
	/// at 1); a null entry is an unused OTI and is downloaded as an empty text.
	/// </summary>
	public class ClsMk5ResLang : aClsResLang
	{
		private ClsMk5ResMem ResMem;

		public override ClsLanguage Language { get; protected set; }
		public override string RealLanguageName { get; protected set; }

		/// <summary>
		/// English is reported directly, any other language by its LANG 1 text (the first font size
		/// from 0 to 4 that has it), otherwise this throws.
		/// </summary>
		public override string WebLocal
		{
			get
			{
				if (Language.Code == "EN")
					return "English";
				for (byte i = 0; i <= 4; i++)
				{
					string LangText = ResMem.Tc5.Texts(eTextType.Mk5).SoftGetText("LANG", 1, Language.Code, i);
					if (LangText != null)
						return LangText;
				}
				throw new Exception("Text not in Text_Core: " + Language.Code + "_LANG_1");
			}
		}

		/// <summary>
		/// The language block: a 16-byte header (language id, not used, block size, start of the
		/// texts, Qlock, resbyte, checksum, number of character codes) followed by the texts, each
		/// as character codes of the language's character sets ended by a terminator. The language
		/// "XX" uses the first character set of the Text_Core and no extended one.
		/// </summary>
		public MemoryStream RawData
		{
			get
			{
				MemoryStream strm = new MemoryStream();
				bool IsLangLang = Language.Code == "XX";
				ClsCharset BasicCharSet = IsLangLang ? ResMem.Tc5.CharSets[0] : Language.GetBasicMapCharSet();
				ClsCharset ExtendedCharSet = IsLangLang ? null : Language.GetExtendedCharSet();
				int CntChars = 0;
				strm.SetLength(16);
				strm.Position = 16;
				foreach (string Text in Texts)
				{
					Language.GetRawTextData(Text, BasicCharSet, ExtendedCharSet, ResMem.Texts.TRF).WriteTo(strm);
					// one character code per character plus the terminator
					CntChars += (Text == null ? 0 : Text.Length) + 1;
				}
				strm.Position = 0;
				strm.WriteByte(Language.ID);
				strm.WriteByte(0); //not used
				strm.Write(BitConverter.GetBytes((UInt16)strm.Length), 0, 2);
				strm.Write(BitConverter.GetBytes(16), 0, 4); //start of texts
				strm.Position = 12; //Qlock, resbyte and checksum stay 0
				strm.Write(BitConverter.GetBytes(CntChars), 0, 4);
				strm.Position = strm.Length;
				return strm;
			}
		}

		public ClsMk5ResLang(string _LangCode, bool _IsTestLanguage, ClsMk5ResMem _ResMem)
		{
			ResMem = _ResMem;
			IsTestLanguage = _IsTestLanguage;
			Language = _LangCode == "XX" ? ClsLanguage.GetLangLang() : ResMem.Tc5.Languages[_LangCode];
			if (Language == null)
				throw new Exception("Could not find language code " + _LangCode + " in the Text_Core");
			RealLanguageName = Language.Name;
		}

		/// <summary>
		/// Fills Texts from the Mk5 texts of the Text_Core at the OTIs of the resource blocks (brand
		/// replacements applied), then builds the web texts. Returns false after a message on the
		/// first text that is missing.
		/// </summary>
		public override bool AssembleTexts(string brandName)
		{
			ClsBrand B = ResMem.Dc5.Brands[brandName];
			ClsTexts<ClsText> TT = ResMem.Tc5.Texts(eTextType.Mk5);

			Texts = new List<string>();
			foreach (aClsTextResBlock Block in ResMem.Texts.Values)
			{
				for (int i = 0; i < Block.Count; i++)
				{
					ClsTextParams TP = Block[i];
					if (TP == null)
						continue;
					ClsTextReplacer TR = B != null ? B.SpecificMk5Texts.GetReplaceText(TP.TextType, TP.Seq) : null;
					ClsText Txt = TR == null ? TT[Language.Code, TP.TextType, TP.Seq, TP.FontSize] : TT[Language.Code, TR.DestType, TR.DestSeq, TP.FontSize];
					if (Txt == null)
					{
						MessageBox.Show("Text not found in Text_Core: " + Language.Code + "_" + TP, "Fatal Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
					AddText((ushort)(Block.BlockStartPos + i), Txt.Text);
				}
			}

			// Web texts: "TYPE_SEQ$$text", "MSTATE_SEQ$$text" and "MPL_SEQ[_open][_closed]$$text"
			WebTexts = new List<string>();
			foreach (ClsWebAppText T in ResMem.WebAppTexts)
			{
				string T1;
				if (T.TextType == "MSTATE")
				{
					T1 = "MSTATE_" + T.Seq + "$$" + GetWebText(T.TextType, T.Seq);
				}
				else
				{
					ClsTextReplacer TR = B != null ? B.SpecificWebTexts.GetReplaceText(T.TextType, T.Seq) : null;
					ClsWebText WebTxt = TR == null ? ResMem.Tc5.WebTexts[Language.Code, T.TextType, T.Seq] : ResMem.Tc5.WebTexts[Language.Code, TR.DestType, TR.DestSeq];
					T1 = T.TextType + "_" + T.Seq + "$$" + (WebTxt == null ? "" : WebTxt.Text);
				}
				WebTexts.Add(T1.Replace('\n', ' ').TrimEnd(' '));
			}
			foreach (ClsWebMplText T in ResMem.WebMplTexts)
			{
				string T1 = "MPL_" + T.Seq;
				if (T.OpenSeq != 0)
					T1 += "_" + GetWebText(eTextTypes.DIGSN.ToString(), T.OpenSeq);
				if (T.ClosedSeq != 0)
					T1 += "_" + GetWebText(eTextTypes.DIGSN.ToString(), T.ClosedSeq);
				T1 += "$$" + GetWebText(T.TextType, T.Seq);
				WebTexts.Add(T1.Replace('\n', ' ').TrimEnd(' '));
			}
			return true;
		}

		/// <summary>
		/// The text of this language for a web entry: from the resource texts, else from the Text_Core.
		/// </summary>
		private string GetWebText(string type, int seq)
		{
			return GetText(type, seq, true, false) ?? ResMem.Tc5.Texts(eTextType.Mk5).SoftGetText(type, seq, Language.Code);
		}

		public override List<string> GetTexts(string type, bool searchAppDef, bool includeSeqInName)
		{
			List<string> Output = new List<string>();
			eTextResBlock TRB = aClsTextResources.GetTextResBlock(type);
			if ((TRB == eTextResBlock.AppDefTexts && !searchAppDef) || !ResMem.Texts.ContainsKey(TRB))
				return Output;
			aClsTextResBlock Block = ResMem.Texts[TRB];
			for (int i = 0; i < Block.Count; i++)
			{
				if (Block[i] != null && Block[i].TextType == type && Block.BlockStartPos + i <= Texts.Count)
					Output.Add((includeSeqInName ? "[" + Block[i].Seq + "] " : "") + Texts[Block.BlockStartPos + i - 1]);
			}
			return Output;
		}

		/// <summary>
		/// The text at the OTI of type and seq (any font size), or null.
		/// </summary>
		public override string GetText(string type, int seq, bool searchAppDef, bool includeSeqInName)
		{
			eTextResBlock TRB = aClsTextResources.GetTextResBlock(type);
			if ((TRB == eTextResBlock.AppDefTexts && !searchAppDef) || !ResMem.Texts.ContainsKey(TRB))
				return null;
			UInt16 OTI = ResMem.GetTextOTI(TRB, type, seq);
			if (OTI == 0xFFFF || OTI > Texts.Count)
				return null;
			return (includeSeqInName ? "[" + seq + "] " : "") + Texts[OTI - 1];
		}

		/// <summary>
		/// Puts a text at an OTI, growing Texts as far as needed.
		/// </summary>
		public void AddText(UInt16 OTI, string text)
		{
			while (Texts.Count < OTI)
				Texts.Add(null);
			Texts[OTI - 1] = text;
		}

		/// <summary>
		/// Replaces the text of type and seq in this language; nothing happens when the resource
		/// memory has no OTI for it.
		/// </summary>
		public void UpdateText(string type, int seq, string text)
		{
			UInt16 OTI = ResMem.GetTextOTI(aClsTextResources.GetTextResBlock(type), type, seq);
			if (OTI != 0xFFFF)
				AddText(OTI, text);
		}

		/// <summary>
		/// False when HELP 1 is not among the application texts of the resource memory; an empty
		/// help text keeps the current one.
		/// </summary>
		public bool SetHelpText(string helpText)
		{
			UInt16 OTI = ResMem.GetTextOTI(eTextResBlock.AppDefTexts, "HELP", 1);
			if (OTI == 0xFFFF)
				return false;
			return string.IsNullOrEmpty(helpText) || SetText(helpText, OTI - 1);
		}
	}
}
