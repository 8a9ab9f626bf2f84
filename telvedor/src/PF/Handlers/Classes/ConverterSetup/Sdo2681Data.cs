/*
 * Field layout for SDO definition versions outside 9000 to 9099, using the longer non-v9000 names
 * for the sequence number and readout status fields.
 */
namespace telvedor.PF.Handlers.Classes.ConverterSetup
{
    public class Sdo2681Data : Sdo2681DataCommon
    {
        public Sdo2681Data(ClsSdo sdo) : base(sdo)
        {
        }

        public override aClsField SequenceNumber => Sdo["Device Type Sequence Number", false];
        public override aClsField DriveCurrentReadOut => Sdo["Current Readout Status"];
        public override aClsField DriveTemperatureReadOut => Sdo["Temperature Readout Status",false];
    }
}
