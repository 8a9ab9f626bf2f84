/*
 * Check location codes grouped by hundreds: the 1 to 7 group, then 100s, 200s, 300, 400s, 500,
 * 600, 700 and 800. A new location belongs in its program's hundred block, so codes from different
 * programs never collide.
 */
namespace telvedor
{
    public enum eCheckLocation
    {
        Speci5Start = 1,
        Speci5OpenDb = 2,
        Speci5ULCont = 3,
        Speci5ULCount = 4,
        Speci5DLCount = 5,
        Speci5LicUpdate = 6,
        Speci5DLCont = 7,
        Modi5Start = 100,
        Modi5Connect = 101,
        Modi5Open = 102,
        Modi5Download = 103,
        Modi5Save = 104,
        Modi5LicUpdate = 105,
        Magni5Start = 200,
        Magni5Connect = 201,
        Magni5LicUpdate = 202,
        MkVSimulatorStart = 300,
        PdpStart = 400,
        PdpOpenDb = 401,
        PdpLicUpdate = 402,
        PdpDLCont = 403,
        WizAirStart = 500,
        EsTunerStart = 600,
        LinuxSupportToolStart = 700,
        EventViewerStart = 800
    }
}
