/*
 * Parses an LSS frame into a command byte and seven data bytes, lets Update write values from an
 * LSSDataRecord into those data bytes according to the command, and Serialize rebuilds the frame
 * from the command byte and Data.
 */
using System;
using System.IO;
using System.Linq;

namespace Mk5LibCom.CAN1
{
	public class Mk5LSSRecord
	{
		public LSSCommandSpecifiers CommandSpecifier { get; }
		public byte[] Data { get; set; }

		public Mk5LSSRecord(System.Collections.Generic.IEnumerable<byte> data)
		{
			using (var memoryStream = new MemoryStream(data.ToArray()))
			using (var reader = new BinaryReader(memoryStream))
			{
				CommandSpecifier = (LSSCommandSpecifiers)reader.ReadByte();
				// An 8-byte input yields 7 data bytes; a shorter input yields a shorter Data
				// array.
				Data = reader.ReadBytes(7);
			}
		}

		public void Update(DataRecord dataRecord)
		{
			if (dataRecord is LSSDataRecord lssRecord)
			{
				switch (CommandSpecifier)
				{
					case LSSCommandSpecifiers.GetNodeID:
						break;
					case LSSCommandSpecifiers.VendorID:
						// GetBytes gives 4 bytes in machine byte order, written to Data[0..3];
						// CopyTo throws if Data is shorter than 4.
						BitConverter.GetBytes(lssRecord.VendorId).CopyTo(Data, 0);
						break;
					case LSSCommandSpecifiers.ProductCode:
						BitConverter.GetBytes(lssRecord.ProductCode).CopyTo(Data, 0);
						break;
					case LSSCommandSpecifiers.SoftwareVersion:
						BitConverter.GetBytes(lssRecord.RevisionNr).CopyTo(Data, 0);
						break;
					case LSSCommandSpecifiers.SerialNumber:
						BitConverter.GetBytes(lssRecord.SerialNr).CopyTo(Data, 0);
						break;
					case LSSCommandSpecifiers.SetNodeID:
					case LSSCommandSpecifiers.PreopNode:
						// Fills in the sensor address only when the request carries 0 as node ID,
						// e.g. Data[0]=0 with SensorAddress 5 becomes 5, while Data[0]=7 stays 7.
						if (Data.Length >= 1 && Data[0] == 0)
						{
							Data[0] = lssRecord.SensorAddress;
						}
						break;
				}
			}

		}

		public byte[] Serialize()
		{
			using (var memoryStream = new MemoryStream())
			{
				using (var writer = new BinaryWriter(memoryStream))
				{
					writer.Write((byte)CommandSpecifier);
					writer.Write(Data);
				}

				return memoryStream.ToArray();
			}
		}
	}
}
