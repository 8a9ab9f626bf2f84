/*
 * Names the 16A digital output; IsAnalog false and all other behaviour are inherited from
 * aClsIoDO.
 */
using telvedor.PF.Mk5_Source;

namespace telvedor
{
    /// <summary>
    /// 16A DOs
    /// </summary>
    public class ClsIoDO16A : aClsIoDO
    {
        public override string NodeName { get { return "16A Digital Output"; } }

        public ClsIoDO16A(aClsMk5Source _Mk5Src)
            : base(_Mk5Src)
        { }
    }
}
