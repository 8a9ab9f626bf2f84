/*
 * Master module codes: 9 is unused, Mk5_Gateway is 99, and None is 255, the top of a byte.
 */
namespace telvedor.Ixnera
{
    public enum eMasterModule {
        Mk5s_TouchNoIO      = 0,
        Mk5_Standard        = 1,
        Mk5_Graphic         = 2,
        Mk5_GraphicPlus     = 3,
        Mk5_DIN             = 4,
        Mk5_StandardPlus    = 5,
        Mk5s_Swipe          = 6,
        Mk5s_Touch          = 7,
        Mk5s_SwipePlus      = 8,
        Mk5s_TouchSSR      = 10,
        Mk5_Gateway         = 99,
        None                = 255 
    }
}
