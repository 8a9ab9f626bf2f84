/*
 * Finds the URL of the uploader service. A ServiceUrl override in the client JSON file beside this
 * assembly wins outright. Otherwise it locates the tray executable through a TrayExe override, a
 * per-user install.json, or on Windows the startup-folder shortcut, and reads
 * ServiceFileUploader.ServiceUrl from the appsettings.json next to it. The client file is parsed
 * once and cached in a static field. If it is missing or unreadable it becomes an empty object, so
 * every lookup returns null. Any failure to resolve the URL surfaces as
 * ServiceFileUploaderNotInstalledException.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace ServiceFileUploader.Client.Internal
{
    internal static class ConfigHelper
    {
        /// <summary>
        /// Environment.GetFolderPath returns an empty string when the folder is unavailable, which
        /// is why TryGetExeFromShortcut checks for empty.
        /// </summary>
        public static string StartupFolder { get; } = Environment.GetFolderPath(Environment.SpecialFolder.Startup);

        public static string ConfigFileName { get; } = "appsettings.json";

        public static string ClientConfigFileName { get; } = "servicefileuploader.client.json";

        public static string ShortcutFileName { get; } = "ServiceFileUploader.lnk";

        /// <summary>
        /// Filled on the first read of ClientConfigDoc and never reset, so later edits to the
        /// client file are not seen by this process.
        /// </summary>
        private static JsonDocument _clientConfigDoc;

        private static string WindowsInstallInfoPath =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                         "ServiceFileUploader.App.Tray", "install.json");

        /// <summary>
        /// Used for every non-Windows platform, not only Linux, because the choice at
        /// TryGetInstallInfo is simply Windows versus everything else.
        /// </summary>
        private static string LinuxInstallInfoPath =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                         ".config", "ServiceFileUploader.App.Tray", "install.json");

        /// <summary>
        /// Lazily loads the client config from AppContext.BaseDirectory and caches whatever result
        /// it gets, including the empty fallback.
        /// </summary>
        private static JsonDocument ClientConfigDoc
        {
            get
            {
                if (_clientConfigDoc != null)
                {
                    return _clientConfigDoc;
                }

                string configPath = Path.Combine(AppContext.BaseDirectory, ClientConfigFileName);
                if (!File.Exists(configPath))
                {
                    // An empty object makes every GetConfigValue lookup return null instead of
                    // throwing.
                    _clientConfigDoc = JsonDocument.Parse("{}");
                    return _clientConfigDoc;
                }

                try
                {
                    string content = File.ReadAllText(configPath);
                    _clientConfigDoc = JsonDocument.Parse(content);
                    return _clientConfigDoc;
                }
                catch
                {
                    // A read or parse error falls back the same way and is cached too, so a
                    // malformed file is not retried.
                    _clientConfigDoc = JsonDocument.Parse("{}");
                    return _clientConfigDoc;
                }
            }
        }

        /// <summary>
        /// Walks nested properties one key at a time, using case-sensitive TryGetProperty. For
        /// example, keys ServiceFileUploader, Overrides, ServiceUrl against
        /// {"ServiceFileUploader":{"Overrides":{"ServiceUrl":"x"}}} yield "x". A missing key or a
        /// non-string leaf yields null.
        /// </summary>
        private static string GetConfigValue(JsonDocument doc, params string[] path)
        {
            var element = doc.RootElement;
            foreach (var key in path)
            {
                if (!element.TryGetProperty(key, out var child))
                {
                    return null;
                }
                element = child;
            }
            return element.ValueKind == JsonValueKind.String ? element.GetString() : null;
        }

        /// <summary>
        /// Returns null unless a path to an existing file is found. The TrayExe override takes
        /// priority and is tagged with the version "dev-override".
        /// </summary>
        public static (string ServiceFileUploaderPath, string Version)? TryGetInstallInfo()
        {
            string overrideExe = GetConfigValue(ClientConfigDoc, "ServiceFileUploader", "Overrides", "TrayExe");
            if (!string.IsNullOrWhiteSpace(overrideExe) && File.Exists(overrideExe))
            {
                return (overrideExe, "dev-override");
            }

            string infoPath = RuntimeInformation.IsOSPlatform(OSPlatform.Windows)
                ? WindowsInstallInfoPath
                : LinuxInstallInfoPath;

            if (!File.Exists(infoPath))
            {
                return null;
            }

            try
            {
                using var stream = File.OpenRead(infoPath);
                using var doc = JsonDocument.Parse(stream);
                var root = doc.RootElement;
                // GetString throws if installPath is not a string or null. The catch below turns
                // that into a null result.
                string exePath = root.TryGetProperty("installPath", out var pathElem) ? pathElem.GetString() : null;
                string version = root.TryGetProperty("version", out var versionElem) ? versionElem.GetString() : null;

                if (string.IsNullOrWhiteSpace(exePath) || !File.Exists(exePath))
                {
                    return null;
                }

                // A missing version becomes an empty string, so callers get a non-null version
                // whenever a path is returned.
                return (exePath, version ?? string.Empty);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Reads the target of the startup .lnk through the WScript.Shell COM object, using
        /// late-bound reflection. It returns null off Windows, when the shortcut is absent, or on
        /// any COM failure.
        /// </summary>
        private static string TryGetExeFromShortcut()
        {
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return null;
            }

            if (string.IsNullOrEmpty(StartupFolder) || !Directory.Exists(StartupFolder))
            {
                return null;
            }

            string shortcutPath = Path.Combine(StartupFolder, ShortcutFileName);
            if (!File.Exists(shortcutPath))
            {
                return null;
            }

            try
            {
                var shellType = Type.GetTypeFromProgID("WScript.Shell");
                if (shellType == null)
                {
                    return null;
                }

                var shell = Activator.CreateInstance(shellType);
                // CreateShortcut on an existing .lnk path loads that shortcut, and its TargetPath
                // property then gives the executable path.
                var shortcut = shellType.InvokeMember("CreateShortcut",
                    BindingFlags.InvokeMethod, null, shell, new object[] { shortcutPath });

                return shortcut.GetType().InvokeMember("TargetPath",
                    BindingFlags.GetProperty, null, shortcut, null) as string;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Order of resolution: the ServiceUrl override, then the executable from install info or
        /// the shortcut, then ServiceUrl in that executable's appsettings.json.
        /// </summary>
        public static string GetServiceFileUploaderUrl()
        {
            string url = GetConfigValue(ClientConfigDoc, "ServiceFileUploader", "Overrides", "ServiceUrl");
            if (!string.IsNullOrWhiteSpace(url))
            {
                return url;
            }

            var installInfo = TryGetInstallInfo();
            string exePath = installInfo?.ServiceFileUploaderPath;

            if (string.IsNullOrEmpty(exePath))
            {
                exePath = TryGetExeFromShortcut();
            }

            // At this point only the executable's directory has to exist. The shortcut fallback's
            // target file is not checked.
            if (string.IsNullOrEmpty(exePath) || !Directory.Exists(Path.GetDirectoryName(exePath)))
            {
                string shortcutFullPath = Path.Combine(StartupFolder, ShortcutFileName);
                // The appsettings path is empty because no executable location was found to derive
                // it from.
                throw new ServiceFileUploaderNotInstalledException(shortcutFullPath, "", "No service file uploader installed");
            }

            string appSettingsPath = Path.Combine(Path.GetDirectoryName(exePath), ConfigFileName);
            if (!File.Exists(appSettingsPath))
            {
                string shortcutFullPath = Path.Combine(StartupFolder, ShortcutFileName);
                throw new ServiceFileUploaderNotInstalledException(shortcutFullPath, appSettingsPath, ConfigFileName + " path not found.");
            }

            try
            {
                string content = File.ReadAllText(appSettingsPath);
                using var doc = JsonDocument.Parse(content);
                // A missing or non-string ServiceUrl throws inside the try block.
                return GetConfigValue(doc, "ServiceFileUploader", "ServiceUrl")
                    ?? throw new ServiceFileUploaderNotInstalledException(
                        Path.Combine(StartupFolder, ShortcutFileName), appSettingsPath,
                        "ServiceUrl not found in " + ConfigFileName + ".");
            }
            catch (Exception ex) when (ex is not ServiceFileUploaderNotInstalledException)
            {
                // This wraps I/O and JSON errors. The when filter lets the exception thrown for a
                // missing ServiceUrl pass through without being rewrapped.
                throw new ServiceFileUploaderNotInstalledException(
                    Path.Combine(StartupFolder, ShortcutFileName), appSettingsPath,
                    "Failed to read " + ConfigFileName + ".", ex);
            }
        }
    }
}
