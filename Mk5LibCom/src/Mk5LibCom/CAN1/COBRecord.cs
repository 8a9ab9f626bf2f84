/*
 * Holds a CAN object record with an identifier and payload; PackedCOBRecord reads it from bytes
 * and writes it back in one fixed layout: last flag, valid flag, 16-bit ID, length byte, that many
 * data bytes, then remote flag.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Mk5LibCom.CAN1
{
	public abstract class COBRecord
	{
		protected byte length;

		protected bool remote;

		public ushort ID { get; set; }
		public byte[] Data { get; set; }
	}

	public class PackedCOBRecord : COBRecord
	{
		private readonly bool last;

		public bool ValidData { get; private set; }

		public PackedCOBRecord(IEnumerable<byte> data)
		{
			using (var memoryStream = new MemoryStream(data.ToArray()))
			using (var reader = new BinaryReader(memoryStream))
			{
				last = reader.ReadBoolean();
				ValidData = reader.ReadBoolean();
				// BinaryReader reads the ID as two little-endian bytes, and Serialize writes it
				// back the same way.
				ID = reader.ReadUInt16();
				length = reader.ReadByte();
				// The length byte read just before sets how many payload bytes are taken.
				Data = reader.ReadBytes(length);
				remote = reader.ReadBoolean();
			}
		}

		public byte[] Serialize()
		{
			using (var memoryStream = new MemoryStream())
			{
				using (var writer = new BinaryWriter(memoryStream))
				{
					writer.Write(last);
					writer.Write(ValidData);
					writer.Write(ID);
					writer.Write(length);
					writer.Write(Data);
					writer.Write(remote);
				}

				return memoryStream.ToArray();
			}
		}
	}
}
