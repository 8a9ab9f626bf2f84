using System;
using System.Diagnostics;
using System.Linq;

using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;

namespace ServiceFileUploader.Client.Internal
{
	/// <summary>
	/// Locates and runs the tray setup script; every failure path returns false rather than
	/// throwing.
	/// </summary>
	internal static class TrayInstaller
	{
		// Package ID used for NuGet package folder lookup
		private const string PackageId = "ServiceFileUploader.App.Tray";

		// Retrieves the current client version from the assembly metadata
		private static string GetCurrentClientVersion()
		{
			return typeof(TrayInstaller).Assembly.GetName().Version?.ToString() ?? "0.0.0.0";
		}

		// Checks if the tray tools folder exists in the output directory (Windows or Linux)
		private static string? TryGetOutputToolsFolder()
		{
			// Checks the folder copied next to the app first, so a bundled copy wins over the
			// package cache.
			var baseDir = AppContext.BaseDirectory;
			
			// Windows x64
			var outputToolsWin = Path.Combine(baseDir, PackageId, "tools", "win-x64");
			if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows) && Directory.Exists(outputToolsWin))
			{
				return outputToolsWin;
			}
			
			// Linux x64
			var outputToolsLinux = Path.Combine(baseDir, PackageId, "tools", "linux-x64");
			if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux) && Directory.Exists(outputToolsLinux))
			{
				return outputToolsLinux;
			}
			
			return null;
		}

		// Searches NuGet package cache for ServiceFileUploader.App.Tray and returns the tools folder of the last version folder in descending order
		private static string? TryGetPackageToolsFolder()
		{
			// The package cache stores IDs in lower case, so the folder name must be lowered to
			// match.
			var nugetRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".nuget", "packages", PackageId.ToLowerInvariant());
			if (!Directory.Exists(nugetRoot))
			{
				return null;
			}

			// Folders are sorted by parsed version number, with a string sort as tie-breaker.
			var versionDirs = Directory.GetDirectories(nugetRoot)
				.OrderByDescending(x => System.Version.TryParse(Path.GetFileName(x).Split('-')[0], out var v) ? v : null)
				.ThenByDescending(x => x) // prefer highest version lexicographically as fallback
				.ToArray();
			
			var highestVersion = versionDirs.FirstOrDefault();
			if (highestVersion == null)
			{
				return null;
			}

			// Check for OS-specific tools folder (win-x64 on Windows, linux-x64 on Linux)
			var toolsFolder = RuntimeInformation.IsOSPlatform(OSPlatform.Windows)
				? Path.Combine(highestVersion, "tools", "win-x64")
				: Path.Combine(highestVersion, "tools", "linux-x64");
			
			// Only the single top folder is checked; an older version with the tools is not tried.
			if (!Directory.Exists(toolsFolder))
			{
				return null;
			}

			return toolsFolder;
		}

		// Installs the tray application unless a current version is already installed
		public static bool EnsureInstalled()
		{
			try
			{
				// Skip if an installed version at least as new as this client is present
				var msiInfo = ConfigHelper.TryGetInstallInfo();
				var currentClientVersion = GetCurrentClientVersion();
				
				// Any missing path, empty version or unparsable value falls through to a fresh
				// install instead of skipping.
				if (msiInfo?.ServiceFileUploaderPath != null &&
				    File.Exists(msiInfo.Value.ServiceFileUploaderPath) &&
				    !string.IsNullOrEmpty(msiInfo.Value.Version) &&
				    TryParseVersion(msiInfo.Value.Version, out var msiVersionObj) &&
				    TryParseVersion(currentClientVersion, out var clientVersionObj) &&
				    msiVersionObj >= clientVersionObj)
				{
					return true; // installed version >= client version, skip installation
				}
				
				// Find tools folder: First check output directory, then NuGet package cache
				var toolsFolder = TryGetOutputToolsFolder() ?? TryGetPackageToolsFolder();
				// With no script source on disk, installation cannot proceed and reports failure.
				if (string.IsNullOrEmpty(toolsFolder))
				{
					return false;
				}

				// Execute platform-specific installation script
				if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
				{
					var installScript = Path.Combine(toolsFolder, "install.ps1");
					if (!File.Exists(installScript))
					{
						return false;
					}

					// Path to tray application files passed to the install script
					var appFolder = Path.Combine(AppContext.BaseDirectory, PackageId, "app", "win-x64");

					// Execution policy is bypassed for this one process so an unsigned script can
					// run.
					var psi = new ProcessStartInfo
					{
						FileName = "powershell",
						Arguments = $"-NoProfile -ExecutionPolicy Bypass -File \"{installScript}\" -AppFolder \"{appFolder}\"",
						UseShellExecute = false,
						CreateNoWindow = true
					};

					using var process = Process.Start(psi);
					if (process == null) return false;
					
					// Waits at most 30 seconds; a hung script is killed and counted as a failure.
					if (!process.WaitForExit(30000))
					{
						// Kill can throw if the process exits between the wait and the kill, so
						// the error is ignored.
						try { process.Kill(); } catch { }
						return false;
					}
					
					return process.ExitCode == 0;
				}

				// Linux/Unix installation via shell script
				var installScriptLinux = Path.Combine(toolsFolder, "install.sh");
				if (!File.Exists(installScriptLinux))
				{
					return false;
				}

				// Path to tray application files passed to the install script
				var appFolderLinux = Path.Combine(AppContext.BaseDirectory, PackageId, "app", "linux-x64");

				// Anything not Windows is treated as Linux and runs the script through bash.
				var psiLinux = new ProcessStartInfo
				{
					FileName = "bash",
					Arguments = $"\"{installScriptLinux}\" \"{appFolderLinux}\"",
					UseShellExecute = false,
					CreateNoWindow = true
				};

				using (var processLinux = Process.Start(psiLinux))
				{
					if (processLinux == null) return false;
					
					if (!processLinux.WaitForExit(30000))
					{
						try { processLinux.Kill(); } catch { }
						return false;
					}
					
					return processLinux.ExitCode == 0;
				}
			}
			catch (Exception)
			{
				// Any exception, including a failed process start, is reported as "not installed".
				return false;
			}
		}

		// Attempts to parse a version string, returns true if successful
		private static bool TryParseVersion(string versionString, out System.Version? version)
		{
			// Version is set before parsing so the out value is non-null even on failure.
			version = new System.Version();
			try
			{
				version = new System.Version(versionString);
				return true;
			}
			catch
			{
				return false;
			}
		}
	}
}
