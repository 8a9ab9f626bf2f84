/*
 * Names the PT1000 input, filling the NodeName that aClsIoPt requires, and uses the aClsIoAI
 * CreateBF table unchanged.
 */
using telvedor.PF.Mk5_Source;

namespace telvedor
{
    /// <summary>
    /// PT1000 Input
    /// </summary>
    public class ClsIoPt1000In : aClsIoPt
    {

        public override string NodeName
        {
            get { return "PT1000 Input"; }
        }

        public ClsIoPt1000In(aClsMk5Source _Mk5Src)
            : base(_Mk5Src)
        {}
    }
}
