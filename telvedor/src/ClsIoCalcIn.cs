/*
 * Names the calculated input channel as a direct aClsIo that reports itself analog, without the
 * aClsIoAI base-function table.
 */
using telvedor.PF.Mk5_Source;

namespace telvedor
{
    /// <summary>
    /// Calculated Inputs
    /// </summary>
    public class ClsIoCalcIn : aClsIo
    {
        public override string NodeName { get { return "Calculated Input"; } }

        public override bool IsAnalog { get { return true; } }

        public ClsIoCalcIn(aClsMk5Source _Mk5Src)
            : base(_Mk5Src)
        {}

    }
}
