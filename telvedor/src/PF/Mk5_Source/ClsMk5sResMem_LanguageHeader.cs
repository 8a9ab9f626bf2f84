/*
 * Writes the fixed-size header of one language and later fills in where its index, text and typo
 * sections lie. Create must run after the language's streams are built, because it copies their
 * lengths. SetPointers must follow Create, because it writes at the positions Create recorded. The
 * header is 116 bytes: the id, an 80-byte name, typography, the test flag, then three pairs of
 * pointer and size.
 */
using System;
using System.IO;

namespace telvedor.PF.Mk5_Source
{
	internal class ClsMk5sResMem_LanguageHeader
	{
		#region Variables

		public MemoryStream Header;
		
		/// <summary>
		/// Holds the offset in Header of the index pointer placeholder, recorded by Create and used
		/// by SetPointers. The texts and typos fields below work the same way.
		/// </summary>
		private long startOf_IndexPosition;

		private long startOf_TextsPosition;

		private long startOf_TyposPosition;

		#endregion

		#region Constructor

		public ClsMk5sResMem_LanguageHeader()
		{
			Header = new MemoryStream();
		}

		#endregion

		#region Methods to clear

		public void Clear()
		{
			try
			{
				Header.SetLength(0);
				startOf_IndexPosition = 0;
				startOf_TextsPosition = 0;
				startOf_TyposPosition = 0;
			}
			catch (Exception e)
			{
				throw new Exception("Could not clear the " +
						"Language Header Memory Stream: " + e.Message);
			}
		}

		#endregion

		#region Methods to create

		public void Create(UInt32 LangId, string LangText, Byte LangFontSize,
				Byte LangAlignment, Byte LangDirection, bool IsTestLanguage,
				ClsMk5sResMem_Language Language)
		{
			try
			{
				if (!string.IsNullOrEmpty(LangText))
				{
					Clear();
					byte[] temptemp = BitConverter.GetBytes(LangId);
					Header.Write(temptemp,0,4);
					
					// pad with zeros to 40 unicode characters for strings with Length < 40
					temptemp = new byte[80];
					byte[] LangCodeBytes = 
						System.Text.Encoding.Unicode.GetBytes(LangText);
					// The name is cut or zero-padded to 80 bytes, that is 40 UTF-16 characters, so
					// a 50-character name keeps only its first 40.
					for (int i = 0; i < temptemp.Length; i++)
					{
						if (i < LangCodeBytes.Length)
						{
							temptemp[i] = LangCodeBytes[i];
						}
					}
					// write LangText
					Header.Write(temptemp,0,80);

					// write LangFontSize, then LangAlignment and LangDirection covered in 
					// one byte
					temptemp = new byte[4];
					temptemp[0] = LangFontSize;
					// The last two bytes of this four-byte field stay zero.
					temptemp[1] = (byte)((LangDirection << 2) | LangAlignment);
					Header.Write(temptemp,0,4);
					
					// write IsTestLanguage
					temptemp = new byte[4];
					temptemp[0] = (byte)(IsTestLanguage ? 1 : 0);
					Header.Write(temptemp,0,4);
					
					// IndexPosition as pointer in next line
					temptemp = new byte[4];
					startOf_IndexPosition = Header.Position;
					// This zero placeholder is overwritten when SetPointers writes the real
					// position.
					Header.Write(temptemp,0,4);
					// IndexSize
					temptemp = BitConverter.GetBytes(Language.Indexes.Length);
					// The length is a long, and only the first four of its eight bytes are
					// written.
					Header.Write(temptemp,0,4);
					
					// TextPosition as pointer in next line
					temptemp = new byte[4];
					startOf_TextsPosition = Header.Position;
					Header.Write(temptemp,0,4);
					// TextSize
					temptemp = BitConverter.GetBytes(Language.Texts.Length);
					Header.Write(temptemp,0,4);

					// TypoPosition as pointer in next line
					temptemp = new byte[4];
					startOf_TyposPosition = Header.Position;
					Header.Write(temptemp,0,4);
					// TypoSize
					temptemp = BitConverter.GetBytes(Language.Typos.Length);
					Header.Write(temptemp,0,4);
				}
				else
				{
					throw new Exception("Language text cannot be empty.");
				}
			}
			catch (Exception e)
			{
				throw new Exception("Could not create the " +
						"Language Header Memory Stream: " + e.Message);
			}
		}

		#endregion

		#region Methods to set pointers

		public void SetPointers(long StartOfIndex, long StartOfTexts, 
				long StartOfTypos)
		{
			// Before Create these recorded positions are zero, so a call at that point would
			// overwrite the language id at the start of the header.
			Header.Position = startOf_IndexPosition;
			byte[] temptemp = BitConverter.GetBytes(StartOfIndex);
			Header.Write(temptemp,0,4);
			
			Header.Position = startOf_TextsPosition;
			temptemp = BitConverter.GetBytes(StartOfTexts);
			Header.Write(temptemp,0,4);

			Header.Position = startOf_TyposPosition;
			temptemp = BitConverter.GetBytes(StartOfTypos);
			Header.Write(temptemp,0,4);
		}

		#endregion
	}
}
