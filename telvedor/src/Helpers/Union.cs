using System.Runtime.InteropServices;

namespace telvedor.Helpers
{
    /// <summary>
    /// The same four bytes read as a float or as an unsigned integer, e.g. to store a float value
    /// in a 32-bit field.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct Union
    {
        [FieldOffset(0)] public float Float1;
        [FieldOffset(0)] public uint UInt1;
    }
}
