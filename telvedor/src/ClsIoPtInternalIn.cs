/*
 * Names the "Internal NTC" input; it inherits the aClsIoPt grouping and the aClsIoAI base-function
 * table without changes.
 */
using telvedor.PF.Mk5_Source;

namespace telvedor
{
    /// <summary>
    /// Internal NTC Input
    /// </summary>
    public class ClsIoPtInternalIn : aClsIoPt
    {

        public override string NodeName
        {
            get { return "Internal NTC"; }
        }

        public ClsIoPtInternalIn(aClsMk5Source _Mk5Src)
            : base(_Mk5Src)
        {}
    }
}
