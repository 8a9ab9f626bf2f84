/*
 * Declares the stepper motor channel as a direct aClsIo that reports itself analog, without the
 * aClsIoAI base-function table.
 */
using telvedor.PF.Mk5_Source;

namespace telvedor
{
    /// <summary>
    /// Stepper Motor
    /// </summary>
    public class ClsIoStepperMotor : aClsIo
    {
        public override bool IsAnalog { get { return true; } }
        public override string NodeName { get { return "Stepper Motor"; } }

        public ClsIoStepperMotor(aClsMk5Source _Mk5Src)
            : base(_Mk5Src)
        {}
    }
}
