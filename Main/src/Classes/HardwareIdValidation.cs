using System;
using telvedor;
using telvedor.Common.Trukendoos;

namespace Main.Classes
{
    /// <summary>
    /// What a hardware id (sector 0 of a controller, the master module code of a configuration)
    /// tells. The ids name their controller: "GRAPH" a graphic one, "STD" a standard one, "SWIPE" or
    /// "TOUCH" an Mk5s display controller, and a trailing "4G" the fourth-generation hardware,
    /// whose operating systems carry "4G" in their number too.
    /// </summary>
    public static class HardwareIdValidation
    {
        /// <summary>The truc that lets a configuration go into a controller of other hardware.</summary>
        public const string AnyHardwareTruc = "Download_Any_HW_ID";

        public static bool CanDownloadIn(string dbHardwareId, string controllerHardwareId, ITrukendoos troekendoosService)
        {
            return string.Equals(dbHardwareId?.Trim(), controllerHardwareId?.Trim(), StringComparison.OrdinalIgnoreCase)
                || troekendoosService.IsTrucEnabled(AnyHardwareTruc);
        }

        public static bool NeedsWarningOld3GOSin4GController(string osNumber, string controllerHardwareId)
        {
            return Is4G(controllerHardwareId) && !Names(osNumber, "4G");
        }

        public static bool IsGraphic(string hardwareId) => Names(hardwareId, "GRAPH");

        public static bool IsStandard(string hardwareId) => Names(hardwareId, "STD");

        public static bool IsSwipeController(string hardwareId) => Names(hardwareId, "SWIPE");

        public static eControllerType GetControllerType(string hardwareId)
        {
            return IsSwipeController(hardwareId) || Names(hardwareId, "TOUCH") ? eControllerType.Mk5s : eControllerType.Mk5;
        }

        private static bool Is4G(string hardwareId) => hardwareId?.Trim().EndsWith("4G", StringComparison.OrdinalIgnoreCase) == true;

        private static bool Names(string id, string part) => id?.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
    }
}
