/*
 * Integer constants grouped in a struct that holds no instance fields.
 */
namespace Mk5LibCom.COP
{
    public struct COPFileName
    {
        public const int Swipe = 16007;
        public const int Touch3G = 15067;
        public const int Touch4G = 21048;
        public const int Touch3GUpdatedCOP_Touch4G = 21113;
    }
}
