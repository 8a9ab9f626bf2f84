/*
 * Names the digital STO input; IsAnalog false and all other behaviour come from aClsIoDI.
 */
using telvedor.PF.Mk5_Source;

namespace telvedor
{
    public class ClsIoDISTO : aClsIoDI
    {
        public override string NodeName { get { return "Digital Input STO"; } }

        public ClsIoDISTO(aClsMk5Source _Mk5Src) 
            : base(_Mk5Src)
        {}
    }
}
