using telvedor.PF.Mk5_Source;

namespace telvedor
{
    /// <summary>
    /// implements Analog Inputs for Fit Channels
    /// </summary>
    public class ClsIoFitChannel : aClsIo
    {
        /// <summary>
        /// Reported as analog without inheriting from aClsIoAI, so CreateBF is not available.
        /// </summary>
        public override bool IsAnalog { get { return true; } }
        public override string NodeName { get { return "FIT Channel"; } }
        /// <summary>
        /// constructor
        /// </summary>
        public ClsIoFitChannel(aClsMk5Source mk5Src)
            : base( mk5Src)
        {}
    }
}
