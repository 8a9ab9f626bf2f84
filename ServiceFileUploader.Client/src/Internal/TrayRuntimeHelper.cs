/*
 * Launches a tray executable only when no process with its file name is running, then polls its
 * local HTTP API until it answers or a timeout passes.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace ServiceFileUploader.Client.Internal
{
	internal static class TrayRuntimeHelper
	{
		public static bool IsRunning(string exePath)
		{
			// Matches by file name without extension only, so any process with that name counts,
			// whatever its path.
			return Process.GetProcessesByName(Path.GetFileNameWithoutExtension(exePath)).Length > 0;
		}

		public static void StartIfNotRunning(string exePath)
		{
			if (IsRunning(exePath)) return;

			Process.Start(new ProcessStartInfo
			{
				FileName = exePath,
				UseShellExecute = false,
				CreateNoWindow = true,
				WorkingDirectory = Path.GetDirectoryName(exePath)
			});
		}

		public static bool WaitForReady(string baseUrl, int timeoutMs = 5000)
		{
			var sw = Stopwatch.StartNew();
			using var http = new System.Net.Http.HttpClient { BaseAddress = new Uri(baseUrl) };
			while (sw.ElapsedMilliseconds < timeoutMs)
			{
				try
				{
					// Blocks on each request; failures or non-success statuses wait 250 ms and
					// retry, so the default 5000 ms allows roughly twenty attempts.
					var response = http.GetAsync("/api/settings/applications").GetAwaiter().GetResult();
					if (response.IsSuccessStatusCode)
					{
						System.Threading.Thread.Sleep(1000); // Allow full initialization
						return true;
					}
				}
				catch { }
				System.Threading.Thread.Sleep(250);
			}
			return false;
		}
	}
}
