/*
 * Field layout used for SDO definition versions 9000 to 9099, with shorter field names for the
 * sequence number and the current and temperature readouts.
 */
namespace telvedor.PF.Handlers.Classes.ConverterSetup
{
    public class Sdo2681Datav9000 : Sdo2681DataCommon
    {
        public Sdo2681Datav9000(ClsSdo sdo) : base(sdo)
        {
        }

        public override aClsField SequenceNumber => Sdo["Sequence Number", false];

        public override aClsField DriveCurrentReadOut => Sdo["Current Readout"];

        public override aClsField DriveTemperatureReadOut => Sdo["Temperature Readout"];
    }
}
