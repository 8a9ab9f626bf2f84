/*
 * Sends three manual write requests through one shared UDP sender, all to index 0x3400 subindex
 * 0x02, differing only in the data byte: the given id to start, 0xFF to confirm, 0 to stop. Each
 * method reports success only when an answer arrives and its records are usable.
 */
using System.Threading.Tasks;
using obritia.be.Mk5LibCom;
using obritia.be.Mk5msg;

namespace Mk5LibCom.Commands
{
    public class ManualRelaisTestCommands
    {
        private Mk5UdpSender udpSender;

        public ManualRelaisTestCommands(Mk5UdpSender mk5UdpSender)
        {
            this.udpSender = mk5UdpSender;
        }

        public async Task<bool> StartRelaisTest(int id)
        {
            // The unchecked cast keeps only the low byte, so an id of 300 sends 44; ids 255 and 0
            // send the same bytes as ConfirmRelaisTest and StopRelaisTest.
            Mk5UdpMessage answer = await udpSender.CreateMessageAndSendAsync(ePsiFunc.Question, eACFunc.write, 0x3400, 0x02, 0, 0, (byte)id, 10);

            return answer != null && answer.RecordsAreUsable;
        }

        public async Task<bool> ConfirmRelaisTest()
        {
            Mk5UdpMessage answer = await udpSender.CreateMessageAndSendAsync(ePsiFunc.Question, eACFunc.write, 0x3400, 0x02, 0, 0, 0xFF, 10);
            return answer != null && answer.RecordsAreUsable;
        }

        public async Task<bool> StopRelaisTest()
        {
            Mk5UdpMessage answer = await udpSender.CreateMessageAndSendAsync(ePsiFunc.Question, eACFunc.write, 0x3400, 0x02, 0, 0, 0, 10);

            return answer != null && answer.RecordsAreUsable;
        }
    }
}
