/*
 * Data records take the bytes of one SDO reply in Update, which decodes them as an Mk5SDORecord
 * and stores the value in a property chosen by the object index, and Reset clears those values and
 * the timeout flag.
 */
using obritia.be.Mk5msg;

namespace Mk5LibCom.CAN1
{
	public abstract class DataRecord
	{
		public byte SensorAddress { get; set; }

		public bool TimeOut { get; set; }

		public abstract void Update(byte[] sdoData);

		public abstract void Reset();
	}

	public class LSSDataRecord : DataRecord
	{
		public uint ProductCode { get; set; }

		public uint SerialNr { get; set; }

		public uint RevisionNr { get; set; }

		public uint VendorId { get; set; }


		public override void Update(byte[] sdoData)
		{
			var sdo = new Mk5SDORecord(sdoData);
			// Only object 0x1018 is used, and only its sub-indices 1 to 4; any other index or
			// sub-index leaves the record unchanged.
			if (sdo.wIndex == 0x1018)
			{
				switch (sdo.SubIndex)
				{
					case 1:
						VendorId = sdo.UInt32Data;
						break;
					case 2:
						ProductCode = sdo.UInt32Data;
						break;
					case 3:
						RevisionNr = sdo.UInt32Data;
						break;
					case 4:
						SerialNr = sdo.UInt32Data;
						break;
				}
			}
		}

		public override void Reset()
		{
			VendorId = RevisionNr = SerialNr = ProductCode = 0;
			TimeOut = false;
		}
	}

	public class InfoDataRecord : DataRecord
	{
		public byte MeasurePoint { get; set; }
		public int MPL { get; set; }
		public int Unit { get; set; }
		public int Digits { get; set; }

		public int SyncMode { get; set; }

		public override void Update(byte[] sdoData)
		{
			var sdo = new Mk5SDORecord(sdoData);

			// Each listed index fills one property; unlisted indices are ignored.
			switch (sdo.wIndex)
			{
				case 0x2011:
					MPL = sdo.Int32Data;
					break;
				case 0x6131:
					Unit = sdo.Int32Data;
					break;
				case 0x6132:
					Digits = sdo.Int32Data;
					break;
				case 0x1800:
					SyncMode = sdo.Int32Data;
					break;
			}
		}
		public override void Reset()
		{
			// Reset leaves SensorAddress and MeasurePoint as they are.
			Digits = SyncMode = 0;
			Unit = MPL = 0;
			TimeOut = false;
		}
	}
}
