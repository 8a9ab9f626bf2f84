/*
 * Names the plain digital input; IsAnalog false and all other behaviour come from aClsIoDI.
 */
using telvedor.PF.Mk5_Source;

namespace telvedor
{
    public class ClsIoDI : aClsIoDI
    {
        public override string NodeName {get {return "Digital Input";}}

        public ClsIoDI(aClsMk5Source _Mk5Src) 
            : base(_Mk5Src)
        {}
    }
}
