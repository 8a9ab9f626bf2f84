/*
 * Analog input IO type whose only own behaviour is reporting "Analog Input" as its node name.
 */
namespace telvedor.PF.Analog_Inputs
{
    public class ClsIoExternalDeviceAnalogIn : aClsIoAI
    {
        public override string NodeName => "Analog Input";

        public ClsIoExternalDeviceAnalogIn(aClsMk5Source mk5Src) : base(mk5Src)
        {
        }
    }
}
