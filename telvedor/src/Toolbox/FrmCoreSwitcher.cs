using System.IO;
using System.Windows.Forms;

namespace telvedor
{
    /// <summary>
    /// With the "CoreChanger" flag the user picks which Data_Core to load; null when cancelled.
    /// </summary>
    public static class FrmDc5Switcher
    {
        public static string GetDc5Path() => CoreSwitcher.GetPath("Data_Core (*.dc5)|*.dc5", Cte.Dc5PathObriTia);
    }

    /// <summary>
    /// With the "CoreChanger" flag the user picks which Text_Core to load; null when cancelled.
    /// </summary>
    public static class FrmTc5Switcher
    {
        public static string GetTc5Path() => CoreSwitcher.GetPath("Text_Core (*.tc5)|*.tc5", Cte.Tc5PathObriTia);
    }

    internal static class CoreSwitcher
    {
        internal static string GetPath(string filter, string defaultPath)
        {
            using (var dialog = new OpenFileDialog { Filter = filter, InitialDirectory = Path.GetDirectoryName(defaultPath), FileName = Path.GetFileName(defaultPath) })
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
            }
        }
    }
}
