/*
 * Picks the converter setup field layout from the SDO definition version, so callers read fields
 * without knowing the version-specific names.
 */
using telvedor.PF.Handlers.Classes.ConverterSetup;
using telvedor.PF.Handlers.Classes.Sdo;

namespace telvedor.PF.Handlers.Sdo.ConverterSetup
{
    public class ConvertSetupSdoHandler
    {
        public IConverterSetupSdoData GetConverterSetupData(ClsSdo sdo)
        {
            // Lower bound inclusive, upper exclusive: for example, 9000 and 9099 get the v9000
            // layout, while 9100 or 8999 fall back to the default.
            if (sdo.SdoDef.Version >= 9000 && sdo.SdoDef.Version < 9100)
            {
                return new Sdo2681Datav9000(sdo);
            }
            else
            {
                return new Sdo2681Data(sdo);
            }
        }

    }
}
