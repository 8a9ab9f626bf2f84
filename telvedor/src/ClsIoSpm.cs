/*
 * Declares the SPM channel as a direct aClsIo that reports itself analog, without the aClsIoAI
 * base-function table.
 */
using telvedor.PF.Mk5_Source;

namespace telvedor
{
    /// <summary>
    /// Scale Position Monitoring
    /// </summary>
    public class ClsIoSPM : aClsIo
    {
        public override bool IsAnalog { get { return true; } }
        public override string NodeName { get { return "SPM"; } }

        public ClsIoSPM(aClsMk5Source _Mk5Src)
            : base(_Mk5Src)
        {}

    }
}
