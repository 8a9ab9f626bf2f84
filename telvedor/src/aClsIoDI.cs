/*
 * Serves as the base for digital inputs: it fixes IsAnalog to false, and subclasses only add their
 * display names.
 */
using telvedor.PF.Mk5_Source;

namespace telvedor
{
    /// <summary>
    /// Digital Inputs
    /// </summary>
    public abstract class aClsIoDI : aClsIo
    {
        public override bool IsAnalog { get { return false; } }

        public aClsIoDI(aClsMk5Source _Mk5Src)
            : base(_Mk5Src)
        {}
    }
}
