/*
 * Holds one PSS entry read from an SDO and a list that groups such entries under one SDO index.
 * The constructor takes the MPL number and the text from the SDO's parent function, and the
 * sub-index from the SDO's own offset.
 */
using obritia.be.Mk5msg;
using telvedor;
using System;
using System.Collections.Generic;

namespace obritia.be.Mk5LibCom
{
    public class ClsLogPss
    {
        public ushort Status;

        public ushort MplNumber { get; private set; }

        public byte SubIndex { get; private set; }

        public string Text { get; private set; }

        public ClsLogPss(ClsSdo sdoPSS)
        {
            if (sdoPSS == null)
            {
                throw new ArgumentNullException(nameof(sdoPSS));
            }

            // The cast throws InvalidCastException if the parent function is not an aClsFuncPSS,
            // so only SDOs owned by a PSS function can be passed in.
            var pssFunction = (aClsFuncPSS)sdoPSS.ParentFunction;

            // The cast keeps only the low 16 bits of the 64-bit reference value.
            MplNumber = (ushort)pssFunction.InputReference.Int64Value; 
            // Sub-indices are one-based, so an Indexoffset of 0 gives SubIndex 1.
            SubIndex = (byte)(sdoPSS.Indexoffset + 1);
            Text = sdoPSS.ParentFunction.Text;
        }

        public string Trigger { get; set; }
    }

    public class ClsLogPssList : List<ClsLogPss> 
    { 
        public ushort SdoIndex { get; private set; }
        public ClsLogPssList(int index)
        {
            // An int index above 65535 is cut down to its low 16 bits.
            SdoIndex = (ushort)index;
        }
    }
}
