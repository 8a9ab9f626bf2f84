using System.Drawing;
using System.Resources;

namespace Main.Properties
{
    /// <summary>
    /// The program's resources (Resources.resx): the images, blank placeholders because the
    /// originals are not in the project, the boot-to-run and COP update instructions (RTF) and the
    /// stylesheet that turns a hardware test report into HTML.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager =>
            resourceManager ??= new ResourceManager("Main.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap Arrow_Down => (Bitmap)ResourceManager.GetObject(nameof(Arrow_Down));
        internal static Bitmap Close => (Bitmap)ResourceManager.GetObject(nameof(Close));
        internal static Bitmap Info => (Bitmap)ResourceManager.GetObject(nameof(Info));
        internal static Bitmap NewFile => (Bitmap)ResourceManager.GetObject(nameof(NewFile));
        internal static Bitmap Stop => (Bitmap)ResourceManager.GetObject(nameof(Stop));
        internal static Bitmap @lock => (Bitmap)ResourceManager.GetObject(nameof(@lock));

        internal static string AutoBootToRun => ResourceManager.GetString(nameof(AutoBootToRun));
        internal static string BootToRunInstructionsSwipe => ResourceManager.GetString(nameof(BootToRunInstructionsSwipe));
        internal static string BootToRunInstructionsTouch => ResourceManager.GetString(nameof(BootToRunInstructionsTouch));
        internal static string COPUpdate => ResourceManager.GetString(nameof(COPUpdate));
        internal static string ManualBootToRun => ResourceManager.GetString(nameof(ManualBootToRun));
        internal static string report => ResourceManager.GetString(nameof(report));
    }
}
