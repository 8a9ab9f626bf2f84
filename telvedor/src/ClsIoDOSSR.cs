/*
 * Names the SSR digital output; IsAnalog false and all other behaviour are inherited from
 * aClsIoDO.
 */
using telvedor.PF.Mk5_Source;

namespace telvedor
{
    /// <summary>
    /// SSR DOs
    /// </summary>
    public class ClsIoDOSSR : aClsIoDO
    {
        public override string NodeName { get { return "SSR Digital Output"; } }

        public ClsIoDOSSR(aClsMk5Source _Mk5Src)
            : base(_Mk5Src)
        {}
    }
}
