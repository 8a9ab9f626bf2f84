/*
 * Starts the application: turns on DPI awareness where the system supports it, sets up visual
 * styles and runs the main window until it closes. Exceptions reaching this point end the program
 * after a message box, with a separate caption for Core5Exception.
 */
using System;
using System.Windows.Forms;
using Mk5LibCom;
using System.Runtime.InteropServices;
using telvedor;


namespace Modi5
{
    static class Program
    {
        [DllImport("user32.dll")]
        private static extern bool SetProcessDPIAware();

        [STAThread]
        static void Main()
        {
            // SetProcessDPIAware exists only on Windows from Vista (major version 6) onward, so
            // older and other systems skip the call.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6) SetProcessDPIAware();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The form is created inside the try, so failures in its constructor are also caught
            // and shown instead of ending the process unreported.
            try
            {
                using (var frmModi = new FrmModi5())
                {
                    Application.Run(frmModi);
                }
            }
            catch (Core5Exception ex)
            {
                MessageBox.Show(ex.Message, "Telvedor Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Something went wrong!\r\n" + ex.Message, "Exception Found", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
    }
}
