using System;

namespace telvedor
{
    /// <summary>
    /// Folders the program keeps its own files in.
    /// </summary>
    public static class Paths
    {
        /// <summary>
        /// Folder of the installed data and text cores, beside the AirPort folder in the local
        /// application data.
        /// </summary>
        public static string DefaultObriTiaPath => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ObriTia");
    }
}
