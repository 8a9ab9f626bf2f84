/*
 * Names the transmitter output channel; IsAnalog true and all other behaviour come from aClsIoAO.
 */
using telvedor.PF.Mk5_Source;

namespace telvedor
{
    /// <summary>
    /// Transmitter Outputs
    /// </summary>
    public class ClsIoTransmitterOut : aClsIoAO
    {
        public override string NodeName {get { return "Transmitter Output";}}

        public ClsIoTransmitterOut(aClsMk5Source _Mk5Src)
            : base(_Mk5Src)
        {
        }
    }
}
