/*
 * Names the transmitter input; it keeps the aClsIoAI CreateBF table unchanged and reports IsAnalog
 * true.
 */
using telvedor.PF.Mk5_Source;
using telvedor.sql;

namespace telvedor
{
    /// <summary>
    /// Transmitter Inputs
    /// </summary>
    public class ClsIoTransmitterIn : aClsIoAI
    {
        public override string NodeName {get { return "Transmitter Input";}}

        public ClsIoTransmitterIn(aClsMk5Source _Mk5Src)
            : base(_Mk5Src)
        {        }   
    }
}
