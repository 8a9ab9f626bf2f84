using System.Drawing;

namespace Mk5LibCom.Properties
{
    /// <summary>
    /// The library's images. The originals are not in the project: each is a blank placeholder.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap Ok => new Bitmap(16, 16);

        internal static Bitmap Remove => new Bitmap(16, 16);
    }
}
