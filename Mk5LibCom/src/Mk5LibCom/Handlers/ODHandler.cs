/*
 * Turns the stream held for one sector of a set of download blocks into an OD SectorStruct by
 * writing its bytes to a temporary file, loading that file through GetOdFromfile and deleting it.
 */
using System;
using System.IO;
using obritia.be.Mk5LibCom;
using static obritia.be.Mk5LibCom.Mk5FtpSender;
using telvedor;

namespace Mk5LibCom.Handlers
{
    public class ODHandler
    {
        public static SectorStruct GetOdData(downloadBlocks downloadblocks, sectorTypes sectortype)
        {
            var tmpPath = Path.Combine(Cte.TempPath, "OdData.od");
            var sectorStream = GetStream(downloadblocks, sectortype);

            // The temp file always has the same name, so each call overwrites the previous one.
            File.WriteAllBytes(tmpPath, Convert2.ToByteArray(sectorStream));
            var odStruct = GetOdFromfile("OdData.od", false, null);
            File.Delete(tmpPath);
            return odStruct;
        }

        public static Stream GetStream(downloadBlocks downloadblocks, sectorTypes sectortype)
        {
            // Fails with a message naming the sector type when the block is missing or has no
            // stream.
            if (!downloadblocks.block.ContainsKey(sectortype))
                throw new Exception($"Download block does not contain sector type {sectortype}");

            if (downloadblocks.block[sectortype].stream == null)
                throw new Exception($"Download block for sector type {sectortype} does not contain a stream");

            return downloadblocks.block[sectortype].stream;
        }
    }
}
