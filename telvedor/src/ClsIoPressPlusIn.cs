/*
 * Names the Pressure+ input; it keeps the aClsIoAI CreateBF table unchanged and reports IsAnalog
 * true.
 */
using telvedor.PF.Mk5_Source;
using telvedor.sql;

namespace telvedor
{
    /// <summary>
    /// Pressure+ Inputs
    /// </summary>
    public class ClsIoPressPlusIn : aClsIoAI
    {
        public override string NodeName {get {return "Pressure+ Input";}}

        public ClsIoPressPlusIn(aClsMk5Source _Mk5Src)
            : base(_Mk5Src)
        {        }
    }
}
