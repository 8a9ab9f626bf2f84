using System;
using System.Windows.Forms;

namespace telvedor
{
    /// <summary>
    /// The program's licence and expiry check (licence and PC-date checks of the tools and of a
    /// controller's service date). No licence belongs to this project: the check finds no valid
    /// licence, makes and accepts no key, and lets nothing pass.
    /// </summary>
    public static class ClsBootSeq
    {
        /// <summary>Always false: there is no valid licence to check the dates against; showMessage tells the user so.</summary>
        public static bool CheckBoot(bool showMessage, eCheckLocation checkLocation, params DateTime[] lastTimes)
        {
            if (showMessage)
                MessageBox.Show("There is no valid program licence.", "Licence", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        /// <summary>Always false: no licence key is accepted.</summary>
        public static bool EnterBoot(bool askKey)
        {
            return false;
        }

        /// <summary>Days left on the licence: none.</summary>
        public static int BootSectorDagen()
        {
            return 0;
        }
    }
}
