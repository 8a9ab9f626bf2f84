/*
 * Names the 0.7A digital output; it adds nothing else, taking IsAnalog false and the rest from
 * aClsIoDO.
 */
using telvedor.PF.Mk5_Source;

namespace telvedor
{
    /// <summary>
    /// 0,7 A Digital Output
    /// </summary>
    public class ClsIoDO700mA : aClsIoDO
    {
        public override string NodeName { get { return "0.7A Digital Output"; } }

        public ClsIoDO700mA(aClsMk5Source mk5Source)
            : base(mk5Source)
        {
        }
    }
}
