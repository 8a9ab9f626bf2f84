using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using telvedor.Ixnera;
using telvedor.sql;

namespace telvedor.PF.Mk5_Source
{
	/// <summary>
	/// Resource memory of a Mk5s controller. The texts of each language are assembled from the
	/// text blocks (ClsMk5sResLang) and ClsMk5sResMemFactory writes and reads the binary image.
	/// Mk5s OTIs start at 0 and run over the blocks without gaps.
	/// </summary>
	public class ClsMk5sResMem : aClsResMem
	{
		public Xs5.eResMemFormat ResMemFormat { get; private set; }

		public eTextResFormat TextResFormat { get { return Texts.TRF; } }

		public override MemoryStream RawData
		{
			get
			{
				MemoryStream strm = ClsMk5sResMemFactory.Create(this);
				RawDataLength = (int)strm.Length;
				return strm;
			}
		}

		public override int RawDataLength { get; protected set; }

		/// <summary>
		/// True when the resource memory was read from a controller.
		/// </summary>
		public override bool ImAController { get; protected set; }

		public ClsMk5sResMem(Xs5.eResMemFormat _Format, eTextResFormat _TRFormat, ClsCores _Cores) : base(_Cores)
		{
			ResMemFormat = _Format;
			Texts = new ClsMk5sTextResources(_TRFormat);
		}

		/// <summary>
		/// Reads the resource memory of a controller: the basic texts of the Data_Core and the
		/// texts the controller was solved with (_MplOtiTexttypeMap) give the blocks back, and the
		/// languages of the image are assembled for the brand.
		/// </summary>
		public ClsMk5sResMem(aClsMk5Source _Source,
			Dictionary<string, List<aClsMk5Source.ClsResMem.ClsMplOti>> _MplOtiTexttypeMap, string _Brand,
			Stream _ResMemStream) : base(_Source.AppSettings.Cores)
		{
			ImAController = true;
			ResMemFormat = ClsMk5sResMemFactory.GetResMemFormat(_ResMemStream);
			Texts = new ClsMk5sTextResources(ClsMk5sResMemFactory.GetTextResFormat(_ResMemStream));
			RawDataLength = ClsMk5sResMemFactory.GetResMemLength(_ResMemStream);

			foreach (ClsMk5sTextDef TextDef in Dc5.Mk5sTexts)
				if (TextDef.IsBasicText)
					AddText(eTextResBlock.AppDefTexts, TextDef.Type, TextDef.Seq, TextDef.FontSize);
			// in OTI order, so that every text gets its OTI back
			foreach (var TypeMplOti in _MplOtiTexttypeMap.SelectMany(kvp => kvp.Value.Select(MplOti => new { Type = kvp.Key, MplOti })).OrderBy(x => x.MplOti.OTI))
				AddText(TypeMplOti.MplOti.OTI, TypeMplOti.Type, TypeMplOti.MplOti.MPL, 0);

			foreach (int LangID in ClsMk5sResMemFactory.GetLangIDs(_ResMemStream))
			{
				ClsLanguage Lang = LangID == ClsLanguage.GetLangLang().ID ? ClsLanguage.GetLangLang() : Tc5.Languages.Find((byte)LangID);
				if (Lang == null)
					throw new Core5Exception("Unknown language.\nLang.Id = " + LangID);
				AddLanguage(Lang.Code, ClsMk5sResMemFactory.IsTestLanguage(_ResMemStream, LangID));
				if (Lang.Code != "XX")
					UniqueLanguages[Lang.Code].AssembleTexts(_Brand);
			}
		}

		/// <summary>
		/// Mk5s blocks reserve no room, so the text is added at the end of the block of its type:
		/// texts added in OTI order get their OTI.
		/// </summary>
		public override void AddText(int _OTI, string _TextType, int _Seq, byte _FontSize)
		{
			eTextResBlock TRB = aClsTextResources.GetTextResBlock(_TextType);
			if (Texts.ContainsKey(TRB))
				Texts[TRB].AddText(_TextType, _Seq, _FontSize);
		}

		public override UInt16 AddText(eTextResBlock _TRB, string _TextType, int _Seq, byte _FontSize)
		{
			if (!Texts.ContainsKey(_TRB))
				throw new Exception("This application uses resource encoding " + Texts.TRF + " which does not support " + _TRB);
			return Texts[_TRB].AddText(_TextType, _Seq, _FontSize);
		}

		/// <summary>
		/// Adds the text to the block and assembles every language again, so that it gets its text.
		/// </summary>
		public override void AddTextModi5(eTextResBlock _TRB, string _TextType, int _Seq)
		{
			AddText(_TRB, _TextType, _Seq, 0);
			foreach (aClsResLang ResLang in UniqueLanguages.Values)
				if (ResLang.Language.Code != "XX")
					ResLang.AssembleTexts(string.Empty);
		}

		internal override void AddAll_DIGSN_Texts()
		{
			var digsns = Tc5.Texts(eTextType.Mk5s)
				.QueryObjects("WHERE Type='" + eTextTypes.DIGSN + "' AND Language='EN' ORDER BY TypeSeq + 1");
			foreach (var DigSN in digsns)
				AddText(eTextResBlock.DigStateTexts, eTextTypes.DIGSN.ToString(), DigSN.Seq, 0);
		}

		public override void AddLanguage(string _LangCode, bool isTestLanguage)
		{
			if (!UniqueLanguages.ContainsKey(_LangCode))
				UniqueLanguages.Add(_LangCode, new ClsMk5sResLang(_LangCode, isTestLanguage, this));
		}

		public override aClsTextResBlock GetTextResBlock(int _OTI)
		{
			return Texts.GetTextResBlock(_OTI);
		}

		public override ClsTextParams GetTextParams(int _OTI)
		{
			return Texts.GetTextParams(_OTI);
		}

		public override void UpdateTc5Text(string langCode, string type, int typeSeq, string text)
		{
			// Empty text never overwrites Text_Core.
			if (string.IsNullOrEmpty(text))
				return;

			Tc5.Mk5sTexts[langCode, type, typeSeq].Text = text;
			Tc5.ReloadTexts(eTextType.Mk5s);
		}
	}
}
