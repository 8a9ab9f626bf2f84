/*
 * Groups the PT-type analog inputs under aClsIoAI and makes each subclass supply its own NodeName.
 */
using telvedor.PF.Mk5_Source;

namespace telvedor
{
    /// <summary>
    /// Base PT1000, PT100/1000
    /// </summary>
    public abstract class aClsIoPt : aClsIoAI
    {
        /// <summary>
        /// Re-declared abstract so each PT input class must give its own display name.
        /// </summary>
        public abstract override string NodeName {get;}

        public aClsIoPt(aClsMk5Source _Mk5Src)
            : base(_Mk5Src)
        {}
    }
}
