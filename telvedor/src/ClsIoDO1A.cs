/*
 * Names the 1A digital output; IsAnalog false and all other behaviour are inherited from aClsIoDO.
 */
using telvedor.PF.Mk5_Source;

namespace telvedor
{
    /// <summary>
    /// 1A DOs
    /// </summary>
    public class ClsIoDO1A : aClsIoDO
    {
        public override string NodeName { get { return "1A Digital Output"; } }

        public ClsIoDO1A(aClsMk5Source mk5Source)
            : base(mk5Source)
        {
        }
    }
}
