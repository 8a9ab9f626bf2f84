/*
 * Talks to an Mk5 controller over UDP through the injected client: each request is built as an
 * Mk5UdpMessage stamped with the shared SequenceNumber, sent by SendReceiveDataAsync and answered
 * with a parsed reply message. Most methods go through CreateMessageAndSendAsync, which turns send
 * failures into null, while GetSdoStreamAsync builds its own multi-record message and lets
 * exceptions through. Status, commands and retain saving read or write subindexes of index 0x3400.
 * The state-changing helpers combine SendCommandAsync with GetStatusAsync polls spaced by
 * one-second delays and bounded by NumberOf1secLoops.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using obritia.be.Mk5LibCom;
using obritia.be.Mk5msg;

namespace Mk5LibCom.Protocols.UDP
{
    public class UdpMk5MessageSender : IUdpMk5MessageSender
    {
        /// <summary>
        /// Progress callback: MakePreOperativeAsync and WaitOnAliveAsync pass it a countdown or a
        /// bracketed status name together with false, and a null value just skips reporting.
        /// </summary>
        public Action<string, bool> UpdatingMessage {  get; set; }
        /// <summary>
        /// Every message built takes the current value and advances it by one, wrapping from 65535
        /// to 0 in the default unchecked context; concurrent calls on one instance share this
        /// counter.
        /// </summary>
        public ushort SequenceNumber { get; set; }
        /// <summary>
        /// Bounds the polling loops, each pass waiting about one second, so the default 20 means
        /// about 20 s plus request time in WaitOnStatusAsync. IsControllerDownloadableAsync steps
        /// by 2 and so polls at most 10 times.
        /// </summary>
        public int NumberOf1secLoops { get; set; } = 20;
        /// <summary>
        /// Does the actual exchange of raw bytes; all traffic of this class passes through it in
        /// SendReceiveDataAsync.
        /// </summary>
        private IUdpClientWrapper udpClient;
        public UdpMk5MessageSender(IUdpClientWrapper client) 
        { 
            udpClient = client; 
        }

        /// <summary>
        /// BitConverter yields machine-order bytes, so on a little-endian host 0x11223344 gives b =
        /// {44,33,22,11}, and the record receives 0x11, 0x22, 0x33, 0x44, most significant byte
        /// first. Success means a reply arrived with usable records.
        /// </summary>
        public async Task<bool> WriteSubIndexAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint, ushort index, byte subindex, uint value)
        {
            var b = BitConverter.GetBytes(value);
            var UdpAnswer = await CreateMessageAndSendAsync(controllerEndPoint,
                                                            networkCardEndPoint,
                                                            ePsiFunc.Question,
                                                            eACFunc.write,
                                                            index,
                                                            subindex,
                                                            b[3],
                                                            b[2],
                                                            b[1],
                                                            b[0]);
            return UdpAnswer != null && UdpAnswer.RecordsAreUsable;
        }
        /// <summary>
        /// Requests connectivity entries 1 to 5 one at a time through the eight-argument overload,
        /// so the entry number becomes the first payload byte. Entries with no reply or a non-zero
        /// ACErrorCode are skipped, so the list holds 0 to 5 strings in entry order.
        /// </summary>
        public async Task<IEnumerable<string>> GetConnectivityInformationAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint)
        {
            var result = new List<string>();
            for (byte i = 1; i < 6; i++)
            {
                var connectionInfo = await CreateMessageAndSendAsync(controllerEndPoint,
                                                                    networkCardEndPoint,
                                                                    ePsiFunc.Question,
                                                                    eACFunc.GetConnectivityInfo,
                                                                    0,
                                                                    0x00,
                                                                    0x00,
                                                                    i);
                
                if (connectionInfo != null && connectionInfo.ACErrorCode == 0)
                {
                    result.Add(connectionInfo.StringData);
                }
            }

            return result;
        }
        /// <summary>
        /// Sends a read carrying an all-zero value and hands back the raw reply, or null on any
        /// failure, for the caller to decode.
        /// </summary>
        public async Task<Mk5UdpMessage> ReadSubIndexAsync(IPEndPoint controllerEndPoint,
                                                          IPEndPoint networkCardEndPoint,
                                                          ushort index,
                                                          byte subindex)
        {
            return  await CreateMessageAndSendAsync(controllerEndPoint,
                                                    networkCardEndPoint,
                                                    ePsiFunc.Question,
                                                    eACFunc.read,
                                                    index,
                                                    subindex,
                                                    0x00, 0x00, 0x00, 0x00);
        }
        /// <summary>
        /// Builds a one-action message with a bare four-byte payload and no index or subindex, then
        /// sends it; any exception from building or sending is printed and yields null.
        /// </summary>
        public async Task<Mk5UdpMessage> CreateMessageAndSendAsync(IPEndPoint controllerEndPoint,
                                                                  IPEndPoint networkCardEndPoint,
                                                                  ePsiFunc PSIfunctioncode,
                                                                  eACFunc functioncode,
                                                                  byte b3,
                                                                  byte b2,
                                                                  byte b1,
                                                                  byte b0)
        {
            var mk5msg = new Mk5UdpMessage();
            try
            {
                // The post-increment runs during argument evaluation, so the header gets the
                // current number and the property advances even if SetDataHeader then throws.
                mk5msg.SetDataHeader(PSIfunctioncode, 
                                    SequenceNumber++, 
                                    functioncode, 
                                    0, 
                                    (byte)1, 
                                    0);

                // Bytes go in reverse parameter order, so (b3..b0) = (0,0,0,5) gives the payload
                // {5,0,0,0}.
                mk5msg.AddData(new byte[] { b0, b1, b2, b3 });
                return await SendUDPCommandAsync(controllerEndPoint, 
                                                networkCardEndPoint, 
                                                mk5msg);
            }
            catch (Exception Ex)
            {
                Console.WriteLine(Ex.ToString());
            }
            return null;
        }
        /// <summary>
        /// Builds a single index/subindex record with four value bytes, the third Add argument
        /// fixed at zero, and sends it. Ten arguments select this overload and eight select the
        /// other one.
        /// </summary>
        public async Task<Mk5UdpMessage> CreateMessageAndSendAsync(IPEndPoint controllerEndPoint,
                                                                  IPEndPoint networkCardEndPoint,
                                                                  ePsiFunc PSIfunctioncode,
                                                                  eACFunc functioncode,
                                                                  ushort windex,
                                                                  byte wsubindex,
                                                                  byte b3,
                                                                  byte b2,
                                                                  byte b1,
                                                                  byte b0)
        {
            var mk5msg = new Mk5UdpMessage();
            try
            {
                mk5msg.SetDataHeader(
                    PSIfunctioncode,
                    SequenceNumber,
                    functioncode,
                    0,
                     1,//one action with one index
                    0);

                mk5msg.Add(windex, wsubindex, 0x00, b3, b2, b1, b0);

                // Advanced only after header and record were built, so a throw in SetDataHeader or
                // Add leaves the number unchanged, unlike the other overload.
                SequenceNumber++;
                return await SendUDPCommandAsync(controllerEndPoint, networkCardEndPoint, mk5msg);
            }
            catch (Exception Ex)
            {
                Console.WriteLine(Ex.ToString());
                return null;
            }
        }
        /// <summary>
        /// SendReceiveDataAsync rethrows, so this is where the CreateMessageAndSendAsync paths turn
        /// any send error into a printed message and a null reply.
        /// </summary>
        private async Task<Mk5UdpMessage> SendUDPCommandAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint, Mk5UdpMessage mk5msg)
        {
            try
            {
                return await SendReceiveDataAsync(controllerEndPoint, networkCardEndPoint, mk5msg);
            }
            catch (Exception Ex)
            {
                Console.WriteLine(Ex.ToString());
            }
            return null;
        }
        /// <summary>
        /// Reads nrOfSubIndexes consecutive subindexes of one index in a single message, with the
        /// record count in the header and a function code cast from 0xE0F0. It returns the first
        /// four bytes of each reply record concatenated, e.g. 3 records give a 12-byte stream.
        /// </summary>
        public async Task<MemoryStream> GetSdoStreamAsync(IPEndPoint controllerEndPoint,
                                              IPEndPoint networkcardEndPoint,
                                              ushort index,
                                              byte startSubIndex,
                                              byte nrOfSubIndexes)
        {
            var mk5msg = new Mk5UdpMessage();
            mk5msg.SetDataHeader(
                (ePsiFunc)0xE0F0,
                SequenceNumber++,
                eACFunc.read,
                0,
                nrOfSubIndexes,
                0);

            // Subindexes wrap within byte range, so start 250 with count 10 requests 250–255 and
            // then 0–3; a count of 0 adds no records.
            for (byte i = 0; i < nrOfSubIndexes; i++)
            {
                mk5msg.Add(index, (byte)(i + startSubIndex), 0x00, 0x00, 0x00, 0x00, 0x00);
            }

            // There is no try/catch here, so exceptions from SendReceiveDataAsync reach the
            // caller, while a missing reply or missing records give null.
            var udpAnswer = await SendReceiveDataAsync(controllerEndPoint, 
                                                       networkcardEndPoint,
                                                       mk5msg);

            if (udpAnswer == null || udpAnswer.Records == null)
                return null;

            var mStream = new MemoryStream();
            for (int i = 0; i < udpAnswer.Records.Count; i++)
            {
                // Records are written in reply order, and MemoryStream.Write throws if a record's
                // byteValues holds fewer than four bytes.
                mStream.Write(udpAnswer.Records[i].byteValues, 0, 4);
            }
            // Rewound so the caller, who receives the stream, reads from its start.
            mStream.Position = 0;
            return mStream;
        }

        /// <summary>
        /// Requests the controller clock with an empty payload; null covers no reply, a non-zero
        /// ACErrorCode or a zero UInt16Data.
        /// </summary>
        public async Task<DateTime?> GetClockAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint)
        {
            var UdpAnswer = await CreateMessageAndSendAsync(controllerEndPoint, 
                                                            networkCardEndPoint, 
                                                            ePsiFunc.Question, 
                                                            eACFunc.GetClock, 
                                                            0,
                                                            0x00, 
                                                            0x00, 
                                                            0x00, 
                                                            0x00, 
                                                            0x00);
            if (UdpAnswer != null && UdpAnswer.ACErrorCode == 0)
            {
                if (UdpAnswer.Records[0].UInt16Data > 0)
                {
                    // UInt32Data is taken as seconds after the Unix epoch, e.g. 3600 gives one
                    // hour past it, and the resulting DateTime has Kind Unspecified.
                    var dt = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                    return dt.AddSeconds(UdpAnswer.Records[0].UInt32Data);
                }
            }

            return null;
        }
        /// <summary>
        /// Returns the expansions string and also echoes it to the console; null when there is no
        /// reply, the error code is non-zero or no string came back.
        /// </summary>
        public async Task<string> GetExpansionsXmlAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint)
        {
            var UdpAnswer = await CreateMessageAndSendAsync(controllerEndPoint, 
                                                            networkCardEndPoint, 
                                                            ePsiFunc.Question, 
                                                            eACFunc.GetExpansionsXML, 
                                                            0,
                                                            0x00, 
                                                            0x00, 
                                                            0x00, 
                                                            0x00, 
                                                            0x00);
            if (UdpAnswer != null && 
                UdpAnswer.ACErrorCode == 0 && 
                UdpAnswer.StringData != null)
            {
                Console.WriteLine("Data from expansions : ");
                Console.WriteLine(UdpAnswer.StringData);
                return UdpAnswer.StringData;
            }

            return null;
        }

        /// <summary>
        /// Status is byte 1 of subindex 0x01 of index 0x3400, and the state-machine helpers below
        /// all rely on this read; an unusable reply maps to StatusUnavailable.
        /// </summary>
        public async Task<eMk5MainLoop> GetStatusAsync(IPEndPoint controllerEndPoint,
                                                       IPEndPoint networkCardEndPoint)
        {
            var UdpAnswer = await ReadSubIndexAsync(controllerEndPoint, 
                                                   networkCardEndPoint, 
                                                   0x3400, 0x01);
            if (UdpAnswer == null || !UdpAnswer.RecordsAreUsable)
            {
                return eMk5MainLoop.StatusUnavailable;
            }

            // A byte matching no named member is still cast and returned as that numeric value.
            return (eMk5MainLoop)UdpAnswer.Records[0].byteValues[1];
        }

        /// <summary>
        /// Prefers subindex 0x04, whose two 16-bit halves give CodeX and CodeY. If that read fails
        /// or holds a 32-bit zero, it falls back to byte 0 of subindex 0x01 with CodeY 0. If the
        /// fallback also fails, it returns a default Mk5MainLoopInfo.
        /// </summary>
        public async Task<Mk5MainLoopInfo> GetStatusMainLoopInfoAsync(IPEndPoint controllerEndPoint,
                                                                      IPEndPoint networkCardEndPoint)
        {
            var UdpAnswer = await ReadSubIndexAsync(controllerEndPoint,
                                                   networkCardEndPoint,
                                                   0x3400, 0x04);

            if (UdpAnswer == null || !UdpAnswer.RecordsAreUsable)
            {
                UdpAnswer = await ReadSubIndexAsync(controllerEndPoint,
                                                    networkCardEndPoint,
                                                    0x3400, 0x01);                
                if (UdpAnswer == null || !UdpAnswer.RecordsAreUsable)
                {
                    return new Mk5MainLoopInfo();
                }
                return new Mk5MainLoopInfo
                {
                    CodeX = UdpAnswer.Records[0].byteValues[0],
                    CodeY = 0
                };
            }

            if (UdpAnswer.Records[0].UInt32Data == 0)
            {
                var UdpAnswer2 = await ReadSubIndexAsync(controllerEndPoint,
                                                        networkCardEndPoint,
                                                        0x3400, 0x01);
                if (UdpAnswer2 == null || !UdpAnswer2.RecordsAreUsable)
                {
                    return new Mk5MainLoopInfo();
                }
                return new Mk5MainLoopInfo
                {
                    CodeX = UdpAnswer2.Records[0].byteValues[0],
                    CodeY = 0
                };
            }
            return new Mk5MainLoopInfo
            {
                CodeX = UdpAnswer.Records[0].UInt16DataLeft,
                CodeY = UdpAnswer.Records[0].UInt16Data
            };
        }

        /// <summary>
        /// Every status except StatusUnavailable and Operative counts as downloadable at once. For
        /// those two it polls subindex 0x03 and answers true when byte 1 of a usable reply is 1.
        /// </summary>
        public async Task<bool> IsControllerDownloadableAsync(IPEndPoint controllerEndPoint,
                                                              IPEndPoint networkCardEndPoint)
        {
            var status = await GetStatusAsync(controllerEndPoint, networkCardEndPoint);
            switch (status)
            {
                case eMk5MainLoop.StatusUnavailable:
                case eMk5MainLoop.Operative:
                    {
                        var UdpResult = await ReadSubIndexAsync(controllerEndPoint,
                                                               networkCardEndPoint,
                                                               0x3400, 0x03);
                        // Only a missing first reply ends the check early; later missing replies
                        // keep the loop going.
                        if (UdpResult == null)
                        {
                            return false;
                        }
                        int i = 0;
                        // The null-conditional makes a null reply count as unusable, so it is
                        // retried rather than ending the loop.
                        while (i < NumberOf1secLoops && UdpResult?.RecordsAreUsable != true)
                        {
                            UdpResult = await ReadSubIndexAsync(controllerEndPoint,
                                                               networkCardEndPoint,
                                                               0x3400, 0x03);
                            await Task.Delay(1000);
                            i += 2;
                        }
                        return UdpResult != null && UdpResult.RecordsAreUsable && UdpResult.Records[0].byteValues[1] == 1;
                    }
                default:
                    return true;
            }
        }

        /// <summary>
        /// Tests the low four bits of byte 2 of subindex 0x01: all zero means local control, e.g.
        /// 0x30 gives true and 0x31 false. Null when the status can't be read.
        /// </summary>
        public async Task<bool?> IsLocalControlAsync(IPEndPoint controllerEndPoint,
                                                     IPEndPoint networkCardEndPoint)
        {
            var UdpAnswer = await ReadSubIndexAsync(controllerEndPoint,
                                                   networkCardEndPoint,
                                                   0x3400, 0x01);

            if (UdpAnswer != null && UdpAnswer.RecordsAreUsable && UdpAnswer.Records[0].byteValues != null)
            {
                return (UdpAnswer.Records[0].byteValues[2] & 15) == 0;
            }
            return null;
        }

        /// <summary>
        /// Only Inoperative, PreOperative and PreInoperative lead to commands; any other status
        /// just returns whether a fresh read shows Operative. Success always comes from a final
        /// status read.
        /// </summary>
        public async Task<bool> MakeOperativeAsync(IPEndPoint controllerEndPoint,
                                                  IPEndPoint networkCardEndPoint,
                                                  bool checkCurrentStatus = true)
        {
            var currentStatus = await GetStatusAsync(controllerEndPoint,
                                                    networkCardEndPoint);
            // checkCurrentStatus matters only when the first read already shows Operative. With
            // true, the switch's fresh re-read decides; with false, it skips to the checks below,
            // which send nothing while the status stays Operative.
            if (checkCurrentStatus || currentStatus != eMk5MainLoop.Operative)
            {
                switch (currentStatus)
                {
                    case eMk5MainLoop.Inoperative:
                    case eMk5MainLoop.PreOperative:
                    case eMk5MainLoop.PreInoperative:
                        break;
                    default:
                        return await GetStatusAsync(controllerEndPoint, networkCardEndPoint) == eMk5MainLoop.Operative;
                }
            }
            // From PreOperative, QuitPreOp is tried first and its result ignored. MakeOp below
            // runs only if the controller still isn't Operative, and it is the only command sent
            // from the other two states.
            if (currentStatus == eMk5MainLoop.PreOperative) //Because still not sure this is feasible
            {
                await SendCommandAndWaitOnAsync(controllerEndPoint,
                                                networkCardEndPoint,
                                                eMk5Cmd.QuitPreOp,
                                                eMk5MainLoop.Operative);
            }
            if (await GetStatusAsync(controllerEndPoint, networkCardEndPoint) != eMk5MainLoop.Operative)
            {
                await SendCommandAndWaitOnAsync(controllerEndPoint,
                                                networkCardEndPoint,
                                                eMk5Cmd.MakeOp,
                                                eMk5MainLoop.Operative);
            }
            return await GetStatusAsync(controllerEndPoint, networkCardEndPoint) == eMk5MainLoop.Operative;
        }
        /// <summary>
        /// From Operative it first commands Inoperative and, once that is reached, jumps via goto
        /// into the Inoperative handling. PreOperative is already a success, and any other starting
        /// status fails.
        /// </summary>
        public async Task<bool> MakePreOperativeAsync(IPEndPoint controllerEndPoint,
                                                     IPEndPoint networkCardEndPoint)
        {
            var currentStatus = await GetStatusAsync(controllerEndPoint, networkCardEndPoint);
            switch (currentStatus)
            {
                case eMk5MainLoop.Operative:
                    if (await SendCommandAndWaitOnAsync(controllerEndPoint,
                                                       networkCardEndPoint,
                                                       eMk5Cmd.MakeInOp,
                                                       eMk5MainLoop.Inoperative) == eMk5MainLoop.Inoperative)
                    {
                        goto case eMk5MainLoop.Inoperative;
                    }
                    return false;
                case eMk5MainLoop.Inoperative:
                    // Up to NumberOf1secLoops attempts, each resending MakePreOp, reporting the
                    // remaining count (20 down to 1 by default) and reading the status.
                    // ConfiguringFailed ends with false, PreOperative with true, and anything else
                    // waits a second and retries.
                    for (int i = NumberOf1secLoops; i > 0; i--)
                    {
                        await SendCommandAsync(controllerEndPoint,
                                               networkCardEndPoint,
                                               eMk5Cmd.MakePreOp);
                        UpdatingMessage?.Invoke($" {i}", false);
                        currentStatus = await GetStatusAsync(controllerEndPoint,
                                                           networkCardEndPoint);
                        switch (currentStatus)
                        {
                            case eMk5MainLoop.Configuring:
                                await Task.Delay(1000);
                                break;
                            case eMk5MainLoop.ConfiguringFailed:
                                return false;
                            case eMk5MainLoop.PreOperative:
                                return true;
                            default:
                                await Task.Delay(1000);
                                break;
                        }

                    }
                    // One more read after the last attempt, so a late transition still counts as
                    // success.
                    return await GetStatusAsync(controllerEndPoint, networkCardEndPoint) == eMk5MainLoop.PreOperative;
                case eMk5MainLoop.PreOperative:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Starts a retain save by writing 1 to subindex 0x1B of index 0x3400 and succeeds only
        /// when the polled status becomes Saved.
        /// </summary>
        public async Task<bool> SaveRetainControllerAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint)
        {
            var status = RetainSavingStatus.Busy;
            var UdpAnswer = await CreateMessageAndSendAsync(controllerEndPoint,
                                    networkCardEndPoint,
                                    ePsiFunc.Question,
                                    eACFunc.write,
                                    0x3400,
                                    0x1B,
                                    0x00,
                                    0x00,
                                    0x00,
                                    0x01);
            if (UdpAnswer == null || !UdpAnswer.RecordsAreUsable)
            {
                return false;
            }
            var waitedMs = 0;
            // At most 20 polls (10000 ms in 500 ms steps). Any non-Busy status also ends the loop,
            // including the Failed that an unreadable reply produces.
            while (status == RetainSavingStatus.Busy && waitedMs < 10000)
            {
                // ConfigureAwait(false) lets the rest of this method resume without the captured
                // synchronisation context.
                await Task.Delay(500).ConfigureAwait(false);                
                waitedMs += 500;
                status = await GetRetainSavingStatusAsync(controllerEndPoint, networkCardEndPoint);
            }

            return status == RetainSavingStatus.Saved;   
        }

        public async Task<bool> SetClockAsync(IPEndPoint controllerEndPoint, IPEndPoint networkCardEndPoint, uint EpochTime)
        {
            var b = BitConverter.GetBytes(EpochTime);

            var UdpAnswer = await CreateMessageAndSendAsync(controllerEndPoint, 
                                                            networkCardEndPoint, 
                                                            ePsiFunc.Question, 
                                                            eACFunc.SetClock, 
                                                            0,
                                                            0x00, 
                                                            b[3], 
                                                            b[2], 
                                                            b[1], 
                                                            b[0]);

            if(UdpAnswer == null || 
               UdpAnswer.ACErrorCode != 0)
            {
                return false;
            }
            // A reply time more than 60 above the sent time counts as failure, e.g. sent 1000 with
            // 1030 returned passes, while 1070 fails.
            if(UdpAnswer.Records[0].UInt32Data - EpochTime > 60)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the status once per second, up to NumberOf1secLoops times, and returns the first
        /// status other than StatusUnavailable, or StatusUnavailable on timeout.
        /// </summary>
        public async Task<eMk5MainLoop> WaitOnAliveAsync(IPEndPoint controllerEndPoint,
                                                        IPEndPoint networkCardEndPoint)
        {
            // Starting from the cast of -1 makes the first read be reported by name unless it
            // equals that value; after that, an unchanged status reports the countdown instead.
            var prevStatus = (eMk5MainLoop)(-1);
            for (int i = NumberOf1secLoops; i > 0; i--)
            {
                await Task.Delay(1000);

                var currentStatus = await GetStatusAsync(controllerEndPoint, networkCardEndPoint);
                if (currentStatus == prevStatus)
                {
                    UpdatingMessage?.Invoke($" {i}", false);
                }
                else
                {
                    UpdatingMessage?.Invoke($" [{currentStatus}]", false);
                    prevStatus = currentStatus;
                }
                if (currentStatus != eMk5MainLoop.StatusUnavailable)
                {
                    return currentStatus;
                }
            }

            return eMk5MainLoop.StatusUnavailable;
        }

        /// <summary>
        /// Polls subindex 0x03 until byte 0 reads 1, which returns true. The loop has no count
        /// limit and ends only on that byte or on a null or unusable reply, the last two giving
        /// false.
        /// </summary>
        public async Task<bool> WaitOnEndRelaysTestAsync(IPEndPoint controllerEndPoint,
                                                        IPEndPoint networkCardEndPoint)
        {
            var UdpResult = await ReadSubIndexAsync(controllerEndPoint,
                                                    networkCardEndPoint,
                                                    0x3400, 0x03);

            // The lambda captures the variable, so each call checks the latest reply, and it is
            // only called after the null and usability checks.
            Func<bool> CheckOk = () => UdpResult.Records[0].byteValues[0] == 1;

            while (UdpResult != null && UdpResult.RecordsAreUsable && !CheckOk())
            {
                UdpResult = await ReadSubIndexAsync(controllerEndPoint,
                                                   networkCardEndPoint,
                                                   0x3400, 0x03);
                await Task.Delay(1000);
            }

            return UdpResult != null && UdpResult.RecordsAreUsable && CheckOk();
        }

        /// <summary>
        /// Returns as soon as the status equals waiton or one of three failure states. Timeout and
        /// cancellation both return StatusUnavailable, so callers can't tell them apart.
        /// </summary>
        public async Task<eMk5MainLoop> WaitOnStatusAsync(IPEndPoint controllerEndPoint,
                                                         IPEndPoint networkCardEndPoint,
                                                         eMk5MainLoop waiton,
                                                         CancellationToken cancellationToken)
        {
            for (int i = 0; i < NumberOf1secLoops; i++)
            {
                var status = await GetStatusAsync(controllerEndPoint, networkCardEndPoint);
                if (status == waiton ||
                    status == eMk5MainLoop.ConfiguringFailed ||
                    status == eMk5MainLoop.PreInoperativeFailed ||
                    status == eMk5MainLoop.StartupFailed)
                {
                    return status;
                }
                // The token is checked only after the delay and isn't passed to Task.Delay, so
                // cancellation acts up to a second late and never before the first read.
                await Task.Delay(1000);
                if (cancellationToken.IsCancellationRequested)
                {
                    return eMk5MainLoop.StatusUnavailable;
                }
            }
            return eMk5MainLoop.StatusUnavailable;
        }

        /// <summary>
        /// Unlike SendCommandAndWaitOnAsync, the command is resent before every status read, and
        /// its send result is ignored.
        /// </summary>
        public async Task<eMk5MainLoop> SendCommandContinuouslyAndWaitOnAsync(IPEndPoint controllerEndPoint,
                                                                             IPEndPoint networkCardEndPoint,
                                                                             eMk5Cmd command,
                                                                             eMk5MainLoop waiton)
        {
            for (int i = 0; i < NumberOf1secLoops; i++)
            {
                await SendCommandAsync(controllerEndPoint, networkCardEndPoint, command);
                var status = await GetStatusAsync(controllerEndPoint, networkCardEndPoint);
                if (status == waiton ||
                    status == eMk5MainLoop.ConfiguringFailed ||
                    status == eMk5MainLoop.PreInoperativeFailed ||
                    status == eMk5MainLoop.StartupFailed)
                {
                    return status;
                }
                await Task.Delay(1000);
            }
            return eMk5MainLoop.StatusUnavailable;
        }

        public async Task<eMk5MainLoop> SendCommandAndWaitOnAsync(IPEndPoint controllerEndPoint,
                                                                  IPEndPoint networkCardEndPoint,
                                                                  eMk5Cmd command, eMk5MainLoop waiton,
                                                                  CancellationToken cancellationToken = default)
        {
            // Waits only when the write came back with usable records; otherwise it returns
            // StatusUnavailable without polling.
            if (await SendCommandAsync(controllerEndPoint, networkCardEndPoint, command))
            {
                return await WaitOnStatusAsync(controllerEndPoint,
                                               networkCardEndPoint,
                                               waiton, cancellationToken);
            }
            return eMk5MainLoop.StatusUnavailable;
        }

        /// <summary>
        /// Commands are writes to subindex 0x02 of index 0x3400 with the command in the b0
        /// position; true means a reply with usable records, not that the state changed.
        /// </summary>
        public async Task<bool> SendCommandAsync(IPEndPoint controllerEndPoint,
                                                 IPEndPoint networkCardEndPoint,
                                                 eMk5Cmd command)
        {
            var UdpAnswer = await CreateMessageAndSendAsync(controllerEndPoint,
                                                            networkCardEndPoint,
                                                            ePsiFunc.Question,
                                                            eACFunc.write,
                                                            0x3400,
                                                            0x02,
                                                            0x00,
                                                            0x00,
                                                            0x00,
                                                            (byte)command);
            return UdpAnswer != null && UdpAnswer.RecordsAreUsable;
        }

        private async Task<RetainSavingStatus> GetRetainSavingStatusAsync(IPEndPoint controllerEndPoint,
                                                      IPEndPoint networkCardEndPoint)
        {
            // Defaults to Failed when the read fails, which stops the polling loop in
            // SaveRetainControllerAsync.
            var result = RetainSavingStatus.Failed;
            var UdpAnswer = await ReadSubIndexAsync(controllerEndPoint,
                                                   networkCardEndPoint,
                                                   0x3400, 0x1B);
            if (UdpAnswer != null && UdpAnswer.RecordsAreUsable)
            {
                result = (RetainSavingStatus)UdpAnswer.Records[0].byteValues[0];
            }
            return result;
        }
        /// <summary>
        /// Splits the question into query streams, exchanges each with the client and merges the
        /// accepted replies. A reply is accepted only when its 16-bit value at offset 2, in machine
        /// byte order, equals the question's WSequenceNumber. Null or mismatched replies are
        /// dropped silently, so the merge may get fewer parts than were sent.
        /// </summary>
        public async Task<Mk5UdpMessage> SendReceiveDataAsync(IPEndPoint controllerEndPoint,
                                                                IPEndPoint networkcardEndPoint,
                                                                Mk5UdpMessage question)
        {
            try
            {
                var results = new List<Mk5UdpMessage>();
                var querystreams = Mk5UdpMessageHelpers.SplitInStreamsOf100Queries(question);
                foreach (var querystream in querystreams)
                {
                    var result = new Mk5UdpMessage();
                    var answer = await udpClient.SendReceiveDataAsync(controllerEndPoint,
                                                                        networkcardEndPoint,
                                                                        querystream);
                    // BitConverter.ToUInt16 throws on a reply shorter than four bytes, and that
                    // exception reaches the rethrow below.
                    if (answer != null && BitConverter.ToUInt16(answer, 2) == question.WSequenceNumber)
                    {
                        // Each accepted reply is copied into a fresh message's stream and parsed
                        // by ReadData before being collected.
                        result.mStream.Write(answer, 0, answer.Length);
                        result.ReadData();
                        results.Add(result);
                    }
                }
                return Mk5UdpMessageHelpers.MergeMessages(results);
            }
            catch
            {
                // Rethrows with the original stack trace: SendUDPCommandAsync catches it,
                // GetSdoStreamAsync does not.
                throw;
            }
        }
    }
}
