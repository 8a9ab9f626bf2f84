using System.Collections.Generic;
using telvedor.sql;

namespace telvedor.PF.Mk5_Source
{
	/// <summary>
	/// One language of a resource memory: its texts in download order (index = OTI position) and
	/// the lines of its web language file.
	/// </summary>
	public abstract class aClsResLang
	{
		#region Properties

		public abstract ClsLanguage Language { get; protected set; }

		/// <summary>
		/// The name of the language in that language, as it is written in the resource header.
		/// </summary>
		public abstract string RealLanguageName { get; protected set; }

		/// <summary>
		/// Local name of the language for the web language list.
		/// </summary>
		public abstract string WebLocal { get; }

		/// <summary>
		/// English name of the language: the name of its web language file and of the list entry.
		/// </summary>
		public string WebFile { get { return Language.Name; } }

		public bool IsTestLanguage { get; protected set; }

		public List<string> Texts { get; set; } = new List<string>();

		public List<string> WebTexts { get; set; } = new List<string>();

		#endregion

		#region Methods

		/// <summary>
		/// Builds Texts and WebTexts for the given brand from the texts of the resource memory.
		/// Returns false when a text can't be found.
		/// </summary>
		public abstract bool AssembleTexts(string brandName);

		public abstract List<string> GetTexts(string type, bool searchAppDef, bool includeSeqInName);

		public abstract string GetText(string type, int seq, bool searchAppDef, bool includeSeqInName);

		/// <summary>
		/// Replaces the text at index OTI; false when the index is not in Texts.
		/// </summary>
		protected bool SetText(string text, int OTI)
		{
			if (OTI < 0 || OTI >= Texts.Count)
				return false;
			Texts[OTI] = text;
			return true;
		}

		public override string ToString()
		{
			return Language.ToString();
		}

		#endregion
	}
}
