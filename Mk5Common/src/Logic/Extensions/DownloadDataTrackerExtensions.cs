using System;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using telvedor;
using telvedor.Common.ServiceFileUploader;
using Mk5Common.Logic.JsonExport;

namespace Mk5Common.Logic.Extensions
{
    /// <summary>
    /// Extension methods for DownloadDataTracker to capture device download data
    /// </summary>
    public static class DownloadDataTrackerExtensions
    {
        /// <summary>
        /// Records device download data from a DownloadBlocks object
        /// </summary>
        /// <param name="tracker">The download data tracker</param>
        /// <param name="downloadBlocks">The download blocks from device</param>
        /// <param name="controller">The controller that performed the download</param>
        /// <param name="cs5FilePath">Optional: existing CS5 file path (if already saved)</param>
        public static void RecordDownload(this DownloadDataTracker tracker, 
            obritia.be.Mk5LibCom.downloadBlocks downloadBlocks,
            aClsController controller,
            string cs5FilePath = null)
        {
            // A null tracker is a caller error and throws; every other missing input just skips
            // recording so a download is never interrupted.
            if (tracker == null) throw new ArgumentNullException(nameof(tracker));
            if (downloadBlocks == null || downloadBlocks.passport == null) return;
            if (controller == null) return;

            try
            {
                string serialNumber = downloadBlocks.passport.Serialnumber;
                // One timestamp names both files, so the .cs5 and .json of a download share a stem
                // such as SN123_20240101120000; two downloads of one serial in the same second
                // overwrite each other.
                string timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
                
                // If CS5 file path not provided or missing, save the download blocks to a temp file
                string finalCs5Path = cs5FilePath;
                bool cs5CreatedByUs = false;
                
                // A supplied path that no longer exists is treated like no path, and the blocks
                // are written to temp instead.
                if (string.IsNullOrEmpty(finalCs5Path) || !File.Exists(finalCs5Path))
                {
                    // Save CS5 file to temp directory
                    finalCs5Path = Path.Combine(Path.GetTempPath(), $"{serialNumber}_{timestamp}.cs5");
                    downloadBlocks.SaveToFile(finalCs5Path, "Download data for upload");
                    // Tells the tracker this file was made here, as opposed to a caller's file
                    // that was already saved.
                    cs5CreatedByUs = true;
                }

                // JSON file in temp directory
                string jsonPath = Path.Combine(Path.GetTempPath(), $"{serialNumber}_{timestamp}.json");
                
                // Get JSON data
                JsonData jsonData = controller.ToJsonData(downloadBlocks, finalCs5Path);

                // Write JSON
                string jsonContent = JsonSerializer.Serialize(jsonData, new JsonSerializerOptions
                {
                    WriteIndented = true,
                    Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
                });
                // The JSON is written only after the .cs5 path is final, because ToJsonData
                // receives that path.
                File.WriteAllText(jsonPath, jsonContent, Encoding.UTF8);

                // Record in tracker
                tracker.RecordDownload(serialNumber, finalCs5Path, jsonPath, cs5CreatedByUs);
            }
            catch
            {
                // Silently fail to not disrupt normal operation
            }
        }

        /// <summary>
        /// Records device download data using the provided serial number
        /// </summary>
        public static void RecordDownload(this DownloadDataTracker tracker,
            string serialNumber,
            obritia.be.Mk5LibCom.downloadBlocks downloadBlocks,
            aClsController controller,
            string cs5FilePath = null)
        {
            // Unlike the other overload, the serial number comes from the caller, so the passport
            // may be null here.
            if (tracker == null) throw new ArgumentNullException(nameof(tracker));
            // An empty serial would yield file names starting with an underscore, so nothing is
            // recorded.
            if (string.IsNullOrEmpty(serialNumber)) return;
            if (downloadBlocks == null || controller == null) return;

            try
            {
                // Create paths using the provided serial number
                string timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
                string finalCs5Path = cs5FilePath;
                bool cs5CreatedByUs = false;
                
                // Same rule as above: a missing or vanished file is replaced by a fresh temp copy.
                if (string.IsNullOrEmpty(finalCs5Path) || !File.Exists(finalCs5Path))
                {
                    finalCs5Path = Path.Combine(Path.GetTempPath(), $"{serialNumber}_{timestamp}.cs5");
                    downloadBlocks.SaveToFile(finalCs5Path, "Download data for upload");
                    cs5CreatedByUs = true;
                }

                // Get JSON data
                string jsonPath = Path.Combine(Path.GetTempPath(), $"{serialNumber}_{timestamp}.json");
                JsonData jsonData = controller.ToJsonData(downloadBlocks, finalCs5Path);

                // Write JSON
                string jsonContent = JsonSerializer.Serialize(jsonData, new JsonSerializerOptions
                {
                    WriteIndented = true,
                    Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
                });
                // Any failure here or earlier is swallowed, so the tracker may never hear about
                // this download.
                File.WriteAllText(jsonPath, jsonContent, Encoding.UTF8);

                // Record
                tracker.RecordDownload(serialNumber, finalCs5Path, jsonPath, cs5CreatedByUs);
            }
            catch
            {
                // Silently fail to not disrupt normal operation
            }
        }
    }
}
