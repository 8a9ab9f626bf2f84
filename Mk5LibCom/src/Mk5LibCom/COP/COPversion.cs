/*
 * Decides whether a controller's COP firmware needs updating. It reads the installed COP version
 * from the controller after a connection check, uses that version's major number to pick the
 * newest version for that controller type from the application settings, and compares the two. The
 * settings are reloaded on every read, so values saved elsewhere are picked up. ReloadSettings
 * writes the settings back and forces the Touch3G-update entry to one fixed version before saving.
 */
using obritia.be.Mk5LibCom;
using telvedor;
using Mk5LibCom;
using Mk5LibCom.Properties;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Mk5LibCom.COP
{
    public static class COPVersion
    {
        /// <summary>
        /// These numbers are matched against the Major part of the version read from the
        /// controller.
        /// </summary>
        private const int Mk5S_Swipe = 16007;
        private const int Mk5S_Touch = 15067;
        private const int Mk5S_Touch4G = 21048;
        private const int Touch3G_update_for_Touch4G = 21113;

        public static System.Version SwipeCopVersion
        {
            get
            {
                // Reload rereads the stored settings first, so each call returns the value saved
                // most recently rather than a cached one.
                Properties.Settings.Default.Reload();
                return Core5Funcs.CreateVersion(Properties.Settings.Default.COPVersionSwipe);
            }
        }
        public static System.Version Touch3GCopVersion
        {
            get
            {
                Properties.Settings.Default.Reload();
                return Core5Funcs.CreateVersion(Properties.Settings.Default.COPVersionTouch3G);
            }
        }
        public static System.Version Touch4GCopVersion
        {
            get
            {
                Properties.Settings.Default.Reload();
                return Core5Funcs.CreateVersion(Properties.Settings.Default.COPVersionTouch4G);
            }
        }
        /// <summary>
        /// because the Discrete firmware for touch_3G controllers used the same COP version as those for Touch_4G Controllers, we have to update them
        /// </summary>
        public static System.Version Touch3GUpdateCopVersion_Touch4G
        {
            get
            {
                Properties.Settings.Default.Reload();
                return Core5Funcs.CreateVersion(Properties.Settings.Default.COPVersionTouch3GUpdate_Touch4G);
            }
        }
        /// <summary>
        /// Three of the four major numbers share the Touch loader file; only the Swipe major maps
        /// to its own file.
        /// </summary>
        public static readonly Dictionary<int, string> COPFileNameToLdrFile = new Dictionary<int, string>()
        {
            {Mk5S_Touch,"Mk5S_Touch.ldr" },
            {Mk5S_Touch4G,"Mk5S_Touch.ldr" },
            {Touch3G_update_for_Touch4G,"Mk5S_Touch.ldr" },
            {Mk5S_Swipe,"Mk5S_Swipe.ldr" }
        };
        /// <summary>
        /// An unknown major returns Version 0.0, which COPVersionUpdatedRequired reports as a
        /// fault.
        /// </summary>
        public static System.Version GetLatestCOPVersion(int majorVersion)
        {
            switch (majorVersion)
            {
                case Mk5S_Swipe:
                    return SwipeCopVersion;
                case Mk5S_Touch:
                    return Touch3GCopVersion;
                case Mk5S_Touch4G:
                    return Touch4GCopVersion;
                case Touch3G_update_for_Touch4G:
                    return Touch3GUpdateCopVersion_Touch4G;// touch4g id with touch3g version
                default:
                    return new System.Version();
            }
        }

        /// <summary>
        /// Returns Fault if the connection check fails and NotRequired if the controller reports
        /// Version 0.0, meaning no COP was found; otherwise it returns success with the version
        /// read.
        /// </summary>
        public static (bool succes, System.Version result, COPUpdate update, string message) GetCOPVersionFromController(Form owner, string ipAddress, string ipNetworkCard)
        {
            if (!FrmConnectingController.CheckConnection(owner, ipAddress, ipNetworkCard))
            {
                return (false, new System.Version(), COPUpdate.Fault, "Can't readout cop version\n\rPlease try again or check connection");
            }

            var version = Mk5FtpSender.GetVersion().ReadCOPVersion();
            // Version overloads ==, so this compares values: true only when the version read is
            // 0.0.
            if (version == new System.Version())
            {
                string message = "COP not found\n\rCan only update COP for Mk5s controllers";
                return (false, version, COPUpdate.NotRequired, message);
            }
            return (true, version, COPUpdate.None, "");
        }
        public static void ReloadSettings()
        {
            Properties.Settings.Default.COPVersionSwipe = Properties.Settings.Default.COPVersionSwipe;
            Properties.Settings.Default.COPVersionTouch3G = Properties.Settings.Default.COPVersionTouch3G;
            Properties.Settings.Default.COPVersionTouch4G = Properties.Settings.Default.COPVersionTouch4G;
            Properties.Settings.Default.COPVersionTouch3GUpdate_Touch4G = Properties.Settings.Default.COPVersionTouch3GUpdate_Touch4G;
            // If the stored value differs, it is replaced with 21113.1.6.0, whose major equals
            // Touch3G_update_for_Touch4G, and Save then persists it along with the other entries.
            if (Properties.Settings.Default.COPVersionTouch3GUpdate_Touch4G != "21113.1.6.0")
            {
                Properties.Settings.Default.COPVersionTouch3GUpdate_Touch4G = "21113.1.6.0";
            }
            Properties.Settings.Default.Save();
        }

        public static (COPUpdate update, System.Version copVersion, string message) COPVersionUpdatedRequired(Form owner, string ipAddress, string ipNetworkCard)
        {
            var (succeeded, currentVersion, updateReason, message) = GetCOPVersionFromController(owner, ipAddress, ipNetworkCard);

            if (!succeeded)
            {
                return (updateReason, new System.Version(), message);
            }

            // The latest version is chosen by the controller's own major number, e.g. a reading of
            // 16007.2.1.0 is compared with SwipeCopVersion.
            var latestVersion = GetLatestCOPVersion(currentVersion.Major);
            if (latestVersion == new System.Version())
            {
                return (COPUpdate.Fault, latestVersion, "incorrect COP Version");
            }

            // Compares major, minor, build and revision in turn: current 21048.1.6.0 against
            // latest 21048.1.5.0 gives NotRequired, while 21048.1.4.0 falls through to Required.
            if (currentVersion.CompareTo(latestVersion) >= 0)
            {
                return (COPUpdate.NotRequired, latestVersion, "COP is already up to date");
            }

            return (COPUpdate.Required, latestVersion, "");
        }
    }
}
