/*
 * Names the PT100/1000 input, filling the NodeName that aClsIoPt requires, and uses the aClsIoAI
 * CreateBF table unchanged.
 */
using telvedor.PF.Mk5_Source;

namespace telvedor
{
    /// <summary>
    /// PT100/1000 Input
    /// </summary>
    public class ClsIoPt100_1000In: aClsIoPt
    {
        public override string NodeName
        {
            get { return "PT100/1000 Input"; }
        }

        public ClsIoPt100_1000In(aClsMk5Source _Mk5Src)
            : base(_Mk5Src)
        {}
    }
}
