/*
 * An ApiException subtype that records the shortcut and appsettings.json paths that were expected.
 * The two constructors differ only in whether an inner exception is passed.
 */
using System;

namespace ServiceFileUploader.Client
{
    public class ServiceFileUploaderNotInstalledException : ApiException
    {
        /// <summary>
        /// ConfigHelper sets this to the startup-folder shortcut path. ExpectedAppSettingsPath is
        /// empty when no executable was found.
        /// </summary>
        public string ExpectedShortcutPath { get; }

        public string ExpectedAppSettingsPath { get; }

        public ServiceFileUploaderNotInstalledException(string shortcutPath, string appSettingsPath, string message, Exception inner)
        : base(message, inner)
        {
            ExpectedShortcutPath = shortcutPath;
            ExpectedAppSettingsPath = appSettingsPath;
        }

        public ServiceFileUploaderNotInstalledException(string shortcutPath, string appSettingsPath, string message)
        : base(message)
        {
            ExpectedShortcutPath = shortcutPath;
            ExpectedAppSettingsPath = appSettingsPath;
        }
    }
}
