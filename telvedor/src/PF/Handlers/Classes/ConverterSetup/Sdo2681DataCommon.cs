/*
 * Base for converter setup SDO data. It holds the SDO and resolves each field by name through the
 * SDO indexer on every property read. Status, converter type and device type are shared, while
 * subclasses supply the fields whose names differ by version.
 */
using telvedor.PF.Handlers.Classes.Sdo;

namespace telvedor.PF.Handlers.Classes.ConverterSetup
{
    public abstract class Sdo2681DataCommon : IConverterSetupSdoData
    {
        protected readonly ClsSdo Sdo;
        public abstract aClsField SequenceNumber { get; }

        protected Sdo2681DataCommon(ClsSdo sdo)
        {
            Sdo = sdo;
        }
        public aClsField Status => Sdo["Status"];
        public aClsField ConverterType => Sdo["Converter Type"];
        public abstract aClsField DriveCurrentReadOut { get; }
        public abstract aClsField DriveTemperatureReadOut { get; }
        public aClsField DeviceType => Sdo["Device Type",false];
    }
}
