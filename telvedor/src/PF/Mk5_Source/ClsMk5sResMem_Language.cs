/*
 * Builds the binary block of one language in the Mk5s resource memory. Create empties four
 * streams, then makes one pass over the language's texts to fill Indexes, Texts and Typos. It then
 * appends them to Language in the order indexes, texts, typos. The streams are public fields and
 * keep their contents after Create, so their lengths can be read later by the header code.
 */
using System;
using System.IO;

namespace telvedor.PF.Mk5_Source
{
	internal class ClsMk5sResMem_Language
	{
		#region Variables

		public MemoryStream Language;
		
		public MemoryStream Indexes;
		
		public MemoryStream Texts;

		public MemoryStream Typos;

		#endregion

		#region Constructor

		public ClsMk5sResMem_Language()
		{
			Language = new MemoryStream();
			Indexes = new MemoryStream();
			Texts = new MemoryStream();
			Typos = new MemoryStream();
		}

		#endregion

		#region Methods to clear

		public void Clear()
		{
			try
			{
				Language.SetLength(0);
				Indexes.SetLength(0);
				Texts.SetLength(0);
				Typos.SetLength(0);
			}
			catch (Exception e)
			{
				throw new Exception("Could not clear the " +
						"Language Memory Stream: " + e.Message);
			}
		}

		#endregion

		#region Methods to create

		public void Create(ClsMk5sResMem ResMem, aClsResLang ResLang)
		{
			try
			{
				// Without this clear, a second Create would append to the data left by the
				// previous call.
				Clear();
				// create the texts, typos and indexes
				CreateSubStream(ResMem, ResLang);
				
				// write to Language
				Language.Write(Indexes.ToArray(), 0, (int)Indexes.Length);
				Language.Write(Texts.ToArray(), 0, (int)Texts.Length);
				Language.Write(Typos.ToArray(), 0, (int)Typos.Length);
			}
			catch (Exception e)
			{
				throw new Exception("Could not create the " +
						"Language Memory Stream: " + e.Message);
			}
		}
		/// <summary>
		/// Returns the number of texts written. A language that is not a ClsMk5sResLang leaves all
		/// three streams empty, and any index without a text definition stops the whole build.
		/// </summary>
		private UInt32 CreateSubStream(ClsMk5sResMem ResMem, aClsResLang ResLang)
		{
			UInt32 returnvalue = 0;

			#region Manage texts and typos

			ClsMk5sResLang lClsMk5sResLang = ResLang as ClsMk5sResLang;

			if (lClsMk5sResLang != null)
			{
				// do only for Mk5S texts
				for (int i = 0; i < lClsMk5sResLang.Texts.Count; i++)
				{
					telvedor.Ixnera.ClsMk5sTextDef TempTextDef = lClsMk5sResLang.GetTextDef(i);
					if (TempTextDef != null)
					{
						#region Write index & texts
						// write the pointer to the stream
						byte[] tempPointer = BitConverter.GetBytes(Texts.Position);
						// Each index entry is the offset of the text from the start of Texts, not
						// of Language, and only the first four of the long's eight bytes are
						// written. Example: "AB" written at offset 0 takes six bytes with its
						// terminator, so the next entry holds 6.
						Indexes.Write(tempPointer,0,4);

						#region Write Texts

						if (TempTextDef.HasWildCards)
						{
							// Write a wildcard in the Controller Database
							byte[] WildStr = new byte[2+2];
							// Wildcard texts are stored as this fixed four-byte marker instead of
							// a string.
							WildStr[0] = (byte)0x02;
							WildStr[1] = (byte)0x00;
							WildStr[2] = (byte)0x00;
							WildStr[3] = (byte)0x00;
							Texts.Write(WildStr, 0, WildStr.Length);
						}
						else if (string.IsNullOrEmpty(ResLang.Texts[i]))
						{
							// if text is empty write a double NULL
							byte[] EmptyStr =  new byte[2];
							EmptyStr[0] = (byte)0x00;
							EmptyStr[1] = (byte)0x00;
							Texts.Write(EmptyStr, 0, EmptyStr.Length);
						}
						else
						{
							// if not a wildcard and not empty
							byte[] NormalStr 
								= System.Text.Encoding.Unicode.GetBytes(
									ResLang.Texts[i].ToString());
							// create stream together with NULL at the end
							byte[] TextToWrite = new byte[NormalStr.Length + 2];
							for (int j=0; j < NormalStr.Length; j++)
							{
								TextToWrite[j] = NormalStr[j];
							}
							TextToWrite[NormalStr.Length] = 0;
							TextToWrite[NormalStr.Length + 1] = 0;
							// write it into the stream
							Texts.Write(TextToWrite, 0, TextToWrite.Length);
						}

						#endregion
						#endregion

						#region Write typos

						// create typos for all
						byte[] tempTypo = new byte[2];
						// Every text gets exactly two typo bytes, so Typos is twice as long as the
						// text count. Example: direction 1 and alignment 2 give (1 << 2) | 2 = 6.
						tempTypo[0] = TempTextDef.FontSize;
						tempTypo[1] = (byte)((TempTextDef.Direction << 2)
						                     | TempTextDef.Alignment);
						// write the typos to the stream
						Typos.Write(tempTypo, 0, tempTypo.Length);

						#endregion
						returnvalue++;
					}
					else
					{
						throw new Exception(string.Format("No Text Definition found for text number {0}.\r\nIs your DataCore up to date? ", i));
					}
				}
			}

			#endregion

			return returnvalue;
		}

		#endregion
	}
}
