/*
 * Names the 10A digital output; IsAnalog false and all other behaviour are inherited from
 * aClsIoDO.
 */
using telvedor.PF.Mk5_Source;

namespace telvedor
{
    /// <summary>
    /// 10A DOs
    /// </summary>
    public class ClsIoDO10A : aClsIoDO
    {
        public override string NodeName { get { return "10A Digital Output"; } }

        public ClsIoDO10A(aClsMk5Source _Mk5Src)
            : base(_Mk5Src)
        {}
    }
}
