/*
 * Names the digital input carried over CAN; all behaviour, including IsAnalog false, comes from
 * aClsIoDI unchanged.
 */
using telvedor.PF.Mk5_Source;

namespace telvedor
{
    /// <summary>
    /// CAN Digital Input
    /// </summary>
    public class ClsIoDICAN : aClsIoDI
    {
        public override string NodeName { get { return "Digital CAN Input"; } }

        public ClsIoDICAN(aClsMk5Source _Mk5Src) 
            : base(_Mk5Src)
        {}
    }
}
