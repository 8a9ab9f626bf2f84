using System;

namespace telvedor.Xs5
{
    /// <summary>
    /// Holds the version both as four numbers plus a build code and as the Version string; the
    /// interface does not keep the two in step.
    /// </summary>
    public interface IAs5Comparer
    {
        Int32 MajorVersion { get; set; }
        Int32 MinorVersion { get; set; }
        Int32 RevisionVersion { get; set; }
        Int32 PatchVersion { get; set; }
        Int32 BuildCode { get; set; }

        String Version { get; set; }
        String Device { get; set; }
        String Application { get; set; }
    }

    /// <summary>
    /// ResMem Version 'identifiers'. This file format is only for older BA5 code.
    /// </summary>
    public enum eResMemFormat
    {
        /// <summary>
        /// Starts at 1; no member is 0.
        /// </summary>
        v1 = 1
    }
}
