/*
 * Serves as the base for digital outputs: it fixes IsAnalog to false and makes every subclass
 * supply its own NodeName.
 */
using telvedor.PF.Mk5_Source;

namespace telvedor
{
    /// <summary>
    /// Base DOs
    /// </summary>
    public abstract class aClsIoDO : aClsIo
    {
        /// <summary>
        /// Re-declared abstract so each output class must give its own display name.
        /// </summary>
        public abstract override string NodeName{get;}

        public override bool IsAnalog { get { return false; } }
        public aClsIoDO(aClsMk5Source _Mk5Src)
            : base(_Mk5Src)
        {}
    }
}
