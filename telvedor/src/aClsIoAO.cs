using telvedor.PF.Mk5_Source;

namespace telvedor
{
    /// <summary>
    /// Base class for Analog Outputs
    /// </summary>
    public abstract class aClsIoAO : aClsIo
    {
        /// <summary>
        /// Every analog output reports true. There is no factory here, unlike analog inputs.
        /// </summary>
        public override bool IsAnalog { get { return true; } }

        public aClsIoAO(aClsMk5Source _Mk5Src)
            : base(_Mk5Src)
        {        }
    }
}
