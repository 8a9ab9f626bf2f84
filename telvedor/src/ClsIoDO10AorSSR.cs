/*
 * Names the combined 10A/SSR digital output; all behaviour, including IsAnalog false, comes from
 * aClsIoDO, and nothing here uses the extra namespaces.
 */
using telvedor.sql;
using telvedor.PF.Mk5_Source;
using telvedor.PF.Base_Functions;

namespace telvedor
{
    /// <summary>
    /// 10A/SSR DOs
    /// </summary>
    public class ClsIoDO10AorSSR : aClsIoDO
    {
        public override string NodeName { get { return "10A/SSR Digital Output"; } }

        public ClsIoDO10AorSSR(aClsMk5Source _Mk5Src)
            : base(_Mk5Src)
        {}
    }
}
