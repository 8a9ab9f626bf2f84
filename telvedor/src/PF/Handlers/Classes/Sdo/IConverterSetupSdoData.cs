/*
 * Exposes the converter setup fields as read-only aClsField properties.
 */
using telvedor.PF.Handlers.Classes.Sdo;

namespace telvedor.PF.Handlers.Classes.Sdo
{
    public interface IConverterSetupSdoData
    {
        aClsField Status { get; }
        aClsField SequenceNumber { get; }
        aClsField ConverterType { get; }
        aClsField DeviceType { get; }
        aClsField DriveCurrentReadOut { get; }
        aClsField DriveTemperatureReadOut { get; }
    }
}
