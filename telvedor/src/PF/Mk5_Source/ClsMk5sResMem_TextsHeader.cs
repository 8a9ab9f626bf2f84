/*
 * Writes the 16-byte header of the texts area, four bytes per field: the number of basic texts,
 * the start of the non-basic texts, the number of non-basic texts and the number of languages.
 * Create writes initial values and records the offset of each field. SetPointers later overwrites
 * all four at those offsets, so values that are known only after the rest of the image is built
 * can still be stored.
 */
using System;
using System.IO;

namespace telvedor.PF.Mk5_Source
{
	internal class ClsMk5sResMem_TextsHeader
	{
		#region Variables

		public MemoryStream Header;

		private long startOf_NumberOfBasicTexts;

		private long startOf_BeginOfNonBasicTexts;

		private long startOf_NumberOfNonBasicTexts;

		private long startOf_NumberOfLanguages;

		#endregion

		#region Constructor

		public ClsMk5sResMem_TextsHeader()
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
				startOf_NumberOfBasicTexts = 0;
				startOf_BeginOfNonBasicTexts = 0;
				startOf_NumberOfNonBasicTexts = 0;
				startOf_NumberOfLanguages = 0;
			}
			catch (Exception e)
			{
				throw new Exception("Could not clear the " +
						"Texts Header Memory Stream: " + e.Message);
			}
		}

		#endregion

		#region Methods to create
		
		public void Create(UInt32 NumberOfBasicTexts, 
				UInt32 BeginOfNonBasicTexts, UInt32 NumberOfNonBasicTexts, 
				UInt32 NumberOfLanguages)
		{
			try
			{
				// Clearing first keeps the header at 16 bytes, with its field offsets at 0, 4, 8
				// and 12 on every call.
				Clear();
				byte[] temptemp = BitConverter.GetBytes(NumberOfBasicTexts);
				startOf_NumberOfBasicTexts = Header.Position;
				Header.Write(temptemp,0,4);
				temptemp = BitConverter.GetBytes(BeginOfNonBasicTexts);
				startOf_BeginOfNonBasicTexts = Header.Position;
				Header.Write(temptemp,0,4);
				temptemp = BitConverter.GetBytes(NumberOfNonBasicTexts);
				startOf_NumberOfNonBasicTexts = Header.Position;
				Header.Write(temptemp,0,4);
				temptemp = BitConverter.GetBytes(NumberOfLanguages);
				startOf_NumberOfLanguages = Header.Position;
				Header.Write(temptemp,0,4);
			}
			catch (Exception e)
			{
				throw new Exception("Could not create the " +
						"Texts Header Memory Stream: " + e.Message);
			}
		}

		#endregion

		#region Methods to set pointers
		
		public void SetPointers(long NumberOfBasicTexts, 
				long BeginOfNonBasicTexts, long NumberOfNonBasicTexts, 
				UInt32 NumberOfLanguages)
		{
			Header.Position = startOf_NumberOfBasicTexts;
			// The first three values are longs, and only the first four of their eight bytes are
			// written. On a little-endian machine those bytes hold the value while it fits in 32
			// bits.
			byte[] temptemp = BitConverter.GetBytes(NumberOfBasicTexts);
			Header.Write(temptemp,0,4);
			Header.Position = startOf_BeginOfNonBasicTexts;
			temptemp = BitConverter.GetBytes(BeginOfNonBasicTexts);
			Header.Write(temptemp,0,4);
			Header.Position = startOf_NumberOfNonBasicTexts;
			temptemp = BitConverter.GetBytes(NumberOfNonBasicTexts);
			Header.Write(temptemp,0,4);
			Header.Position = startOf_NumberOfLanguages;
			temptemp = BitConverter.GetBytes(NumberOfLanguages);
			Header.Write(temptemp,0,4);
		}

		#endregion
	}
}
