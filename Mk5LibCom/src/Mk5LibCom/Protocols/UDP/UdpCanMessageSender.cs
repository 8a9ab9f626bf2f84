/*
 * Sends a CAN payload or a packed COB record to a controller as a question message through the
 * injected UDP Mk5 message sender and returns the reply. A null return means no reply came; the
 * byte overload also returns an empty array when the reply has an error code of 128 or nothing
 * after its header.
 */
using obritia.be.Mk5LibCom;
using obritia.be.Mk5msg;
using Mk5LibCom.CAN1;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Mk5LibCom.Protocols.UDP
{
	public class UdpCanMessageSender : IUdpCanMessageSender
	{
		private readonly IUdpMk5MessageSender mk5MessageSender;

		public UdpCanMessageSender(IUdpMk5MessageSender udpMk5MessageSender)
		{
			this.mk5MessageSender = udpMk5MessageSender;
		}

		public async Task<byte[]> SendCANDataAsync(IPEndPoint controllerEndPoint, IPEndPoint networkcardEndPoint, byte[] payload, eACFunc acfunction, ushort parameter1)
		{
			var msg = new Mk5UdpMessage();

			// The sender's sequence number is read and incremented for each message, so every
			// request gets a new number.
			msg.SetDataHeader(ePsiFunc.Question, mk5MessageSender.SequenceNumber++, acfunction, 0, parameter1);
			msg.AddData(payload);

			var response = await mk5MessageSender.SendReceiveDataAsync(controllerEndPoint, networkcardEndPoint, msg);

			if (response == null)
			{
				return null;
			}

			if ((response.ACErrorCode == 128) || (response.RawData.Length <= 5))
			{
				return new byte[0];
			}

			// Byte 4 of the reply holds the payload length; e.g. with RawData[4] = 3, bytes 5 to 7
			// are returned, and Take stops early if fewer bytes arrived.
			return response.RawData.Skip(5).Take(response.RawData[4]).ToArray();
		}

		public async Task<PackedCOBRecord> SendCANDataAsync(IPEndPoint controllerEndPoint, IPEndPoint networkcardEndPoint, PackedCOBRecord packedCOB, eACFunc acfunction, ushort parameter1)
		{
			var msg = new Mk5UdpMessage();

			msg.SetDataHeader(ePsiFunc.Question, mk5MessageSender.SequenceNumber++, acfunction, 0, parameter1);
			msg.AddData(packedCOB.Serialize());

			var response = await mk5MessageSender.SendReceiveDataAsync(controllerEndPoint, networkcardEndPoint, msg);

			if (response == null || response.RawData.Length <= 5)
			{
				// Not a CAN Device or network connection timeout

				return null;
			}

			// The whole reply, header included, is parsed as a packed COB record.
			return new PackedCOBRecord(response.RawData);
		}
	}
}
