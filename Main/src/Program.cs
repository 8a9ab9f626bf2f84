using System;
using System.Linq;
using System.Windows.Forms;
using Main.Classes;

namespace Main
{
    public static class Program
    {
        private const string PdpSwitch = "/pdp";

        /// <summary>
        /// Main.exe [/pdp] [database.ds5 ...]: with /pdp the production program (PDP) starts, else
        /// the service program (Speci5). Databases given while the program already runs are handed
        /// to it through the databases pipe, and this start ends there.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            string[] databases = args.Where(arg => !IsPdpSwitch(arg)).ToArray();
            if (databases.Length > 0 && DatabasesPipe.Send(databases))
                return;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            using (FrmApp frmApp = CreateMainForm(args))
            {
                Application.Run(frmApp);
            }
        }

        public static FrmApp CreateMainForm(string[] args)
        {
            bool isPdp = args.Any(IsPdpSwitch);
            return new FrmApp(isPdp ? "PDP" : "Speci5", Application.ProductVersion,
                isPdp ? "Production download program" : "Service program", isPdp,
                args.Where(arg => !IsPdpSwitch(arg)).ToArray());
        }

        private static bool IsPdpSwitch(string arg) => arg.Equals(PdpSwitch, StringComparison.OrdinalIgnoreCase);
    }
}
