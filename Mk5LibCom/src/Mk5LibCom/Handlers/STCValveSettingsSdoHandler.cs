/*
 * Reads STC valve settings from a device through UDP SDO requests. Seven SDO indexes each describe
 * one valve; the handler counts the active ones in one batched request, or reads a single valve's
 * homing time, step range, status, CAN address or LSS values. For index 0x27EB the application's
 * settings version, loaded through dc5 for the passport's application number, decides whether the
 * status is checked and whether a CAN address is read. Missing or unusable answers give 0, false
 * or an empty list instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using obritia.be.Mk5LibCom;
using obritia.be.Mk5msg;
using telvedor.Helpers;
using telvedor.Ixnera;

namespace Mk5LibCom.Handlers{
    public class STCValveSettingsSdoHandler : ISTCValveSdoHandler
    {
        private readonly ClsDc5 dc5;
        private readonly Mk5Passport passport;
        private readonly Mk5UdpSender sender;

        /// <summary>
        /// Builds a new list on every access.
        /// </summary>
        public List<ushort> Sdos => new() { 0x27EB, 0x2928, 0x2929, 0x292a, 0x292b, 0x292c, 0x292d };
        
        public STCValveSettingsSdoHandler(ClsDc5 dc5, Mk5UdpSender sender, Mk5Passport passport)
        {
            this.dc5 = dc5;
            this.passport = passport;
            this.sender = sender;
        }
        
        public async Task<int> GetActiveSTCValvesAsync()
        {
            // Subindex 27 is 0x1b, the status subindex that GetStatus looks for, so one request of
            // 7 × 2 = 14 records answers both presence and status.
            var question = PrepareQuestion(Sdos, new List<byte>() {1, 27});
            var answer = await sender.SendReceiveDataAsync(question);
            var activeSTCValves = 0;
            foreach (var sdo in Sdos)
            {
                // A valve counts only if its subindex 1 record came back; an old 0x27EB then
                // counts as active without its status being examined.
                if (ContainsData(answer, sdo) == false)
                    continue;

                if (GetStatus(answer, sdo))
                    activeSTCValves++;
            }

            return activeSTCValves;
        }

        private bool ContainsData(Mk5UdpMessage? answer, UInt16 sdoIndex) => answer?.RecordsAreUsable == true
            && answer.Records.FirstOrDefault(record => record.wIndex == sdoIndex && record.SubIndex == 0x1) != null;

        public async Task<byte> GetHomingTimeAsync(ushort sdoIndex)
        {
            var answer = await sender.ReadSubIndexAsync(sdoIndex, 0x1);
            if (answer?.RecordsAreUsable == true)
                return (byte)(answer.Records[0].byteValues[3] / 3);

            return 0;
        }

        public async Task<ushort> GetFullStepRangeAsync(ushort sdoIndex)
        {
            var answer = await sender.ReadSubIndexAsync(sdoIndex, 0x2);
            if (answer?.RecordsAreUsable == true)
                return answer.Records[0].UInt16DataLeft;

            return 0;
        }

        public async Task<bool> GetStatusAsync(ushort sdoIndex)
        {
            var answer = await sender.ReadSubIndexAsync(sdoIndex, 0x1b);
            return GetStatus(answer, sdoIndex);
        }

        public bool GetStatus(Mk5UdpMessage? answer, ushort sdoIndex)
        {
            if (answer == null)
                return false;

            // Only 0x27EB can skip the check; with a settings version below 3 it reports active
            // whenever an answer object exists.
            if (SkipStatusCheck(sdoIndex))
                return true;
            
            if (answer.RecordsAreUsable)
            {
                Mk5SDORecord? sdoRecord = answer.Records.FirstOrDefault(
                    record => record.wIndex == sdoIndex && record.SubIndex == 0x1b);
                return GetStatus(sdoRecord);
            }
                
            return false;
        }

        /// <summary>
        /// Byte 2 of the status record carries the flag; a missing record counts as inactive.
        /// </summary>
        private bool GetStatus(Mk5SDORecord? sdoRecord) => sdoRecord != null && sdoRecord.byteValues[2] != 0;

        /// <summary>
        /// For versions of the 0x27EB SDO below 3 the status check is skipped.
        /// </summary>
        private bool SkipStatusCheck(ushort sdoIndex)
        {
            if (sdoIndex != 0x27EB) return false;
            var stcSdoVersion = dc5.LoadApplication(passport.Appnumber)
                .GenSettings.FirstOrDefault(x => x.SdoDef.Index == 0x27EB);
            if (stcSdoVersion == null) return false;
            return stcSdoVersion.SdoVersion < 3;
        }

        public async Task<byte> GetCanAddressAsync(ushort sdoIndex)
        {
            // Defaults: 0x06 for 0x27EB, 0x7f for the others; a read value of 0 becomes 0x7f too.
            // For 0x27EB at settings version 4 nothing is read and 0x06 is returned.
            var canAddress = sdoIndex == 0x27EB ? (byte)0x06 : (byte)0x7f;
            if (ContainsCanId(sdoIndex))
            {
                var answer = await sender.ReadSubIndexAsync(sdoIndex, 40);
                if (answer?.RecordsAreUsable == true)
                    canAddress = answer.Records[0].byteValues[0];
            }
            if (canAddress == 0)
                return 0x7f;

            return canAddress;
        }

        private bool ContainsCanId(ushort sdoIndex)
        {
            // Every index except 0x27EB is read; 0x27EB needs a settings entry with version 6 or
            // higher.
            if (sdoIndex != 0x27EB) return true;
            var stcSdoVersion = dc5.LoadApplication(passport.Appnumber)
                .GenSettings.FirstOrDefault(x => x.SdoDef.Index == 0x27EB);
            return stcSdoVersion != null && stcSdoVersion.SdoVersion > 5;
        }

        public async Task<List<uint>> GetLssAsync(ushort sdoIndex)
        {
            // All four subindexes go in one request; values are added in this order, but missing
            // records are skipped, so the list can be shorter and positions shift.
            var subIndexes = new List<byte>() { 36, 37, 38, 39 };
            var question = PrepareQuestion(new List<ushort>() { sdoIndex }, subIndexes);
            var lssInfo = new List<uint>();
            var answer = await sender.SendReceiveDataAsync(question);
            if (answer != null && answer.RecordsAreUsable)
            {
                foreach (var subIndex in subIndexes)
                {
                    var sdoRecord = answer.Records.FirstOrDefault(record => record.wIndex == sdoIndex && record.SubIndex == subIndex);
                    if (sdoRecord != null)
                        lssInfo.Add(sdoRecord.UInt32Data);
                }
            }

            return lssInfo;
        }

        private Mk5UdpMessage PrepareQuestion(List<ushort> sdoIndexes, List<byte> subIndexes)
        {
            var question = new Mk5UdpMessage();
            // The header's record count is the product of both list sizes, e.g. 1 × 4 = 4 for
            // GetLssAsync; records are added grouped by SDO index in the nested order below.
            question.SetDataHeader(ePsiFunc.Question, sender.SequenceNumber, eACFunc.read, 0, (ushort)(sdoIndexes.Count * subIndexes.Count), 0);

            foreach (var sdoIndex in sdoIndexes)
            {
                foreach (var subIndex in subIndexes)
                {
                    question.Add(sdoIndex, subIndex);
                }
            }

            return question;
        }
    }
}
