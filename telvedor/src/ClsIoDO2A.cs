/*
 * Names the 2A digital output; it adds nothing else, taking IsAnalog false and the rest from
 * aClsIoDO.
 */
using telvedor.PF.Mk5_Source;

namespace telvedor
{
    /// <summary>
    /// 2A Digital Output
    /// </summary>
    public class ClsIoDO2A : aClsIoDO
    {
        public override string NodeName { get { return "2A Digital Output"; } }

        public ClsIoDO2A(aClsMk5Source mk5Source)
            : base(mk5Source)
        {
        }
    }
}
